/*
 * Drives one clickable piece through a tag-based life cycle. setUp tags it "incoming", and it
 * zooms in to z = 0 to become "matchable". A click then hands it to GameLoop as right or wrong
 * according to correctSet. Once tagged "movingToStore", it flies into the next storage slot and
 * becomes "storedMatchable", while "outgoing" and "superMatched" pieces animate until destroyed.
 * Each Update re-reads GameLoop from the main camera and does nothing while the game is paused.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchableObject : MonoBehaviour {

  public bool correctSet;
  public bool lastInLevel;
  public bool active;
  public bool exploded;
  public int storedInSlotNo;

  public int PossibleSupermatchCount;
  public int pulseStep;
  public int pulsingDirection = 1;

  float rotation;
  public bool secondMatchThrowAway; 
  // Use this for initialization
  void Start() {
    PossibleSupermatchCount = 0;
    storedInSlotNo = 0;
    exploded = false;
    // Random.Range with int arguments gives a whole number from -20 to 19, used as the spin in
    // degrees per second while superMatched.
    rotation = UnityEngine.Random.Range(-20, 20);
  }

  void OnMouseDown() {
    GameLoop gameLoop = Camera.main.GetComponent<GameLoop>();
    if (gameLoop.gamePaused == false) {
      if (!gameLoop.isDead) {
        if (!gameLoop.timerRanOutSoWeAreShowingMatches) {
          Debug.Log("Tagtag: "+tag);
          if ( tag == "matchable") {
            if (correctSet) {
              Debug.Log("Clicked "+this.gameObject.name);
              gameLoop.RightOneClicked(this.gameObject);
            } else {
              gameLoop.WrongOneClicked(this.gameObject);
            }
          }

          if (tag == "storedMatchable") {
            // The list starts with this stored piece, and only on-screen "matchable" pieces with
            // the very same Sprite asset are added, so a Count above 1 means at least one live
            // match exists.
            List<GameObject> thisSuperMatchArray = new List<GameObject>();
            thisSuperMatchArray.Add(this.gameObject);
            GameObject[] otherObjects = GameObject.FindGameObjectsWithTag("matchable");
            foreach (GameObject go in otherObjects) {
              if (go.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite) {
                thisSuperMatchArray.Add(go);
              }
            }
            if (thisSuperMatchArray.Count > 1) {
              Debug.Log("******* Calling supermatch");
              gameLoop.superMatch(this.gameObject, thisSuperMatchArray);
            }
          }
        }
      }
    }
  }

  public void setUp(Sprite thisSprite) {
    this.gameObject.tag = "incoming";
    SpriteRenderer thisSpriteRenderer = gameObject.AddComponent(typeof(SpriteRenderer)) as SpriteRenderer;
    thisSpriteRenderer.sprite = thisSprite;
    thisSpriteRenderer.sortingLayerName = "matchables";
    CircleCollider2D thisCircleCollider = this.gameObject.AddComponent<CircleCollider2D>();
    thisCircleCollider.radius = 1.5f; 
    transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 360)));
    //scale
    float scale;
    GameLoop gameLoop = Camera.main.GetComponent<GameLoop>();
    // Larger sets get slightly smaller pieces: 0.68 under 10 per set, 0.65 for 10 to 14, otherwise
    // 0.6.
    if (gameLoop.numberPerSet < 10) {
      scale = .68f;
    } else if (gameLoop.numberPerSet < 15) {
      scale = .65f;
    } else {
      scale = .6f;

    }
    transform.localScale = new Vector3(scale, scale, scale);

    Rigidbody2D rb = this.gameObject.AddComponent<Rigidbody2D>();
    rb.isKinematic = true;
  }

  public void StopPulsating() {
    transform.localScale = new Vector3(.5f, .5f, .5f);
    pulsingDirection = 1;
    PossibleSupermatchCount = 0;
    pulseStep = 0;
  }

  // Update is called once per frame
  void Update() {
    GameLoop gameLoop = Camera.main.GetComponent<GameLoop>();
    if (gameLoop.gamePaused == false) {
      // Pulse: the scale grows 1% a frame for 11 frames, then shrinks 1% for 11. 1.01^11 * 0.99^11
      // is about 0.999, and StopPulsating restores the fixed 0.5 scale afterwards.
      if (PossibleSupermatchCount > 0) {

        if (pulsingDirection == 1) {
          transform.localScale = transform.localScale * 1.01f;
        } else {
          transform.localScale = transform.localScale * 0.99f;
        } 
        pulseStep++;
        if (pulseStep > 10) {
          pulsingDirection = -pulsingDirection;
          pulseStep = 0;
        }
      }

      if (this.gameObject.tag == "movingToStore") {
        int matchesLength = gameLoop.listOfMatchesMade.Count;
        // The target slot index is the number of matches already stored. The first slot is nudged
        // up by 0.1 and the last slot down by 0.1.
        Vector3 targetVec = gameLoop.storageGridArray[matchesLength].transform.position;
        if (matchesLength == 0) {
          targetVec += new Vector3(0, .1f, 0);
        }

        storedInSlotNo = matchesLength;

        if (matchesLength == gameLoop.numberOfSlotsInThisLevel-1) {
          targetVec += new Vector3(0, -.1f, 0);
        }

        // MoveTowards returns the target exactly once it is within one step of 35 * deltaTime, so
        // the equality test below is reached.
        transform.position = Vector3.MoveTowards(transform.position, targetVec, 35 * Time.deltaTime);

        if (this.gameObject.transform.position == targetVec) {
          if (secondMatchThrowAway == false) {
            this.gameObject.transform.localRotation = Quaternion.identity;
            this.gameObject.transform.localScale = new Vector3(.5f, .5f, .5f);
            gameLoop.listOfMatchesMade.Add(this.gameObject);
            // Retagging before the search below keeps this piece out of the movingToStore sweep,
            // which destroys any other piece still heading for a slot.
            this.gameObject.tag = "storedMatchable";
            this.transform.parent = gameLoop.storageUnitHolder.transform;


            gameLoop.fillStorageSlot(matchesLength);

            SpriteRenderer thisSpriteRenderer = GetComponent<SpriteRenderer>();
            thisSpriteRenderer.sortingLayerName = "infront";
            this.name = "Stored matchable "+matchesLength;

            if (gameLoop.listOfMatchesMade.Count >= gameLoop.numberOfSlotsInThisLevel) {
              gameLoop.endingLevel = true;
            }

            GameObject[] objects = GameObject.FindGameObjectsWithTag("movingToStore");
            foreach (GameObject go in objects) {
              Destroy(go);
            }
          }
        }
      }
      if (this.gameObject.tag == "outgoing") {
        GlobalFunctions.ZoomAway(this.gameObject);
        if (this.transform.position.z > 150) {
          Destroy(this.gameObject);
        }
      }
      if (this.gameObject.tag == "incoming") {
        GlobalFunctions.ZoomToPlace(this.gameObject);
        if (this.gameObject.transform.position.z == 0) {
          this.gameObject.tag = "matchable";
        }
      }

      if (this.gameObject.tag == "superMatched") {
        this.gameObject.transform.localScale = this.gameObject.transform.localScale + new Vector3(7f*Time.deltaTime, 7f*Time.deltaTime, 0);
        this.gameObject.transform.Rotate(0, 0, rotation * Time.deltaTime);
        SpriteRenderer thisSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        // Alpha moves a fraction deltaTime * 6.5 toward zero each frame. At 60 fps about 89%
        // remains per frame, so it falls below 0.01 after roughly 40 frames, about two thirds of a
        // second.
        thisSpriteRenderer.material.color = new Color(thisSpriteRenderer.material.color.r, thisSpriteRenderer.material.color.g, thisSpriteRenderer.material.color.b, Mathf.Lerp(thisSpriteRenderer.material.color.a, 0,    Time.deltaTime*6.5f));
        if (thisSpriteRenderer.material.color.a<0.01) {
          Destroy(this.gameObject);
          Destroy(this);
        }
      }
    }
  }
}
