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
		AmountText.text = Owner + " " + Amount;
		AmountText.Commit();
	}

	public void Burn(float seconds) {
	}
}
