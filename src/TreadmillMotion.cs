/*
 * Keeps a piece on one horizontal band of a scrolling treadmill, sliding sideways and spinning,
 * wrapped between x = -8 and x = 8.
 */
using UnityEngine;

public class TreadmillMotion : MonoBehaviour {

  public Vector3 centerPoint;
  public float speed = -65;
  private float rotationSpeed;
  private float SetSize = 8;
  private float verticalGap = 4f;

  // Use this for initialization
  void Start () {
    rotationSpeed = Random.Range(40f, 90f);
    if (Random.Range(0f, 1f)<.5f) {
      rotationSpeed = -rotationSpeed;
    }
  }
        
  // Update is called once per frame
  void Update () {

    // Subtracting speed means the default -65 moves the piece right at 65 units per second.
    // Crossing either edge shifts it 16 units to the other side.
    transform.position -= new Vector3(speed*Time.deltaTime, 0,0);
    if (transform.position.x < -SetSize) {
      transform.position += new Vector3(SetSize*2, 0,0);
    }
    if (transform.position.x > SetSize) {
      transform.position -= new Vector3(SetSize*2, 0,0);
    }
    transform.Rotate(new Vector3(0, 0, rotationSpeed*Time.deltaTime));
  }

  public Vector3 getNextCameraTransform() {
    return new Vector3(0, verticalGap, 0);
  }

  public float getSpeed() {
    float newSpeed = Random.Range(1f, 3f);
    if (Random.Range(0f, 1f)<.5f) {
      newSpeed = -newSpeed;
    }
    return newSpeed;
  }

  public void setPosition(int Set, int numberPerWave, int thisObjectNumber) {
    float topPoint = -(verticalGap/2);
    centerPoint = new Vector3(0, topPoint, 0);
    transform.Rotate(new Vector3(0, 0, Random.Range(0, 360)));
    transform.localScale = new Vector3(.6f, .6f, .6f);
    float thisObjectY = verticalGap*Set;

    float thisObjectX;
    // Pieces are spread evenly over a 16-unit span: with 4 per wave, piece 3 starts at x = 12 and
    // wraps to -4 on the first Update. Set n sits at y = -2 + 4n.
    thisObjectX = (thisObjectNumber)*((SetSize*2)/(numberPerWave));
    transform.position = new Vector3(thisObjectX, topPoint+thisObjectY, 0);

  }
}
