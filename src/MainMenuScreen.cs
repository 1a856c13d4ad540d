using ru.evrevex.logic;
using UnityEngine;

// Экран главного меню: плавно показывает задник, показывает и скрывает магазин
public class MainMenuScreen : GameComponentBase {

	public SpriteSmoothlyShow backdrop;

	public GameObject shop;

	public override event DLogicEvent OnResult;

	public override void Do(params object[] args) {
		var e = (LogicEventArgs)args[0];
		switch (e.EventName) {
		case "on_create_main_menu":
			ShowShop(false);
			OnResult(this, new LogicEventArgs("end_created_mainmenu"));
			backdrop.Show(() => OnResult(this, new LogicEventArgs("end_rdy")));
			break;
		case "on_show_shop":
			ShowShop((bool)e.Args[0]);
			break;
		case "on_fade":
			var sprite = backdrop.GetComponent<SpriteRenderer>();
			var color = sprite.color;
			color.a = (float)e.Args[0];
			sprite.color = color;
			break;
		}
	}

	private void ShowShop(bool show) {
		foreach (var r in shop.GetComponentsInChildren<Renderer>()) {
			r.enabled = show;
		}
	}
}
