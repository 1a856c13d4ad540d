/*
 * Runs a callback later from a coroutine on this component, either after a number of end-of-frame
 * waits or after a span of scaled game seconds.
 */
using UnityEngine;
using System;
using System.Collections;

public class BaseUtills : MonoBehaviour {

	public void Pause(int countFrame, Action method) {
		StartCoroutine(Wait(countFrame, method));
	}
	public void Pause(float timeSecond, Action method) {
		StartCoroutine(Wait(timeSecond, method));
	}

	IEnumerator Wait (int count, Action method) {
		var repeat = 0;
		// Waits exactly count frames; a count of zero or less runs the callback at once.
		while (repeat++ < count) {
			yield return new WaitForEndOfFrame ();
		}
		if (method != null) {
			method ();
		}
	}

	IEnumerator Wait (float timeSecond, Action method) {
		yield return new WaitForSeconds (timeSecond);
		if (method != null) {
			method ();
		}
	}
}
