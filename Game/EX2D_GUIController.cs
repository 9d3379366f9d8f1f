/*
 * Base class for touch-driven GUI screens. Each frame Update runs OnUpdateMain, then, only while
 * ControllerEnabled, CheckTouch and OnUpdateSub. CheckTouch folds the first touch or the mouse
 * into one phase and raycasts on the GUI layer at press and at release. It fires a button's
 * callback only when both raycasts hit the same button owned by this controller and no transition
 * is running. Open and Close move State between Opened and Closed, directly for the name "None" or
 * through the overridable animation hooks, which leave Opening or Closing in place until OnOpened
 * or OnClosed is called.
 */
using UnityEngine;

public class EX2D_GUIController : MonoBehaviour 
{
	public enum State
	{
		Idle,
		Opening,
		Opened,
		Closing,
		Closed,
	}

	public Camera GUICamera;
	
	public LayerMask GUILayerMask;
	
	//コンテンツの操作を許可するかどうか
	public bool ControllerEnabled;
	
	//物理ボタンの戻るを許可するかどうか
	public bool BackKeyEnabled;
	
	public bool CurrentFlag;
	
	/// <summary>
	/// Press enlargement factor: a button at local scale (2, 2, 1) is shown at (2.1, 2.1, 1) while
	/// held.
	/// </summary>
	private static Vector3 mPressedScale = new Vector3(1.05f,1.05f,1);
	
	State currentState = State.Closed;
	
	//物理ボタンの戻る設定がされていない場合はここでダミーを作成
	GameObject dummyBackKeyButton;
	protected UnityEngine.Object payloadObject;

	public State GetState()
	{
		return currentState;
	}
	
	protected bool IsMoving()
	{
		return currentState == State.Opening || currentState == State.Closing;
	}
	
	void Awake () 
	{
		Initialize();
	}
	
	void Start()
	{	
		// Button created in code and handed to OnButtonPressed by OnEscape, so subclasses can
		// treat the back key like any other button press.
		dummyBackKeyButton = new GameObject("ButtonBack");
		EX2D_Button backKeyButton = dummyBackKeyButton.AddComponent<EX2D_Button>();
		backKeyButton.CallBackClass = gameObject;
		dummyBackKeyButton.transform.parent = gameObject.transform;
		
	}
	
	void Update () 
	{
		OnUpdateMain();
		// OnUpdateMain still runs while the controller is disabled, for example during a
		// transition; touch handling, the Escape check and OnUpdateSub do not.
		if (!ControllerEnabled) 
		{
			return;
		}
		CheckTouch();
		OnUpdateSub();
	}
	
	//Check Input Each Frames
	
	private Vector3 aInputPosition;
	
	protected Vector3 mBeginInputPosition;
	
	protected Vector3 mPrevInputPosition;
	
	protected string mBeginInputButton;
	
	protected EX2D_Button mPressedButton;
	//押したボタンの元の大きさ
	private Vector3 mPressedButtonScale;
	
	protected void CheckTouch()
	{
		TouchPhase aInputPhaseMain = TouchPhase.Stationary;
		//Check Mobile
		if(Input.touchCount > 0)
		{
			aInputPosition = Input.GetTouch(0).position;
			aInputPhaseMain = Input.GetTouch(0).phase;
		}
		//Check PC
		else
		{
			// On PC a press sets Began and records the position, so the Moved check below does not
			// override it in the same frame. Any pointer movement counts as Moved whether or not
			// the button is held, and a release overrides both with Ended.
			if(Input.GetMouseButtonDown(0))
			{
				aInputPhaseMain = TouchPhase.Began;
				mPrevInputPosition = Input.mousePosition;
			}
			
			if(mPrevInputPosition != Input.mousePosition)
				aInputPhaseMain = TouchPhase.Moved;
			
			if(Input.GetMouseButtonUp(0))
				aInputPhaseMain = TouchPhase.Ended;
			
			aInputPosition = Input.mousePosition;
		}
		
		//Apply Touch
		//Begin
		if(aInputPhaseMain == TouchPhase.Began)
		{
			mBeginInputPosition = aInputPosition;
			
			// Cleared on every press, so a release after a press on empty space cannot match any
			// button.
			mBeginInputButton = string.Empty;
			
			Ray ray = GUICamera.ScreenPointToRay(aInputPosition);
			
			RaycastHit hitInfo = new RaycastHit();
			if(Physics.Raycast(ray , out hitInfo , 1000f , GUILayerMask.value))
			{
				EX2D_Button tempButton = hitInfo.collider.gameObject.GetComponent<EX2D_Button>();
				if(tempButton != null)
				{
					// The press is remembered by GameObject name and the release compares names,
					// so two buttons with the same name count as one.
					mBeginInputButton = tempButton.name;
					mPressedButton = tempButton;
					
					if(tempButton.ButtonScaleEnable)
					{
						Vector3 tempScale = mPressedButton.gameObject.transform.localScale;
						mPressedButtonScale = tempScale;
						mPressedButton.gameObject.transform.localScale = new Vector3(tempScale.x * mPressedScale.x,tempScale.y * mPressedScale.y , tempScale.z *mPressedScale.z);
					}

					// Controllers are compared by GameObject name, not by reference.
					if(mPressedButton.CallBackClass != null && mPressedButton.CallBackClass.name == gameObject.name)
						mPressedButton.OnTouchBeganCallBack();
				}
			}
			
			
			OnTouchBegan();
		}
		//Move
		else if(aInputPhaseMain == TouchPhase.Moved)
		{
			mPrevInputPosition = aInputPosition;
			OnTouchMoved();
		}
		//End
		else if(aInputPhaseMain == TouchPhase.Ended)
		{
			// A subclass can return false from OnTouchEnded to swallow the release; the pressed
			// button's scale is still restored below.
			if(OnTouchEnded())
			{
				//Raycast to check input
				Ray ray = GUICamera.ScreenPointToRay(aInputPosition);
				RaycastHit hitInfo = new RaycastHit();
				if(Physics.Raycast(ray , out hitInfo , 1000f , GUILayerMask.value))
				{
					EX2D_Button endInputButton = hitInfo.collider.gameObject.GetComponent<EX2D_Button>();
				
					// The press fires only if the release lands on the button that was pressed,
					// that button component is enabled, it belongs to this controller, and no
					// Opening or Closing is in progress.
					if( endInputButton != null && endInputButton.name == mBeginInputButton &&
						endInputButton.CallBackClass != null && IsMoving() != true && endInputButton.enabled &&
						endInputButton.CallBackClass.name == gameObject.name)
						{
							endInputButton.InvokeCallBack();
						}
				}
			}
			
			//ボタンを開始した際に大きさを変えていた場合は小さいサイズに戻す
			if( (mPressedButton != null) && (mPressedButton.ButtonScaleEnable))
			{
				// Back to the scale the button had when it was pressed.
				mPressedButton.gameObject.transform.localScale = mPressedButtonScale;
			}
			//OnTouchUp		
			mPressedButton = null;
		}
		
		
		//OnEscape Physical Backkey
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnEscape();
		}
	}
	
	//Abstracrt For Transition
	public virtual void Open(string animationName)
	{
		gameObject.SetActive(true);
		AssignLocalizedStrings();

		// The literal "None" opens at once; any other name leaves the state at Opening until
		// OnOpened is called.
		if (animationName.Equals("None")) {
			currentState = State.Opened;
			ControllerEnabled = true;
			OnOpened();
		} else {
			PlayOpenAnimation(animationName);
		}
	}

	public virtual void Open(string animationName , UnityEngine.Object payload)
	{
		payloadObject = payload;
		Open(animationName);
	}
	
	public virtual void Close(string animationName)
	{
		// Close destroys the payload given to Open, so that object must not be used after closing.
		if(payloadObject != null)
		{
			Destroy(payloadObject);
			payloadObject = null;
		}
		
		if (animationName.Equals("None")) {
			currentState = State.Closed;
			ControllerEnabled = false;
			OnClosed();
			gameObject.SetActive(false);
		} else {
			ControllerEnabled = false;
			PlayCloseAnimation(animationName);
		}
	}
	
	protected virtual void AssignLocalizedStrings()
	{
	}

	protected virtual void PlayOpenAnimation(string animationName)
	{
		currentState = State.Opening;
	}
	
	protected virtual void PlayCloseAnimation(string animationName)
	{
		currentState = State.Closing;
	}

	public virtual void OnOpened()
	{
		currentState = State.Opened;				
		ControllerEnabled = true;
	}
	
	public virtual void OnClosed()
	{
		currentState = State.Closed;		
		ControllerEnabled = false;
		gameObject.SetActive(false);
	}

	//Abstruct For Callback (Need Override)
	public virtual void OnButtonPressed(EX2D_Button iButton)
	{
	}
	
	protected virtual void OnUpdateMain()
	{
	}
	
	protected virtual void OnUpdateSub()
	{
	}
	
	//Set Overrie this call to Callback this class
	protected virtual bool OnTouchBegan()
	{
		return true;
	}
	
	protected virtual bool OnTouchMoved()
	{
		return true;
	}
	
	protected virtual bool OnTouchEnded()
	{
		return true;
	}
	
	//Set Overrie this call to Callback this class
	public virtual void OnButtonTouched(EX2D_Button iButton)
	{
	}
	
	public virtual void Initialize()
	{
	}
	
	public virtual void OnEscape()
	{
		// The back key acts only in the fully Opened state with both flags set.
		if(ControllerEnabled && BackKeyEnabled && !IsMoving() && currentState == State.Opened)
		{
			OnButtonPressed(dummyBackKeyButton.GetComponent<EX2D_Button>());
		}
	}

	public Camera GetCamera()
	{
		return GUICamera;
	}
}
