using UnityEngine;
using ru.evrevex.logic;

public abstract class GameComponentBase : MonoBehaviour, IGameComponent {

	public virtual event DLogicEvent OnResult;

	// Компонент активен. События будут обрабатываться
	public virtual bool IsShow { get; set; }

	// Поиск и включение рендеров найденных детей
	public virtual void Show(params object[] args) {
		SetRenderer(true);
	}

	// Поиск и выключение рендеров найденных детей
	public virtual void Hide(params object[] args) {
		SetRenderer(false);
	}

	private void SetRenderer(bool enable) {
		try {
			// A missing renderer throws here. The exception is swallowed so that objects without
			// one are skipped.
			transform.renderer.enabled = enable;
		} catch {
		}
		// Only direct children are affected. Deeper descendants keep their state.
		for (int i = 0; i < transform.childCount; i++) {
			try {
				transform.GetChild(i).renderer.enabled = enable;
			} catch {
			}
		}
	}

	// Стандартный процесс работы. Возможно не будет использоваться данным объектом
	public virtual void Do(params object[] args) {
	}
}
