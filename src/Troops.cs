using System;
using System.Collections;
using ru.evrevex.logic;
using UnityEngine;

// Войско в пути
public class Troops : MonoBehaviour {

	public Owner Owner;

	public int Amount;

	public BuildingBase Target;

	// 50 - обычная скорость
	public float SpeedCoef = 50;

	// Войско исчезло
	public event DLogicEvent OnResult;

	public event DLogicEvent OnAchieEarned;

	// Текст численности
	public tk2dTextMesh AmountText;

	void Update() {
		// Встреча с чужим войском на дороге - бой; дороги к замку сдвинуты до 0.45, поэтому радиус 0.5
		foreach (Transform t in transform.parent) {
			var other = t.GetComponent<Troops>();
			if (this && other && other.Owner != Owner && Vector3.Distance(t.position, transform.position) < 0.5f) {
				Fight(other);
			}
		}
		AmountText.text = Owner + " " + Amount;
		AmountText.Commit();
	}

	// Меньший отряд исчезает, больший теряет столько же; победа игрока - достижение
	void Fight(Troops other) {
		var winner = Amount > other.Amount ? this : other.Amount > Amount ? other : null;
		if (winner != null && winner.Owner == Owner.Player && winner.OnAchieEarned != null) {
			winner.OnAchieEarned(winner, new LogicEventArgs("AchieFight"));
		}
		int lost = Math.Min(Amount, other.Amount);
		other.Lose(lost);
		Lose(lost);
	}

	void Lose(int lost) {
		Amount -= lost;
		if (Amount <= 0) Gone();
	}

	// Горит: стоит и через seconds исчезает
	public void Burn(float seconds) {
		GetComponent<TransformMovementPosition>().IsMoving = false;
		StartCoroutine(Burning(seconds));
	}

	IEnumerator Burning(float seconds) {
		yield return new WaitForSeconds(seconds);
		Gone();
	}

	void Gone() {
		OnResult(this, new LogicEventArgs("TroopsGone"));
		DestroyImmediate(gameObject);
	}
}
