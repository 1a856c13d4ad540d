namespace ru.evrevex.logic {

	// Логика, которой управляет контроллер
	public interface ILogic {

		ILogicController Parent { get; set; }

		bool Active { get; set; }

		void OnEnter(params object[] args);

		void OnExit(params object[] args);
	}
}
