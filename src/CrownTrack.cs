/*
 * Animates a slider that counts used weeks and tints its handle from the start color to the end
 * color as it fills. ChangeWeek sets a new target, and Update then moves the slider to it over one
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrownTrack : MonoBehaviour
{
	public GameObject trackObject;
	public Slider track;
	public Image handle;
	public Text textDisplay;

	public Color startColor;
	public Color endColor;

	private float targetPosition;
	private float lastPosition;

	private float timer = 1f;

	void Start()
	{
		GlobalState.Get().crownTrack = this;
		handle.color = this.startColor;
	}

	void Update()
	{
		// A timer of exactly 1 means idle. The clamp makes the last frame land exactly on the
		// target.
		if ( this.timer != 1f )
		{
			this.timer += Time.deltaTime;
			if ( this.timer > 1f ) { this.timer = 1f; }

			this.track.value = Mathf.Lerp( this.lastPosition, this.targetPosition, this.timer );

			this.handle.color = Color.Lerp( this.startColor, this.endColor, this.track.value / this.track.maxValue );
		}
	}

	public void ChangeWeek()
	{
		this.trackObject.SetActive(true);
		int weeksRemaining = GlobalState.Get().WeeksRemaining;
		this.textDisplay.text = weeksRemaining.ToString() + " Weeks Remaining";
		// Example: with 10 weeks remaining the slider moves to 5.
		weeksRemaining = 15 - weeksRemaining; // We lose 15 weeks.

		this.lastPosition = this.track.value;
		this.targetPosition = weeksRemaining;
		this.timer = 0f;
	}
}
