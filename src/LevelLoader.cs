/*
 * Runs one battle level of a troop-sending strategy game: LoadLevel spawns the level prefab and
 * its buildings from marker objects, sorts them between the player and the enemy, and creates the
 * AI. From then on Update awards gold over time, keeps upgrade and spell buttons in step with
 * gold, runs the Fort and Gold Mine bonus timers and drives the AI. Player clicks select a source
 * building and send half of its troops to a target; MoveTroops spawns the moving troop object and
 * HandleTroopsMoved resolves its arrival as reinforcement or siege. The player and enemy Player
 * objects, the building list and the list of troops in transit are shared by all of these handlers
 * and must be kept in sync on every capture, arrival or destruction. Results go out through
 * OnResult as named events such as EventLevelCreated, EventBuildingCaptured, EventEndLevel and
 * EventAchieEarned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using UnityEngine;

public class LevelLoader : GameComponentBase
{

    /// <summary>
    /// Base speed factor in the troop travel-time formula in MoveTroops; a higher value shortens
    /// every trip.
    /// </summary>
    public float t_speed = 2;
    /// <summary>
    /// Level prefabs, indexed by the first argument of LoadLevel.
    /// </summary>
    public GameObject[] levels;

    public GameObject scoreboard;

    public GameObject troopsProto;

    public GameObject CastleGoodProto;

    public GameObject CastleEvilProto;

    public GameObject VillageProto;

    public GameObject FortProto;

    public GameObject GMProto;

    public GameObject AcademyProto;

    public GameObject Message;

    public Message MessageM;

    public GameObject MessageWin;

    public MessageWin MessageMWin;

    public AchievementMessage am;

    public tk2dTextMesh GoldAmount;

    public tk2dTextMesh ScoreAmount;

    /// <summary>
    /// Buttons handed to the scene's ButtonsBase in InitBtns.
    /// </summary>
    public tk2dSimpleButton[] btns;
    public tk2dSimpleButton audioBtn;
    /// <summary>
    /// Index 0 is the sound-on sprite and index 1 the muted sprite, matching Start and EnableAudio.
    /// </summary>
    public Sprite[] audioBtns;
    /// <summary>
    /// Index 0 plays on a win and index 1 on a loss in ShowMessage.
    /// </summary>
    public AudioClip[] winlose;
    /// <summary>
    /// Index 0 plays when a defence holds and index 1 when the building falls, in SiegeBuilding.
    /// </summary>
    public AudioClip[] defences;
    public AudioSource siege;

    public Armageddon arma;
    public tk2dSimpleButton armaBtn;
    public tk2dSimpleButton plagueBtn;
    /// <summary>
    /// True while the Armageddon animation runs; it shakes the level in Update and keeps the
    /// Armageddon button disabled in CheckSpells.
    /// </summary>
    private bool isArmageddonEffect = false;
    public AudioClip plagueSound;
    /// <summary>
    /// Set in LoadLevel for level numbers above 12; when false the spell buttons are hidden and
    /// Plague and CallArmageddon do nothing.
    /// </summary>
    private bool isSpellEnabled;

    public SpriteRenderer loading;

    /// <summary>
    /// Set when the Fort reports a capture; enables the Fort reinforcement countdown in Update.
    /// </summary>
    private bool isFortCaptured;
    /// <summary>
    /// Same role as isFortCaptured, for the Gold Mine bonus countdown.
    /// </summary>
    private bool isGMCaptured;

    private Level level;
    private Castle PlayerCastle;
    private Castle EnemyCastle;
    private Village[] villages;
    private Fort Fort;
    private GoldMine GM;
    private Academy Academy;

    public override event DLogicEvent OnResult;


    /// <summary>
    /// Every building of the level regardless of owner, filled in LoadLevel; Player.Buildings hold
    /// the per-side subsets.
    /// </summary>
    private List<BuildingBase> buildings = new List<BuildingBase>();
    public List<BuildingBase> Buildings
    {
        get
        {
            return buildings;
        }
    }

    private Player player = new Player();
    public Player Player
    {
        get
        {
            return player;
        }
    }

    private Player enemy = new Player();
    public Player Enemy
    {
        get
        {
            return enemy;
        }
    }

    /// <summary>
    /// Troop groups currently in transit for both sides; entries are removed on arrival or
    /// destruction.
    /// </summary>
    private List<Troops> allTroops = new List<Troops>();
    public List<Troops> AllTroops
    {
        get
        {
            return allTroops;
        }
    }

    /// <summary>
    /// Seconds to wait after load before the AI starts acting; it never counts down on level 1, so
    /// the AI stays idle there.
    /// </summary>
    private float delayAI = 1f;
    /// <summary>
    /// Countdown to the next AI tactics step, reset to 8 seconds each time it fires.
    /// </summary>
    private float timerAISteps = 8f;
    /// <summary>
    /// Fort countdown in seconds; reset to releaseCut on capture and after each release.
    /// </summary>
    private float releaseTimer = 30f;
    private float releaseGMTimer = 30f;
    /// <summary>
    /// Period in seconds shared by the Fort and Gold Mine timers.
    /// </summary>
    private float releaseCut = 30f;

    private int ArmageddonPrice = 50;
    private int PlaguePrice = 70;

    /// <summary>
    /// Offsets subtracted from both endpoints of a troop path by target type in MoveTroops, so the
    /// path runs below the building centres by this amount.
    /// </summary>
    private Vector3 CastleMovePos = new Vector3(0f, 0.45f, 0f);
    private Vector3 VillageMovePos = new Vector3(0f, 0f, 0f);
    private Vector3 FortMovePos = new Vector3(0f, 0f, 0f);
    private Vector3 AcademyMovePos = new Vector3(0f, 0.3f, 0f);

    /// <summary>
    /// Resets both sides to zero gold and empty lists, hides the achievement popup and restores the
    /// saved volume, defaulting to sound on when no value is stored.
    /// </summary>
    private void Start()
    {
        loading.renderer.enabled = true;
        player.Owner = Owner.Player;
        player.Gold = 0;
        player.goldTimer = 0;
        player.Buildings = new List<BuildingBase>();
        player.Troops = new List<Troops>();

        enemy.Owner = Owner.Enemy;
        enemy.Gold = 0;
        enemy.goldTimer = 0;
        enemy.Buildings = new List<BuildingBase>();
        enemy.Troops = new List<Troops>();

        am.Hide();
        AudioListener.volume = PlayerPrefs.GetInt("audio", 1);
        if (AudioListener.volume == 0)
        {
            audioBtn.gameObject.GetComponent<SpriteRenderer>().sprite = audioBtns[1];
        }
        else
        {
            audioBtn.gameObject.GetComponent<SpriteRenderer>().sprite = audioBtns[0];
        }
    }

    /// <summary>
    /// Raises EventLevelLoaderCreated on the first frame before any pause check, so it fires even
    /// when the game starts paused.
    /// </summary>
    private void Update()
    {
        if(isfirst)
        {
            isfirst = false;
            OnResult(this, new LogicEventArgs("EventLevelLoaderCreated"));
        }

        if (pause)
            return;

        // Shakes the level vertically while Armageddon plays; y oscillates between -0.1 and 0.1.
        if (isArmageddonEffect)
        {
            Vector3 pos = level.transform.position;
            pos.y = Mathf.Sin(Time.time * 50)/10;
            level.transform.position = pos;
        }

        // One gold is awarded when timer times speed reaches 1, so a speed of 0.5 gives one gold
        // every 2 seconds and a speed of 0 gives none; resetting to 0 drops any overshoot.
        player.goldTimer += Time.deltaTime;
        enemy.goldTimer += Time.deltaTime;

        if (player.goldTimer * player.GoldGenerationSpeed >= 1f)
        {
            player.goldTimer = 0f;
            player.Gold++;
            GoldAmount.text = player.Gold.ToString();
            GoldAmount.Commit();
        }

        if (enemy.goldTimer * enemy.GoldGenerationSpeed >= 1f)
        {
            enemy.goldTimer = 0f;
            enemy.Gold++;
        }

        // Runs for both sides every frame so upgrade buttons react at once to gold changes.
        CheckUpgradeAvailable(player);
        CheckUpgradeAvailable(enemy);

        CheckSpells();

        // Counts down once the Fort has been captured; the displayed value is rounded up, so 29.2
        // seconds left shows as 30.
        if (isFortCaptured)
        {
            releaseTimer -= Time.deltaTime;
            this.Fort.FortTimer.UpdateTime(Mathf.CeilToInt(releaseTimer));

            if (releaseTimer <= 0)
            {
                releaseTimer = releaseCut;
                // Resets before releasing so the next release comes a full releaseCut later.
                this.HandleOnFortRealeseCracken();
            }
        }

        if (isGMCaptured)
        {
            releaseGMTimer -= Time.deltaTime;
            this.GM.FortTimer.UpdateTime(Mathf.CeilToInt(releaseGMTimer));

            if (releaseGMTimer <= 0)
            {
                releaseGMTimer = releaseCut;
                this.HandleOnGMBonus();
            }
        }

        // On level 1 this branch returns every frame without decrementing, so the AI never starts
        // there; on other levels it returns until the delay runs out.
        if (delayAI > 0)
        {
            if (this.level.N == 1)
                return;

            delayAI -= Time.deltaTime;
            return;
        }
        else
        {
            // Tactics run once every 8 seconds while build decisions are asked every frame.
            timerAISteps -= Time.deltaTime;

            if (timerAISteps <= 0)
            {
                timerAISteps = 8f;
                if (ai != null)
                    ai.OnAITacticsUpdate();
            }

            ai.OnAIBuildsUpdate();
        }
    }

    /// <summary>
    /// Destroys the level and building components held by this loader and clears the AI and the
    /// lists before asking Unity to unload unused assets.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(this.level);
        level = null;

        Destroy(this.PlayerCastle);
        PlayerCastle = null;

        Destroy(this.EnemyCastle);
        EnemyCastle = null;

        Destroy(this.Fort);
        Fort = null;

        Destroy(this.GM);
        GM = null;

        Destroy(this.Academy);
        Academy = null;

        for (int i = 0; i < this.villages.Length; i++)
        {
            Destroy(this.villages[i]);
            this.villages[i] = null;
        }

        this.ai.Clear();
        this.buildings.Clear();
        this.AllTroops.Clear();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Expects args[0] and args[1] as the two strings shown by the achievement popup.
    /// </summary>
    public void ShowAchiev(params object[] args)
    {
        am.Show((string)args[0], (string)args[1]);
    }

    /// <summary>
    /// Expects args[0] as the new pause flag; input handlers and Update check it, and a running
    /// Armageddon animation is paused or resumed with it.
    /// </summary>
    public void Pause(params object[] args)
    {
        pause = (bool)args[0];
        
        if (isArmageddonEffect)
        {
            arma.Pause(pause);
        }
    }

    /// <summary>
    /// Expects args[0] as an int score.
    /// </summary>
    public void UpdateScore(params object[] args)
    {
        ScoreAmount.text = ((int)args[0]).ToString();
        ScoreAmount.Commit();
    }

    /// <summary>
    /// Args are show flag, message text, result ("" for a plain pause message, "win" or "lose"),
    /// total score, and level score for a win; any non-empty result forces the panel visible
    /// regardless of args[0].
    /// </summary>
    public void ShowMessage(params object[] args)
    {
        if (Message)
        {
            if ((bool)args[0])
            {
                MessageM.Show();
            }
            else
            {
                MessageM.Hide();
            }

            MessageM.MessageText.text = (string)args[1];
            MessageM.MessageText.Commit();

            string result = (string)args[2];
            if (result != string.Empty)
            {
                MessageM.Show();
                MessageM.SetTotalScore((int)args[3]);

                // A win hides Restart, Resume and Back2Menu, leaving Next among these buttons.
                if (result == "win")
                {
                    Message.audio.clip = winlose[0];
					Message.audio.Play();
                    GameObject.Find("Restart").GetComponentInChildren<tk2dSimpleButton>().Hide();
                    GameObject.Find("Resume").GetComponentInChildren<tk2dSimpleButton>().Hide();
                    GameObject.Find("Back2Menu").GetComponentInChildren<tk2dSimpleButton>().Hide();
                    MessageM.SetLevelScore((int)args[4]);
                }
                else if (result == "lose")
                {
                    Message.audio.clip = winlose[1];
					Message.audio.Play();
                    // Moves Restart to where Back2Menu was before hiding Back2Menu, so Restart
                    // takes its place on the loss panel.
                    GameObject.Find("Restart").transform.position = GameObject.Find("Back2Menu").transform.position;
					GameObject.Find("Resume").GetComponentInChildren<tk2dSimpleButton>().Hide();
					GameObject.Find("Back2Menu").GetComponentInChildren<tk2dSimpleButton>().Hide();
                    GameObject.Find("Next").GetComponentInChildren<tk2dSimpleButton>().Hide();
                }
				
            }
            else
            {
                // A plain pause message has no next level to go to, so Next is hidden.
                GameObject.Find("Next").GetComponentInChildren<tk2dSimpleButton>().Hide();
            }
        }
    }

    /// <summary>
    /// Same argument layout as ShowMessage, with args[4] as the rank text instead of a level score.
    /// </summary>
    public void ShowMessageWin(params object[] args)
    {
        if (MessageWin)
        {
            if ((bool)args[0])
            {
                MessageMWin.Show();
            }
            else
            {
                MessageMWin.Hide();
            }

            MessageMWin.MessageText.text = (string)args[1];

            string result = (string)args[2];
            if (result != string.Empty)
            {
                MessageMWin.Show();
                MessageMWin.TotalScoreAmountText.text = ((int)args[3]).ToString();
                MessageMWin.Rank.text = (string)args[4];
            }
        }
    }

    /// <summary>
    /// Args[0] is an Owner as int; EventEndLevel is raised when that side has no troop groups in
    /// transit.
    /// </summary>
    public void CheckEndLevel(params object[] args)
    {
        Owner owner = (Owner)(int)args[0];
        Debug.Log(owner.ToString());
        Debug.Log(this.player.Troops.Count);
        Debug.Log(this.enemy.Troops.Count);
        if (owner == player.Owner && player.Troops.Count == 0)
        {
            this.OnResult(this, new LogicEventArgs("EventEndLevel"));
        }
        else if (owner == enemy.Owner && enemy.Troops.Count == 0)
        {
            this.OnResult(this, new LogicEventArgs("EventEndLevel"));
        }
    }

    /// <summary>
    /// Lets Update raise EventLevelLoaderCreated exactly once.
    /// </summary>
    bool isfirst = true;
    /// <summary>
    /// Args are the level prefab index and the user level; every later handler assumes this has
    /// run, since level, the buildings and ai are set here.
    /// </summary>
    public void LoadLevel(params object[] args)
    {
        // Stops when the component has already been destroyed, since Unity's bool operator is
        // false for a destroyed object.
        if (!this) return;

        this.level = (Instantiate(this.levels[(int)args[0]]) as GameObject).GetComponent<Level>();
        this.level.name = this.levels[(int)args[0]].name;
        this.level.transform.parent = transform;
        int user_level = (int)args[1];
        // Enemy strength scales only when both user level and level number exceed 1: user level 5
        // gives 1.5, so a 10-troop enemy castle starts with 15.
        float enemyScaleValue = (user_level > 1 && this.level.N > 1) ? 1 + user_level / 10f : 1;

        // Clicking the level's background button clears the current troop-source selection.
        this.level.GetComponentInChildren<tk2dSimpleButton>().OnClickEnable += this.HandleOnClearSelect;

        // Spawned far off-screen at (1000, 1000); its two components get InitBtns set to false.
        GameObject board = this.CreateObject(this.scoreboard, new Vector3(1000,1000), string.Empty);
        board.GetComponentInChildren<ScoreBoardSaveUser>().InitBtns = false;
        board.GetComponentInChildren<ScoreBoardScores>().InitBtns = false;

        // Replaced rather than cleared so buildings from any earlier load are not kept.
        this.buildings = new List<BuildingBase>();

        // Each real building is spawned at the position of its marker in the level prefab, and its
        // BuildingProto on that marker supplies owner and starting troops.
        this.PlayerCastle = this.CreateObject(this.CastleGoodProto, this.level.PlayerCastle.transform.position, string.Empty).GetComponent<Castle>();
        this.EnemyCastle = this.CreateObject(this.CastleEvilProto, this.level.EnemyCastle.transform.position, string.Empty).GetComponent<Castle>();

        PlayerCastle.gameObject.name = "PlayerCastle"; 
        this.PlayerCastle.Owner = this.level.PlayerCastle.GetComponent<BuildingProto>().Owner;
        this.PlayerCastle.TroopsAmount = this.level.PlayerCastle.GetComponent<BuildingProto>().TroopsAmount;
        this.PlayerCastle.OnResult += this.HandleOnUpgraded;
        this.buildings.Add(this.PlayerCastle);

        EnemyCastle.gameObject.name = "EnemyCastle"; 
        this.EnemyCastle.Owner = this.level.EnemyCastle.GetComponent<BuildingProto>().Owner;
        // Only the enemy castle is scaled and starts with preset troop and gold upgrade levels
        // from its marker.
        this.EnemyCastle.TroopsAmount = Mathf.CeilToInt(this.level.EnemyCastle.GetComponent<BuildingProto>().TroopsAmount * enemyScaleValue);
        this.EnemyCastle.isUpgrFromStartTroop = true;
        this.EnemyCastle.isUpgrFromStartGold = true;
        this.EnemyCastle.TroopsLevel = this.level.EnemyCastle.GetComponent<BuildingProto>().TroopsLvl;
        this.EnemyCastle.GoldLevel = this.level.EnemyCastle.GetComponent<BuildingProto>().GoldLvl;
        this.EnemyCastle.OnResult += this.HandleOnUpgraded;
        this.buildings.Add(this.EnemyCastle);

        // The castle's click button sits on a child sprite, which is why HandleOnClickBuilding
        // falls back to the button's parent.
        this.PlayerCastle.castleSprite.GetComponent<tk2dSimpleButton>().OnClickEnable += this.HandleOnClickBuilding;
        this.EnemyCastle.castleSprite.GetComponent<tk2dSimpleButton>().OnClickEnable += this.HandleOnClickBuilding;

        this.villages = new Village[this.level.Villages.Length];
        for (int i = 0; i < this.villages.Length; i++)
        {
            // Villages are named with a 1-based suffix, for example the second becomes the village
            // prefab name plus "2".
            this.villages[i] = this.CreateObject(this.VillageProto, this.level.Villages[i].transform.position, (i + 1).ToString()).GetComponent<Village>();
            this.villages[i].gameObject.GetComponent<tk2dSimpleButton>().OnClickEnable += this.HandleOnClickBuilding;

            this.villages[i].Owner = this.level.Villages[i].GetComponent<BuildingProto>().Owner;
            // Only villages that start as enemy-owned get the scaled troop count.
            this.villages[i].TroopsAmount = this.villages[i].Owner == Owner.Enemy ? Mathf.CeilToInt(this.level.Villages[i].GetComponent<BuildingProto>().TroopsAmount * enemyScaleValue) : this.level.Villages[i].GetComponent<BuildingProto>().TroopsAmount;
            this.villages[i].OnResult += this.HandleOnUpgraded;
            this.buildings.Add(this.villages[i]);
        }

        if (this.level.Fort != null)
        {
            this.Fort = this.CreateObject(this.FortProto, this.level.Fort.transform.position, string.Empty).GetComponent<Fort>();
            this.Fort.gameObject.name = "Fort";
            this.Fort.gameObject.GetComponent<tk2dSimpleButton>().OnClickEnable += this.HandleOnClickBuilding;

            this.Fort.Owner = this.level.Fort.GetComponent<BuildingProto>().Owner;
            this.Fort.TroopsAmount = this.level.Fort.GetComponent<BuildingProto>().TroopsAmount;
            // Fort and Gold Mine report capture through OnFortCaptured instead of OnResult, which
            // starts their timers.
            this.Fort.OnFortCaptured += this.HandleOnFortCaptured;
            this.buildings.Add(this.Fort);
        }

        if (this.level.GoldMine != null)
        {
            this.GM = this.CreateObject(this.GMProto, this.level.GoldMine.transform.position, string.Empty).GetComponent<GoldMine>();
            this.GM.gameObject.name = "GoldMine";
            this.GM.gameObject.GetComponent<tk2dSimpleButton>().OnClickEnable += this.HandleOnClickBuilding;

            this.GM.Owner = this.level.GoldMine.GetComponent<BuildingProto>().Owner;
            this.GM.TroopsAmount = this.level.GoldMine.GetComponent<BuildingProto>().TroopsAmount;
            this.GM.OnFortCaptured += this.HandleOnGMCaptured;
            this.buildings.Add(this.GM);
        }

        if (this.level.Academy != null)
        {
            this.Academy = this.CreateObject(this.AcademyProto, this.level.Academy.transform.position, string.Empty).GetComponent<Academy>();
            this.Academy.gameObject.name = "Academy";
            this.Academy.gameObject.GetComponent<tk2dSimpleButton>().OnClickEnable += this.HandleOnClickBuilding;

            this.Academy.Owner = this.level.Academy.GetComponent<BuildingProto>().Owner;
            this.Academy.TroopsAmount = this.Academy.Owner == Owner.Enemy ? Mathf.CeilToInt(this.level.Academy.GetComponent<BuildingProto>().TroopsAmount * enemyScaleValue) : this.level.Academy.GetComponent<BuildingProto>().TroopsAmount;
            this.Academy.OnResult += this.HandleOnUpgraded;

            // Subscribes every building added so far (castles, villages, Fort, Gold Mine) to
            // Academy upgrades; the Academy itself is added afterwards, so it is not subscribed to
            // itself.
            foreach (var build in buildings)
            {
                this.Academy.OnAcadUpgr += build.OnAcademyUpgraded;
            }
            this.Academy.OnAcadUpgr += this.HandleOnAcadGoldUpgr;
            this.Academy.OnAcadUpgr += this.OnAcademyUpgraded;
            this.Academy.OnAcadNeutral += this.HandleOnAcadNeutral;
            this.Academy.OnAcadGotAchie += (s, a) =>
            {
                this.OnResult(this, new LogicEventArgs("EventAchieEarned", Achvmnts.DiligSchol.Name));
            };

            this.buildings.Add(this.Academy);
        }

        // Counted before FillPlayer for the EventLevelCreated payload; Academy and neutral
        // buildings count only for their actual owner.
        int playerBuildsCount = this.buildings.Count(x => x.Owner == Owner.Player);
        int enemyBuildsCount = this.buildings.Count(x => x.Owner == Owner.Enemy);

        // Replaces each side's building list with the buildings it owns at start and derives its
        // gold speed from them.
        this.player = this.FillPlayer(this.player, this.buildings);
        this.enemy = this.FillPlayer(this.enemy, this.buildings);

        // Created after buildings and both sides are filled in, since the AI receives this loader.
        this.ai = new AI(this);

        this.InitBtns();

        // Help runs only on levels 1, 2, 5, 9, 13 and 19, only when the "l<N>help" preference is
        // still 0 and the level has a help object.
        if (level.N == 1 && PlayerPrefs.GetInt("l1help", 0) == 0 && level.help)
        {
            level.help.ShowLvl1Help1();
        }
        if (level.N == 2 && PlayerPrefs.GetInt("l" + level.N + "help", 0) == 0 && level.help)
        {
            level.help.StartShowHelp();
        }
        if (level.N == 5 && PlayerPrefs.GetInt("l" + level.N + "help", 0) == 0 && level.help)
        {
            level.help.StartShowHelp();
        }
        if (level.N == 9 && PlayerPrefs.GetInt("l" + level.N + "help", 0) == 0 && level.help)
        {
            level.help.StartShowHelp();
        }
        if (level.N == 13 && PlayerPrefs.GetInt("l" + level.N + "help", 0) == 0 && level.help)
        {
            level.help.StartShowHelp();
        }
        if (level.N == 19 && PlayerPrefs.GetInt("l" + level.N + "help", 0) == 0 && level.help)
        {
            level.help.StartShowHelp();
        }

        // Spell buttons start disabled even when visible; CheckSpells enables them once gold
        // covers the price.
        armaBtn.Enabled = false;
        plagueBtn.Enabled = false;
        isSpellEnabled = (level.N > 12);
        armaBtn.renderer.enabled = isSpellEnabled;
        plagueBtn.renderer.enabled = isSpellEnabled;

        // Args are level number, player building count and enemy building count.
        OnResult(this, new LogicEventArgs("EventLevelCreated", level.N, playerBuildsCount, enemyBuildsCount));

        loading.renderer.enabled = false;
        Destroy(loading);
        loading = null;
        Resources.UnloadUnusedAssets();
    }

    private AI ai;
    private bool pause;


    /// <summary>
    /// Does nothing while paused; otherwise drops the selected source building.
    /// </summary>
    private void HandleOnClearSelect(object sender, System.EventArgs e)
    {
        if (pause)
            return;

        if (this.MoveFrom)
        {
            MoveFrom.IsSelected = false;
            this.MoveFrom = null;
        }
    }

    /// <summary>
    /// Counts Academy neutralisations that took it away from the player; the Firmwimg achievement
    /// is raised on the third.
    /// </summary>
    private int fimwimgCntr;

    /// <summary>
    /// Args[0] is the new owner and args[1] the previous owner, both as ints; the sender is the
    /// Academy, taken out of both sides' building lists.
    /// </summary>
    private void HandleOnAcadNeutral(object sender, LogicEventArgs args)
    {

        if (!Achvmnts.Firmwimg.Earned && ((int)args.Args[1]) == (int)Owner.Player)//args.Args[1] - изначальный владелец
        {
            this.fimwimgCntr++;
            if (this.fimwimgCntr == 3)
            {
                this.OnResult(this, new LogicEventArgs("EventAchieEarned", Achvmnts.Firmwimg.Name));
            }
        }

        if (this.enemy.Buildings.Contains((BuildingBase)sender))
        {
            this.enemy.Buildings.Remove((BuildingBase)sender);
        }

        if (this.player.Buildings.Contains((BuildingBase)sender))
        {
            this.player.Buildings.Remove((BuildingBase)sender);
        }

        // The neutral count excludes the Academy, matching the count sent by SiegeBuilding.
        int neutBuildsCnt = buildings.Count(x => x.Owner == Owner.Neutral && x.GetType() != typeof(Academy));
        this.OnResult(this, new LogicEventArgs("EventBuildingCaptured", 
                                               ((Owner)(int)args.Args[0]).ToString(), 
                                               ((Owner)(int)args.Args[1]).ToString(),
                                               true,
                                               neutBuildsCnt));
    }

    /// <summary>
    /// Each new capture restarts the full 30-second countdown and the reinforcement achievement
    /// counter.
    /// </summary>
    private void HandleOnFortCaptured(object sender, LogicEventArgs args)
    {
        fortReinfCntr = 0;
        isFortCaptured = true;
        releaseTimer = releaseCut;
    }

    private void HandleOnGMCaptured(object sender, LogicEventArgs args)
    {
        fortReinfCntr = 0;
        isGMCaptured = true;
        releaseGMTimer = releaseCut;
    }

    private int fortReinfCntr;

    /// <summary>
    /// Sends a 30-troop group from the owner's Fort source point to that side's castle; a neutral
    /// Fort sends nothing. The third release to the player raises the UnapFort achievement.
    /// </summary>
    private void HandleOnFortRealeseCracken()
    {
        if (this.Fort.Owner == this.player.Owner)
        {
            this.MoveTroops(this.Fort.Owner, 30, this.level.PlayerFortSource.transform.position, PlayerCastle);

            if (!Achvmnts.UnapFort.Earned)
            {
                fortReinfCntr++;
                if (fortReinfCntr == 3)
                {
                    this.OnResult(this, new LogicEventArgs("EventAchieEarned", Achvmnts.UnapFort.Name));
                }
            }
        }
        else if (this.Fort.Owner == this.enemy.Owner)
        {
            this.MoveTroops(this.Fort.Owner, 30, this.level.EnemyFortSource.transform.position, EnemyCastle);
        }
    }

    /// <summary>
    /// Adds 50 gold to the Gold Mine's current owner; a neutral mine gives nothing.
    /// </summary>
    private void HandleOnGMBonus()
    {
        if (this.GM.Owner == this.player.Owner)
        {
            this.player.Gold += 50;
        }
        else if (this.GM.Owner == this.enemy.Owner)
        {
            this.enemy.Gold += 50;
        }
    }

    /// <summary>
    /// Reacts only to "GGS" events: the owning side's gold speed is recomputed from its buildings,
    /// and a neutral Academy is first removed from both lists before both sides are recomputed.
    /// </summary>
    private void HandleOnAcadGoldUpgr(object sender, LogicEventArgs args)
    {
        if (args.EventName == "GGS" && ((Academy)sender).Owner == player.Owner)
        {
            player.GoldGenerationSpeed = this.GetGoldGenerationSpeed(player.Buildings);
        }
        else if (args.EventName == "GGS" && ((Academy)sender).Owner == enemy.Owner)
        {
            enemy.GoldGenerationSpeed = this.GetGoldGenerationSpeed(enemy.Buildings);
        }
        else if (args.EventName == "GGS" && ((Academy)sender).Owner == Owner.Neutral)
        {
            if (this.player.Buildings.Contains((Academy)sender))
            {
                this.player.Buildings.Remove((Academy)sender);
            }
            player.GoldGenerationSpeed = this.GetGoldGenerationSpeed(player.Buildings);
            if (this.enemy.Buildings.Contains((Academy)sender))
            {
                this.enemy.Buildings.Remove((Academy)sender);
            }
            enemy.GoldGenerationSpeed = this.GetGoldGenerationSpeed(enemy.Buildings);
        }
    }

    /// <summary>
    /// Hands the level buttons to the scene's "Buttons" object and starts it, then wires the audio
    /// and spell buttons.
    /// </summary>
    private void InitBtns()
    {
        ButtonsBase b = GameObject.Find("Buttons").GetComponent<ButtonsBase>();
        b.buttons = new List<tk2dSimpleButton>();
        b.buttons.AddRange(this.btns);
        b.Start();

        this.audioBtn.OnClickEnable += (object sender, EventArgs e) =>
        {
            this.EnableAudio();
        };

        this.armaBtn.OnClickEnable += (s, e) =>
        {
            this.CallArmageddon();
        };
        this.plagueBtn.OnClickEnable += (s, e) =>
        {
            this.Plague();
        };
    }

    /// <summary>
    /// Costs 70 gold and calls Plague on every enemy-owned building; it does nothing when paused,
    /// short of gold or before spells are unlocked.
    /// </summary>
    private void Plague()
    {
        if (pause || player.Gold < this.PlaguePrice || !isSpellEnabled) return;

        player.Gold -= this.PlaguePrice;
        buildings.ForEach(x =>
        {
            if (x.Owner == Owner.Enemy)
            {
                x.Plague();
            }
        });
        siege.clip = plagueSound;
        siege.Play();
    }

    /// <summary>
    /// Costs 50 gold and burns every troop group in transit on both sides with 0.6; when the
    /// animation finishes the callback clears the shake flag and raises EventEndLevel.
    /// </summary>
    private void CallArmageddon()
    {
        if (pause || player.Gold < this.ArmageddonPrice || !isSpellEnabled) return;
        Debug.Log(allTroops.Count);
        allTroops.ForEach(t =>
        {
            t.Burn(0.6f);
        });
        
        player.Gold -= this.ArmageddonPrice;

        isArmageddonEffect = true;
        armaBtn.Enabled = false;

        arma.GoArmageddon(() =>
        {
            isArmageddonEffect = false;

            this.OnResult(this, new LogicEventArgs("EventEndLevel"));
        });
    }

    /// <summary>
    /// Toggles between muted and full volume, saves the choice under "audio" and swaps the button
    /// sprite to match.
    /// </summary>
    void EnableAudio()
    {
        if (AudioListener.volume > 0)
        {
            AudioListener.volume = 0f;
            PlayerPrefs.SetInt("audio", 0);
            PlayerPrefs.Save();
            audioBtn.gameObject.GetComponent<SpriteRenderer>().sprite = audioBtns[1];
        }
        else
        {
            AudioListener.volume = 1f;
            PlayerPrefs.SetInt("audio", 1);
            PlayerPrefs.Save();
            audioBtn.gameObject.GetComponent<SpriteRenderer>().sprite = audioBtns[0];
        }
    }

    /// <summary>
    /// Args[0] is the owner as int and args[1] the price paid; the price is deducted and that
    /// side's gold speed recomputed. A player castle reaching troop level 6 and gold level 6 earns
    /// CityMngr.
    /// </summary>
    private void HandleOnUpgraded(object sender, LogicEventArgs args)//event
    {
        if ((int)args[0] == (int)Owner.Player)
        {
            player.Gold -= (int)args[1];
            player.GoldGenerationSpeed = this.GetGoldGenerationSpeed(player.Buildings);
            this.OnResult(this, new LogicEventArgs("EventBuildingUpgraded"));

            if (sender.GetType() == typeof(Castle) && ((Castle)sender).TroopsLevel == 6 && ((Castle)sender).GoldLevel == 6)
            {
                this.OnResult(this, new LogicEventArgs("EventAchieEarned", Achvmnts.CityMngr.Name));
            }
        }
        else if ((int)args[0] == (int)Owner.Enemy)
        {
            enemy.Gold -= (int)args[1];
            enemy.GoldGenerationSpeed = this.GetGoldGenerationSpeed(enemy.Buildings);
        }
    }

    /// <summary>
    /// The player's Academy reaching level 6 earns AncntKnow; on "TMS" events the owner's
    /// move-speed modifier becomes args[0], and a neutral Academy resets both sides to 1.
    /// </summary>
    private void OnAcademyUpgraded(object sender, LogicEventArgs args)//event
    {
        if (!Achvmnts.AncntKnow.Earned && ((Academy)sender).Level == 6 && ((Academy)sender).Owner == player.Owner)
        {
            this.OnResult(this, new LogicEventArgs("EventAchieEarned", Achvmnts.AncntKnow.Name));
        }

        if (args.EventName == "TMS" && ((Academy)sender).Owner == player.Owner)
        {
            player.Tms_mod = (float)args.Args[0];
        }

        else if (args.EventName == "TMS" && ((Academy)sender).Owner == enemy.Owner)
        {
            enemy.Tms_mod = (float)args.Args[0];
        }

        else if (args.EventName == "TMS")
        {
            player.Tms_mod = 1;
            enemy.Tms_mod = 1;
        }
    }

    /// <summary>
    /// Spawns a troop group that walks from From to the building To and registers it with the
    /// side's lists; To must be a Castle, Village, Academy, Fort or Gold Mine, otherwise the
    /// dictionary lookup throws.
    /// </summary>
    public void MoveTroops(Owner owner, int amount, Vector3 From, BuildingBase To)
    {
        Vector3 moveMod = new Vector3();

        Dictionary<Type, Action> action = new Dictionary<Type, Action>();
        action.Add(typeof(Castle), () => { moveMod = this.CastleMovePos; });
        action.Add(typeof(Village), () => { moveMod = this.VillageMovePos; });
        action.Add(typeof(Academy), () => { moveMod = this.AcademyMovePos; });
        action.Add(typeof(Fort), () => { moveMod = this.FortMovePos; });
        action.Add(typeof(GoldMine), () => { moveMod = this.FortMovePos; });

        action[To.GetType()]();

        // The path ends 0.7 units before the target and starts 0.7 units out from the source, both
        // shifted by the target's offset; z is taken from the target.
        Vector2 x1 = this.GetTargetCoord(From - moveMod, To.gameObject.transform.position - moveMod, 0.7f);
        Vector3 NewTargetPos = new Vector3(x1.x, x1.y, To.gameObject.transform.position.z);

        Vector2 x2 = this.GetTargetCoord(To.gameObject.transform.position - moveMod, From - moveMod, 0.7f);
        Vector3 addPos = new Vector3(x2.x, x2.y, To.gameObject.transform.position.z);

        GameObject o = this.CreateObject(this.troopsProto, addPos, string.Empty);
        Troops tr = o.GetComponent<Troops>();
        TransformMovementPosition movement = o.GetComponent<TransformMovementPosition>();
        tr.Owner = owner;
        tr.Amount = amount;
        tr.Target = To;
        // Destruction and arrival both remove the group from the lists, through
        // HandleOnTroopDestroyed and HandleTroopsMoved.
        tr.OnResult += this.HandleOnTroopDestroyed;
        if (!Achvmnts.Fight.Earned)
        {
            tr.OnAchieEarned += HandleOnAchieEarned;
        }

        this.allTroops.Add(tr);

        if (tr.Owner == player.Owner)
        {
            player.Troops.Add(tr);
        }
        else if (tr.Owner == enemy.Owner)
        {
            enemy.Troops.Add(tr);
        }

        // Distance is taken between the unshifted endpoints, so the trip length ignores the 0.7
        // trims and the offset.
        float dist = Vector3.Distance(From, To.gameObject.transform.position);

        // Sprites face right by default and are mirrored when the group walks leftwards.
        if (From.x > To.transform.position.x)
            tr.animation.GetComponent<tk2dSprite>().FlipX = true;

        float tms_value = (owner == player.Owner) ? player.Tms_mod : enemy.Tms_mod;
        // Travel time is distance over t_speed times SpeedCoef times the speed modifier divided by
        // 50: distance 5, t_speed 2, SpeedCoef 50 and modifier 1 give 5 / 2 = 2.5.
        movement.Move(addPos, NewTargetPos, dist / (this.t_speed * (tr.SpeedCoef * tms_value / 50)));
        movement.OnResult += this.HandleTroopsMoved;
    }

    private void HandleOnAchieEarned(object sender, LogicEventArgs args)//event
    {
        if (args.EventName == "AchieFight")
        {
            this.OnResult(this, new LogicEventArgs("EventAchieEarned", Achvmnts.Fight.Name));
        }
    }

    /// <summary>
    /// Returns the point delt units from x2 along the line towards x1: x1 (0,0), x2 (10,0) and delt
    /// 0.7 give d1 9.3 and x = 93 / 10 = 9.3.
    /// </summary>
    Vector2 GetTargetCoord(Vector2 x1, Vector2 x2, float delt)
    {
        var d0 = Vector3.Distance(x1, x2);
        var d1 = d0 - delt;
        var d2 = delt;
        var x = (d2 * x1.x + d1 * x2.x) / (d1 + d2);
        var y = (d2 * x1.y + d1 * x2.y) / (d1 + d2);

        return new Vector2(x, y);
    }

    /// <summary>
    /// Removes a destroyed troop group from the shared list and from its side's list.
    /// </summary>
    private void HandleOnTroopDestroyed(object sender, LogicEventArgs args)//event
    {
        Troops tr = (Troops)sender;

        this.allTroops.Remove(tr);
        if (tr.Owner == this.player.Owner)
        {
            this.player.Troops.Remove(tr);
        }
        else if (tr.Owner == this.enemy.Owner)
        {
            this.enemy.Troops.Remove(tr);
        }
    }

    /// <summary>
    /// Skipped on level 1; otherwise each upgrade button is on only when the side's gold covers a
    /// price above 0.
    /// </summary>
    private void CheckUpgradeAvailable(Player p)
    {
        if (level.N == 1)
            return;

        foreach (var building in p.Buildings)
        {
            building.SetUpgrGoldButton(p.Gold >= building.GoldUpgrPrice && building.GoldUpgrPrice > 0);
            building.SetUpgrTroopsButton(p.Gold >= building.TroopsUpgrPrice && building.TroopsUpgrPrice > 0);
        }
    }

    /// <summary>
    /// Plague follows gold alone, while Armageddon stays off during its own animation.
    /// </summary>
    private void CheckSpells()
    {
        if (!isSpellEnabled)
            return;

        plagueBtn.Enabled = player.Gold >= PlaguePrice;
        if (!isArmageddonEffect)
            armaBtn.Enabled = player.Gold >= ArmageddonPrice;
    }

    /// <summary>
    /// Parents the new object under the level, so level must already exist; the name is the prefab
    /// name plus the suffix.
    /// </summary>
    private GameObject CreateObject(GameObject proto, Vector3 pos, string nameAppdx = "")
    {
        GameObject tmp = (Instantiate(proto, pos, proto.transform.rotation) as GameObject);
        tmp.transform.parent = level.transform;
        tmp.name = proto.name + nameAppdx;

        return tmp;
    }

    /// <summary>
    /// Keeps only the buildings owned by p's side and sets its gold speed from them.
    /// </summary>
    private Player FillPlayer(Player p, List<BuildingBase> buildings)
    {
        p.Buildings = buildings.Where(b => b.Owner == p.Owner).ToList();
        p.GoldGenerationSpeed = this.GetGoldGenerationSpeed(p.Buildings);
        return p;
    }

    /// <summary>
    /// Attackers minus defenders decides the fight: 12 against 8 captures with 4 left, 8 against 8
    /// leaves the building held with 0, and 5 against 8 leaves it held with 3.
    /// </summary>
    private void SiegeBuilding(Troops t, BuildingBase target)
    {
        int captureRest = t.Amount - target.TroopsAmount;

        if (captureRest > 0)
        {
            // A captured building can no longer be the player's source, so any selection on it is
            // dropped.
            if (target.IsSelected)
            {
                target.IsSelected = false;
                this.MoveFrom = null;
            }

            siege.clip = defences[1];
            siege.Play();
            target.PlayDefenceAnim("DefenceFail");

            // The previous owner is kept for the EventBuildingCaptured payload.
            Owner prev = target.Owner;
            target.Owner = t.Owner;
            target.TroopsAmount = captureRest;

            // Capturing the Academy re-rolls its bonus: a random pick from the three bonus types.
            // The player gets it at once through SetBonus, the enemy on the Academy's next Update.
            if (target.GetType() == typeof(Academy))
            {
                Academy.BonusType[] bonus = new Academy.BonusType[] { Academy.BonusType.GoldGenSpeed, Academy.BonusType.TroopsGenSpeed, Academy.BonusType.TroopsMoveSpeed };
                this.Academy.Bonus = bonus[UnityEngine.Random.Range(0, bonus.Length)];
                if (t.Owner == Owner.Player)
                {
                    ((Academy)target).SetBonus();
                }
            }

            // Moves the building into the attacker's list and out of the other side's; Academy
            // captures skip the gold speed update here.
            if (t.Owner == Owner.Player)
            {
                if (target.GetType() == typeof(Castle) && !Achvmnts.Cptrd.Earned)
                {
                    this.OnResult(this, new LogicEventArgs("EventAchieEarned", Achvmnts.Cptrd.Name));
                }

                if (!player.Buildings.Contains(target))
                {
                    player.Buildings.Add(target);
                }

                if (enemy.Buildings.Contains(target))
                {
                    enemy.Buildings.Remove(target);
                }

                if (target.GetType() != typeof(Academy))
                {
                    player.GoldGenerationSpeed = GetGoldGenerationSpeed(player.Buildings);
                }
            }
            else if (t.Owner == Owner.Enemy)
            {
                if (!enemy.Buildings.Contains(target))
                {
                    enemy.Buildings.Add(target);
                }

                if (player.Buildings.Contains(target))
                {
                    player.Buildings.Remove(target);
                }

                if (target.GetType() != typeof(Academy))
                {
                    enemy.GoldGenerationSpeed = GetGoldGenerationSpeed(enemy.Buildings);
                }
            }
            // Payload: new owner, previous owner, whether the target was the Academy, and neutral
            // buildings left excluding the Academy.
            bool isAcad = (target.GetType() == typeof(Academy));
            int neutBuildsCnt = buildings.Count(x => x.Owner == Owner.Neutral && x.GetType() != typeof(Academy));
            this.OnResult(this, new LogicEventArgs("EventBuildingCaptured", target.Owner.ToString(), prev.ToString(), isAcad, neutBuildsCnt));
        }
        else
        {
            target.TroopsAmount = -captureRest;

            siege.clip = defences[0];
            siege.Play();
            target.PlayDefenceAnim("DefenceSucc");
        }

        // The defence animation is mirrored when the attacker stands to the left of the building.
        if (t.transform.position.x < target.transform.position.x)
            target.DefenceAnim.Sprite.FlipX = true;
    }

    /// <summary>
    /// Sums the gold speed of the given buildings, leaving the Academy out; an empty list gives 0,
    /// so that side earns no gold.
    /// </summary>
    private float GetGoldGenerationSpeed(List<BuildingBase> builds)
    {
        float speed = 0;

        foreach (var building in builds)
        {
            if (building.GetType() != typeof(Academy))
            {
                speed += building.GoldGenerationSpeed;
            }
        }

        return speed;
    }

    /// <summary>
    /// Called when a troop group finishes its walk; it is taken off the transit lists before it
    /// reinforces or attacks, and its object is destroyed immediately afterwards.
    /// </summary>
    private void HandleTroopsMoved(object obj)
    {
        Troops tr = (obj as TransformMovementPosition).gameObject.GetComponent<Troops>();
        allTroops.Remove(tr);
        if (tr.Owner == this.player.Owner)
        {
            this.player.Troops.Remove(tr);
        }
        else if (tr.Owner == this.enemy.Owner)
        {
            this.enemy.Troops.Remove(tr);
        }

        // Arriving at an own building adds troops capped at 999: 990 plus 20 gives 999.
        if (tr.Owner == tr.Target.Owner)
        {
            if(tr.Target.TroopsAmount + tr.Amount <= 999)
            {
                tr.Target.TroopsAmount += tr.Amount;
            }
            else
            {
                tr.Target.TroopsAmount = 999;
            }

        }
        else
        {
            this.SiegeBuilding(tr, tr.Target);
        }

        GameObject.DestroyImmediate((obj as TransformMovementPosition).gameObject);
    }

    /// <summary>
    /// Player's selected troop source, or null when nothing is selected.
    /// </summary>
    private BuildingBase MoveFrom;
    private BuildingBase MoveTo;

    /// <summary>
    /// Click handler for every building: the first click on a player building selects it, a click
    /// on another building sends troops, and a second click on the source deselects it.
    /// </summary>
    private void HandleOnClickBuilding(object sender, System.EventArgs e)
    {
        if (pause)
            return;

        BuildingBase building = (sender as tk2dSimpleButton).gameObject.GetComponent<BuildingBase>();

        // Castles carry their button on a child sprite, so the building component is looked up on
        // the parent.
        if (!building)
        {
            building = (sender as tk2dSimpleButton).transform.parent.gameObject.GetComponent<BuildingBase>();
        }

        // With nothing selected, clicks on enemy or neutral buildings do nothing.
        if (building.Owner == Owner.Player && this.MoveFrom == null)
        {
            if (level.N == 1 && PlayerPrefs.GetInt("l1help", 0) == 0 && level.help)
            {
                level.help.ShowLvl1Help2();
            }

            this.MoveFrom = building;
            this.MoveFrom.IsSelected = true;
        }
        else if (this.MoveFrom != null && !this.MoveFrom.Equals(building))
        {
            if (level.N == 1 && PlayerPrefs.GetInt("l1help", 0) == 0 && level.help)
            {
                level.help.StartShowHelp1();
            }

            this.MoveTo = building;

            // Sends half the source troops rounded up (7 sends 4 and leaves 3); a source with 0
            // troops keeps its selection and sends nothing.
            if (this.MoveFrom.TroopsAmount > 0)
            {
                int amount = Mathf.CeilToInt(this.MoveFrom.TroopsAmount / 2f);
                this.MoveFrom.TroopsAmount -= amount;

                this.MoveTroops(Owner.Player, amount, this.MoveFrom.gameObject.transform.position, MoveTo);
                this.MoveTo = null;
                this.MoveFrom.IsSelected = false;
                this.MoveFrom = null;
            }
        }
        else if (this.MoveFrom != null && this.MoveFrom.Equals(building))
        {
            this.MoveFrom.IsSelected = false;
            this.MoveFrom = null;
        }
    }
}
