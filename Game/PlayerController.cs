/*
 * Runs the player side of a round: Update turns the two touch sticks into tank movement and firing
 * and ends the game when the tank dies, while LateUpdate eases the camera after the tank, applies
 * any shake, hides stale combo text and counts the round timer down to time up. Kills reported
 * through AddBeatCount build the score and combo and are forwarded to MissionController. The
 * enabled flag gates these per-frame hooks and the stick drawing, so Pause and StopTankAction
 * freeze play and Reset or Resume restore it.
 */
using UnityEngine;

using System;

public class PlayerController : Singleton<PlayerController>
{
	// constant -----------------------------------------
	
	public const int STICK_WALK = 0;
	public const int STICK_FIRE = 1;
	public const int ZONE_SCREEN = 0;
	public const int ZONE_PAUSE  = 1;
	
	private static readonly float COMBO_DETECT_DURATION = 0.5f;
	
	// ctrl vars -----------------------------------------
	
	[SerializeField]
	private Tank m_CurrentTank;
	
	private int m_RescueCount;
	private int m_BeatCount;
	private int m_ComboCount;
	
	private float m_LastHitTime;
	
	public TouchController ctrl;
	
	// camera vars -------------------------
	public Vector3 CameraDelta;
	public float CameraSpeed;
	public float CameraRotateSpeed;
	
	private Transform m_MainCameraTrans;
	
	[SerializeField]
	private	float	m_TimeLimit = 60.0f;
	
	private float m_CurrentTime;
	private int m_CurrentScore;
	
	// resource var ------------------------------
	
	public Tank CurrentTank
	{
		get { return m_CurrentTank; }
		set { m_CurrentTank = value;}
	}
	
	public int RescueCount
	{
		get{return m_RescueCount;}
		set{m_RescueCount = value;}
	}

	public int BeatCount
	{
		get { return m_BeatCount; }
	}
	
	public int ComboCount
	{
		get { return  m_ComboCount; }
	}
	
	public float TimeLimit
	{
		get { return m_TimeLimit; }
	}
	
	public float CurrentTime
	{
		get { return m_CurrentTime; }
	}
	
	public int CurrentScore
	{
		get { return m_CurrentScore; }
	}
	
	// init --------------------------------------
	
	private void Start()
	{
		Application.targetFrameRate = 30;
		
		// The camera transform must be cached before Reset, which places the camera at the spawn
		// point plus CameraDelta.
		m_MainCameraTrans = Camera.main.transform;
		
		LayerMaskDef.Init();
		Reset();
	}
	
	public void Reset()
	{
		m_CurrentTime = m_TimeLimit;
		m_CurrentScore = 0;
		m_RescueCount = 0;
		m_BeatCount = 0;
		
		GameUI.I.SetScoreText(0);

		m_MainCameraTrans.transform.position = VehicleController.I.m_InitPosition + CameraDelta;
		
		this.enabled = true;
	}
	
	public void Pause()
	{
		this.enabled = false;
		
		if(m_CurrentTank != null)
		{
			m_CurrentTank.SetDirection(Vector3.zero);
		}
	}
	
	public void Resume()
	{
		this.enabled = true;
	}
	
	private void LateUpdate()
	{
		// camera update -------------------
		Vector3 tankPosition = m_CurrentTank.CacheTrans.position;
		// Slerp with t = deltaTime * CameraSpeed closes a share of the gap each frame; at 30 fps
		// and a speed of 3, t is 0.1, about a tenth of the remaining distance.
		m_MainCameraTrans.position = Vector3.Slerp(m_MainCameraTrans.position, tankPosition + CameraDelta, Time.deltaTime * CameraSpeed);
		m_MainCameraTrans.rotation = Quaternion.Slerp(	m_MainCameraTrans.rotation, 
														Quaternion.LookRotation(tankPosition - m_MainCameraTrans.position), 
														Time.deltaTime * CameraRotateSpeed);

		// A shake starts at 0.1 and drops by 0.01 per frame, so it lasts about ten frames, and the
		// random offset shrinks with it.
		if(shake_intensity > 0)  
		{
            m_MainCameraTrans.position = m_MainCameraTrans.position + UnityEngine.Random.insideUnitSphere * shake_intensity;
            m_MainCameraTrans.rotation = new Quaternion(
                m_MainCameraTrans.rotation.x + UnityEngine.Random.Range(-shake_intensity,shake_intensity) * .0f,
                m_MainCameraTrans.rotation.y + UnityEngine.Random.Range(-shake_intensity,shake_intensity) * .0f,
                m_MainCameraTrans.rotation.z + UnityEngine.Random.Range(-shake_intensity,shake_intensity) * .1f,
                m_MainCameraTrans.rotation.w + UnityEngine.Random.Range(-shake_intensity,shake_intensity) * .0f);
                shake_intensity -= shake_decay;
		}
		
		// Combo text is hidden once half a second passes with no kill.
		if(Time.time - m_LastHitTime > COMBO_DETECT_DURATION)
		{
			GameUI.I.HideComboText();
		}
		
			m_CurrentTime -= Time.deltaTime;
			GameUI.I.SetTimer(m_CurrentTime);
			
		    // StopTankAction disables this component, so time up is handled once and the sticks
		    // no longer drive or fire.
		    if(m_CurrentTime < 0.0f)
			{
				GameUI.I.SetTimer(0.0f);
				StopTankAction();
				GameUI.I.ShowTimeUp(()=>{
					App.State.Change(ApplicationManager.STATE.RESULT);
				});
			}
	}
	
	public void AddTimer(float timer)
	{
		m_CurrentTime += timer;
	}

    //Things for Shake Camera
    private Vector3 originPosition;
    private Quaternion originRotation;
    private float shake_decay;
    private float shake_intensity;
	
	public void CameraShake(){
		originPosition = m_MainCameraTrans.position;
		originRotation = m_MainCameraTrans.rotation;
		shake_intensity = .1f;
		shake_decay = 0.01f;
	}
	
	public void AddBeatCount(Enemy enemy)
	{
		// A kill within 0.5 seconds of the last one extends the combo, otherwise it restarts at 0.
		// Example: kills 0.3 s apart give counts 0, 1, 2, shown as 2 and 3 hits.
		if( Time.time - m_LastHitTime < COMBO_DETECT_DURATION )
		{
			m_ComboCount ++;
		}
		else
		{
			m_ComboCount = 0;
		}
		
		// Every non-tank kill and every boss kill is reported; MissionController ignores each
		// unless the current mission type matches.
		if(!enemy.IsTank)
		{
			MissionController.I.CountUpZombie();
		}

		if(enemy.IsBoss)
		{
			MissionController.I.CountUpBoss();
		}
		
		m_CurrentScore += enemy.Score;
		GameUI.I.SetScoreText(m_CurrentScore);
		
		m_BeatCount ++;
		// Recorded after the combo check, so the next kill is timed against this one.
		m_LastHitTime = Time.time;
		
		if (m_ComboCount > 0)
		{
			GameUI.I.ShowComboText(m_ComboCount + 1);
		}
	}
	
	public void StopTankAction()
	{
		this.enabled = false;
		
		if (m_CurrentTank != null) {
			
			// Zero vectors stop both movement and firing so the tank does not keep acting on its
			// last input.
			m_CurrentTank.SetDirection(Vector3.zero);
			m_CurrentTank.Emit(Vector3.zero);
		}
	}
	 
	// Update is called every frame, if the MonoBehaviour is enabled.
	private void Update()
	{
		if (ctrl != null) {

			// A dead tank takes no input; the result state is entered only when the game is not
			// already in it.
			if(m_CurrentTank.IsDead)
			{
				if(GameController.I.GetCurrentStateNo () != GameController.STATE.RESULT && App.State != null)
				{
					GameController.IsGameOver = true;
					App.State.Change(ApplicationManager.STATE.RESULT);
				}
				return;
			}
			
			TouchStick ctrlWalk = ctrl.GetStick(STICK_WALK);
			TouchStick ctrlFire = ctrl.GetStick(STICK_FIRE);

			// walk stick ------------------------
			if (ctrlWalk.Pressed()) {

				Vector3 ctrlWalkVec3d = ctrlWalk.GetVec3d(false, 0);
				
				m_CurrentTank.SetDirection(ctrlWalkVec3d);
			}
			else
			{
				m_CurrentTank.SetDirection(Vector3.zero);
			}
			
			if (ctrlFire.Pressed()) {
				
				Vector3 ctrlFireVec3d = ctrlFire.GetVec3d(false, 0);
				m_CurrentTank.Emit(ctrlFireVec3d);
			}
			else
			{
				m_CurrentTank.Emit(Vector3.zero);
			}
		}
	}
	
	void OnGUI()
	{
		// Sticks are drawn only while play is enabled, so they vanish on pause or time up.
		if(ctrl != null && this.enabled == true)
		{
			ctrl.DrawControllerGUI();
		}
	}
}
