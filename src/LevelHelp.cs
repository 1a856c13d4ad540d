using System.Collections;
using UnityEngine;

// Обучение уровня: текст шага; увиденное отмечается в PlayerPrefs "l<N>help"
public class LevelHelp : MonoBehaviour {

	// Тексты шагов; у уровня 1 их три
	public string[] Steps;

	// Сколько секунд виден последний шаг
	public float ShowTime = 5;

	public void ShowLvl1Help1() {
		Show(0, false);
	}

	public void ShowLvl1Help2() {
		Show(1, false);
	}

	public void StartShowHelp1() {
		Show(2, true);
	}

	public void StartShowHelp() {
		Show(0, true);
	}

	// Последний шаг отмечается увиденным и скрывается через ShowTime
	void Show(int step, bool last) {
		var text = GetComponent<tk2dTextMesh>();
		text.text = Steps[step];
		text.enabled = true;
		if (!last) return;
		PlayerPrefs.SetInt("l" + transform.parent.GetComponent<Level>().N + "help", 1);
		PlayerPrefs.Save();
		StartCoroutine(HideLater(text));
	}

	IEnumerator HideLater(tk2dTextMesh text) {
		yield return new WaitForSeconds(ShowTime);
		text.enabled = false;
	}
}
