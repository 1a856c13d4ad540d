namespace ru.evrevex.logic {

	// Контроллер с глобальными событиями и логиками по имени
	public interface ILogicControllerAdvanced {

		event DLogicEvent OnGlobalEvent;

		void DoGlobalEvent(object sender, LogicEventArgs args);

		void DoGlobalEvent(object sender, string event_name);

		void DoGlobalEvent(object sender, string event_name, params object[] args);

		void SetActiveLogic(string name, params object[] args);
	}
}
