/*
 * Relays pointer events on a GUI button to a controller. With no method name set, it calls the
 * controller's OnButtonPressed and OnButtonTouched through delegates bound in Start; otherwise it
 * sends the named message to CallBackClass with the button as the argument. ButtonEnable gates
 * every callback.
 */
using UnityEngine;

public class EX2D_Button : MonoBehaviour 
{
	//ボタンが押された際に呼び出してほしいクラス
	public GameObject CallBackClass;
	
	public string MethodToInvoke;
	
	private OnButtonPressedDelegate MethodDelegate;
	
	private OnButtonTouchedDelegate OnTouchedDelegate;
	
	//メソッドの引数に渡したいオブジェクトがある場合は設定する
	public Object PayloadObject;
	
	//名前参照用
	public string AliasName;
	
	//ボタンが押されたときにクリック音を鳴らすかどうか
	public bool UseClickSound;
	
	//ボタンが押されたときに鳴らしたいクリック音の名前
	public string ClickSoundName;
	
	//ボタンが押されているかどうかのチェック
	public bool ButtonEnable = true;
	
	//ボタンが押されたときに拡大されるかどうか。大きなボタンには非推奨
	public bool ButtonScaleEnable = true;
	
	//指定したボタンを絞りたいときに使用する
	public int id;
	
	void Start () 
	{
		// Binding needs an EX2D_GUIController component on CallBackClass, and both delegates
		// target that same component.
		if(CallBackClass != null && MethodToInvoke == string.Empty)
		{
			MethodDelegate = CallBackClass.GetComponent<EX2D_GUIController>().OnButtonPressed;
			OnTouchedDelegate = CallBackClass.GetComponent<EX2D_GUIController>().OnButtonTouched;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	// Message call to the CallBack Class
	public void InvokeCallBack()
	{
		if(ButtonEnable == false)
			return;
		
		if(MethodDelegate != null)
		{
			if(MethodToInvoke == string.Empty || MethodToInvoke == null)
			{
				MethodDelegate(this);
				return;
			}
		}
		
		if(CallBackClass != null && MethodToInvoke != null && MethodToInvoke != string.Empty)
		{
			// DontRequireReceiver lets the send pass silently when no script on CallBackClass has
			// a method of that name.
			CallBackClass.SendMessage(MethodToInvoke , this , SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnTouchBeganCallBack()
	{
		if(ButtonEnable == false)
			return;
		
		if(OnTouchedDelegate != null)
		{
			OnTouchedDelegate(this);
		}

	}
	
	public void OnTouchMoveCallBack()
	{
		if(ButtonEnable == false)
			return;
		
		if(OnTouchedDelegate != null)
		{
			OnTouchedDelegate(this);
		}
	}
}
