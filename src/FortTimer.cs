using UnityEngine;

// Таймер форта и рудника: секунды до следующей награды
public class FortTimer : MonoBehaviour {

	public tk2dTextMesh TimerText;

	public void UpdateTime(int seconds) {
		TimerText.text = seconds.ToString();
		TimerText.Commit();
	}
}
