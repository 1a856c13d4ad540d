namespace ru.evrevex.logic {

	// Обработчик логического события
	public delegate void DLogicEvent(object sender, LogicEventArgs args);
}
