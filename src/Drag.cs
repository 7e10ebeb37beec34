/*
 * Drags a storage group vertically with the mouse by moving this object's parent, clamped to
 * bounds built from the game loop's storage sizes. A press that moves less than 0.5 units is
 * passed to the game loop as a click for this position number.
 */
using UnityEngine;

class Drag : MonoBehaviour
{
	private bool dragging = false;
	private float distance;
	private GameLoop gameLoop;
	public int positionNumber;
	private Vector3 startPoint;
	
	private Color mouseOverColor = Color.blue;
	private Color originalColor = Color.yellow;


	void Start() {
		gameLoop = Camera.main.GetComponent<GameLoop>();
	}

	
	void OnMouseEnter()
	{
	
	}
	void OnMouseExit()
	{

	}
	void OnMouseDown()

	{
		// Dragging is enabled only above six slots, but the start point is always recorded for the
		// click test.
		if(gameLoop.numberOfSlotsInThisLevel > 6)
		{
			distance = Vector3.Distance(transform.position, Camera.main.transform.position);
			dragging = true;
		}
		startPoint = transform.position;

	}
	
	void OnMouseUp()
	{
		dragging = false;

		float distanceDragged = (startPoint - transform.position).magnitude;

		if(distanceDragged < 0.5f){
			gameLoop.dragProbablyASupermatchClick(positionNumber);
		}


	}

	void Update()
	{
		if (dragging == true)
		{

			gameLoop.storageGridJustScrolled = true;
			Vector3 difference;

			Vector3 initialOrigin = transform.position;

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); 
			Vector3 rayPoint = ray.GetPoint(distance);

			rayPoint.x = transform.position.x;
			rayPoint.z = transform.position.z;


			//constrain the new position vertically to the storage bounds
			float dragBoundYPos = gameLoop.yPositionOfStorageUnit;
			
			if(positionNumber > 0){
				dragBoundYPos += gameLoop.storageItemHeight;
			}
			
			if(positionNumber > 1){
				dragBoundYPos += gameLoop.storageCapHeight * (positionNumber - 1);
			}
			
			if(rayPoint.y > (dragBoundYPos + 0.215f))
			{
				rayPoint.y = dragBoundYPos + 0.215f;
			}
			
			// Lower bound example: with 8 slots it lies 2.9 item heights below the base bound.
			if(rayPoint.y < dragBoundYPos - ((gameLoop.numberOfSlotsInThisLevel-5.1f)*gameLoop.storageItemHeight)) 
			{
				rayPoint.y = dragBoundYPos - ((gameLoop.numberOfSlotsInThisLevel-5.1f)*gameLoop.storageItemHeight);
			}
			
			
			
			
			difference = rayPoint - (initialOrigin );
			// The parent moves, so the whole group scrolls with this object.
			transform.parent.position += (difference);
	
			}
		
	}
}
