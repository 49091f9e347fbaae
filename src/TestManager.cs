/*
 * Runs the rabbit selection panel in two modes: picking four rabbits for a test, or picking one
 * heir when the no-heir button is shown. ProcessClick fills and clears four RabbitsTesting slots
 * through AddRabbit and RemoveRabbit, while TestingAmount counts the picks and RabbitCount shows
 * the prompt. BeginTest and ChooseHeir read that state and hand control to the state manager, and
 * TestRabbit runs the current test on one slot and plays a sound chosen from its result.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public enum TestType {
	NO_TEST, GROWTH, JUDGMENT, QUEST, COMMAND, EMPATHY
}

public class TestManager : MonoBehaviour {
	
	public AudioSource audioSource;
	public AudioClip[] audioClips;
	
	public GameObject RabbitTestPanel;
	
	public Image[] RabbitImages;
	public Text RabbitCount;
	
	/// <summary>
	/// Number of selected rabbits, raised and lowered alongside slot changes in ProcessClick;
	/// BeginTest needs 4 and ChooseHeir needs 1.
	/// </summary>
	public int TestingAmount;
	public Test CurrentTest;
	/// <summary>
	/// Four slots holding indexes into the rabbit manager's list, where -1 marks an empty slot.
	/// </summary>
	public int[] RabbitsTesting;
	
	public GameObject[] TestButtons;
	public GameObject NoHeirButton;
	
	public bool IsTesting;
	
	void Start () {
		GlobalState.Get ().testManager = this;
		RabbitsTesting = new int[] {-1,-1,-1,-1};
	}
	
	public string TestRabbit (int index) {
		
		int comResult;
		RabbitManager rabbitMgr = GlobalState.Get ().rabbitManager;
		// index selects a slot, not a rabbit; the slot's value is what indexes the rabbit list.
		string result = CurrentTest.TestRabbit (rabbitMgr.Rabbits[RabbitsTesting[index]], out comResult);
		
		// Shifts the test's out value by one to pick a clip, so a result of 0 plays audioClips[1];
		// a result that lands past the end of the array plays nothing.
		comResult += 1;
		if (comResult < audioClips.Length) {
			audioSource.PlayOneShot (audioClips[comResult]);
		}
		
		return result;
	}
	
	public void SetTest (Test t) {
		CurrentTest = t;
		RabbitsTesting = new int[] {-1,-1,-1,-1};
	}
	
	public void AssignRabbits (int r1, int r2, int r3, int r4) {
		RabbitsTesting = new int[] {r1,r2,r3,r4};
	}
	
	public bool AddRabbit (int r) {
		// Fills the first empty slot, e.g. {3,5,-1,-1} with r=7 becomes {3,5,7,-1}; returns false
		// when all four slots already hold rabbits.
		int roomLeft = System.Array.FindIndex (RabbitsTesting, (int x) => { return x == -1; });
		if (roomLeft != -1) {
			RabbitsTesting[roomLeft] = r;
			return true;
		}
		return false;
	}
	
	public bool RemoveRabbit (int r) {
		int slot = System.Array.FindIndex (RabbitsTesting, (int x) => { return x == r; });
		if (slot != -1) {
			RabbitsTesting[slot] = -1;
			return true;
		}
		return false;
	}
	
	public void ProcessClick (RabbitSelector r) {
		// With the no-heir button active the panel is in heir mode: a rabbit is added only while
		// none is selected, and clicking the selected one deselects it.
		if (NoHeirButton.activeSelf) {
			int testIndex = System.Array.FindIndex (RabbitsTesting, (int x) => { return x == r.ID; });
			if (testIndex == -1) {
				if (TestingAmount == 0) {
					if (AddRabbit (r.ID)) {
						TestingAmount++;
						r.Select ();
					}
				}
			} else {
				if (RemoveRabbit (r.ID)) {
					TestingAmount--;
					r.Deselect ();
				}
			}
			
			if (TestingAmount == 1) {
				RabbitCount.text = "Is this our heir?";
			} else {
				RabbitCount.text = "Select 1 Heir";
			}
			return;
		}
		if (!IsTesting) {
			return;
		}
		
		int trueIndex = System.Array.FindIndex (RabbitsTesting, (int x) => { return x == r.ID; });
		if (trueIndex == -1) {
			if (AddRabbit (r.ID)) {
				TestingAmount++;
				r.Select ();
			}
		} else {
			if (RemoveRabbit (r.ID)) {
				TestingAmount--;
				r.Deselect ();
			}
		}
		
		if (TestingAmount == 4) {
			RabbitCount.text = "Ready!";
		} else {
			// Counts down the remaining picks, e.g. one selected rabbit shows "3 More Rabbits
			// Needed".
			RabbitCount.text = (4 - TestingAmount).ToString () + " More Rabbits Needed";
		}
	}
	
	public void ShowTestPanel () {
		List <Rabbit> rabbits = GlobalState.Get ().rabbitManager.Rabbits;
		// Each rabbit owns three consecutive images, so rabbit 2 fills images 6, 7 and 8; a size
		// mismatch logs an error and leaves the panel closed.
		if (RabbitImages.Length != rabbits.Count * 3) {
			Debug.LogError ("Not the same number of images for rabbit selection!");
			return;
		}
		
		RabbitsTesting = new int[] {-1,-1,-1,-1};
		RabbitCount.text = "4 More Rabbits Needed";
		for (int dex=0; dex<rabbits.Count; dex++) {
			RabbitImages[dex * 3].sprite = rabbits[dex].SelectionSprite[0];
			RabbitImages[dex * 3].color = rabbits[dex].SpriteColor[0];
			RabbitImages[dex * 3 + 1].sprite = rabbits[dex].SelectionSprite[1];
			RabbitImages[dex * 3 + 1].color = rabbits[dex].SpriteColor[1];
			RabbitImages[dex * 3 + 2].sprite = rabbits[dex].SelectionSprite[2];
			RabbitImages[dex * 3 + 2].color = rabbits[dex].SpriteColor[2];
		}
		
		foreach (GameObject button in TestButtons) {
			button.SetActive (true);
		}
		NoHeirButton.SetActive (false);
		RabbitTestPanel.SetActive (true);
	}
	
	public void ShowTestPanelNoTests () {
		List <Rabbit> rabbits = GlobalState.Get ().rabbitManager.Rabbits;
		if (RabbitImages.Length != rabbits.Count * 3) {
			Debug.LogError ("Not the same number of images for rabbit selection!");
			return;
		}
		
		RabbitsTesting = new int[] {-1,-1,-1,-1};
		for (int dex=0; dex<rabbits.Count; dex++) {
			RabbitImages[dex * 3].sprite = rabbits[dex].SelectionSprite[0];
			RabbitImages[dex * 3].color = rabbits[dex].SpriteColor[0];
			RabbitImages[dex * 3 + 1].sprite = rabbits[dex].SelectionSprite[1];
			RabbitImages[dex * 3 + 1].color = rabbits[dex].SpriteColor[1];
			RabbitImages[dex * 3 + 2].sprite = rabbits[dex].SelectionSprite[2];
			RabbitImages[dex * 3 + 2].color = rabbits[dex].SpriteColor[2];
		}
		
		foreach (GameObject button in TestButtons) {
			button.SetActive (false);
		}
		NoHeirButton.SetActive (true);
		RabbitCount.text = "Select 1 Heir";
		RabbitTestPanel.SetActive (true);
	}
	
	public void CloseTestPanel () {
		RabbitTestPanel.SetActive (false);
		NoHeirButton.SetActive (false);
		IsTesting = false;
	}
	
	public void BeginTest (string tIndex) {
		// Enum.Parse needs a TestType member name such as "GROWTH" and throws on other strings;
		// NO_TEST parses but matches no case, so CurrentTest stays unchanged.
		TestType type = (TestType) System.Enum.Parse (typeof(TestType), tIndex);
		if (TestingAmount == 4) {
			if (audioClips.Length > 2)
				audioSource.PlayOneShot (audioClips[2]);
			switch (type) {
				case TestType.COMMAND:
					CurrentTest = Test.GenerateCommandTest ();
					break;
				case TestType.GROWTH:
					CurrentTest = Test.GenerateGrowthTest ();
					break;
				case TestType.JUDGMENT:
					CurrentTest = Test.GenerateJudgmentTest ();
					break;
				case TestType.QUEST:
					CurrentTest = Test.GenerateQuestTest ();
					break;
				case TestType.EMPATHY:
					CurrentTest = Test.GenerateEmpathyTest ();
					break;
			}
			// Resets the count but keeps the slot contents, which TestRabbit reads by slot index.
			TestingAmount = 0;
			// Signals the state manager to move on, using the same method name TextBox sends when
			// its messages run out.
			GlobalState.Get ().stateManager.MessageComplete ();
		} else {
			if (audioClips.Length > 0) {
				audioSource.PlayOneShot (audioClips[0]);
			}
		}
	}
	
	public void ChooseHeir () {
		if (TestingAmount == 1) {
			int heirId = -1;
			for (int dex=0; dex<RabbitsTesting.Length; dex++) {
				if (RabbitsTesting[dex] != -1) {
					heirId = RabbitsTesting[dex];
					break;
				}
			}
			GlobalState.Get ().stateManager.ChooseHeir (heirId);
		} else if (TestingAmount == 0) {
			RabbitCount.text = "But which rabbit?";
		} else {
			RabbitCount.text = "Select Only 1 Heir!";
		}
	}
	
	public void ChooseNoHeir () {
		// Passes -1, the empty-slot marker, in place of a rabbit index.
		GlobalState.Get ().stateManager.ChooseHeir (-1);
	}
}
