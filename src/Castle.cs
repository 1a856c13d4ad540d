using UnityEngine;

// Замок
public class Castle : BuildingBase {

	// Спрайт замка с его кнопкой
	public GameObject castleSprite;

	public int TroopsLevel = 1;

	public int GoldLevel = 1;

	public bool isUpgrFromStartTroop;

	public bool isUpgrFromStartGold;

	// Уровни 1..6: рост гарнизона и золото в секунду, цена следующего уровня
	protected override float TroopsRate {
		get { return 0.25f + 0.25f * TroopsLevel; }
	}

	protected override float GoldRate {
		get { return 0.25f + 0.25f * GoldLevel; }
	}

	public override int GoldUpgrPrice {
		get { return GoldLevel < 6 ? 10 * GoldLevel : 0; }
	}

	public override int TroopsUpgrPrice {
		get { return TroopsLevel < 6 ? 15 * TroopsLevel : 0; }
	}

	protected override void LevelUp(bool gold) {
		if (gold) GoldLevel++;
		else TroopsLevel++;
	}
}
