// Противник: отправляет войска и улучшает свои здания
public class AI {

	private LevelLoader loader;

	public AI(LevelLoader loader) {
		this.loader = loader;
	}

	public void OnAITacticsUpdate() {
	}

	public void OnAIBuildsUpdate() {
	}

	public void Clear() {
	}
}
