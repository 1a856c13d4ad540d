/*
 * Builds the LevelLoader prefab under the inactive prefabs object: one Level object per row of
 * levelData, the troop, castle and building prototypes, the HUD texts and buttons, the two message
 * panels and the achievement message. LevelPrefab splits each row on spaces and turns it into
 * building spots whose BuildingProto holds owner and garrison. Tutorial steps become a hidden
 * LevelHelp text. The HUD and message-panel buttons all go into one ButtonsBase list, which is
 * also copied to the loader.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Префаб LevelLoader: панель уровня, сообщения, прототипы зданий и войск, 24 уровня
public static partial class Layout {

	// Уровни по порядку: гарнизон замка игрока; гарнизон, уровень войск и уровень золота замка врага;
	// затем деревни по местам (p, e, n - владелец, число - гарнизон) и нейтральные форт F, рудник G, академия A
	static readonly string[] levelData = {
		"10 4 1 1 n3 n3 n3",
		"10 6 1 1 n4 n4 e4 n5",
		"10 7 1 1 n4 n5 e4 n5",
		"11 8 1 1 n4 n5 e4 n6",
		"12 8 1 1 n5 n5 e5 n6 F20",
		"12 9 1 1 n5 n6 e5 n6 F22",
		"13 10 1 1 n5 n6 e5 n7 F24",
		"14 10 1 1 n6 n6 e6 e5 n8 F24",
		"14 11 1 1 n6 n7 e6 n8 F26 G20",
		"15 11 1 1 n7 n7 e6 n8 F26 G22",
		"15 12 1 1 n7 n7 e7 n9 F28 G22",
		"16 13 1 1 n7 n8 e7 n10 F28 G24",
		"16 13 1 2 n7 n8 e7 n10 F30 G24",
		"17 14 1 2 n8 n8 e7 n10 F30 G26",
		"17 15 1 2 n8 n9 e8 n11 F32 G26",
		"18 15 1 2 n8 n9 e8 n11 F32 G28",
		"18 16 1 2 n9 n9 e8 n12 F34 G28",
		"19 16 1 2 n9 n10 e9 n12 F34 G30",
		"20 17 1 2 n9 n10 e9 n12 F36 G30 A30",
		"20 17 1 2 n9 n10 e9 n13 F36 G30 A32",
		"22 18 1 2 n10 n11 e10 n13 F38 G32 A34",
		"22 18 1 3 n10 n11 e10 n14 F38 G32 A36",
		"24 19 1 3 n11 n11 e10 n14 F40 G34 A38",
		"24 20 1 3 n11 n12 e10 n15 F40 G34 A40",
	};

	// Обучение по уровням: у уровня 1 три шага, у прочих одна панель
	static readonly Dictionary<int, string[]> tutorials = new Dictionary<int, string[]> {
		{ 1, new[] { "Click your castle to select it", "Click another building: half of the troops march there", "Capture every enemy building to win" } },
		{ 2, new[] { "Spend gold on the upgrade buttons of your castle" } },
		{ 5, new[] { "Hold the fort: it sends 30 troops to your castle every 30 seconds" } },
		{ 9, new[] { "Hold the gold mine: it gives 50 gold every 30 seconds" } },
		{ 13, new[] { "Armageddon (50 gold) burns every marching troop; Plague (70 gold) halves enemy garrisons" } },
		{ 19, new[] { "Upgrade your academy for a bonus; with no troops it turns neutral" } },
	};

	// Места деревень (x, y) по порядку
	static readonly float[] villageSpots = { -3.5f, 2.5f, -3.5f, -2.5f, 3.5f, 2.5f, 3.5f, -2.5f, -1.5f, 1, 1.5f, -1, -1.5f, -1, 1.5f, 1 };

	// Загрузчик уровня со всем, что называют его поля
	static GameObject LevelLoader(Transform prefabs, GameObject scoreboard) {
		var loader = Obj<LevelLoader>("LevelLoader", prefabs);
		var t = loader.transform;
		loader.siege = loader.gameObject.AddComponent<AudioSource>();
		loader.scoreboard = scoreboard;
		// Levels are numbered from 1, so row i of levelData becomes Level(i+1), and row 0 becomes
		// Level1.
		loader.levels = levelData.Select((d, i) => LevelPrefab(prefabs, i + 1, d.Split(' '))).ToArray();
		loader.troopsProto = TroopsProto(prefabs);
		loader.CastleGoodProto = CastleProto("CastleGood", prefabs);
		loader.CastleEvilProto = CastleProto("CastleEvil", prefabs);
		// Villages grow 0.25 troops and earn 0.1 gold per second. Forts, mines and the academy
		// keep the default rates of zero.
		loader.VillageProto = Building<Village>("Village", prefabs, 0.25f, 0.1f).gameObject;
		loader.FortProto = FortProto<Fort>("Fort", prefabs);
		loader.GMProto = FortProto<GoldMine>("GoldMine", prefabs);
		var academy = Building<Academy>("Academy", prefabs);
		// The academy gets only a gold upgrade button, matching Academy, which prices only gold
		// upgrades.
		academy.UpgrGoldBtn = Hidden(Button("Upgr", academy.transform, 0, 1));
		loader.AcademyProto = academy.gameObject;

		// Buttons returns the screen's live list, so the message buttons added below join the same
		// ButtonsBase as PauseBtn.
		var btns = Buttons(t, "PauseBtn").buttons;
		btns[0].transform.localPosition = new Vector3(7.5f, 4.5f, 0);
		loader.GoldAmount = Text("GoldAmount", t, "0", -7, 4.5f);
		loader.ScoreAmount = Text("ScoreAmount", t, "0", 5, 4.5f);
		loader.audioBtn = Button("audioBtn", t, 7.5f, -4.5f);
		loader.audioBtns = new[] { new Sprite { name = "audioOn" }, new Sprite { name = "audioOff" } };
		loader.armaBtn = Button("armaBtn", t, -7.5f, -4.5f);
		loader.plagueBtn = Button("plagueBtn", t, -6.5f, -4.5f);
		loader.arma = Hidden(Sprite("Armageddon", t)).gameObject.AddComponent<Armageddon>();
		loader.plagueSound = new AudioClip();
		loader.winlose = new[] { new AudioClip(), new AudioClip() };
		loader.defences = new[] { new AudioClip(), new AudioClip() };
		loader.loading = Sprite("Loading", t);

		// Сообщения: тексты и кнопки - прямые дети панели, панели скрыты до показа
		var message = Sprite("Message", t).gameObject;
		message.AddComponent<AudioSource>();
		var m = message.AddComponent<Message>();
		m.MessageText = Text("MessageText", message.transform, "", 0, 2);
		m.TotalScoreText = Text("TotalScore", message.transform, "", 0, 1);
		m.LevelScoreText = Text("LevelScore", message.transform, "", 0, 0.5f);
		var win = Sprite("MessageWin", t).gameObject;
		var w = win.AddComponent<MessageWin>();
		w.MessageText = Text("WinText", win.transform, "", 0, 2);
		w.TotalScoreAmountText = Text("WinTotalScore", win.transform, "", 0, 1);
		w.Rank = Text("Rank", win.transform, "", 0, 0.5f);
		foreach (var name in new[] { "Restart", "Resume", "Back2Menu", "Back2List", "Next" }) {
			// x is btns.Count - 3: PauseBtn makes Count 1, so Restart sits at -2 and Next at 2.
			btns.Add(Button(name, message.transform, btns.Count - 3, -1));
		}
		foreach (var name in new[] { "Back2ListW", "Back2MenuW" }) {
			// Count is 6 here, so Back2ListW gets x -1 and Back2MenuW gets x 0.
			btns.Add(Button(name, win.transform, btns.Count - 7, -1));
		}
		// Turns off every renderer under both panels, including inactive children and the panels
		// themselves, so nothing shows until a message opens.
		foreach (var r in message.GetComponentsInChildren<Renderer>(true).Concat(win.GetComponentsInChildren<Renderer>(true))) {
			r.enabled = false;
		}
		loader.Message = message;
		loader.MessageM = m;
		loader.MessageWin = win;
		loader.MessageMWin = w;
		// ToArray copies the list at this point, so buttons added to btns later are not in
		// loader.btns.
		loader.btns = btns.ToArray();

		var am = Sprite("AchieMessage", t, 0, 3).gameObject;
		loader.am = am.AddComponent<AchievementMessage>();
		loader.am.AchieName = Text("AchieName", am.transform);
		loader.am.AchieDescription = Text("AchieDescription", am.transform, "", 0, -0.5f);
		return loader.gameObject;
	}

	// Уровень из строки таблицы: первая кнопка - земля, затем места зданий
	static GameObject LevelPrefab(Transform prefabs, int n, string[] d) {
		var level = Obj<Level>("Level" + n, prefabs);
		var t = level.transform;
		level.N = n;
		// The 18 by 10 scale spans the spots, which lie within x -8..8 and y -3.5..3.5.
		Button("Ground", t).transform.localScale = new Vector3(18, 10, 1);
		string[] steps;
		// Only levels listed in tutorials get a hidden Tutorial text with a LevelHelp that holds
		// its steps. On other levels help stays null.
		if (tutorials.TryGetValue(n, out steps)) {
			level.help = Hidden(Text("Tutorial", t, "", 0, -4.2f)).gameObject.AddComponent<LevelHelp>();
			level.help.Steps = steps;
		}
		// Rows hold bare numbers for the castles, so the owner letter is prefixed here: row "10 4
		// 1 1 ..." gives p10 and e4.
		level.PlayerCastle = Spot("PlayerCastleSpot", t, -6.5f, 0, "p" + d[0]);
		level.EnemyCastle = Spot("EnemyCastleSpot", t, 6.5f, 0, "e" + d[1]);
		// Columns 3 and 4 set the enemy castle's troop and gold levels. The player castle keeps
		// the default level 1.
		level.EnemyCastle.GetComponent<BuildingProto>().TroopsLvl = int.Parse(d[2]);
		level.EnemyCastle.GetComponent<BuildingProto>().GoldLvl = int.Parse(d[3]);
		level.PlayerFortSource = Obj("PlayerFortSource", t, -8, 3.5f);
		level.EnemyFortSource = Obj("EnemyFortSource", t, 8, 3.5f);
		var villages = new List<GameObject>();
		// From column 5 on, a leading F, G or A names the fort, mine or academy, whose garrison is
		// made neutral whatever the rest says. Any other token, like e4, becomes a village at the
		// next pair in villageSpots, which holds 8 pairs.
		foreach (var s in d.Skip(4)) {
			var neutral = "n" + s.Substring(1);
			if (s[0] == 'F') level.Fort = Spot("FortSpot", t, 0, 3.2f, neutral);
			else if (s[0] == 'G') level.GoldMine = Spot("GoldMineSpot", t, 0, -3.2f, neutral);
			else if (s[0] == 'A') level.Academy = Spot("AcademySpot", t, 0, 0, neutral);
			else villages.Add(Spot("VillageSpot", t, villageSpots[villages.Count * 2], villageSpots[villages.Count * 2 + 1], s));
		}
		level.Villages = villages.ToArray();
		return level.gameObject;
	}

	// Место здания: владелец по букве (p, e, n) и гарнизон
	static GameObject Spot(string name, Transform level, float x, float y, string data) {
		var spot = Obj<BuildingProto>(name, level, x, y);
		// The letter's position in "pen" becomes the Owner value: p 0, e 1, n 2. Any other letter
		// gives -1.
		spot.Owner = (Owner)"pen".IndexOf(data[0]);
		spot.TroopsAmount = int.Parse(data.Substring(1));
		return spot.gameObject;
	}

	// Войско: движение, анимация со спрайтом и текст численности
	static GameObject TroopsProto(Transform prefabs) {
		var troops = Obj<Troops>("Troops", prefabs);
		troops.gameObject.AddComponent<TransformMovementPosition>();
		troops.gameObject.AddComponent<Animation>();
		troops.gameObject.AddComponent<tk2dSprite>();
		troops.AmountText = Text("Amount", troops.transform, "", 0, 0.5f);
		return troops.gameObject;
	}

	// Здание с кнопкой на себе и текстом гарнизона; рост гарнизона и золото в секунду
	static T Building<T>(string name, Transform prefabs, float troopsSpeed = 0, float goldSpeed = 0) where T : BuildingBase {
		// The building's own object is its button, so a click on it is a click on the building.
		var b = Button(name, prefabs).gameObject.AddComponent<T>();
		b.TroopsText = Text("Garrison", b.transform, "", 0, -0.6f);
		Decorate(b);
		b.TroopsSpeed = troopsSpeed;
		b.GoldSpeed = goldSpeed;
		return b;
	}

	// Отметка выделения и анимация защиты здания
	static void Decorate(BuildingBase b) {
		// Selection starts hidden, and BuildingBase.Update sets its visibility every frame from
		// IsSelected.
		b.Selection = Hidden(Sprite("Selected", b.transform, 0, -0.3f));
		b.DefenceAnim = Obj<tk2dSpriteAnimator>("Defence", b.transform);
		Hidden(b.DefenceAnim.gameObject.AddComponent<tk2dSprite>());
	}

	// Замок: текст гарнизона на нём самом, кнопка на спрайте-ребёнке, кнопки улучшений
	static GameObject CastleProto(string name, Transform prefabs) {
		var castle = Obj<Castle>(name, prefabs);
		// The garrison text sits on the castle object itself, and its clickable button is the
		// CastleSprite child 0.45 above it.
		castle.TroopsText = castle.gameObject.AddComponent<tk2dTextMesh>();
		castle.castleSprite = Button("CastleSprite", castle.transform, 0, 0.45f).gameObject;
		// The upgrade buttons start hidden, and BuildingBase.SetButton shows them only for a
		// player-owned castle.
		castle.UpgrGoldBtn = Hidden(Button("UpgrGold", castle.transform, -0.5f, 1.3f));
		castle.UpgrTroopsBtn = Hidden(Button("UpgrTroops", castle.transform, 0.5f, 1.3f));
		Decorate(castle);
		return castle.gameObject;
	}

	// Форт и рудник: таймер до награды
	static GameObject FortProto<T>(string name, Transform prefabs) where T : Fort {
		var fort = Building<T>(name, prefabs);
		fort.FortTimer = Obj<FortTimer>("Timer", fort.transform, 0, 0.8f);
		fort.FortTimer.TimerText = fort.FortTimer.gameObject.AddComponent<tk2dTextMesh>();
		return fort.gameObject;
	}

	// Скрытый до показа
	static T Hidden<T>(T c) where T : Component {
		// Only the renderer is turned off. The object stays active, so scripts on it keep running
		// and it can still be found by name.
		c.renderer.enabled = false;
		return c;
	}
}
