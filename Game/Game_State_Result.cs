/*
 * Entering plays the RESULT effect, stops BGM_00, pauses the player and enemies, and waits. In
 * WAIT, each Update checks whether "JNG_GAME" still sounds; once it does not, the result music
 * starts and the state becomes READY. Leaving saves PlayerPrefs only after a successful ranking
 * send, then stops the effect by its handle.
 */
using UnityEngine;

public class Game_State_Result : State<GameController>
{
    public enum STATE
    {
        WAIT,
        READY,
        NUM
    }

    private STATE m_State;
    private int m_hSound;

	override public void OnEnter()
    {
        // A volume of -1 takes the loaded volume; the handle is 0 if the effect could not start.
        m_hSound = App.Sound.PlaySE( "RESULT", -1f, 0f, false );
       
		App.Sound.StopBGM( string.Empty, 1.0f, SoundManager.SOUND_KIND.BGM_00 );

        PlayerController.I.Pause();
        EnemyController.I.PauseAll();

        m_State = STATE.WAIT;
    }

    void Update()
    {
        switch ( m_State )
        {
            case STATE.WAIT: ExecWait();

                break;
        }
    }

    void ExecWait()
    {
		if ( !App.Sound.CheckPlay( "JNG_GAME" ) )
		{
			App.Sound.PlayBGM( "RESULT_BGM", 1.0f, SoundManager.SOUND_KIND.BGM_00 );
            m_State = STATE.READY;
        }
    }

	override public void OnExit()
    {
        if (App.Ranking.IsSendSuccess)
        {
            PlayerPrefs.Save ();
        }
        App.Sound.StopSE( m_hSound, 0.0f );
        m_hSound = 0;
    }
}
