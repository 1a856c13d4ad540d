// Ввод и сохранение имени игрока, отправка его очков на сервер рекордов
public class ScoreBoardSaveUser : GameComponentBase {

	// false в уровне: только обработка событий
	public bool InitBtns = true;
}
