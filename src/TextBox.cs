/*
 * Queues dialogue messages and shows them one at a time in a text box with an optional speaker
 * name and portraits. DisplayMessage loads the queue; Update shows the first entry as soon as the
 * box is hidden, then advances one message per key press. A press after the last message hides the
 * box and sends MessageComplete to the object registered with the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public enum GameState {
	NO_STATE, SETUP, INTRO, WEEK_START, ADVISORS, ADVISORS_FINISH, TEST, TEST_FINISH,
	EVENT, EVENT_FINISH, ADVISOR_RESULTS, TEST_RESULTS, WEEK_END, END_GAME
}

public enum StatType {
	KINDNESS, COURAGE, WISDOM, LEADERSHIP, PLANNING
}

public class TextBox : MonoBehaviour {
	public GameObject textBox;
	public Text displayText;
	public GameObject moreText;
	
	public Image[] PortraitTarget;
	
	public Text displayNameText;
	public GameObject displayName;
	
	/// <summary>
	/// Receives MessageComplete when the queue runs out; set only when DisplayMessage accepts a
	/// list.
	/// </summary>
	private MonoBehaviour objToNotify;

	/// <summary>
	/// Pending messages; the one on screen has already been removed, so Count covers only what is
	/// still to come.
	/// </summary>
	private List <Message> Messages;

	// Use this for initialization
	void Start () {
		this.Messages = new List<Message> ();
		GlobalState.Get ().textBox = this;
	}
	
	// Update is called once per frame
	public void Update () {
		// A hidden box with queued messages opens on the next frame without waiting for a key
		// press.
		if (!textBox.activeSelf) {
			if (this.Messages.Count > 0) {
				this.displayText.text = this.Messages [0].Msg;
				if (this.Messages[0].Speaker != string.Empty) {
					displayNameText.text = this.Messages[0].Speaker;
					displayName.gameObject.SetActive (true);
				} else {
					displayNameText.text = string.Empty;
					displayName.gameObject.SetActive (false);
				}
				foreach (Image img in this.PortraitTarget) {
					img.gameObject.SetActive (false);
				}
				if (this.Messages[0].SpeakerImage != null && this.Messages[0].SpeakerImage.Length > 0) {
					// Shows only as many portraits as targets, sprites and colours all allow, e.g.
					// 3 targets, 2 sprites and 2 colours show two; a null sprite leaves its target
					// hidden.
					int cap = Mathf.Min (this.PortraitTarget.Length, this.Messages[0].SpeakerImage.Length);
					cap = Mathf.Min (cap, this.Messages[0].SpriteColor.Length);
					for (int dex=0; dex<cap; dex++) {
						if (this.Messages[0].SpeakerImage[dex] != null) {
							this.PortraitTarget[dex].sprite = this.Messages[0].SpeakerImage[dex];
							this.PortraitTarget[dex].gameObject.SetActive (true);
							this.PortraitTarget[dex].color = this.Messages[0].SpriteColor[dex];
						}
					}
				}
				this.Messages.RemoveAt(0);
				if (this.Messages.Count > 0) {
					this.moreText.SetActive (true);
				} else {
					this.moreText.SetActive(false);
				}
				this.textBox.SetActive(true);
			}
		} else {
			if (GlobalState.Get().isGamePaused)
				return;
			if (Input.anyKeyDown) {
				// A press while Home or Escape is held does not advance the text.
				if (Input.GetKey (KeyCode.Home) ||  Input.GetKey (KeyCode.Escape))
					return;
				if (this.Messages.Count == 0) {
					this.textBox.SetActive(false);
					if (this.objToNotify != null) {
						this.objToNotify.SendMessage("MessageComplete", SendMessageOptions.DontRequireReceiver);
					}
				} else {
					this.displayText.text = this.Messages [0].Msg;
					if (this.Messages[0].Speaker != string.Empty) {
						displayNameText.text = this.Messages[0].Speaker;
						displayName.gameObject.SetActive (true);
					} else {
						displayNameText.text = string.Empty;
						displayName.gameObject.SetActive (false);
					}
					foreach (Image img in this.PortraitTarget) {
						img.gameObject.SetActive (false);
					}
					if (this.Messages[0].SpeakerImage != null && this.Messages[0].SpeakerImage.Length > 0) {
						int cap = Mathf.Min (this.PortraitTarget.Length, this.Messages[0].SpeakerImage.Length);
						cap = Mathf.Min (cap, this.Messages[0].SpriteColor.Length);
						for (int dex=0; dex<cap; dex++) {
							if (this.Messages[0].SpeakerImage[dex] != null) {
								this.PortraitTarget[dex].sprite = this.Messages[0].SpeakerImage[dex];
								this.PortraitTarget[dex].gameObject.SetActive (true);
								this.PortraitTarget[dex].color = this.Messages[0].SpriteColor[dex];
							}
						}
					}
					this.Messages.RemoveAt(0);
					if (this.Messages.Count > 0) {
						this.moreText.SetActive (true);
					} else {
						this.moreText.SetActive(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// With ignoreMessages true the queue is cleared and the box hidden, so the new list opens next
	/// frame; with false the list is accepted only when the queue is empty, otherwise it is dropped
	/// and false is returned.
	/// </summary>
	public bool DisplayMessage (List <Message> Msgs, UnityEngine.MonoBehaviour notify = null, bool ignoreMessages = true) {
		if (ignoreMessages) {
			this.Messages.Clear();
			this.textBox.SetActive (false);
		}
		if (this.Messages.Count == 0) {
			this.Messages.AddRange (Msgs);
			this.objToNotify = notify;
			return true;
		}
		return false;
	}
}
