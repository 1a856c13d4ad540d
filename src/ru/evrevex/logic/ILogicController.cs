namespace ru.evrevex.logic {

	// Контроллер логик
	public interface ILogicController {

		ILogic Active { get; set; }

		void SetActiveLogic(ILogic logic, params object[] args);
	}
}
