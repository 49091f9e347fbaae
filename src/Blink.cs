using UnityEngine;

// Blinks an object when enabled
public class Blink : MonoBehaviour
{
	public MonoBehaviour objToBlink;
	public float delay;

	private float timer;

	void OnEnable()
	{
		timer = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= delay)
		{
			// Subtracting keeps the overshoot so toggles stay on the delay's beat; a delay of 0
			// toggles every frame.
			timer -= delay;
			objToBlink.enabled = !objToBlink.enabled;
		}
	}

}
