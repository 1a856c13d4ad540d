/*
 * Shows page 1 on on_create_help and reports the page count, then shows the page number that a
 * forward or back event carries. This class keeps no current page.
 */
using ru.evrevex.logic;

// Экран помощи: страницы по одному тексту, видна одна
public class HelpScreen : GameComponentBase {

	public tk2dTextMesh[] pages;

	public override event DLogicEvent OnResult;

	public override void Do(params object[] args) {
		var e = (LogicEventArgs)args[0];
		switch (e.EventName) {
		case "on_create_help":
			ShowPage(1);
			OnResult(this, new LogicEventArgs("end_pages", pages.Length));
			break;
		case "on_page_forwrd":
		case "on_page_back":
			ShowPage((int)e.Args[0]);
			break;
		}
	}

	// Страницы считаются с 1
	private void ShowPage(int page) {
		for (int i = 0; i < pages.Length; i++) {
			// A number outside 1..pages.Length hides every page.
			pages[i].enabled = i == page - 1;
		}
	}
}
