/*
 * Callback signatures for button press and touch, each passed the EX2D_Button involved.
 */
using UnityEngine;

public delegate void OnButtonPressedDelegate(EX2D_Button btn);
public delegate void OnButtonTouchedDelegate(EX2D_Button btn);
