using ru.evrevex.capturecastle;
using UnityEngine;

// Сцена и её префабы, собранные в коде: старт, префаб каждого экрана и уровня.
// Спрайты и звуки - пустые заглушки.
public static partial class Layout {

	// Пустой спрайт на месте картинки
	static readonly Sprite blank = new Sprite { name = "blank" };

	// Сцена: старт с префабами экранов; префабы лежат в неактивном "Prefabs"
	public static Main Build() {
		var prefabs = Obj("Prefabs", null);
		prefabs.SetActive(false);
		var main = Obj("Main", null).AddComponent<Main>();
		var scoreboard = Scoreboard(prefabs.transform);
		main.mainMenu = MainMenu(prefabs.transform);
		main.help = Help(prefabs.transform);
		main.credits = Credits(prefabs.transform);
		main.achievements = Achievements(prefabs.transform);
		main.leaderboard = Leaderboard(prefabs.transform);
		main.levelSelector = LevelSelect(prefabs.transform);
		main.levelLoader = LevelLoader(prefabs.transform, scoreboard);
		return main;
	}

	// Табло рекордов: ввод имени и лучшие результаты; его берут экран рекордов и LevelLoader
	static GameObject Scoreboard(Transform prefabs) {
		var scoreboard = Obj("Scoreboard", prefabs);
		scoreboard.AddComponent<ScoreBoardSaveUser>();
		scoreboard.AddComponent<ScoreBoardScores>();
		return scoreboard;
	}

	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Obj<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component {
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0) {
		var sprite = Obj<SpriteRenderer>(name, parent, x, y);
		sprite.sprite = blank;
		return sprite;
	}

	static tk2dTextMesh Text(string name, Transform parent, string text = "", float x = 0, float y = 0) {
		var mesh = Obj<tk2dTextMesh>(name, parent, x, y);
		mesh.text = text;
		return mesh;
	}

	static tk2dSimpleButton Button(string name, Transform parent, float x = 0, float y = 0) {
		return Sprite(name, parent, x, y).gameObject.AddComponent<tk2dSimpleButton>();
	}

	// Кнопки экрана: объект "Buttons" с ButtonsBase, кнопки - его дети
	static ButtonsBase Buttons(Transform parent, params string[] names) {
		var buttons = Obj<ButtonsBase>("Buttons", parent);
		for (int i = 0; i < names.Length; i++) {
			buttons.buttons.Add(Button(names[i], buttons.transform, 0, 3 - i));
		}
		return buttons;
	}

	// Главное меню с окном магазина
	static GameObject MainMenu(Transform prefabs) {
		var screen = Obj<MainMenuScreen>("MenuScreen", prefabs);
		var backdrop = Sprite("Backdrop", screen.transform);
		backdrop.color = new Color(1, 1, 1, 0);
		screen.backdrop = backdrop.gameObject.AddComponent<SpriteSmoothlyShow>();
		var buttons = Buttons(screen.transform, "StartBtn", "TopScoresBtn", "AchieBtn", "HelpBtn", "CreditBtn", "ShopBtn");
		var shop = Sprite("Shop", screen.transform, 3, 0);
		shop.gameObject.AddComponent<AdsOffComponent>();
		foreach (var name in new[] { "AdsOffBtn", "RestoreBtn", "MainMenu" }) {
			buttons.buttons.Add(Button(name, shop.transform, 3, buttons.buttons.Count - 7));
		}
		screen.shop = shop.gameObject;
		return screen.gameObject;
	}
}
