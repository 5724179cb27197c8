using UnityEngine;

public class Punkte : MonoBehaviour {

	private int score;
	private bool needsUpdate;

	// The update flag is set when the score was modified.
	public int Score {
		get {
			return score;
		} 
		set {
			// Setting the same value leaves the flag clear, so the label is not rewritten.
			if (value != score) {
				score = value;
				needsUpdate = true;
			}
		}
	}
	
	void Start () {
	}
	
	void Update () {
		// Only write a new text label to the GUI when an actual change was made.
		if (needsUpdate) {
			// The label shows the score only after the next Update, not at the moment it is set.
			guiText.text = string.Format("Punkte: {0}", score);
			needsUpdate = false;
		}
	}
}
