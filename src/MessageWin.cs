using UnityEngine;

// Сообщение о пройденной странице уровней со званием игрока
public class MessageWin : GameComponentBase {

	public tk2dTextMesh MessageText;

	public tk2dTextMesh TotalScoreAmountText;

	public tk2dTextMesh Rank;
}
