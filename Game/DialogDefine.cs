/*
 * Dialog button values and callback delegate types; MAX is 4, one past NO.
 */
using UnityEngine;

public enum DIALOG_BUTTON {
	NONE = 0,
	OK,
	YES,
	NO,
	MAX,

};

// アラートボタンPushのデリゲート
public delegate void OnPushedReviewDialogButton(DIALOG_BUTTON button);
// 警告ダイアログのデリゲート
public delegate void OnPressedOK();
// 警告ダイアログYesNoのデリゲート
public delegate void OnPressedYesNo(DIALOG_BUTTON button);
