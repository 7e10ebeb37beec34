/*
 * Builds and animates one wave of clickable pieces: a centre piece and one or two rings around the
 * world origin. CreateWave spawns them through drawCircle, gives two distinct random pieces the
 * same sprite with correctSet raised, and fills per-piece spin rates. Update orbits each piece
 * tagged "matchable" while the game is unpaused. KillWave retags every "matchable" object in the
 * scene as "outgoing" so MatchableObject zooms it away, and half a second later Update removes
 * only this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CircularWave : MonoBehaviour {

  GameObject timerObject;
  GameLoop gameLoop;
  GameObject[] arrThisWave;
  private List<Sprite> randomSpriteBag;
  float[] rotationSpeeds;

  float explodeTimer;
  bool hasExploded;

  /// <summary>
  /// Orbit rate in degrees per second. Awake adjusts it by mode and level, and it is also the
  /// uniform spin rate when random rotation is off.
  /// </summary>
  private float speed = -65f;
  private float circleRadius = 2f;

  // Use this for initialization
  void Awake() {
  
    GameLoop gameLoopReference = Camera.main.GetComponent<GameLoop>();
  
    if (gameLoopReference.gameType.StartsWith("Zen")) {
      speed = speed/2;
    }
    Debug.Log("CIRCLE LEVEL");
    int levelNo = Camera.main.GetComponent<GameLoop>().levelNo;
    // Worked example: level 5 outside Zen gives -65 - 15 = -80, Zen level 2 gives -32.5 - 6 =
    // -38.5, and level 12 outside Zen reaches -101, which is clamped to -100.
    speed = speed-(levelNo*3);
    if (speed<-100f) {
      speed = -100f;
    }
  }

  // Update is called once per frame
  void Update() {
    if (gameLoop.gamePaused == false) {
      if (hasExploded && Time.time>explodeTimer+.5f) {
        Destroy(this);
      } else {
        if (!hasExploded) {
          int count = 0;
          foreach (GameObject go in arrThisWave) {
            // count is raised before the null check so it stays aligned with rotationSpeeds even
            // after a piece has been destroyed.
            count++;
            if (go) {
              if(go.tag == "matchable") { 
                Vector3 theMovement = Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.forward) * go.transform.position;
                // Indices 1 to 6 are the inner ring, which orbits the opposite way to the centre
                // and the outer ring.
                if (count>1 && count < 8) {
                  theMovement = Quaternion.AngleAxis(-speed * Time.deltaTime, Vector3.forward) * go.transform.position;
                }

                go.transform.position = theMovement;
                go.transform.Rotate(new Vector3(0, 0, rotationSpeeds[count-1]*Time.deltaTime)); 
              }
            }
          }
        }
      }
    }
  }

  public void CreateWave(int numberOfSets, List<Sprite> thisRandomisedSpriteSelection) {
    randomSpriteBag = thisRandomisedSpriteSelection;
    gameLoop = Camera.main.GetComponent<GameLoop>();

    arrThisWave = new GameObject[numberOfSets];
    rotationSpeeds = new float[numberOfSets];

    drawCircle(0, 0f, 1);

    // Slot 0 is the centre. The inner ring holds at most six, and any sets beyond seven go on a
    // ring of twice the radius; with 10 sets that is the centre, six at radius 2 and three at
    // radius 4.
    if (numberOfSets > 6) {
      drawCircle(1, circleRadius, 6);
      drawCircle(7, circleRadius*2, numberOfSets-7); 
    } else {
      drawCircle(1, circleRadius, numberOfSets-1);
    }

    int thisCorrectSet1 = Random.Range(0, numberOfSets);
    int thisCorrectSet2 = Random.Range(0, numberOfSets);

    while (thisCorrectSet1 == thisCorrectSet2) {
      thisCorrectSet2 = Random.Range(0, numberOfSets);
    }

    Sprite thisMatchup = arrThisWave[thisCorrectSet1].GetComponent<SpriteRenderer>().sprite;
    arrThisWave[thisCorrectSet2].GetComponent<SpriteRenderer>().sprite = thisMatchup;

    arrThisWave[thisCorrectSet1].GetComponent<MatchableObject>().correctSet= true;
    arrThisWave[thisCorrectSet2].GetComponent<MatchableObject>().correctSet= true;
    if (gameLoop.thisLevel.randomRotate) {
      for (int j = 0; j < numberOfSets; j++) {
        rotationSpeeds[j] = UnityEngine.Random.Range(-90f, 90f);
      }
    } else {
      for (int j = 0; j < numberOfSets; j++) {
        rotationSpeeds[j] = speed;
      }
    }
  }

  private void drawCircle(int initialOffset, float thisCircleRadius, int numberInThisCircle) {
    gameLoop = Camera.main.GetComponent<GameLoop>();
    for (int i = 0; i < numberInThisCircle; i++) {
      GameObject newGameObject = new GameObject("Wave "+gameLoop.storageGridFillCount+" no "+(i+initialOffset)+" of "+numberInThisCircle);
      MatchableObject thisMatchableObject = newGameObject.AddComponent<MatchableObject>();
      thisMatchableObject.setUp(randomSpriteBag[(initialOffset+i)]);

      float innerSpawnX = 0; 
      float innerSpawnY = 0;
      float innerIncrement = 360f/numberInThisCircle;

      innerSpawnX = Mathf.Sin(innerIncrement * Mathf.Deg2Rad * i) * (thisCircleRadius);
      innerSpawnY = Mathf.Cos(innerIncrement * Mathf.Deg2Rad * i) * (thisCircleRadius);
      Vector3 startpos = new Vector3(innerSpawnX, innerSpawnY, -25);
      newGameObject.transform.position = startpos;
      arrThisWave[i+initialOffset] = newGameObject;
    }
  }

  public void KillWave() {
    GameObject[] go = GameObject.FindGameObjectsWithTag("matchable");
    foreach (GameObject g in go) {
      g.tag = "outgoing";
    }
    hasExploded = true;
    explodeTimer = Time.time;
  }
}
