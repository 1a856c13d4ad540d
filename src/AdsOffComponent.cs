using ru.evrevex.logic;
using UnityEngine;

// Покупка отключения рекламы
public class AdsOffComponent : GameComponentBase {

	private const string PRODUCT = "ads_off"; // Товар в магазине

	// Реклама включена, пока отключение не куплено
	public static bool IsAdEnabled {
		get { return PlayerPrefs.GetInt("adsOff", 0) == 0; }
		private set {
			PlayerPrefs.SetInt("adsOff", value ? 0 : 1);
			PlayerPrefs.Save();
		}
	}

	public override event DLogicEvent OnResult;

	public override void Do(params object[] args) {
		var e = (LogicEventArgs)args[0];
		switch (e.EventName) {
		case "on_buy_items":
			// Ответ магазина purchased, cancelled или failed даёт end_<ответ>_items
			Billing.Purchase(PRODUCT, answer => {
				if (answer == "purchased") {
					IsAdEnabled = false;
				}
				OnResult(this, new LogicEventArgs("end_" + answer + "_items"));
			});
			break;
		case "on_restore_items":
			Billing.Restore(product => {
				if (product == PRODUCT) {
					IsAdEnabled = false;
				}
			});
			OnResult(this, new LogicEventArgs("end_restored_items"));
			break;
		}
	}
}
