using System.Linq;
using ru.evrevex.capturecastle;
using ru.evrevex.logic;
using UnityEngine;

// Лучшие результаты с сервера рекордов в табло
public class ScoreBoardScores : GameComponentBase {

	private const int TOPS = 12; // Строк в табло

	// false в уровне: только обработка событий
	public bool InitBtns = true;

	public ScoreTable table;

	public override event DLogicEvent OnResult;

	public override void Do(params object[] args) {
		var e = (LogicEventArgs)args[0];
		switch (e.EventName) {
		case "on_create_leaderboard":
			OnResult(this, new LogicEventArgs("end_created_leaderboard"));
			break;
		case "on_get_tops":
			ShowTops();
			break;
		}
	}

	// Лучшие 12 с сервера, дополненные строками с нулём, и сумма очков игрока в табло
	public void ShowTops() {
		var items = LeaderboardServer.GetTop(TOPS).Select(p => new ScoreTableItem(p.Key, p.Value)).ToList();
		// Пустые имена разной длины: одинаковые соседние строки ScoreTable выбрасывает
		while (items.Count < TOPS) {
			items.Add(new ScoreTableItem(new string(' ', items.Count), 0));
		}
		ScoreBoardData.gameScore = GameObject.Find("Main").GetComponent<Main>().Controller.SumScore;
		table.Show(items);
	}
}
