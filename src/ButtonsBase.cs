/*
 * Start links each listed button's click to OnResult, so a button added to the list after Start
 * reports nothing until Start runs again. Do switches either the whole list or only the buttons
 * whose names appear in the event's arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using UnityEngine;

// Кнопки экрана: нажатие становится событием "btn_" + имя кнопки; включает и выключает кнопки по событиям on_btn_*
public class ButtonsBase : GameComponentBase {

	public List<tk2dSimpleButton> buttons = new List<tk2dSimpleButton>();

	public override event DLogicEvent OnResult;

	// Подписка на нажатия кнопок; повторный вызов не подписывает дважды
	public void Start() {
		foreach (var button in buttons) {
			button.OnClickEnable -= HandleOnClick;
			button.OnClickEnable += HandleOnClick;
		}
	}

	private void HandleOnClick(object sender, EventArgs e) {
		// With no listener attached, the click is dropped.
		if (OnResult != null) {
			OnResult(this, new LogicEventArgs("btn_" + ((tk2dSimpleButton)sender).name));
		}
	}

	public override void Do(params object[] args) {
		var e = (LogicEventArgs)args[0];
		switch (e.EventName) {
		case "on_btn_enable":
			SetEnabled(buttons, true);
			break;
		case "on_btn_disable":
			SetEnabled(buttons, false);
			break;
		case "on_btn_enable_only":
			// Matching is by GameObject name, so two buttons with the same name switch together.
			SetEnabled(buttons.Where(b => e.Args.Contains(b.name)), true);
			break;
		case "on_btn_disable_only":
			SetEnabled(buttons.Where(b => e.Args.Contains(b.name)), false);
			break;
		}
	}

	private static void SetEnabled(IEnumerable<tk2dSimpleButton> list, bool enabled) {
		foreach (var button in list) {
			button.Enabled = enabled;
		}
	}
}
