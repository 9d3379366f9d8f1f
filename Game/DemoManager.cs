/*
 * Moves three tanks back and forth. Start runs their track and wheel animations forward. Update
 * moves each tank one unit per second along its own forward axis, or back along it. LateUpdate
 * flips the shared moveDirection string based on tank3's world z alone, so the other two tanks
 * simply follow its turns.
 */
using System;
using UnityEngine;

[Serializable]
public class DemoManager : MonoBehaviour
{
	public GameObject tank1;
	public GameObject tank2;
	public GameObject tank3;
	private string moveDirection = "forward";

	// Use this for initialization
	public virtual void Start (){
		(tank1.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(1);
		(tank2.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(1);
		(tank3.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(1);
	}

	// Update is called once per frame
	public virtual void Update (){
		// Only the exact strings "forward" and "backward" move anything; any other value leaves
		// all three tanks still.
		if (moveDirection == "forward") {
			tank1.transform.Translate (Vector3.forward * Time.deltaTime);
			tank2.transform.Translate (Vector3.forward * Time.deltaTime);
			tank3.transform.Translate (Vector3.forward * Time.deltaTime);
		} 
		else if (moveDirection == "backward") {
			(tank1.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(-1);
			(tank2.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(-1);
			(tank3.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(-1);
			tank1.transform.Translate (-Vector3.forward * Time.deltaTime);
			tank2.transform.Translate (-Vector3.forward * Time.deltaTime);
			tank3.transform.Translate (-Vector3.forward * Time.deltaTime);
		}
	}

	public virtual void LateUpdate (){
		// The negated comparisons make both bounds inclusive: a z of exactly 12 already turns the
		// tanks back, and a z of exactly -3 sends them forward.
		if (!(tank3.transform.position.z < 12)) {
			(tank1.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(-1);
			(tank2.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(-1);
			(tank3.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(-1);
			moveDirection = "backward";
		} 
		else if (!(tank3.transform.position.z > -3)) {
			(tank1.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(1);
			(tank2.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(1);
			(tank3.GetComponent ("TankControls")as TankControls).PlayTrackWheelsAnimation(1);
			moveDirection = "forward";
		}
	}
}
