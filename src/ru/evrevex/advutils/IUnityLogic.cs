namespace ru.evrevex.advutils {

	// Логика, которую каждый кадр и на каждое нажатие вызывает сцена Unity
	public interface IUnityLogic {

		void OnUpdate(params object[] args);

		void Btn(params object[] args);

		void End(params object[] args);
	}
}
