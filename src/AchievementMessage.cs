/*
 * On an on_achvmnt_earn event, marks the achievement whose Name equals the event's first argument
 * as earned and reports end_show_achie_earned with it. Show fills both texts, shows the message
 * and hides it ShowTime seconds later.
 */
using System.Collections;
using System.Linq;
using ru.evrevex.logic;
using UnityEngine;

// Сообщение о полученном достижении; отмечает достижение полученным
public class AchievementMessage : GameComponentBase {

	public tk2dTextMesh AchieName;

	public tk2dTextMesh AchieDescription;

	// Сколько секунд сообщение видно
	public float ShowTime = 3;

	public override event DLogicEvent OnResult;

	public override void Do(params object[] args) {
		var e = (LogicEventArgs)args[0];
		if (e.EventName != "on_achvmnt_earn") return;
		var achie = Achvmnts.All.First(a => a.Name == (string)e.Args[0]);
		achie.Earned = true;
		OnResult(this, new LogicEventArgs("end_show_achie_earned", achie));
	}

	public void Show(string name, string description) {
		AchieName.text = name;
		AchieDescription.text = description;
		Show();
		// Stopping earlier coroutines keeps a previous message's timer from hiding this one early.
		StopAllCoroutines();
		StartCoroutine(HideLater());
	}

	IEnumerator HideLater() {
		yield return new WaitForSeconds(ShowTime);
		Hide();
	}
}
