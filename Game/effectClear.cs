/*
 * Counts elapsed time each frame and destroys the object once timelimit is reached; a timelimit of
 * 0 destroys it on the first frame.
 */
using UnityEngine;
using System.Collections;

public class effectClear : MonoBehaviour {
	
	[SerializeField]
	private float timelimit;

	void Start(){
		StartCoroutine("CheckDestroy");	
	}
	
	private IEnumerator CheckDestroy(){
		float times = 0.0f;
		bool IsCheck = true;
		
		while(IsCheck){	
			times += Time.deltaTime;
			
			if(times >= timelimit){
				toDestroy();	
			}
			yield return null;
		}
	}
	
	private void toDestroy(){
		// The name-based stop matches the name-based start.
		StopCoroutine ("CheckDestroy");
		Destroy (this.gameObject);
	}
}
