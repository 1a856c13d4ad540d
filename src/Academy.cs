using ru.evrevex.logic;

// Академия: улучшения дают бонус её владельцу
public class Academy : BuildingBase {

	public enum BonusType {
		GoldGenSpeed,
		TroopsGenSpeed,
		TroopsMoveSpeed
	}

	// Коды бонусов в событии OnAcadUpgr по порядку BonusType
	static readonly string[] codes = { "GGS", "TGS", "TMS" };

	public int Level = 1;

	public BonusType Bonus;

	public event DLogicEvent OnAcadUpgr;

	public event DLogicEvent OnAcadNeutral;

	public event DLogicEvent OnAcadGotAchie;

	// Владелец, которому отдан бонус
	private Owner owner = Owner.Neutral;

	// Множитель бонуса: 1.2 на первом уровне, 2.2 на шестом; у нейтральной 1
	public float Factor {
		get { return Owner == Owner.Neutral ? 1 : 1 + Level / 5f; }
	}

	public override int GoldUpgrPrice {
		get { return Level < 6 ? 20 * Level : 0; }
	}

	protected override void Update() {
		base.Update();
		// Без гарнизона академия нейтральна, бонусы сброшены
		if (Owner != Owner.Neutral && TroopsAmount <= 0) {
			Owner prev = Owner;
			Owner = Owner.Neutral;
			Level = 1;
			SetUpgrGoldButton(false);
			SetBonus();
			OnAcadNeutral(this, new LogicEventArgs("AcadNeutral", (int)Owner, (int)prev));
		}
		// Захват меняет владельца напрямую: бонус переходит к новому
		if (Owner != owner) {
			SetBonus();
		}
	}

	protected override void LevelUp(bool gold) {
		Level++;
		SetBonus();
		if (Owner == Owner.Player && !Achvmnts.DiligSchol.Earned) {
			OnAcadGotAchie(this, new LogicEventArgs("DiligSchol"));
		}
	}

	// Бонус владельцу: каждый код со своим множителем (1 у прочих бонусов)
	public void SetBonus() {
		owner = Owner;
		for (int i = 0; i < codes.Length; i++) {
			OnAcadUpgr(this, new LogicEventArgs(codes[i], (int)Bonus == i ? Factor : 1f));
		}
	}
}
