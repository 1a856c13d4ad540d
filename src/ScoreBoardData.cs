using UnityEngine;

// Данные игрока для табло рекордов
public static class ScoreBoardData {

	// Имя игрока, хранимое в PlayerPrefs
	public static string userName {
		get { return PlayerPrefs.GetString("UserName"); }
		set {
			PlayerPrefs.SetString("UserName", value);
			PlayerPrefs.Save();
		}
	}

	// Сумма очков игрока
	public static int gameScore;
}
