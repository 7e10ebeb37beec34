/*
 * Builds a wave of sprite objects in two, four or six vertical columns. Each frame it scrolls
 * every column up or down and wraps objects that leave the top or bottom round to the other end.
 * CreateWave splits the count over the columns in numberPerLine and has drawLine create each
 * column's objects, in order, into arrThisWave. It then marks two objects as a matching pair and
 * picks spin speeds. Update relies on that index order to tell an object's column, and on
 * gameLoop, which CreateWave assigns. KillWave stops the scrolling and schedules this component's
 * removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class VerticalLinesWave : MonoBehaviour {

	//This class controls a Wave's behaviour.
	private GameLoop gameLoop;
	private GameObject[] arrThisWave;
	private List<Sprite> randomSpriteBag;
	/// <summary>
	/// Objects per column, in arrThisWave order; entries past numberOfLines stay 0.
	/// </summary>
	private int[] numberPerLine;
	private int numberOfLines;
	private float speed = 1f;
	private float[] rotationSpeeds;
	/// <summary>
	/// Full height of a column. drawLine spreads each column's objects over it, and Update wraps by
	/// the same amount, so the spacing stays even after wrapping.
	/// </summary>
	private float lineHeight = 13f;
	private float explodeTimer;
	private bool hasExploded;
	/// <summary>
	/// Columns come in mirrored pairs: 1 and 2 near the middle, 3 and 4 further out, 5 and 6 at the
	/// edges.
	/// </summary>
	private Vector3 center1 = new Vector3 (-1.2f, 0, 0);
	private Vector3 center2 = new Vector3 (1.2f, 0, 0);
	private Vector3 center3 = new Vector3 (-3f, 0, 0);
	private Vector3 center4 = new Vector3 (3f, 0, 0);
	private Vector3 center5 = new Vector3 (-5f, 0, 0);
	private Vector3 center6 = new Vector3 (5f, 0, 0);

	void Awake () {
		hasExploded = false;
		explodeTimer = 0;

		int levelNo = Camera.main.GetComponent<GameLoop>().levelNo;
		// Scroll speed in units per second grows by 0.05 per level, e.g. level 10 gives 1.5.
		speed = 1 + (levelNo/20f);
	}
	
	// Update is called once per frame
	void Update () {
		if (!gameLoop.gamePaused){
		if (hasExploded && Time.time > explodeTimer+0.5f) {		//Checks if it's dead and destroyed.
			Destroy (this);
		} else if (!hasExploded) {		//Movement

			// counter counts every array slot, before the null check, and is 1-based, so an item that
			// leaves the wave does not move the others into another line.
			int counter = 0;
			foreach(GameObject thisGameObject in arrThisWave) {
				counter++;
				if (thisGameObject != null && thisGameObject.tag == "matchable") {
					// Each branch compares counter with running sums of numberPerLine. The first
					// column rises, the second and third fall, the fourth and fifth rise and the
					// last falls.
					if (counter <= numberPerLine[0]){
						thisGameObject.transform.position += new Vector3 (0, speed * Time.deltaTime, 0);
					} else if (counter >= numberPerLine[0] && counter < numberPerLine[0]+numberPerLine[1]) {
						thisGameObject.transform.position -= new Vector3 (0, speed * Time.deltaTime, 0);
					} else if (counter >= numberPerLine[0]+numberPerLine[1] && counter <= numberPerLine[0]+numberPerLine[1]+numberPerLine[2]){
						thisGameObject.transform.position -= new Vector3 (0, speed * Time.deltaTime, 0);
					} else if (counter >= numberPerLine[0]+numberPerLine[1]+numberPerLine[2] && counter <= numberPerLine[0]+numberPerLine[1]+numberPerLine[2]+numberPerLine[3]){
						thisGameObject.transform.position += new Vector3 (0, speed * Time.deltaTime, 0);
					} else if (counter >= numberPerLine[0]+numberPerLine[1]+numberPerLine[2]+numberPerLine[3] && counter <= numberPerLine[0]+numberPerLine[1]+numberPerLine[2]+numberPerLine[3]+numberPerLine[4]){
						thisGameObject.transform.position += new Vector3 (0, speed * Time.deltaTime, 0);
					} else {
						thisGameObject.transform.position -= new Vector3 (0, speed * Time.deltaTime, 0);
					}

					//If it's off screen bring it around again
					if (thisGameObject.transform.position.y > lineHeight/2){
						thisGameObject.transform.position -= new Vector3 (0, lineHeight, 0);
					}
					if (thisGameObject.transform.position.y < -(lineHeight/2)){
						thisGameObject.transform.position += new Vector3 (0, lineHeight, 0);
					}

					//Rotate
					thisGameObject.transform.Rotate(new Vector3(0,0,rotationSpeeds[counter-1] * Time.deltaTime));
				
				}
				
			}
		}
		}
	}
	
	//Setup
	public void CreateWave(int numberOfMatchables, List<Sprite> thisRandomisedSpriteSelection){
		
		//Create random spritebag for this wave
		randomSpriteBag = thisRandomisedSpriteSelection;
		
		numberPerLine = new int[6];

		// More than seven objects always means four or six columns; the inner pair then sits at ±1
		// instead of ±1.2.
		if (numberOfMatchables > 7){
			center1 = new Vector3(-1f,0,0);
			center2 = new Vector3(1f,0,0);
		}

		if (numberOfMatchables < 5){
			numberPerLine[0] = numberOfMatchables;
			numberOfLines = 1;
		}

		// Up to 7 objects use two columns, and an odd count gives the extra object to the first,
		// e.g. 7 becomes 4 and 3.
		if (numberOfMatchables < 8){
			numberPerLine[0] = (int)Mathf.Floor(numberOfMatchables/2);
			numberPerLine[1] = (int)Mathf.Floor(numberOfMatchables/2);
			if (numberOfMatchables % 2 == 1){
				numberPerLine[0]++;
			}
			numberOfLines = 2;
		} else if (numberOfMatchables < 16){
			numberPerLine[0] = (int)Mathf.Floor(numberOfMatchables/4);
			numberPerLine[1] = (int)Mathf.Floor(numberOfMatchables/4);
			numberPerLine[2] = (int)Mathf.Floor(numberOfMatchables/4);
			numberPerLine[3] = (int)Mathf.Floor(numberOfMatchables/4);
			numberOfLines = 4;
			for (int i = 0; i < numberOfMatchables % 4; i++){
				numberPerLine[i]++;
			}
		}else {
			numberPerLine[0] = (int)Mathf.Floor(numberOfMatchables/6);
			numberPerLine[1] = (int)Mathf.Floor(numberOfMatchables/6);
			numberPerLine[2] = (int)Mathf.Floor(numberOfMatchables/6);
			numberPerLine[3] = (int)Mathf.Floor(numberOfMatchables/6);
			numberPerLine[4] = (int)Mathf.Floor(numberOfMatchables/6);
			numberPerLine[5] = (int)Mathf.Floor(numberOfMatchables/6);
			numberOfLines = 6;
			for (int i = 0; i < numberOfMatchables % 6; i++){
				numberPerLine[i]++;
			}
		}

			
		gameLoop = Camera.main.GetComponent<GameLoop>();
		arrThisWave = new GameObject[numberOfMatchables];
		rotationSpeeds = new float[numberOfMatchables];
		// Offsets are running sums of numberPerLine, so each column fills the next block of
		// arrThisWave indices.
		drawLine(center1, 0, numberPerLine[0]);
		if (numberOfLines > 0){
			drawLine(center2, numberPerLine[0], numberPerLine[1]);
		}
		if (numberOfLines > 2){
			drawLine(center3, numberPerLine[0]+numberPerLine[1], numberPerLine[2]);
			drawLine(center4, numberPerLine[0]+numberPerLine[1]+numberPerLine[2],numberPerLine[3]);
		}
		if (numberOfLines > 4){
			drawLine(center5, numberPerLine[0]+numberPerLine[1]+numberPerLine[2]+ numberPerLine[3], numberPerLine[4]);
			drawLine(center6, numberPerLine[0]+numberPerLine[1]+numberPerLine[2]+ numberPerLine[3] + numberPerLine[4], numberPerLine[5]);
		}

		//Now select two matches and assign them the same sprite
		int firstMatchGObjNumber = Random.Range(0, numberOfMatchables);
		int secondMatchGObjNumber = Random.Range(0, numberOfMatchables);
		while (firstMatchGObjNumber == secondMatchGObjNumber){
			secondMatchGObjNumber = Random.Range(0,numberOfMatchables);
		}
		var firstSpriteRenderer = arrThisWave[firstMatchGObjNumber].GetComponent<SpriteRenderer>();
		var secondSpriteRenderer = arrThisWave[secondMatchGObjNumber].GetComponent<SpriteRenderer>();
		var firstSprite = firstSpriteRenderer.sprite;
		secondSpriteRenderer.sprite = firstSprite;
		arrThisWave[firstMatchGObjNumber].GetComponent<MatchableObject>().correctSet = true;
		arrThisWave[secondMatchGObjNumber].GetComponent<MatchableObject>().correctSet = true;
		// Both objects of the pair also get active set to false on their MatchableObject.
		arrThisWave[firstMatchGObjNumber].GetComponent<MatchableObject>().active = false;
		arrThisWave[secondMatchGObjNumber].GetComponent<MatchableObject>().active = false;



		// With randomRotate, each object spins at its own rate between -90 and 90 degrees per
		// second; otherwise each spins at the scroll speed value.
		if (gameLoop.thisLevel.randomRotate){
			for (int i = 0; i < numberOfMatchables; i++){
				rotationSpeeds[i] = Random.Range (-90f,90f);
			}
		}else{
			for (int i = 0; i < numberOfMatchables; i++){
				rotationSpeeds[i] = speed;
			}
			
		}

	}

	private void drawLine(Vector3 center, int initialOffset, int numberInThisline){
		gameLoop = Camera.main.GetComponent<GameLoop>();
		for (int i = 0; i < numberInThisline; i++){
			gameLoop = Camera.main.GetComponent<GameLoop>();
			GameObject thisObject;
			thisObject = new GameObject("Wave "+ gameLoop.storageGridFillCount + " no " + (i + initialOffset));
			var matchableObject = thisObject.AddComponent<MatchableObject>();
			matchableObject.setUp(randomSpriteBag[i+initialOffset]);

			float x = 0f, y = 0f;

			// Places objects lineHeight/n apart from the top down, e.g. 4 objects sit at y 6.5,
			// 3.25, 0 and -3.25. Every column center has y = 0.
			y = center.y + (lineHeight/2) - ((lineHeight/numberInThisline) * i);

			thisObject.transform.position = center + new Vector3 (x, y, -25);

			//Add the object to our array of wave objects.
			arrThisWave[i+initialOffset] = thisObject;
			
		}
		
	}

	public void KillWave(){
		// Retags every "matchable" object in the scene, not only this wave's, which stops Update
		// from moving them; Update removes this component 0.5 seconds after explodeTimer.
		GameObject[] matches = GameObject.FindGameObjectsWithTag("matchable");
		foreach(GameObject g in matches) {
			g.tag = "outgoing";
		}
		hasExploded = true;
		explodeTimer = Time.time;
	}
}
