/*
 * Builds a wave of sprite objects in rings around the world origin. Each frame it turns each ring
 * about the z axis and spins each object in place. CreateWave sets the three ring directions and
 * has drawCircle place one object at the center, up to six on the first ring and the rest on an
 * outer ring. It then marks two objects as a matching pair and picks spin speeds. Update reads
 * gameLoop, which CreateWave assigns, so CreateWave must run first. KillWave stops the motion and
 * schedules this component's removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpiralWave : MonoBehaviour {

	//This class controls a Wave's behaviour.
	private GameLoop gameLoop;
	private GameObject[] arrThisWave;
	private List<Sprite> randomSpriteBag;
	private int[] direction;
	private float[] rotationSpeeds;
	private float speed = -65f;
	private float explodeTimer;
	private bool hasExploded;
	private float circleRadius = 2f;


	void Awake () {
		hasExploded = false;
		Debug.Log ("SPIRAL LEVEL");
		//Adjust speed by level number
		int levelNo = Camera.main.GetComponent<GameLoop>().levelNo;
		// -65 minus 3 per level, capped at -100, then halved in Zen modes, e.g. level 5 gives -80,
		// or -40 in Zen.
		speed = speed - (levelNo * 3);
		if (speed < -100) {speed = -100;}
		if (Camera.main.GetComponent<GameLoop>().gameType.StartsWith("Zen")){
			speed = speed / 2;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!gameLoop.gamePaused){
		if (hasExploded && Time.time > explodeTimer+0.5f) {		//Checks if it's dead and destroyed.
			Destroy (this);
		} else if (!hasExploded) {		//Movement
			int counter = 0;
			// counter becomes 1-based before the null check, so it follows the ring layout from
			// CreateWave: 1 is the center, 2 to 7 the first ring at half speed, and 8 and above
			// the outer ring at 0.35 of speed.
			foreach(GameObject thisGameObject in arrThisWave) {
				counter++;
				if (thisGameObject != null && thisGameObject.tag == "matchable") {
					// Rotating the position vector turns it about the world origin, where
					// drawCircle centers every ring; the center object at (0,0,-25) stays put.
					Vector3 newTransform = Quaternion.AngleAxis(direction[0] * speed * Time.deltaTime, Vector3.forward) * thisGameObject.transform.position;
					if (counter > 1 && counter < 8){
						newTransform = Quaternion.AngleAxis(direction[1] * speed * 0.5f * Time.deltaTime, Vector3.forward) * thisGameObject.transform.position;
					}
					if (counter > 7){
						newTransform = Quaternion.AngleAxis(direction[2] * speed * 0.35f * Time.deltaTime, Vector3.forward) * thisGameObject.transform.position;
					}
					thisGameObject.transform.position = newTransform;
				
					//Still spin around the tiny object
					thisGameObject.transform.Rotate(new Vector3(0,0,rotationSpeeds[counter-1] * Time.deltaTime));
			
				}
				
			}
		}
		}
	}
	
	//Setup
	public void CreateWave(int numberOfSets, int waveModifier, List<Sprite> thisRandomisedSpriteSelection){

		randomSpriteBag = thisRandomisedSpriteSelection;

		// Only indices 0 to 2 are used, one per ring. A waveModifier outside 0 to 3 leaves them at
		// 0, and nothing orbits.
		direction = new int[4];
		switch (waveModifier){
		case (0):
			direction[0] = 1;
			direction[1] = 1;
			direction[2] = 1;
			break;
		case (1):
			direction[0] = -1;
			direction[1] = -1;
			direction[2] = -1;
			break;
		case (2):
			direction[0] = -1;
			direction[1] = 1;
			direction[2] = -1;
			break;
		case (3):
			direction[0] = 1;
			direction[1] = -1;
			direction[2] = 1;
			break;
	}

		gameLoop = Camera.main.GetComponent<GameLoop>();
		arrThisWave = new GameObject[numberOfSets];
		rotationSpeeds = new float[numberOfSets];
		drawCircle(0, 0f, 1);
		// With 6 objects or fewer, all but the center go on the first ring. Above that, the first
		// ring holds six, e.g. 11 objects give 1, 6 and 4.
		if (numberOfSets > 6){
			drawCircle(1, circleRadius, 6);
			drawCircle(7, circleRadius * 2, numberOfSets-7);	
		} else {
			drawCircle(1, circleRadius, numberOfSets-1);
		}
		
		//Now select two matches and assign them the same sprite
		int firstMatchGObjNumber = Random.Range(0, numberOfSets);
		int secondMatchGObjNumber = Random.Range(0, numberOfSets);
		while (firstMatchGObjNumber == secondMatchGObjNumber){
			secondMatchGObjNumber = Random.Range(0,numberOfSets);
		}
		var firstSpriteRenderer = arrThisWave[firstMatchGObjNumber].GetComponent<SpriteRenderer>();
		var secondSpriteRenderer = arrThisWave[secondMatchGObjNumber].GetComponent<SpriteRenderer>();
		var firstSprite = firstSpriteRenderer.sprite;
		secondSpriteRenderer.sprite = firstSprite;
		arrThisWave[firstMatchGObjNumber].GetComponent<MatchableObject>().correctSet = true;
		arrThisWave[secondMatchGObjNumber].GetComponent<MatchableObject>().correctSet = true;



		if (gameLoop.thisLevel.randomRotate){
			for (int i = 0; i < numberOfSets; i++){
				rotationSpeeds[i] = Random.Range(-90f,90f);
			}
		}else{
			for (int i = 0; i < numberOfSets; i++){
				rotationSpeeds[i] = speed;
			}
			
		}

	}

	private void drawCircle(int initialOffset, float thisCircleRadius, int numberInThisCircle){
		gameLoop = Camera.main.GetComponent<GameLoop>();
		for (int i = 0; i < numberInThisCircle; i++){
			GameObject thisObject;
			thisObject = new GameObject("Wave "+ gameLoop.storageGridFillCount + " no " + (i + initialOffset));
			var matchableObject = thisObject.AddComponent<MatchableObject>();
			matchableObject.setUp(randomSpriteBag[i+initialOffset]);

			float x = 0f, y = 0f;

			// Integer division, e.g. 360/6 = 60 degrees. The object at i = 0 of each ring sits
			// straight above the origin at y equal to the radius.
			float theta = 360/numberInThisCircle;
			x = Mathf.Sin(theta * i * Mathf.Deg2Rad) * thisCircleRadius;
			y = Mathf.Cos(theta * i * Mathf.Deg2Rad) * thisCircleRadius;

			thisObject.transform.position = new Vector3 (x, y, -25);

			//Add the object to our array of wave objects.
			arrThisWave[i+initialOffset] = thisObject;
			
		}
		
	}

	/// <summary>
	/// Retags every "matchable" object in the scene, which stops Update from moving them; Update
	/// removes this component 0.5 seconds later.
	/// </summary>
	public void KillWave(){
		GameObject[] matches = GameObject.FindGameObjectsWithTag("matchable");
		foreach(GameObject g in matches) {
			g.tag = "outgoing";
		}
		hasExploded = true;
		explodeTimer = Time.time;
	}
}
