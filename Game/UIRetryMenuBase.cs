/*
 * Base class for the result menus. It wires each child button's UIButtonMessage to a method on
 * this object by name and provides the shared navigation handlers. Each handler sends a request
 * message to the game controller and fades out over one second. The fade-out callback then sends
 * the completion message, fades back in, closes the menu and releases ButtonLock.
 */
using UnityEngine;

public class UIRetryMenuBase : UIController
{
	/// <summary>
	/// Pairs a child path under this menu with the name of the method its button should message.
	/// </summary>
	protected struct ButtonCallbackInfo
	{
		private string m_ObjectName;
		private string m_FunctionName;

		public ButtonCallbackInfo(string obj_name, string func_name)
		{
			m_ObjectName	= obj_name;
			m_FunctionName	= func_name;
		}

		public string Object_Name
		{
			get { return m_ObjectName; }
		}
		public string Function_Name
		{
			get { return m_FunctionName; }
		}
	}

	#region NGUIイベント

	protected void AttachEventToButtonMessage(ref ButtonCallbackInfo info)
	{
		AttachEventToButtonMessage(info.Object_Name, info.Function_Name);
	}

	/// <summary>
	/// A missing child or a missing UIButtonMessage makes this return silently, so a wrong path
	/// just leaves that button unwired.
	/// </summary>
	protected void AttachEventToButtonMessage(string button_name, string event_func_name)
	{
		Transform parent = this.transform;
		
		// ボタンを検索してAttach
		Transform target = parent.FindChild(button_name);
		
		// 見つからない
		if (target ==null)
		{
			return;
		}
		
		UIButtonMessage component = target.gameObject.GetComponent<UIButtonMessage>();
		
		// コンポーネントがみつからない
		if (component ==null)
		{
			return;
		}
		
		component.target = this.gameObject;	//イベント送信先ゲームオブジェクト
		component.functionName = event_func_name; //伝播関数
	}
	#endregion

	protected virtual void OnPushReturnTitle()
	{
		OnButtonPush(() =>
        {
			App.GameControl.SendMessage("OnRequestTitleFadeStart");
            App.UI.FadeOut(() =>
            {
				App.GameControl.SendMessage("OnCompleteTitleFadeOut");
				
                // The state changes to MENU before the fade-in starts, so the fade-in shows the
                // new state.
                App.State.Change(ApplicationManager.STATE.MENU);
                App.UI.FadeIn(null, 1f);
                Close();

                ButtonLock = false;
            }, 1f);
        });
	}
	
	protected virtual void OnPushReturnRobby()
	{
		OnButtonPush(() =>
		{
			App.GameControl.SendMessage("OnRequestRobbyFadeStart");
			App.UI.FadeOut(() =>
			{
				App.GameControl.SendMessage("OnCompleteRobbyFadeOut");
				
				App.State.Change(ApplicationManager.STATE.ROBBY);
				App.UI.FadeIn(null, 1f);
				Close();
				
				ButtonLock = false;
			}, 1f);
		});
	}

	protected virtual void OnPushStageSelect()
	{
		OnButtonPush(() =>
        {
			App.GameControl.SendMessage("OnRequestStageSelectFadeStart");
                App.UI.FadeOut(() =>
                {
					App.GameControl.SendMessage("OnCompleteStageSelectFadeOut");

                    App.UI.FadeIn(null, 1f);
                    // Stage select changes no app state here; only the messages inform the game
                    // controller.
                    Close();

                    ButtonLock = false;
                }, 1f);
            });
	}
	
	protected virtual void OnPushRetry()
	{
		OnButtonPush(() =>
        {
			App.GameControl.SendMessage("OnRequestRetryFadeStart");
            App.UI.FadeOut(() =>
            {
				App.GameControl.SendMessage("OnCompleteRetryFadeOut");
				
                App.UI.FadeIn(() =>
                {
					App.GameControl.SendMessage("OnCompleteRetryFadeIn");

                }, 1f);

                // Close runs before the lock is released. If a subclass destroys the object in
                // Close, Unity defers the destruction, so the release still runs.
                Close();

                ButtonLock = false;
            }, 1f);
        });
	}
}
