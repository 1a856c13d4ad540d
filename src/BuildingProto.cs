using UnityEngine;

// Место здания в уровне: владелец, гарнизон и уровни улучшений
public class BuildingProto : MonoBehaviour {

	public Owner Owner;

	public int TroopsAmount;

	public int TroopsLvl = 1;

	public int GoldLvl = 1;
}
