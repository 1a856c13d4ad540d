using ru.evrevex.logic;
using UnityEngine;

// Экран выбора уровня: страницы по 12 уровней, замки и звёзды, выбор сложности, напоминание об имени
public class LevelSelectScreen : GameComponentBase {

	// Страницы с кнопками уровней
	public GameObject[] pages;

	// Надписи под кнопками уровней: замок или звёзды
	public tk2dTextMesh[] stars;

	public tk2dSimpleButton fwdBtn;

	// Кнопки выбора сложности (не через ButtonsBase)
	public tk2dSimpleButton[] diffs;

	// Напоминание, что имя игрока не задано
	public GameObject nameNotice;

	public override event DLogicEvent OnResult;

	void Awake() {
		for (int i = 0; i < diffs.Length; i++) {
			int d = i + 1;
			diffs[i].OnClickEnable += (s, e) => OnResult(this, new LogicEventArgs("end_diff_selected", d));
		}
	}

	public override void Do(params object[] args) {
		var e = (LogicEventArgs)args[0];
		switch (e.EventName) {
		case "on_create_level_selector":
			OnResult(this, new LogicEventArgs("end_levelselector_init"));
			break;
		case "on_levels_unlock":
			int unlocked = (int)e.Args[0];
			var levels = (int[])e.Args[1];
			for (int i = 0; i < stars.Length; i++) {
				stars[i].text = i < unlocked ? levels[i].ToString() : "locked";
			}
			// Вторая страница доступна, если на ней открыт уровень
			fwdBtn.Enabled = unlocked > 12;
			break;
		case "on_page_forwrd":
		case "on_page_back":
			for (int i = 0; i < pages.Length; i++) {
				pages[i].SetActive(i == (int)e.Args[0] - 1);
			}
			break;
		case "on_show_name_not_set":
			nameNotice.SetActive(true);
			break;
		case "on_diff_select":
			for (int i = 0; i < diffs.Length; i++) {
				diffs[i].gameObject.SetActive(i < (int)e.Args[0]);
			}
			break;
		}
	}
}
