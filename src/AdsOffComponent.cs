using ru.evrevex.logic;

// Покупка отключения рекламы
public class AdsOffComponent : GameComponentBase {

	private const string PRODUCT = "ads_off"; // Товар в магазине

	// Реклама включена, пока магазин в этом запуске не ответил, что отключение куплено
	// (покупкой или восстановлением); сохранённое значение ничего не решает, старт включает её
	public static bool IsAdEnabled { get; internal set; } = true;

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
