/*
 * Activates the game root object when a game controller exists, starts the "GAME" music on channel
 * BGM_00 with a one-second fade, and then moves straight to the GAME state.
 */
using UnityEngine;

public class Game_State_Init : State< GameController >
{
    override public void OnEnter ()
    {
        if( null != App.GameControl )
        {
            App.GameControl.m_GameRootObject.SetActive( true );
        }

        Singleton< SoundManager >.I.PlayBGM( "GAME", 1.0f, SoundManager.SOUND_KIND.BGM_00 );
        Owner.ChangeState( GameController.STATE.GAME );
    }

    override public void OnExit ()
    {

    }
}
