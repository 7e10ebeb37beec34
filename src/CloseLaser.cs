/*
 * Draws a temporary laser line from a given point to a fixed world point, then removes it. Fire
 * sets the renderer, start time and duration that Update checks each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseLaser : MonoBehaviour {
   
	private LineRenderer lineOne;
	private float startTime;
	public float duration;


	
	public void Fire(Vector3 position, float laserDuration) {    

		lineOne = transform.gameObject.AddComponent<LineRenderer>();

		duration = laserDuration;

		startTime = Time.time;

		lineOne.enabled = false;
		lineOne.SetVertexCount(2);
		lineOne.SetWidth(0.1f, 0.15f);
		lineOne.SetColors(Color.red, Color.white);
		lineOne.material = new Material(Shader.Find("Particles/Additive"));
		lineOne.enabled = true; 
		lineOne.SetPosition(0, position);
		lineOne.SetPosition(1, new Vector3(-5.5f, -4.58f, 0f));
	}



	void Update(){
		// For example, a laser fired at time 2.0 with duration 0.5 is removed on the first frame
		// after 2.5.
		if (Time.time > startTime + duration){
			Debug.Log("KILLING LASER that was " + duration.ToString());
			lineOne.enabled = false;
			Destroy(lineOne.material);
			Destroy(gameObject);
		}
	}



}
