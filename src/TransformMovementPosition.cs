/*
 * Moves this object's transform from a start position to a finish position over a set time, with
 * easing chosen by typeLawDisplacement. Move stores the endpoints and the time, builds the easing
 * function and sets IsMoving. Each Update counts down the remaining time, maps it to a fraction
 * and lerps the position. When the time runs out, the transform snaps to the finish and OnResult
 * receives this component. Pause(true) freezes the countdown until Pause(false).
 */
using UnityEngine;
using System;
using System.ComponentModel;

public class TransformMovementPosition : GameComponentBase, IGameComponent {

	public Action<object> OnResult;

	public TypeLaw typeLawDisplacement;
	private float counterTime;
	private Vector3 positionStart;
	private Vector3 positionFinish;

	private float totalTime;

	[DefaultValue (false)]
	public bool IsMoving { get; set; }

	private delegate float DProcessing (float arg);
	private DProcessing processing;

	private bool pause = false;

	public enum TypeLaw {
		Linearly,
		ParabolicAcceleration,
		ParabolicBraking,
		HyperbolicAcceleration,
		HyperbolicBraking,
		Sinusoidal
	}

	void Update () {
		if (pause) {
			return;
		}
		if (IsMoving) {
			// A time of zero or less finishes on the next Update without any interpolation step.
			if (counterTime <= 0) {
				Finished();
			} else {
				counterTime -= Time.deltaTime;
				Iteration (counterTime);
			}
		}
	}

	public void Pause(params object[] args) {
		// The first argument must be a bool; an empty array or another type throws.
		pause = (bool)args [0];
	}

	public void Move(Vector2 finishPosition, float time) {
		Move(this.transform.position, new Vector3(finishPosition.x, finishPosition.y, this.transform.position.z), time);
	}

	public void Move(Vector3 finishPosition, float time) {
		Move(this.transform.position, finishPosition, time);
	}

	public void Move(Vector2 startPosition, Vector2 finishPosition, float time) {
		var z = this.transform.position.z;
		Move(
			new Vector3(startPosition.x, startPosition.y, z), 
			new Vector3(finishPosition.x, finishPosition.y, z), 
			time);
	}

	public void Move(Vector3 startPosition, Vector3 finishPosition, float time) {
		IsMoving = true;
		counterTime = time;
		// The easing delegates read totalTime, so it must be set before SetProcessing runs.
		totalTime = time;
		positionStart = startPosition;
		positionFinish = finishPosition;
		processing = SetProcessing ();
	}

	/// <summary>
	/// Each law takes the remaining time x: x = totalTime gives 0 (start) and x = 0 gives 1
	/// (finish). For example, ParabolicBraking with 2 s total and 1 s left gives 1 - 0.25 = 0.75.
	/// </summary>
	private DProcessing SetProcessing() {
		switch (typeLawDisplacement) {
		case TypeLaw.Linearly:
			return delegate(float x) { return 1 - x/totalTime; };
		case TypeLaw.ParabolicAcceleration:
			return delegate(float x) { return Mathf.Pow(1 - x/totalTime, 2); };
		case TypeLaw.ParabolicBraking:
			return delegate(float x) { return 1 - Mathf.Pow(x/totalTime, 2); };
		case TypeLaw.HyperbolicAcceleration:
			return delegate(float x) { return Mathf.Pow(1 - x/totalTime, 3); };
		case TypeLaw.HyperbolicBraking:
			return delegate(float x) { return 1 - Mathf.Pow(x/totalTime, 3); };
		case TypeLaw.Sinusoidal:
			return delegate(float x) { return 0.5f * (1 + Mathf.Sin(Mathf.PI * (x/totalTime + 0.5f))); };
		default:
			return null;
		}
	}

	void Finished () {
		IsMoving = false;
		this.transform.position = positionFinish;
		if (OnResult != null) {
			OnResult(this);
		}
	}
	void Iteration (float counterTime) {
		// Vector3.Lerp clamps the fraction to 0..1.
		this.transform.position = Vector3.Lerp(positionStart, positionFinish, processing(counterTime));
	}
	
}
