using ru.evrevex.logic;
using UnityEngine;

// Здание: владелец, гарнизон, золото и улучшения
public class BuildingBase : GameComponentBase {

	public Owner Owner;

	public int TroopsAmount;

	public bool IsSelected;

	public float GoldGenerationSpeed;

	public int GoldUpgrPrice;

	public int TroopsUpgrPrice;

	public tk2dSpriteAnimator DefenceAnim;

	public override event DLogicEvent OnResult;

	public virtual void SetUpgrGoldButton(bool enable) {
	}

	public virtual void SetUpgrTroopsButton(bool enable) {
	}

	public void Plague() {
	}

	public void PlayDefenceAnim(string name) {
		DefenceAnim.Play(name);
	}

	public void OnAcademyUpgraded(object sender, LogicEventArgs args) {
	}
}
