using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// Табло игры с призовыми
public class ScoreTable : MonoBehaviour {

	/// <summary>
	/// Number of board rows. Awake spreads them evenly between the two prototypes, so there are 11
	/// gaps.
	/// </summary>
	private const int COUNT_RECORDS = 12; // Количество позиций в первичной табели

	public tk2dTextMesh prototypeBottomRight; // Прототип правой части строки
	public tk2dTextMesh prototypeTopLeft; // Прототип левой части строки

	private tk2dTextMesh[] meshUsers	= new tk2dTextMesh[COUNT_RECORDS];  // Имена
	private tk2dTextMesh[] meshScores	= new tk2dTextMesh[COUNT_RECORDS];  // Счет

	// Создаем строки табло из прототипов
	void Awake () {
		// Смещение по Y для TopLeft
		float offsetTopLeft = prototypeTopLeft.transform.localPosition.y;
		// Смещение по Y для BottomRight
		float offsetBottomRight = (offsetTopLeft-prototypeBottomRight.transform.localPosition.y) / (COUNT_RECORDS-1);

		// Позиции по Y для левой и правой частей строки
		Vector3 PositionTopLeft = prototypeTopLeft.transform.localPosition;
		// Row step: the vertical distance between the prototypes divided by 11. For example, tops
		// at y 100 and 0 give a step of about 9.09.
		Vector3 PositionBottomRight = prototypeBottomRight.transform.localPosition;

		// Names are laid out downward from the top prototype. Scores are laid out upward from the
		// bottom prototype.
		for (int i = 0; i < COUNT_RECORDS; i++) {
			// Делаем копию прототипа
			tk2dTextMesh text = Instantiate(prototypeTopLeft) as tk2dTextMesh;
			text.transform.parent = transform;
			text.transform.localScale = new Vector3(1f, 1f, 1f);
			text.transform.localPosition = PositionTopLeft;
			text.name = "User " + (i + 1);
			this.meshUsers[i] = text;
			PositionTopLeft.y-= offsetBottomRight;

			// Делаем копию прототипа
			tk2dTextMesh text2 = Instantiate(prototypeBottomRight) as tk2dTextMesh;
			text2.transform.parent = transform;
			text2.transform.localScale = new Vector3(1f, 1f, 1f);
			text2.transform.localPosition = PositionBottomRight;
			text2.name = "Score " + (COUNT_RECORDS-i);
			// Scores are created bottom-up but stored in reverse order, so meshScores[i] sits on
			// the same row as meshUsers[i].
			this.meshScores[COUNT_RECORDS - i - 1] = text2;
			PositionBottomRight.y+= offsetBottomRight;
		}

		// This must run after the loop, because Reset walks both arrays and every slot must
		// already hold a mesh.
		Reset();

		// Уничтожаем прототипы
		DestroyObject(prototypeTopLeft);
		DestroyObject(prototypeBottomRight);

		Hide();
	}

	// Показываем табло с отформатированными и ограниченными до 12 упорядоченными записями
	public void Show(List<ScoreTableItem> items)
	{
		// Clears any rows left from an earlier Show, because a shorter list does not overwrite the
		// lower rows.
		Reset();

		// Перед началом формирования выводимого списка упорядочим список
		if (items.Count > 1)
			Sorting(items);

		// Entries that belong to the current player, matched by name only.
		var playerItems = items.Where(x=>x.UserName==ScoreBoardData.userName).ToList();
		// Если в списке нет записи с текущим игроком (попал без своей записи) - подмениваем последний 
		// элемент (записи созданы по ТЗ с нулем) элементом с данными текущего игрока
		if (playerItems.Count == 0) {
			// Подменяем предпоследнего игрока на виртуального игрока с именем "..."
			items [items.Count - 2].UserName = "...";
			// Expects at least two items. A score of -1 makes the "..." row show a blank score,
			// because only positive scores are printed.
			items [items.Count - 2].UserScore = -1;

			// Подменяем последнего игрока на записи из игровой информации.
			items [items.Count - 1].UserName = ScoreBoardData.userName;
			// This entry keeps its place after the sort, so the player always appears in the last
			// shown position.
			items [items.Count - 1].UserScore = ScoreBoardData.gameScore;
		}

		// Выводим полученный упорядоченный табель в табло
		for (var i = 0; i < items.Count && i < COUNT_RECORDS; i++) {
			meshUsers [i].text = items [i].UserName;
			meshUsers [i].Commit ();

			// Zero and negative scores show as blank.
			meshScores [i].text = items [i].UserScore > 0 ? items [i].UserScore.ToString () : string.Empty;
			meshScores [i].Commit ();
		}
	}

	// Сортировка пузырьком для 12 элементное
	private void Sorting(List<ScoreTableItem> items) {
		// Runs Count passes of adjacent swaps, which sorts by score in descending order.
		var counter = items.Count;
		while (counter-- > 0)
			for (int j = 0; j < items.Count - 1; j++) {
				if (items [j].UserScore < items [j + 1].UserScore) {
					var tmp = items [j];
					items [j] = items [j + 1];
					items [j + 1] = tmp;
				} else if (items [j].UserScore == items [j + 1].UserScore 
						&& items [j].UserName == items [j + 1].UserName) {
					// Two neighbouring entries with the same name and score count as a duplicate,
					// and one of them is removed. The list shrinks while the loop is still
					// running.
					items.RemoveAt (j);
				}
			}
	}

	// Скрыть сам компонент
	public void Hide() {
		Reset ();
	}

	// Сбрасываем данные представленные в табло
	public void Reset() {
		foreach (var item in meshScores) {
			item.text = string.Empty;
		}
		foreach (var item in meshUsers) {
			item.text = string.Empty;
		}
	}

}

public class ScoreTableItem {
	public ScoreTableItem(string userName, double score) {
		this.UserName = userName;
		this.UserScore = score;
	}
	public string UserName { get; set; }
	public double UserScore { get; set; }
}
