/*
 * Scene components show and hide through Show, Hide and IsShow, act through Do and report through
 * OnResult.
 */
using ru.evrevex.logic;

// Игровой компонент сцены
public interface IGameComponent {

	event DLogicEvent OnResult;

	bool IsShow { get; set; }

	void Show(params object[] args);

	void Hide(params object[] args);

	void Do(params object[] args);
}
