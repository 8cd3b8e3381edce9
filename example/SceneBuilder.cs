/*
 * Register hands Build to EngineHost under SceneName and sets gravity and the layer pairs that
 * never touch. Build then creates the whole scene in code, ordered so that each piece exists
 * before anything that stores a reference to it: managers, effect pool and game camera first, then
 * the player through BuildPlayer, then the interface through BuildInterface, which calls Card,
 * BuildShopDialog and BuildRanking. Every object and component goes through the small helpers
 * (Obj, Add, Label, Call, Button, Tween, Prefab), so parenting, start-up activity and onClick
 * wiring are decided there. Scripts are joined by assigning their fields directly, and buttons by
 * naming handler methods as strings.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Builds "GameScene" as the engine's scene file would hold it: the managers, the game camera, the player, the
/// interface with its panels, dialogs and shop, the sound object, with every button wired to the handler the
/// scene wires. Also sets the project settings the scene relies on (gravity, which layers collide).
/// </summary>
public static class SceneBuilder
{
	public const string SceneName = "GameScene";
	/// <summary>
	/// Weapon slots on the HUD: the six per-slot arrays of HUDManager are sized from it, and slot
	/// i's button sends i as text, so ChangeWeapon gets "0" to "2".
	/// </summary>
	public const int Slots = 3;
	/// <summary>Where the interface sits in the world, away from the game; its camera maps it to the screen.</summary>
	static readonly Vector3 uiOrigin = new Vector3(10000, 0, 0);

	/// <summary>Registers the scene with the engine and sets the project's physics settings.</summary>
	public static void Register()
	{
		EngineHost.RegisterScene(SceneName, Build);
		// Ten times the usual -9.81 on y, so falling bodies accelerate ten times as fast as under
		// the default.
		Physics.gravity = new Vector3(0, -98.1f, 0);
		int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy"), bullet = LayerMask.NameToLayer("Bullet");
		// Each call switches off contact between two layers in both directions: Player, Enemy and
		// Bullet bodies never hit their own layer, players and enemies pass through each other,
		// and Ignore Raycast objects skip the player, yet bullets still meet both players and
		// enemies.
		Physics.IgnoreLayerCollision(player, player);
		Physics.IgnoreLayerCollision(enemy, enemy);
		Physics.IgnoreLayerCollision(player, enemy);
		Physics.IgnoreLayerCollision(bullet, bullet);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Ignore Raycast"), player);
	}

	/// <summary>
	/// Every object is made here; parenting without keeping world placement leaves position,
	/// rotation and scale at their defaults under the parent, and active false leaves the object
	/// and its children switched off.
	/// </summary>
	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Handlers are named by string, and the optional parameter travels with the delegate; the slot
	/// index is the only parameter any button here passes.
	/// </summary>
	static EventDelegate Call(MonoBehaviour target, string method, string parameter = null)
	{
		return new EventDelegate(target, method) { parameter = parameter };
	}

	/// <summary>
	/// Each wired button gets exactly one onClick delegate, so renaming a handler on the target
	/// needs the string at its call site changed as well.
	/// </summary>
	static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, string parameter = null, bool active = true)
	{
		UIButton button = Add<UIButton>(name, parent, active);
		button.onClick.Add(Call(target, method, parameter));
		return button;
	}

	/// <summary>
	/// Tweens are added switched off so none plays while the scene starts; whatever shows the
	/// effect must enable or play it. PingPong is passed for the pulses that go back and forth.
	/// </summary>
	static T Tween<T>(GameObject go, UITweener.Style style = UITweener.Style.Once) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.style = style;
		tween.enabled = false;
		return tween;
	}

	static Transform Prefab(string path)
	{
		// Resources.Load gives null for a path with no asset, so a missing prefab makes .transform
		// throw and stops the scene build there.
		return ((GameObject)Resources.Load(path)).transform;
	}

	static void Build()
	{
		// The sound object lives on across loads (BgMusic keeps it), so a replay finds it already there; its
		// playlists start again with the new scene, as at the first start.
		GameObject sound = GameObject.Find("Sound");
		if (sound == null) BuildSound();
		else sound.SendMessage("Start");
		Obj("AudioManager", null).AddComponent<AudioManager>();
		Obj("FacebookManager", null).AddComponent<FacebookManager>();
		Obj("SocialManager", null).AddComponent<SocialManager>();
		SpawnPool effects = Obj("Effect", null).AddComponent<SpawnPool>();
		effects.poolName = "Effect";
		foreach (string name in new[] { "EnemyBurn", "EnemyBurnTank", "Energy", "ElectricPlayer" })
			effects.prefabs.Add(Prefab("Prefabs/Effect/" + name));

		GameObject gameManagerObject = Obj("GameManager", null);
		// The game camera hangs under GameManager, 10 up and 10 back from it; the backdrops below
		// hang under this camera.
		GameObject cameraObject = Obj("tk2dCamera", gameManagerObject.transform);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.localPosition = new Vector3(0, 10, -10);
		Camera gameCamera = cameraObject.AddComponent<Camera>();
		// Half the visible height when the camera renders orthographically: 45 shows 90 world
		// units from top to bottom.
		gameCamera.orthographicSize = 45;
		cameraObject.AddComponent<tk2dCamera>();
		GameViewCameraManager follow = cameraObject.AddComponent<GameViewCameraManager>();
		GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
		gameManager.gameCamera = gameCamera;
		// GetComponent gives null when a prefab lacks that component, and the null is what
		// GameManager then holds.
		gameManager.bulletPrefab = Prefab("Prefabs/Common/Bullet").GetComponent<BulletBase>();
		gameManager.bloodPrefab = Prefab("Prefabs/Common/Blood").GetComponent<Blood>();
		gameManager.cartouchePrefab = Prefab("Prefabs/Common/Cartouche").GetComponent<Cartouche>();

		CharacterManager characters = Obj("CharacterManager", null).AddComponent<CharacterManager>();
		// The player comes back switched on; CharacterManager and the camera follower both keep a
		// reference to it.
		PlayerEntity_Scripts player = BuildPlayer(characters.transform);
		characters.player = player;
		follow.playerTransform = player.transform;
		follow.player = player;
		Add<ParticleSystem>("JumpDust", characters.transform);
		Obj("Smoke", characters.transform, false);

		Obj("MapManager", null).AddComponent<MapManager>();
		Obj("CheckPointManager", null).AddComponent<CheckPointManager>();
		Obj("BulletManager", null).AddComponent<BulletManager>();
		GameObject backdrops = Obj("BackgroundManager", cameraObject.transform);
		// GameManager is left at the origin, so the camera sits at world z -10 and the backdrops
		// 20 beyond it at z 10, ten units past the player plane at z 0; being children of the
		// camera, they move with it.
		backdrops.transform.localPosition = new Vector3(0, 0, 20);
		backdrops.AddComponent<BackgroundManager>();
		Add<SpriteRenderer>("Mountains", backdrops.transform);
		Add<SpriteRenderer>("Buildings", backdrops.transform);

		DyingAlert alert = Obj("DyingAlert", null).AddComponent<DyingAlert>();
		GameObject overlay = Obj("Overlay", alert.transform, false);
		// Alpha 0 keeps the overlay invisible even once switched on, until the pulse runs it from
		// 0 to 0.8 and back.
		overlay.AddComponent<UISprite>().alpha = 0;
		TweenAlpha pulse = Tween<TweenAlpha>(overlay, UITweener.Style.PingPong);
		pulse.from = 0;
		pulse.to = 0.8f;
		alert.tweenObject = overlay;

		// Built last because its buttons call methods on the player made above.
		BuildInterface(player);
	}

	static void BuildSound()
	{
		GameObject sound = Obj("Sound", null);
		MasterAudio audio = sound.AddComponent<MasterAudio>();
		// Shot carries almost every group, looped or not; Weapon_Idle carries only chainsaw_idle.
		audio.buses.Add(new GroupBus { busName = "Shot" });
		audio.buses.Add(new GroupBus { busName = "Weapon_Idle" });
		// Each name becomes a one-shot group on the Shot bus; MasterAudio plays sounds by group
		// name, so a play call has to use one of these strings.
		foreach (string name in new[] {
			"coin", "item", "new_score", "open_jail", "player_hit", "confirm_error", "upgrade", "unlock",
			"pistol_shot", "machinegun_shot", "shotgun_shot", "bow_shot", "grenade_shot", "sniper_shot", "rocket_shot",
			"chainsaw_shot", "knife_shot", "shuriken_shot", "katana_shot", "supportbombing_shot", "shield_shot",
			"motobike_pistol_shot", "robot_laser_shot", "robot_hammer_shot", "tank_rocket_shot", "drone_shot_shot",
			"flyingrobot_shot_shot", "grenade_explode", "rocket_explode", "tank_rocket_explode", "fence_explode",
			"tower_explode", "pistol_reload", "machinegun_reload", "shotgun_reload", "bow_reload", "sniper_reload",
			"rocket_reload", "flamethrower_reload", "ricochet_bullet", "ricochet_katana", "katana_kill", "katana_slash",
			"player_rush", "player_jump", "player_die", "drone_die", "flyrobot_die", "flame_shot_end", "radio",
			"machinegun_heli" })
			audio.groups.Add(new MasterAudioGroup { name = name, bus = "Shot" });
		// Same bus, but these groups loop until stopped.
		foreach (string name in new[] { "drone_fly", "flyrobot_fly", "motobike_engine", "tank_engine", "robot_engine", "flame_shot", "helicopter" })
			audio.groups.Add(new MasterAudioGroup { name = name, bus = "Shot", loop = true });
		audio.groups.Add(new MasterAudioGroup { name = "chainsaw_idle", bus = "Weapon_Idle", loop = true });
		sound.AddComponent<PlaylistController>().playlistName = "GameMusic";
		sound.AddComponent<PlaylistController>().playlistName = "MenuMusic";
		sound.AddComponent<BgMusic>();
	}

	/// <summary>
	/// Frames always use sprite ids 0 to frames-1 at 12 fps, so every clip starts at sprite 0; Run
	/// with 8 frames lasts 8/12, about 0.67 s per pass.
	/// </summary>
	static tk2dSpriteAnimationClip Clip(string name, int frames, tk2dSpriteAnimationClip.WrapMode wrap = tk2dSpriteAnimationClip.WrapMode.Once)
	{
		tk2dSpriteAnimationFrame[] list = new tk2dSpriteAnimationFrame[frames];
		for (int i = 0; i < frames; i++) list[i] = new tk2dSpriteAnimationFrame { spriteId = i };
		return new tk2dSpriteAnimationClip { name = name, fps = 12, wrapMode = wrap, frames = list };
	}

	static PlayerEntity_Scripts BuildPlayer(Transform characters)
	{
		// Built switched off and turned on only at the end, so its scripts' Awake and OnEnable,
		// which the engine holds back for inactive objects, come after the children and fields
		// below are in place.
		GameObject go = Obj("Player", characters, false);
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		// 2.3 is half the collider's 4.6 height, so with the collider centred the player's feet
		// rest at y 0.
		go.transform.localPosition = new Vector3(-40, 2.3f, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(3, 4.6f, 1);
		Rigidbody body = go.AddComponent<Rigidbody>();
		// Movement stays in the x-y plane and the body never tips; interpolation smooths its drawn
		// position between physics steps.
		body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		body.interpolation = RigidbodyInterpolation.Interpolate;
		go.AddComponent<tk2dSprite>();
		tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
		var loop = tk2dSpriteAnimationClip.WrapMode.Loop;
		animator.clips = new[] {
			Clip("Idle", 4, loop), Clip("Run", 8, loop), Clip("RunBack", 8, loop), Clip("AvoidUp", 3), Clip("AvoidDown", 3),
			Clip("Rush", 4, loop), Clip("JumpStart", 3), Clip("JumpEnd", 3), Clip("Die", 6), Clip("Hit", 3), Clip("Headshot", 3),
			Clip("ReloadWarning", 4) };
		PlayerEntity_Scripts player = go.AddComponent<PlayerEntity_Scripts>();

		Transform bodyPart = Obj("Body", go.transform).transform;
		Obj("Weapon", bodyPart).transform.localPosition = new Vector3(0.8f, 0.2f, 0);
		GameObject shield = Obj("SHIELDELECTRIC", Obj("Shield", bodyPart).transform);
		shield.tag = "ShieldElectric";
		shield.layer = go.layer;
		BoxCollider shieldBox = shield.AddComponent<BoxCollider>();
		shieldBox.size = new Vector3(7, 7, 1);
		// A trigger on a kinematic body without gravity reports overlaps without being pushed, and
		// its parent carries it along with the player.
		shieldBox.isTrigger = true;
		Rigidbody shieldBody = shield.AddComponent<Rigidbody>();
		shieldBody.isKinematic = true;
		shieldBody.useGravity = false;
		ShieldElectric electric = shield.AddComponent<ShieldElectric>();
		electric.Shield = shield.AddComponent<tk2dSprite>();
		electric.layerMask = LayerMask.GetMask("PlayerNotice", "Player", "Enemy");
		TweenScale breathe = Tween<TweenScale>(shield, UITweener.Style.PingPong);
		breathe.from = Vector3.one;
		breathe.to = new Vector3(1.1f, 1.1f, 1);

		player.RushEffect = Obj("RushEffect", go.transform, false);
		player.ReloadWarningEffect = Obj("ReloadWarningEffect", go.transform, false);
		// Target and TargetPoint are siblings of the player under CharacterManager, so they do not
		// move with it.
		player.mTarget = Obj("Target", characters, false);
		player.mTargetPoint = Obj("TargetPoint", characters, false);
		go.SetActive(true);
		return player;
	}

	static void BuildInterface(PlayerEntity_Scripts player)
	{
		GameObject root = Obj("UIRoot", null);
		root.transform.position = uiOrigin;
		Camera uiCamera = Add<Camera>("UICamera", root.transform);
		// Half the screen height in pixels makes one world unit one pixel: a 720-pixel screen
		// gives 360 and a view 720 units tall. Screen.height is read once, at build time.
		uiCamera.orthographicSize = Screen.height / 2f;
		uiCamera.transform.localPosition = new Vector3(0, 0, -10);

		UIManager ui = Obj("UIManager", root.transform).AddComponent<UIManager>();
		Transform uiT = ui.transform;
		HUDManager hud = Obj("HUD", uiT).AddComponent<HUDManager>();
		ui.hudManager = hud;
		hud.mCameraUI = uiCamera;
		Transform h = hud.transform;
		hud.TxtDistance = Label("Distance", h, "0m");
		hud.TxtKillNumber = Label("Kills", h, "0");
		hud.TxtCoin = Label("Coins", h, "0");
		hud.HpPlayerBar = Add<UISlider>("HpBar", h);
		Add<UISpriteWithFilter>("ForegroundUp", hud.HpPlayerBar.transform);
		hud.TxtHpPlayerCurrent = Label("HpCurrent", h);
		hud.TxtHpPlayerMax = Label("HpMax", h);
		hud.Gun = new UISprite[Slots];
		hud.UISelectWeapon = new UISprite[Slots];
		hud.TxtLevel = new UILabel[Slots];
		hud.TxtBulletCurrent = new UILabel[Slots];
		hud.TxtBulletMax = new UILabel[Slots];
		hud.ReloadWarning = new GameObject[Slots];
		for (int i = 0; i < Slots; i++)
		{
			UIButton slot = Button("Slot" + i, h, hud, "ChangeWeapon", i.ToString());
			Transform s = slot.transform;
			TweenScale pop = Tween<TweenScale>(slot.gameObject);
			pop.from = new Vector3(1.3f, 1.3f, 1);
			pop.to = Vector3.one;
			pop.duration = 0.3f;
			Add<UISprite>("Gun", s);
			hud.Gun[i] = Add<UISprite>("Fill", s);
			// The white overlay starts hidden; its fade from 1 to 0 over 0.5 s ends by calling the
			// HUD's OnTweenAlphaFinish.
			UISprite white = Add<UISprite>("WhiteEmptyWeapon", s);
			white.enabled = false;
			TweenAlpha flash = Tween<TweenAlpha>(white.gameObject);
			flash.from = 1;
			flash.to = 0;
			flash.duration = 0.5f;
			flash.onFinished.Add(Call(hud, "OnTweenAlphaFinish"));
			hud.TxtLevel[i] = Label("Level", s);
			hud.TxtBulletCurrent[i] = Label("Ammo", s);
			hud.TxtBulletMax[i] = Label("AmmoMax", s);
			hud.UISelectWeapon[i] = Add<UISprite>("Selected", s);
			// Only slot 0 starts marked as selected; the other markers are transparent until their
			// 0.2 s fade-in plays.
			hud.UISelectWeapon[i].alpha = i == 0 ? 1 : 0;
			TweenAlpha glow = Tween<TweenAlpha>(hud.UISelectWeapon[i].gameObject);
			glow.from = 0;
			glow.to = 1;
			glow.duration = 0.2f;
			hud.ReloadWarning[i] = Obj("ReloadWarning", s, false);
		}
		// Pause and shop buttons call the HUD; movement and aiming buttons call the player
		// directly.
		Button("BtnPause", h, hud, "Pause");
		Button("BtnShop", h, hud, "ShowSelectWeapon");
		Button("BtnRush", h, player, "Rush");
		Button("BtnJump", h, player, "Jump");
		Button("BtnAutoTarget", h, player, "AutoTarget");
		Button("TouchTarget", h, player, "Target");
		UIJoystick stick = Add<UIJoystick>("Joystick", h);
		stick.uiCamera = uiCamera;
		// With the one-pixel-per-unit UI camera, this places the joystick 500 pixels left of and
		// 220 below the screen centre.
		stick.transform.localPosition = new Vector3(-500, -220, 0);
		player.mJoystick = stick;

		hud.mPanelPause = Obj("PausePanel", h, false);
		Transform pause = hud.mPanelPause.transform;
		hud.lbPauseTitle = Label("PauseTitle", pause);
		// Each button's text is a child label, kept on the HUD in a field.
		hud.lbContinue = Label("Label", Button("BtnContinue", pause, hud, "Retry").transform);
		hud.lbQuit = Label("Label", Button("BtnQuit", pause, hud, "Exit").transform);
		hud.PanelResult = Obj("ResultPanel", h, false);
		Button("BtnReplay", hud.PanelResult.transform, hud, "Replay");
		Button("BtnExit", hud.PanelResult.transform, hud, "Exit");
		hud.newScore = Obj("NewScore", h, false);
		hud.PanelTutorial = Obj("Tutorial", h, false);
		Obj("ListWeapon", h, false);

		// The menu starts hidden and is known to UIManager as menuScreen and to the HUD as
		// PanelMenu.
		MenuScreen menu = Obj("Menu", uiT, false).AddComponent<MenuScreen>();
		ui.menuScreen = menu;
		hud.PanelMenu = menu.gameObject;
		Button("BtnPlay", menu.transform, menu, "StartGame");
		Button("BtnShop", menu.transform, hud, "ShowSelectWeapon");
		SocialRanking ranking = Obj("BtnRanking", menu.transform).AddComponent<SocialRanking>();
		ranking.gameObject.AddComponent<UIButton>().onClick.Add(Call(ranking, "ShowRanking"));
		BaseWindow reset = Obj("ResetDialog", menu.transform, false).AddComponent<BaseWindow>();
		Label("Message", reset.transform, "Sign in to the platform's leaderboard to see the ranking.");
		Button("BtnClose", reset.transform, reset, "HideWindow");
		menu.resetDialog = reset.gameObject;

		// Built before the shop dialogs, which each keep a reference to this info dialog; both
		// dialogs in turn exist before the shop that stores them.
		DialogInfoManager info = Obj("PanelDialogInfo", uiT, false).AddComponent<DialogInfoManager>();
		info.ActionName = Label("ActionName", info.transform);
		Button("BtnClose", info.transform, info, "HideWindow");
		WeaponUpgradeManager upgrade = BuildShopDialog("PanelWeaponUpgrade", uiT, info.gameObject, true);
		WeaponUpgradeManager purchase = BuildShopDialog("PanelWeaponPurchase", uiT, info.gameObject, false);

		SelectWeaponManager shop = Obj("WeaponSelect", uiT, false).AddComponent<SelectWeaponManager>();
		ui.selectWeaponManager = shop;
		hud.PanelWeaponSelect = shop.gameObject;
		shop.PanelWeaponUpgrade = upgrade.gameObject;
		shop.PanelWeaponPurchase = purchase.gameObject;
		Transform grid = Obj("Grid", Obj("Scroll", shop.transform).transform).transform;
		// Thirteen cards, one per index; the name uses the WeaponType value, and an index with no
		// matching member prints as its number, as in Card_12.
		shop.listWeaponInfo = new WeaponInfo[13];
		for (int i = 0; i < 13; i++)
		{
			WeaponInfo card = Card("Card_" + (WeaponType)i, grid);
			Transform c = card.transform;
			// Purchase and upgrade buttons get no onClick here and the upgrade one starts hidden;
			// only BtnSelect is wired, to the card's WeaponSelect.
			UIButton buy = Add<UIButton>("BtnPurchase", c);
			card.lbPurchase = Label("Label", buy.transform);
			UIButton up = Add<UIButton>("BtnUpgrade", c, false);
			card.lbUpgrade = Label("Label", up.transform);
			Obj("WeaponLock", c);
			Button("BtnSelect", c, card, "WeaponSelect");
			shop.listWeaponInfo[i] = card;
		}
		Button("BtnBack", shop.transform, shop, "HideWindow");
		Button("BtnPlay", shop.transform, shop, "StartGame");

		ExitDialog exit = Obj("ExitDialog", uiT, false).AddComponent<ExitDialog>();
		ui.exitDialog = exit;
		exit.lbExitTitle = Label("Title", exit.transform);
		exit.lbDoYouExit = Label("Question", exit.transform);
		exit.lbCancel = Label("Label", Button("BtnCancel", exit.transform, exit, "HideWindow").transform);
		exit.lbQuit = Label("Label", Button("BtnQuit", exit.transform, exit, "QuitGame").transform);

		// The ranking table is built switched on, like the HUD and unlike the other panels under
		// UIManager.
		BuildRanking(uiT);
	}

	/// <summary>A shop card: the weapon's picture, name, level and stats, its price and the slot it is in.</summary>
	static WeaponInfo Card(string name, Transform parent)
	{
		WeaponInfo card = Obj(name, parent).AddComponent<WeaponInfo>();
		Transform c = card.transform;
		// Price label under PricePurchase, slot-number label under a hidden WeaponSelected sprite;
		// none of the card's labels is stored in a field here.
		Label("LblPrice", Obj("PricePurchase", c).transform);
		Label("LblWeaponNumberSelect", Obj("WeaponSelected", c, false).AddComponent<UISprite>().transform);
		Add<UISprite>("WeaponImage", c);
		foreach (string label in new[] { "LblWeaponName", "LblLevel", "LblBulletNumber", "LblDamageNumber", "LblReloadTime", "LblShotNumber", "LblSpeedNumber" })
			Label(label, c);
		return card;
	}

	static WeaponUpgradeManager BuildShopDialog(string name, Transform parent, GameObject dialogInfo, bool upgrade)
	{
		WeaponUpgradeManager dialog = Obj(name, parent, false).AddComponent<WeaponUpgradeManager>();
		Transform d = dialog.transform;
		dialog.PanelDialogInfo = dialogInfo;
		Card("WeaponCurrent", d);
		// Upgrade dialogs show two cards, current and next, and a title; purchase dialogs show one
		// card, a title and a question. Accept then calls UpgradeNow or UnlockNow by the same
		// flag.
		if (upgrade)
		{
			Card("WeaponUp", d);
			dialog.lbUpgradeTitle = Label("Title", d);
		}
		else
		{
			dialog.lbPurchaseTitle = Label("Title", d);
			dialog.lbDoYou = Label("Question", d);
		}
		Label("LblMoneyUpgrade", d);
		Label("LblMoney", d);
		dialog.lbAccept = Label("Label", Button("BtnAccept", d, dialog, upgrade ? "UpgradeNow" : "UnlockNow").transform);
		dialog.lbBack = Label("Label", Button("BtnBack", d, dialog, "HideWindow").transform);
		return dialog;
	}

	static void BuildRanking(Transform parent)
	{
		RankingTable table = Obj("Ranking", parent).AddComponent<RankingTable>();
		Transform t = table.transform;
		table.grid = Obj("Grid", t).transform;
		MyRanking mine = Obj("MyRanking", t).AddComponent<MyRanking>();
		mine.lbNumber = Label("LblNumber", mine.transform);
		mine.lbName = Label("lbName", mine.transform);
		mine.lbScore = Label("lbScore", mine.transform);
		mine.avatar = Add<UITexture>("AvatarTexture", mine.transform);
		table.myRanking = mine;

		RankingPlayerEntity row = Obj("Row", t, false).AddComponent<RankingPlayerEntity>();
		// Only content and lbLoadMore are stored on the row template; the five children of Content
		// are not kept in fields here.
		row.content = Obj("Content", row.transform);
		Transform content = row.content.transform;
		Label("LblNumber", content);
		Add<UISprite>("Number", content);
		Label("lbName", content);
		Label("lbScore", content);
		Add<UITexture>("AvatarTexture", content);
		row.lbLoadMore = Label("LblLoadMore", row.transform, "Load more");
		// The load-more label starts hidden, and clicking it calls LoadMore on the row.
		row.lbLoadMore.gameObject.SetActive(false);
		row.lbLoadMore.gameObject.AddComponent<UIButton>().onClick.Add(Call(row, "LoadMore"));
		table.rowPrefab = row.gameObject;
	}
}
