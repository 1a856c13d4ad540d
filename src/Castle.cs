using UnityEngine;

// Замок
public class Castle : BuildingBase {

	// Спрайт замка с его кнопкой
	public GameObject castleSprite;

	public int TroopsLevel = 1;

	public int GoldLevel = 1;

	public bool isUpgrFromStartTroop;

	public bool isUpgrFromStartGold;
}
