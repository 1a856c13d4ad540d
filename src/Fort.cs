using ru.evrevex.logic;

// Форт: его владелец получает подкрепление по таймеру
public class Fort : BuildingBase {

	public FortTimer FortTimer;

	public event DLogicEvent OnFortCaptured;
}
