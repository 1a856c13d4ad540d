using UnityEngine;

// Покупка отключения рекламы
public class AdsOffComponent : GameComponentBase {

	// Реклама включена, пока отключение не куплено
	public static bool IsAdEnabled {
		get { return PlayerPrefs.GetInt("adsOff", 0) == 0; }
	}
}
