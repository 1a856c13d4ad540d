// Владелец здания или войска
public enum Owner {
	Player,
	Enemy,
	Neutral
}
