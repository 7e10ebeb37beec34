/*
 * Builds a wave of sprite objects split between two circles left and right of the origin. Each
 * frame it orbits each circle around its own center and spins every object in place. CreateWave
 * shuffles the sprite list, sets the directions and per-circle counts, has drawCircle create the
 * objects into arrThisWave, marks two of them as a matching pair and picks spin speeds. Update
 * reads gameLoop, which CreateWave assigns, so CreateWave must run before the first Update.
 * KillWave stops the motion and schedules this component's removal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SeparateCirclesWave : MonoBehaviour {

	//This class controls a Wave's behaviour.
	private GameLoop gameLoop;
	/// <summary>
	/// The first numberPerCircle[0] indices belong to the left circle and the rest to the right;
	/// rotationSpeeds and objectInCircleNumber share these indices.
	/// </summary>
	private GameObject[] arrThisWave;
	public List<Sprite> randomSpriteBag;
	private int[] numberPerCircle; 
	/// <summary>
	/// Orbit sign per circle (0 left, 1 right). A waveModifier outside 0 to 3 leaves both at 0, so
	/// neither circle orbits.
	/// </summary>
	private int[] direction;
	private int[] objectInCircleNumber;
	private float[] rotationSpeeds;
	private float speed = -25f;
	private float explodeTimer;
	private bool hasExploded;
	private Vector3 center1 = new Vector3 (-3.3f, 0, 0);
	private Vector3 center2 = new Vector3 (3.3f, 0, 0);
	private float circleRadius = 2.35f;


	void Awake () {

		hasExploded = false;
		//Adjust speed by level number
		int levelNo = Camera.main.GetComponent<GameLoop>().levelNo;
		// Starts at -25 and loses 5 per level, e.g. level 3 gives -40; from level 15 on the cap
		// holds it at -100.
		speed = speed - (levelNo * 5);
		if (speed < -100) {speed = -100;}
	}
	
	// Update is called once per frame
	void Update () {
		if (!gameLoop.gamePaused){
		if (hasExploded && Time.time > explodeTimer+0.5f) {		//Checks if it's dead and destroyed.
			Destroy (this);
		} else if (!hasExploded) {		//Movement

			int counter = 0;
			for (; counter < arrThisWave.Count(); counter++) {
				GameObject thisGameObject = arrThisWave[counter];
				if (thisGameObject != null && thisGameObject.tag == "matchable") {
					// The index range picks the orbit center, and the circle number that
					// drawCircle stored for this index picks the direction.
					if (counter < numberPerCircle[0]) {
						thisGameObject.transform.RotateAround (center1, Vector3.forward, direction[objectInCircleNumber[counter]] * speed * Time.deltaTime);
					} else if (counter >= numberPerCircle[0]) {
						thisGameObject.transform.RotateAround (center2, Vector3.forward, direction[objectInCircleNumber[counter]] * speed * Time.deltaTime);
					}

					//Still spin around the tiny object
					thisGameObject.transform.Rotate(new Vector3(0,0,rotationSpeeds[counter] * Time.deltaTime));
				}
			}
		}
		}
	}
	
	//Setup
	public void CreateWave(int numberOfItems, int waveModifier, List<Sprite> thisRandomisedSpriteSelection){
		
		//Create random spritebag for this wave
		randomSpriteBag = thisRandomisedSpriteSelection;
		//Randomly shuffle the order.
		for (var i = 0; i < randomSpriteBag.Count; i++){
			// Fisher-Yates shuffle. randomSpriteBag is the caller's List, so the caller sees the
			// new order too. It needs at least numberOfItems sprites, because drawCircle reads one
			// per index.
			var tmp = randomSpriteBag[i];
			var r = Random.Range(i, randomSpriteBag.Count);
			randomSpriteBag[i] = randomSpriteBag[r];
			randomSpriteBag[r] = tmp;
		}

		objectInCircleNumber = new int[numberOfItems];
		direction = new int[2];
		switch (waveModifier){
				case (0):
						direction[0] = 1;
						direction[1] = 1;
						break;
				case (1):
						direction[0] = -1;
						direction[1] = -1;
						break;
				case (2):
						direction[0] = 1;
						direction[1] = -1;
						break;
				case (3):
						direction[0] = -1;
						direction[1] = 1;
						break;
		}

		numberPerCircle = new int[2];
        // An odd count gives the extra item to the left circle, e.g. 7 becomes 4 and 3.
        numberPerCircle[0] = (int)Mathf.Floor(numberOfItems/2);
		numberPerCircle[1] = (int)Mathf.Floor(numberOfItems/2);
		if (numberOfItems % 2 == 1){
		numberPerCircle[0]++;
		}
		gameLoop = Camera.main.GetComponent<GameLoop>();
		arrThisWave = new GameObject[numberOfItems];
		rotationSpeeds = new float[numberOfItems];
		drawCircle(center1, 0, numberPerCircle[0],0);
		drawCircle(center2, numberPerCircle[0], numberPerCircle[1],1);

		//Now select two matches and assign them the same sprite
		int firstMatchGObjNumber = Random.Range(0, numberOfItems);
		int secondMatchGObjNumber = Random.Range(0, numberOfItems);
		while (firstMatchGObjNumber == secondMatchGObjNumber){
			secondMatchGObjNumber = Random.Range(0,numberOfItems);
		}
		Debug.Log (firstMatchGObjNumber + " - " + secondMatchGObjNumber + " dupes");
		var firstSpriteRenderer = arrThisWave[firstMatchGObjNumber].GetComponent<SpriteRenderer>();
		var secondSpriteRenderer = arrThisWave[secondMatchGObjNumber].GetComponent<SpriteRenderer>();
		var firstSprite = firstSpriteRenderer.sprite;
		secondSpriteRenderer.sprite = firstSprite;
		arrThisWave[firstMatchGObjNumber].GetComponent<MatchableObject>().correctSet = true;
		arrThisWave[secondMatchGObjNumber].GetComponent<MatchableObject>().correctSet = true;

		// With randomRotate, each object spins at its own rate between -90 and 90 degrees per
		// second; otherwise every object spins at the wave's orbit speed.
		if (gameLoop.thisLevel.randomRotate){
			for (int i = 0; i < numberOfItems; i++){
				rotationSpeeds[i] = Random.Range(-90f,90f);
			}
		}else{
			for (int i = 0; i < numberOfItems; i++){
				rotationSpeeds[i] = speed;
			}

		}

	}

	private void drawCircle(Vector3 center, int initialOffset, int numberInThisCircle, int thisCircleNumber){
		gameLoop = Camera.main.GetComponent<GameLoop>();

		for (int i = 0; i < numberInThisCircle; i++){
			objectInCircleNumber[i+initialOffset] = thisCircleNumber;
			GameObject thisObject;
			thisObject = new GameObject("Wave "+ gameLoop.storageGridFillCount + " no " + (i + initialOffset));
			var matchableObject = thisObject.AddComponent<MatchableObject>();
			matchableObject.setUp(randomSpriteBag[i+initialOffset]);

			float x = 0f, y = 0f;

			if (i > 0){
			// Integer division, e.g. 5 objects give 360/4 = 90 degrees between ring items. The
			// object at i = 0 stays on the center, so a one-object circle never divides.
			float theta = 360/(numberInThisCircle-1);
			// Adding thisCircleNumber adds one radian to the right circle's angles, so its ring
			// starts turned relative to the left one.
			x = Mathf.Sin(theta * i * Mathf.Deg2Rad + thisCircleNumber) * circleRadius;
			y = Mathf.Cos(theta * i * Mathf.Deg2Rad + thisCircleNumber) * circleRadius;
			}

			thisObject.transform.position = center + new Vector3 (x, y, -25);

			//Add the object to our array of wave objects.
			arrThisWave[i+initialOffset] = thisObject;

			}
	
	}

	public void KillWave(){
		// Retags every "matchable" object in the scene, not only this wave's. Update moves only
		// "matchable" objects, so they stop.
		GameObject[] matches = GameObject.FindGameObjectsWithTag("matchable");
		foreach(GameObject g in matches) {
			g.tag = "outgoing";
		}
		hasExploded = true;
		explodeTimer = Time.time;
	}
}
