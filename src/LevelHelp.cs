using UnityEngine;

// Обучение уровня; увиденное отмечается в PlayerPrefs "l<N>help"
public class LevelHelp : MonoBehaviour {

	public void ShowLvl1Help1() {
	}

	public void ShowLvl1Help2() {
	}

	public void StartShowHelp1() {
	}

	public void StartShowHelp() {
	}
}
