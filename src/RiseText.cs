using UnityEngine;

// Moves the object upward until it reaches the end height.
public class RiseText : MonoBehaviour
{
	public float yEnd;
	public float speed = 1f;

	private RectTransform r;


	public void Update()
	{
		// If we haven't reached the final position, move up.
		if ( this.transform.localPosition.y < this.yEnd )
		{
			// Speed is in units per second in world space, while the stop check uses local y.
			this.transform.position = this.transform.position + ( Vector3.up * this.speed * Time.deltaTime );
		}
	}
}
