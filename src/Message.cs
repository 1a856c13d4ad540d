using UnityEngine;

// Сообщение уровня: пауза, победа, поражение
public class Message : GameComponentBase {

	public tk2dTextMesh MessageText;

	public tk2dTextMesh TotalScoreText;

	public tk2dTextMesh LevelScoreText;

	public void SetTotalScore(int score) {
		TotalScoreText.text = score.ToString();
		TotalScoreText.Commit();
	}

	public void SetLevelScore(int score) {
		LevelScoreText.text = score.ToString();
		LevelScoreText.Commit();
	}
}
