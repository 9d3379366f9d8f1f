/*
 * Entering starts a coroutine with two paths. Coming back from pause only clears the pause flag
 * and re-enables every enemy. Otherwise it resets the round, waits a frame, builds the vehicle,
 * resets the player and UI, and shows the start display, whose callback enables the player, starts
 * the mission and chains tutorial messages 00 and 01. Leaving disables the player and pauses all
 * enemies.
 */
using System.Collections;

using UnityEngine;

public class Game_State_Game : State<GameController>
{
    override public void OnEnter()
    {
        StartCoroutine(_OnEnter());
    }

    private IEnumerator _OnEnter()
    {
        Time.timeScale = 1;

        // Leaving pause clears the flag and wakes the enemies, so the round is not reset and the
        // tutorial is not shown again.
        if (GameController.IsPause)
        {
            GameController.IsPause = false;
            foreach (Enemy enemy in EnemyController.I.Enemies)
            {
                enemy.enabled = true;
            }
        }
        else
        {
            if (App.State != null)
            {
                GameController.I.Reset ();
            }
            else
            {
                // With no App.State the controller is not reset; camera mode is switched off
                // instead.
                CameraMode.I.enabled = false;
            }

            // カメラ切り替えを考慮して1f待機する.
            yield return new WaitForEndOfFrame();
            
            VehicleController.I.CreateVehicle();

            PlayerController.I.Reset();
            GameUI.I.gameObject.SetActive(true);
            GameUI.I.Reset ();
            GameUI.I.ShowStart(() => {
                GameUI.I.ShowTutorialMessage (
                    "TUTORIAL_00",
                    null,
                    () => {
                        GameUI.I.ShowArrowBlue = true;
                        // Message 01 appears 0.2 seconds after the callback given for message 00
                        // runs.
                        StartCoroutine(_ShowTutorial01());
                    }
                );
                // These run right after message 00 is requested, not from its callback.
                PlayerController.I.enabled = true;
                MissionController.I.StartMission ();
            });
        }
    }

    public IEnumerator _ShowTutorial01()
    {
        yield return new WaitForSeconds (0.2f);
        GameUI.I.ShowTutorialMessage (
            "TUTORIAL_01",
            null,
            () => {
            }
        );
    }

    override public void OnExit()
    {
        PlayerController.I.enabled = false;
        EnemyController.I.PauseAll();
    }
}
