/*
 * Plays a tank's track animation and the wheel animations at a signed speed, direction times
 * trackSpeed, so -1 runs them in reverse.
 */
using System;
using UnityEngine;

[Serializable]
public class TankControls : MonoBehaviour
{
	public float trackSpeed = 1;

	// Use this for initialization
	public virtual void Start (){
		
	}

	public virtual void PlayTrackWheelsAnimation (int trackDirection){
		var tankTracks = transform.Find("tracks").transform.gameObject;
		(tankTracks.GetComponent ("Animation")as Animation) ["track_animation"].speed = trackDirection * trackSpeed;
		(tankTracks.GetComponent ("Animation")as Animation).Play();
		// Wheels are found scene-wide by tag, so each call also sets every other tank's wheels.
		var tankWheels = GameObject.FindGameObjectsWithTag("wheel");
		if (tankWheels.Length > 0) {
			foreach (var wheel in tankWheels ) {
				(wheel.GetComponent ("Animation")as Animation) ["wheel_rotation_animation"].speed = trackDirection * trackSpeed;
				(wheel.GetComponent ("Animation")as Animation).Play();
			}
		}
	}
}
