/*
 * Builds the level select screen with one ButtonsBase that holds Back, Fwd and all 24 level
 * buttons, so each level click arrives as btn_LevelN. The pages, star texts, difficulty buttons
 * and name notice are handed to LevelSelectScreen.
 */
using UnityEngine;

public static partial class Layout {

	// Выбор уровня: две страницы по 12 кнопок со звёздами, выбор сложности и напоминание об имени
	static GameObject LevelSelect(Transform prefabs) {
		var screen = Obj<LevelSelectScreen>("LevelSelectScreen", prefabs);
		var buttons = Buttons(screen.transform, "BackBtn", "FwdBtn");
		screen.fwdBtn = buttons.buttons[1];
		screen.pages = new GameObject[2];
		screen.stars = new tk2dTextMesh[24];
		for (int p = 0; p < 2; p++) {
			screen.pages[p] = Obj("Page" + (p + 1), buttons.transform);
			for (int i = 0; i < 12; i++) {
				// The buttons sit in a grid four wide: Level7 (p 0, i 6) is at x 2, y -1.
				var level = Button("Level" + (p * 12 + i + 1), screen.pages[p].transform, i % 4, -i / 4);
				buttons.buttons.Add(level);
				screen.stars[p * 12 + i] = Text("Stars", level.transform, "locked");
			}
		}
		// Page 2 starts inactive, and with it all 12 of its buttons.
		screen.pages[1].SetActive(false);
		screen.diffs = new tk2dSimpleButton[3];
		for (int i = 0; i < 3; i++) {
			screen.diffs[i] = Button("Diff" + (i + 1), screen.transform, i, -4);
			screen.diffs[i].gameObject.SetActive(false);
		}
		screen.nameNotice = Text("NameNotice", screen.transform, "Player name is not set", 0, 4).gameObject;
		screen.nameNotice.SetActive(false);
		return screen.gameObject;
	}
}
