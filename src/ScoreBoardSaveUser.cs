using ru.evrevex.logic;
using UnityEngine;

// Ввод и сохранение имени игрока, отправка его очков на сервер рекордов
public class ScoreBoardSaveUser : GameComponentBase {

	// false в уровне: только обработка событий
	public bool InitBtns = true;

	public tk2dTextMesh nameText; // Набираемое имя
	public tk2dSimpleButton saveBtn; // Сохранить имя

	void Start() {
		if (InitBtns) {
			saveBtn.OnClickEnable += (sender, e) => Save();
		}
	}

	// Набранный за кадр текст дописываем к имени
	void Update() {
		if (InitBtns) {
			nameText.text += Input.inputString;
		}
	}

	// Набранное имя становится именем игрока, его сумма очков уходит на сервер
	private void Save() {
		if (nameText.text.Length == 0) {
			return;
		}
		ScoreBoardData.userName = nameText.text;
		LeaderboardServer.Submit(ScoreBoardData.userName, ScoreBoardData.gameScore);
		GetComponent<ScoreBoardScores>().ShowTops();
	}

	public override void Do(params object[] args) {
		var e = (LogicEventArgs)args[0];
		if (e.EventName == "on_save_score" && ScoreBoardData.userName.Length > 0) {
			LeaderboardServer.Submit(ScoreBoardData.userName, (int)e.Args[0]);
		}
	}
}
