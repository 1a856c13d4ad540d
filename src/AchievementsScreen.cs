/*
 * On on_create_achievements, fills each text mesh from the achievement at the same index in
 * Achvmnts.All.
 */
using ru.evrevex.logic;

// Экран достижений: название, описание и получено ли
public class AchievementsScreen : GameComponentBase {

	public tk2dTextMesh[] texts;

	public override void Do(params object[] args) {
		if (((LogicEventArgs)args[0]).EventName != "on_create_achievements") {
			return;
		}
		// The loop runs over texts, so there must be no more texts than achievements.
		for (int i = 0; i < texts.Length; i++) {
			var a = Achvmnts.All[i];
			texts[i].text = a.Name + ": " + a.Description + (a.Earned ? " - earned" : " - not earned");
		}
	}
}
