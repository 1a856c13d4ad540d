/*
 * Builds the help, credits, achievements and leaderboard screen prefabs. Each screen gets a
 * ButtonsBase with its back button, and the help screen also gets a forward button for paging.
 */
using System.Linq;
using UnityEngine;

public static partial class Layout {

	// Помощь: три страницы по одному тексту
	static GameObject Help(Transform prefabs) {
		var screen = Obj<HelpScreen>("HelpScreen", prefabs);
		screen.pages = new[] {
			Text("Page1", screen.transform, "Click your building, then a target: half of its troops march there and capture it if they outnumber the garrison."),
			Text("Page2", screen.transform, "Buildings earn gold. Spend it on the upgrade buttons of your buildings: more gold, more troops."),
			Text("Page3", screen.transform, "Capture the enemy castle to win. The faster you win, the more stars and score you get."),
		};
		Buttons(screen.transform, "BackBtn", "FwdBtn");
		return screen.gameObject;
	}

	// Об авторах
	static GameObject Credits(Transform prefabs) {
		var screen = Obj("CreditsScreen", prefabs);
		Text("Credits", screen.transform, "Game design, code and art: the authors of this game. Thanks for playing!", 0, 5);
		Buttons(screen.transform, "BackBtn");
		return screen;
	}

	// Достижения: строка на каждое
	static GameObject Achievements(Transform prefabs) {
		var screen = Obj<AchievementsScreen>("AchievementsScreen", prefabs);
		// There is one text per achievement, in Achvmnts.All order, stepping down from y 10.
		// AchievementsScreen fills them by the same index.
		screen.texts = Achvmnts.All.Select((a, i) => Text("Achie" + (i + 1), screen.transform, "", 0, 10 - i)).ToArray();
		Buttons(screen.transform, "BackBtn");
		return screen.gameObject;
	}

	// Рекорды: табло с прототипами строк, ввод имени и кнопка сохранения
	static GameObject Leaderboard(Transform prefabs) {
		var screen = Obj("LeaderboardScreen", prefabs);
		// The leaderboard gets its own Scoreboard, separate from the one Build passes to
		// LevelLoader.
		var board = Scoreboard(screen.transform);
		var table = Obj<ScoreTable>("ScoreTable", board.transform);
		// The user and score prototypes are placed at opposite corners, (-2, 11) and (2, 0).
		table.prototypeTopLeft = Text("UserProto", table.transform, "", -2, 11);
		table.prototypeBottomRight = Text("ScoreProto", table.transform, "", 2, 0);
		// GetComponent finds the ScoreBoardScores and ScoreBoardSaveUser that Scoreboard added to
		// the board object.
		board.GetComponent<ScoreBoardScores>().table = table;
		var save = board.GetComponent<ScoreBoardSaveUser>();
		save.nameText = Text("NameEntry", board.transform, "", -2, -1);
		save.saveBtn = Button("SaveBtn", board.transform, 2, -1);
		Buttons(screen.transform, "BackBtn");
		return screen;
	}
}
