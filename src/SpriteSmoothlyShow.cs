/*
 * Fades a SpriteRenderer's alpha between zero and maxAlpha over timeoutShow seconds in a
 * coroutine, then runs an optional callback. The renderer is fetched in Awake, so Show and Hide
 * depend on it having run.
 */
using UnityEngine;
using System.Collections;
using System;

// Плавный показ задника
public class SpriteSmoothlyShow : MonoBehaviour {

	SpriteRenderer sprite;

	// Время для показа/сркытия целиком в секундах
	public float timeoutShow = 1.5f;
	// Максимальная непрозрачность подложки
	public float maxAlpha = 0.9f;

	void Awake () {
		sprite = GetComponent<SpriteRenderer>();
	}

	// Плавно показываем задник
	public void Show (Action callBack = null) {
		StartCoroutine (Showing (callBack));
	}

	// Плавно скрываем задник
	public void Hide (Action callBack = null) {
		StartCoroutine (Hiding (callBack));
	}

	IEnumerator Showing (Action callBack) {
		var counterTime = 0f;
		while (counterTime < timeoutShow) {
			// Clamping puts the last frame exactly at maxAlpha. For example, with 1.5 s and 0.9,
			// the frame at 0.75 s sets alpha 0.45.
			if ((counterTime += Time.deltaTime) > timeoutShow) {
				counterTime = timeoutShow;
			}
			SetBackgroundAlpha (maxAlpha * counterTime / timeoutShow);
			yield return new WaitForEndOfFrame ();
		}
		if (callBack != null) {
			callBack ();
		}
	}

	IEnumerator Hiding (Action callBack) {
		// Starts from the full timeout, so a hide always begins at maxAlpha whatever the current
		// alpha is.
		var counterTime = timeoutShow;
		while (counterTime > 0) {
			if ((counterTime -= Time.deltaTime) < 0) {
				counterTime = 0;
			}
			SetBackgroundAlpha (maxAlpha * counterTime/ timeoutShow);
			yield return new WaitForEndOfFrame ();
		}
		if (callBack != null) {
			callBack ();
		}
	}

	private void SetBackgroundAlpha(float p) {
		var color = sprite.color;
		color.a = p;
		sprite.color = color;
	}
}
