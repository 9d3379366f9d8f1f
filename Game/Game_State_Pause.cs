/*
 * Pauses the player on entering and resumes it on leaving, each after the base state's own hook.
 */
using UnityEngine;

public class Game_State_Pause : State<GameController>
{
    override public void OnEnter ()
    {
        base.OnEnter();
        PlayerController.I.Pause();
    }

	override public void OnExit ()
    {
        base.OnExit();
        PlayerController.I.Resume();
    }
}
