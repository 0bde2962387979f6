using UnityEngine;

public class SwipeControl : MultiTouchable
{
	private int touchCount;			// Holds how many fingers are touching this at the moment.
	private float initCoord;		// Holds the initial position of the first touch.
	public bool brake;				// Indicates if the touch means brake or not.
	public bool nitro;				// Indicates if the touch means nitro or not.

	private float coordFactor;					// Holds a helper to calculate ui coordinates.
	public float treshold = 0.2f;				// Holds how much the touch has to swipe before it's registered.

	private void Awake()
	{
		coordFactor = 1f / Screen.height;
	}

	private void Start() 
	{
		
	}
	
	public override void OnTouchDown(Vector2 position)
	{
		touchCount++;

		// Only the first finger sets the swipe origin; extra fingers just count so release waits
		// for all.
		if (touchCount == 1)
			initCoord = position.y;
	}

	public override void OnTouchDrag(Vector2 position)
	{
		if (!brake && !nitro)
		{
			var yDiff = (position.y - initCoord) * coordFactor;

			if (yDiff > treshold)
			{
				brake = true;
			}
			else if (yDiff < -treshold)
			{
				nitro = true;
			}
		}
	}
	
	public override void OnTouchUp()
	{
		touchCount--;

		// Brake and nitro latch until every finger lifts, and only one of them can latch per
		// touch.
		if (touchCount == 0)
		{
			brake = false;
			nitro = false;
		}
	}
}
