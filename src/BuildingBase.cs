using ru.evrevex.logic;
using UnityEngine;

// Здание: владелец, гарнизон, золото и улучшения
public class BuildingBase : GameComponentBase {

	public Owner Owner;

	public int TroopsAmount;

	public bool IsSelected;

	// Рост гарнизона и золото в секунду (у замка - по его уровням)
	public float TroopsSpeed;

	public float GoldSpeed;

	// Текст гарнизона, отметка выделения, кнопки улучшений (их может не быть)
	public tk2dTextMesh TroopsText;

	public Renderer Selection;

	public tk2dSimpleButton UpgrGoldBtn;

	public tk2dSimpleButton UpgrTroopsBtn;

	public tk2dSpriteAnimator DefenceAnim;

	public override event DLogicEvent OnResult;

	private float growth;

	private bool pause;

	// Академия, о которой здание узнало из её событий
	private Academy academy;

	// Скорости с бонусом академии
	public float TroopsGenerationSpeed {
		get { return TroopsRate * Factor(Academy.BonusType.TroopsGenSpeed); }
	}

	public float GoldGenerationSpeed {
		get { return GoldRate * Factor(Academy.BonusType.GoldGenSpeed); }
	}

	protected virtual float TroopsRate {
		get { return TroopsSpeed; }
	}

	protected virtual float GoldRate {
		get { return GoldSpeed; }
	}

	// Множитель бонуса, пока академия у того же владельца
	private float Factor(Academy.BonusType type) {
		return academy && academy.Owner == Owner && academy.Bonus == type ? academy.Factor : 1;
	}

	// Цена следующего уровня; 0 - улучшать некуда
	public virtual int GoldUpgrPrice {
		get { return 0; }
	}

	public virtual int TroopsUpgrPrice {
		get { return 0; }
	}

	void Awake() {
		if (UpgrGoldBtn) UpgrGoldBtn.OnClickEnable += (s, e) => { if (!pause) Upgrade(true); };
		if (UpgrTroopsBtn) UpgrTroopsBtn.OnClickEnable += (s, e) => { if (!pause) Upgrade(false); };
	}

	protected virtual void Update() {
		// Гарнизон растёт у владельца, нейтральный стоит
		if (!pause && Owner != Owner.Neutral) {
			growth += Time.deltaTime * TroopsGenerationSpeed;
			if (growth >= 1) {
				growth--;
				TroopsAmount++;
			}
		}
		TroopsText.text = Owner + " " + TroopsAmount;
		TroopsText.Commit();
		Selection.enabled = IsSelected;
	}

	public void Pause(params object[] args) {
		pause = (bool)args[0];
	}

	public virtual void SetUpgrGoldButton(bool enable) {
		SetButton(UpgrGoldBtn, enable);
	}

	public virtual void SetUpgrTroopsButton(bool enable) {
		SetButton(UpgrTroopsBtn, enable);
	}

	// Кнопки улучшений видны только у зданий игрока
	private void SetButton(tk2dSimpleButton button, bool enable) {
		if (!button) return;
		button.Enabled = enable;
		button.renderer.enabled = Owner == Owner.Player;
	}

	// Улучшение по цене: уровень растёт, LevelLoader забирает цену у владельца [владелец, цена]
	public void Upgrade(bool gold) {
		int price = gold ? GoldUpgrPrice : TroopsUpgrPrice;
		if (price <= 0) return;
		LevelUp(gold);
		OnResult(this, new LogicEventArgs("EventUpgraded", (int)Owner, price));
	}

	protected virtual void LevelUp(bool gold) {
	}

	// Чума забирает половину гарнизона
	public void Plague() {
		TroopsAmount -= TroopsAmount / 2;
	}

	public void PlayDefenceAnim(string name) {
		DefenceAnim.Play(name);
	}

	public void OnAcademyUpgraded(object sender, LogicEventArgs args) {
		academy = (Academy)sender;
	}
}
