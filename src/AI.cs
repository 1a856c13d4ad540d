using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Противник: отправляет войска и улучшает свои здания
public class AI {

	private LevelLoader loader;

	public AI(LevelLoader loader) {
		this.loader = loader;
	}

	// Каждое здание врага с гарнизоном больше 1 шлёт половину (вверх) самому слабому чужому зданию,
	// если её хватит на захват, иначе - своему самому слабому зданию
	public void OnAITacticsUpdate() {
		foreach (var from in loader.Enemy.Buildings) {
			if (from.TroopsAmount < 2) continue;
			int amount = Mathf.CeilToInt(from.TroopsAmount / 2f);
			var foe = Weakest(loader.Buildings.Where(b => b.Owner != Owner.Enemy));
			var to = foe != null && amount > foe.TroopsAmount ? foe : Weakest(loader.Enemy.Buildings);
			if (to == from) continue;
			from.TroopsAmount -= amount;
			loader.MoveTroops(Owner.Enemy, amount, from.transform.position, to);
		}
	}

	static BuildingBase Weakest(IEnumerable<BuildingBase> buildings) {
		return buildings.OrderBy(b => b.TroopsAmount).FirstOrDefault();
	}

	// Самое дешёвое улучшение зданий врага, когда хватает золота; цену забирает LevelLoader
	public void OnAIBuildsUpdate() {
		BuildingBase cheapest = null;
		bool gold = false;
		int price = int.MaxValue;
		foreach (var b in loader.Enemy.Buildings) {
			if (b.GoldUpgrPrice > 0 && b.GoldUpgrPrice < price) {
				cheapest = b; gold = true; price = b.GoldUpgrPrice;
			}
			if (b.TroopsUpgrPrice > 0 && b.TroopsUpgrPrice < price) {
				cheapest = b; gold = false; price = b.TroopsUpgrPrice;
			}
		}
		if (cheapest != null && loader.Enemy.Gold >= price) {
			cheapest.Upgrade(gold);
		}
	}

	public void Clear() {
		loader = null;
	}
}
