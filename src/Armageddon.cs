/*
 * Shows the effect, counts Duration down only while unpaused, then hides it and calls back once.
 */
using System;
using UnityEngine;

// Эффект заклинания Армагеддон: виден Duration секунд игры, затем callBack
public class Armageddon : MonoBehaviour {

	public float Duration = 1.5f;

	private Action callBack;

	private float left;

	private bool pause;

	public void GoArmageddon(Action callBack) {
		this.callBack = callBack;
		left = Duration;
		renderer.enabled = true;
	}

	public void Pause(bool pause) {
		this.pause = pause;
	}

	void Update() {
		if (callBack == null || pause) return;
		left -= Time.deltaTime;
		if (left > 0) return;
		renderer.enabled = false;
		// Clearing callBack before the call keeps Update from repeating it and lets the callback
		// start another effect.
		var end = callBack;
		callBack = null;
		end();
	}
}
