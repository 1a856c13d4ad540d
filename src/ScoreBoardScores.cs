// Лучшие результаты с сервера рекордов в табло
public class ScoreBoardScores : GameComponentBase {

	// false в уровне: только обработка событий
	public bool InitBtns = true;
}
