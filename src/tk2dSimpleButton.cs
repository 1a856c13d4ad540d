using System;
using UnityEngine;

// Кнопка: щелчок мыши поднимает OnClickEnable, пока кнопка включена и показана
public class tk2dSimpleButton : MonoBehaviour {

	public event EventHandler OnClickEnable;

	// Кнопка принимает нажатия
	public bool Enabled = true;

	// Кнопка видна: её рендер включён
	public bool Shown {
		get { return !renderer || renderer.enabled; }
	}

	// Скрыть кнопку
	public void Hide() {
		if (renderer) {
			renderer.enabled = false;
		}
	}

	void OnMouseDown() {
		if (Enabled && Shown && OnClickEnable != null) {
			OnClickEnable(this, EventArgs.Empty);
		}
	}
}
