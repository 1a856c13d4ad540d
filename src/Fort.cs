using ru.evrevex.logic;

// Форт: его владелец получает подкрепление по таймеру
public class Fort : BuildingBase {

	public FortTimer FortTimer;

	public event DLogicEvent OnFortCaptured;

	private Owner owner = Owner.Neutral;

	protected override void Update() {
		base.Update();
		// Осада меняет владельца напрямую: захват замечается здесь
		if (Owner != owner) {
			owner = Owner;
			OnFortCaptured(this, new LogicEventArgs("FortCaptured", (int)Owner));
		}
	}
}
