/*
 * Draws an iTween info panel with Unity's immediate-mode GUI on every OnGUI call.
 */
using UnityEngine;

public class SampleInfo : MonoBehaviour {

	private void OnGUI () {
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		// BeginHorizontal must pair with EndHorizontal below, or the GUI layout errors.
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		// Button returns true only on the click event, so the site opens once per click.
		if(GUILayout.Button ("http://itween.pixelplacement.com")){
			Application.OpenURL("http://itween.pixelplacement.com");
		}
		GUILayout.EndHorizontal();
	}
}
