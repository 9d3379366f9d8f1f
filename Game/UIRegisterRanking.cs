/*
 * Name entry dialog for the rankings. SetMode places it and picks the button layout for the
 * ranking screen or the result screen. OK validates the name, saves it and runs the action the
 * opener registered; Cancel closes the dialog and runs its own action.
 */
using UnityEngine;

public class UIRegisterRanking : UIController
{
	private System.Action	m_PushOKButtonAction;
	private System.Action	m_PushCancelButtonAction;
	
	[SerializeField] private UIInput m_UIInput = null;

	[SerializeField] private _Mode	m_RankingPanelMode;
	[SerializeField] private _Mode	m_ResultPanelMode;
	[SerializeField] private GameObject	m_Background;
	[SerializeField] private GameObject	m_ButtonCancel;
	[SerializeField] private GameObject	m_ButtonOK;
	[SerializeField] private GameObject	m_ButtonOKCenter;

	/// <summary>
	/// Holds the serialized position used for one layout.
	/// </summary>
	[System.Serializable]
	private class _Mode
	{
		public Vector3	position;
	}
	
	/// <summary>
	/// Empty overrides, so the base class's enter and exit behaviour is not run for this dialog.
	/// </summary>
	protected override void OnEnter()
	{
	}
	
	protected override void OnExit()
	{
	}
	
	/// <summary>
	/// Ranking layout: no background and a single centred OK. Result layout: background with
	/// separate OK and Cancel buttons.
	/// </summary>
	public void SetMode( bool isRankingPanelMode )
	{
		if( isRankingPanelMode )
		{
			transform.localPosition = m_RankingPanelMode.position;
			m_Background.SetActive( false );
			m_ButtonOK.SetActive( false );
			m_ButtonCancel.SetActive( false );
			m_ButtonOKCenter.SetActive( true );
		}
		else
		{
			transform.localPosition = m_ResultPanelMode.position;
			m_Background.SetActive( true );
			m_ButtonOK.SetActive( true );
			m_ButtonCancel.SetActive( true );
			m_ButtonOKCenter.SetActive( false );
		}
	}
	
	/// <summary>
	/// Accepts only non-empty names made of ASCII letters and digits; for example, "Player1"
	/// passes, while "", "ab c" and any name containing a surrogate pair fail.
	/// </summary>
	private bool CheckInputName( string user_name )
	{
		//何も入っていなかったらエラー
		if( user_name.Length == 0 )
		{
			return false;
		}
		
		//サロゲートペア文字が混ざっていたらエラー
		for( int i = 0; i < user_name.Length; ++i )
		{
			if( char.IsSurrogate( user_name, i ) )
			{
				return false;
			}
		}
		
		//半角英数以外が混ざっていたらエラー
		if( !System.Text.RegularExpressions.Regex.Match(user_name, "^[0-9A-Za-z]+$").Success )
		{
			return false;
		}
		
		//ここに飛んだら正常
		return true;
	}
	
	/// <summary>
	/// An invalid name opens the name alert and leaves the dialog open with the OK action not run;
	/// ButtonLock is cleared after the push call whatever the outcome.
	/// </summary>
	void OnPushOKButton()
	{
		OnButtonPush( delegate()
		{
			string user_name = m_UIInput.label.text;
			
			if( !CheckInputName( user_name ) )
			{
				App.UI.NameAlert.Open();
				return;
			}
			
			// Saved before the OK action runs, so the action can read the new name from the save
			// data.
			SaveData.SystemSaveData.UserName = user_name;
			
			//保存
			SaveData.Save();
			
			if( m_PushOKButtonAction != null )
			{
				m_PushOKButtonAction();
			}
			
		} );
		ButtonLock = false;
	}
	
	/// <summary>
	/// Closes first, then clears the lock and runs the cancel action if one is set.
	/// </summary>
	void OnPushCancelButton()
	{
		OnButtonPush( delegate()
		{
			Close();
			ButtonLock = false;
			if( m_PushCancelButtonAction != null )
			{
				m_PushCancelButtonAction();
			}
		} );
	}
	
	/// <summary>
	/// Only one action is kept: a later call replaces it, and null means none.
	/// </summary>
	public void SetActionPushOKButton( System.Action action )
	{
		m_PushOKButtonAction = action;
	}
	
	public void SetActionPushCancelButton( System.Action action )
	{
		m_PushCancelButtonAction = action;
	}
}
