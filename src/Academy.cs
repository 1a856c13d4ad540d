using ru.evrevex.logic;

// Академия: улучшения дают бонус её владельцу
public class Academy : BuildingBase {

	public enum BonusType {
		GoldGenSpeed,
		TroopsGenSpeed,
		TroopsMoveSpeed
	}

	public int Level;

	public BonusType Bonus;

	public event DLogicEvent OnAcadUpgr;

	public event DLogicEvent OnAcadNeutral;

	public event DLogicEvent OnAcadGotAchie;

	public void SetBonus() {
	}
}
