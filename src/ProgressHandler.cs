/*
 * Subscribes to score and combo notifications while enabled and unsubscribes when disabled; both
 * handlers are empty.
 */
using UnityEngine;

public class ProgressHandler : MonoBehaviour {

	void OnEnable () {
		GameNotification.scoreUpdate += OnScoreUpdate;
		GameNotification.comboFinish += OnComboUpdate;
	}
	
	void OnDisable() {
		GameNotification.scoreUpdate -= OnScoreUpdate;
		GameNotification.comboFinish -= OnComboUpdate;
	}

	void OnScoreUpdate( int score ) {
	}
	void OnComboUpdate( int combo ) {
	}
}
