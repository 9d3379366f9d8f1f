/*
 * Each OnGUI pass draws a fixed 800 by 450 menu: a background, a description, a version label and
 * five buttons. Each button plays ButtonSound through this object's AudioSource and loads a scene
 * by its build index.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenu_Script : MonoBehaviour
{
	public AudioClip ButtonSound;
	public Texture2D Background;

	public virtual void  OnGUI (){
		GUI.DrawTexture (new Rect (0,0,800,450),Background);
		
		GUI.Label (new Rect(50,100,290,200),"The ProtoPack 3D provides all the art pieces you need to create quickly any prototype using Unity3D. Objects, textures, scenes, scripts and sounds of this demo (and a lot more) are include in the ProtoPack 3D.");
		GUI.Label (new Rect(10,425,100,20),"v 1.3");
		
		// The build indices don't follow the button order: the first button loads 4 and the last
		// loads 5.
		if (GUI.Button (new Rect(100,220,200,20), "Animations Demo Scene")) {
			audio.PlayOneShot (ButtonSound);
			Application.LoadLevel (4);
		}

		if (GUI.Button (new Rect(100,250,200,20), "Car Demo Scene")) {
			audio.PlayOneShot (ButtonSound);
			Application.LoadLevel (1);
		}
		
		if (GUI.Button (new Rect(100,280,200,20), "Plane Demo Scene")) {
			audio.PlayOneShot (ButtonSound);
			Application.LoadLevel (2);
		}
		
		if (GUI.Button (new Rect(100,310,200,20), "Character Demo Scene")) {
			audio.PlayOneShot (ButtonSound);
			Application.LoadLevel (3);
		}
		
		if (GUI.Button (new Rect(100,340,200,20), "Ragdoll Demo Scene")) {
			audio.PlayOneShot (ButtonSound);
			Application.LoadLevel (5);
		}
	}
}
