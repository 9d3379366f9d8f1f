/*
 * Entering stops the tank action, disables player control, and hides the enemies and the game UI.
 * When App.State is null, it moves the game controller on to INIT at once.
 */
using UnityEngine;

public class Game_State_Wait : State<GameController>
{
    override public void OnEnter ()
    {
        Time.timeScale = 1;

        PlayerController.I.StopTankAction();
        PlayerController.I.enabled = false;
        EnemyController.I.gameObject.SetActive(false);

        GameUI.I.gameObject.SetActive(false);

        if ( null == App.State )
        {
            GameController.instance.ChangeState( GameController.STATE.INIT );
        }
    }

	override public void OnExit ()
    {
    }

    void Update ()
    {
    }
}
