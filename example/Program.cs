using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the host's part: builds the scene, runs frames and turns typed commands into what a player does, then
/// prints what the player would see. Commands, one a line ('#' starts a comment):
///   press PATH        click the active button whose name (or ending path, e.g. Menu/BtnPlay) is PATH
///   joy X Y N         hold the joystick towards X,Y (-1..1) for N frames, then let go
///   tap X Y           tap the play area at screen pixel X,Y (fires at that point)
///   tap enemy         tap on the nearest enemy on screen (an obstacle when no enemy is in sight)
///   hold X Y N        keep a finger on the play area at X,Y for N frames, then lift it
///   back              press the back key
///   wait N            run N frames (60 a second)
///   show              print the state again
/// Options: --seed N, --profile FILE (saved profile), --scores FILE (local players' scores), --user NAME
/// (the signed-in local user), then the command file (standard input when none is given).
/// </summary>
public static class Program
{
	static readonly List<string> sounds = new List<string>();

	public static int Main(string[] args)
	{
		string input = null;
		EngineHost.PlayerPrefsPath = "profile.json";
		FB.ScoresPath = "scores.json";
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--seed": EngineHost.Seed(int.Parse(args[++i])); break;
				case "--profile": EngineHost.PlayerPrefsPath = args[++i]; break;
				case "--scores": FB.ScoresPath = args[++i]; break;
				case "--user": EngineHost.LocalUser = FB.LocalUserId = args[++i]; break;
				default: input = args[i]; break;
			}
		}
		EngineHost.Log = line =>
		{
			if (line.StartsWith("MasterAudio: play ")) sounds.Add(line.Substring(18).Split(' ')[0]);
			else if (!line.StartsWith("MasterAudio: stop")) Console.WriteLine("  log: " + line.Replace("\n", "\n       "));
		};
		SceneBuilder.Register();
		EngineHost.LoadScene(SceneBuilder.SceneName);
		EngineHost.Frame();
		Print("start");
		TextReader reader = input == null ? Console.In : new StreamReader(input);
		string command;
		while (!EngineHost.QuitRequested && (command = reader.ReadLine()) != null)
		{
			command = command.Split('#')[0].Trim();
			if (command.Length == 0) continue;
			Console.WriteLine("> " + command);
			try { Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("  ? " + e.Message);
				continue;
			}
			Print(command);
		}
		if (EngineHost.QuitRequested) Console.WriteLine("The game quit.");
		return EngineHost.Errors.Count == 0 ? 0 : 1;
	}

	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	static void Run(string[] c)
	{
		switch (c[0])
		{
			case "press": Press(c[1]); break;
			case "joy": Joystick(F(c[1]), F(c[2]), int.Parse(c[3])); break;
			case "tap": Tap(c[1] == "enemy" ? NearestEnemy() : new Vector2(F(c[1]), F(c[2]))); break;
			case "hold": Hold(new Vector2(F(c[1]), F(c[2])), int.Parse(c[3])); break;
			case "back": EngineHost.KeyDown(KeyCode.Escape); EngineHost.Frame(); break;
			case "wait": EngineHost.Frames(int.Parse(c[1])); break;
			case "show": break;
			default: Console.WriteLine("  ? unknown command " + c[0]); break;
		}
	}

	/// <summary>The path of names from the root down to this object.</summary>
	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>The active object whose path ends with the given names.</summary>
	public static GameObject Find(string path)
	{
		foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>())
			if (("/" + PathOf(b.transform)).EndsWith("/" + path)) return b.gameObject;
		return null;
	}

	/// <summary>Clicks a button as the interface camera would: it becomes the selected object and gets OnClick.</summary>
	public static void Press(string path)
	{
		GameObject button = Find(path);
		if (button == null)
		{
			Console.WriteLine("  ? no active button " + path);
			return;
		}
		UICamera.selectedObject = button;
		button.SendMessage("OnClick");
		EngineHost.Frame();
	}

	static Vector2 StickCentre()
	{
		UIJoystick stick = UnityEngine.Object.FindObjectOfType<UIJoystick>();
		return stick.uiCamera.WorldToScreenPoint(stick.transform.position);
	}

	/// <summary>A finger goes down on the stick, drags it towards (x, y) for the frames given, then lifts.</summary>
	public static void Joystick(float x, float y, int frames)
	{
		Vector2 centre = StickCentre();
		Vector2 held = centre + new Vector2(x, y) * UnityEngine.Object.FindObjectOfType<UIJoystick>().radius;
		EngineHost.Touch(centre, TouchPhase.Began);
		EngineHost.Frame();
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Touch(held, TouchPhase.Moved);
			EngineHost.Frame();
		}
		EngineHost.Touch(held, TouchPhase.Ended);
		EngineHost.Frame();
	}

	/// <summary>A tap on the play area: the touch ends there this frame and the "TouchTarget" widget is clicked.</summary>
	public static void Tap(Vector2 at)
	{
		GameObject target = GameObject.Find("TouchTarget");
		EngineHost.Touch(at, TouchPhase.Ended);
		UICamera.selectedObject = target;
		target.SendMessage("OnClick");
		EngineHost.Frame();
	}

	/// <summary>Where the nearest living enemy on screen is, in screen pixels; with no enemy the nearest obstacle, else the screen's centre.</summary>
	static Vector2 NearestEnemy()
	{
		Camera cam = GameManager.Instance.gameCamera;
		Vector3 me = CharacterManager.Instance.player.transform.position;
		Vector2 best = new Vector2(Screen.width / 2f, Screen.height / 2f);
		float nearest = float.MaxValue;
		foreach (CharacterEntity enemy in UnityEngine.Object.FindObjectsOfType<CharacterEntity>())
		{
			Vector3 at = cam.WorldToScreenPoint(enemy.transform.position);
			// Obstacles (fences, towers, oil barrels) count only when no enemy is in sight.
			bool obstacle = enemy is FenceEntity_Scripts || enemy is OilEntity;
			float distance = Vector3.Distance(me, enemy.transform.position) + (obstacle ? 1000 : 0);
			if ((obstacle || enemy is BaseEnemy && enemy.IsInited) && enemy.CurrentHp > 0 && at.x > 0 && at.x < Screen.width && distance < nearest)
			{
				nearest = distance;
				best = at;
			}
		}
		return best;
	}

	/// <summary>A finger kept on the play area for some frames, then lifted (a click at the end).</summary>
	public static void Hold(Vector2 at, int frames)
	{
		UICamera.selectedObject = GameObject.Find("TouchTarget");
		EngineHost.Touch(at, TouchPhase.Began);
		EngineHost.Frame();
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Touch(at, TouchPhase.Stationary);
			EngineHost.Frame();
		}
		Tap(at);
	}

	static string Text(Transform t) { return t == null ? "" : t.GetComponent<UILabel>().text; }

	static void Print(string after)
	{
		HUDManager hud = HUDManager.Instance;
		PlayerEntity_Scripts player = CharacterManager.Instance.player;
		Console.WriteLine("  HUD: distance " + hud.TxtDistance.text + ", kills " + hud.TxtKillNumber.text + ", coins " + hud.TxtCoin.text
		                  + ", HP " + hud.TxtHpPlayerCurrent.text + hud.TxtHpPlayerMax.text + ", time scale " + Time.timeScale);
		List<string> slots = new List<string>();
		for (int i = 0; i < hud.Gun.Length; i++)
		{
			string weapon = player.WeaponList != null && i < player.WeaponList.Count && player.WeaponList[i] != null
				? ((WeaponBase)player.WeaponList[i]).CurrentWeaponType.ToString() : "empty";
			slots.Add((i == hud.mCurrentWeapon ? "*" : "") + weapon + " " + hud.TxtLevel[i].text + " " + hud.TxtBulletCurrent[i].text + hud.TxtBulletMax[i].text
			          + (hud.ReloadWarning[i].activeSelf ? " reload!" : ""));
		}
		Console.WriteLine("  slots: " + string.Join(" | ", slots));
		Console.WriteLine(string.Format("  player: {0} at ({1:F1}, {2:F1}), HP {3}, weapon {4}{5}{6}{7}", player.CurrentActionType,
		                  player.transform.position.x, player.transform.position.y, player.CurrentHp,
		                  player.CurrentWeapon == null ? "none" : player.CurrentWeapon.CurrentWeaponType.ToString(),
		                  player.CurrentWeapon != null && player.CurrentWeapon.IsReloading ? " (reloading)" : "",
		                  player.mShieldElectric != null && player.mShieldElectric.isProtected ? ", electric shield up" : "",
		                  DyingAlert.Instance.tweenObject.activeSelf ? ", dying alert" : ""));
		Camera cam = GameManager.Instance.gameCamera;
		List<string> seen = new List<string>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
		{
			if (go.transform.parent != null && go.GetComponent<CharacterEntity>() == null) continue;
			float x = cam.WorldToScreenPoint(go.transform.position).x;
			if (x < 0 || x > Screen.width || go.transform.position.x > 9000) continue;
			CharacterEntity character = go.GetComponent<CharacterEntity>();
			if (character is Hostage) seen.Add("Hostage " + character.CurrentActionType);
			else if (character != null && character != CharacterManager.Instance.player && character.MaxHP > 0)
				seen.Add(go.name.Replace("(Clone)", "") + " HP " + Mathf.CeilToInt(character.CurrentHp) + " " + character.CurrentActionType + " at " + (int)x);
			else if (go.GetComponent<BaseItem>() != null || go.GetComponent<CoinEntity>() != null || go.GetComponent<BoxGift>() != null || go.GetComponent<ToyEntity>() != null || go.GetComponent<Prison>() != null)
				seen.Add(go.name.Replace("(Clone)", ""));
		}
		if (seen.Count > 0) Console.WriteLine("  on screen: " + string.Join(", ", seen));
		foreach (string line in Panels()) Console.WriteLine("  " + line);
		if (sounds.Count > 0) Console.WriteLine("  sounds: " + string.Join(", ", sounds));
		sounds.Clear();
	}

	/// <summary>The open panels and dialogs with the texts they show.</summary>
	static IEnumerable<string> Panels()
	{
		Transform ui = UIManager.Instance.transform;
		foreach (Transform panel in ui)
		{
			if (!panel.gameObject.activeSelf || panel.name == "HUD") continue;
			IEnumerable<string> labels = panel.GetComponentsInChildren<UILabel>().Where(l => l.text != "").Select(l => l.name + " \"" + l.text + "\"");
			if (panel.name == "WeaponSelect")
				labels = panel.GetComponentsInChildren<WeaponInfo>().Select(card =>
					card.WeaponType + " lv." + card.Level + (card.NumberSort > 0 ? " slot " + card.NumberSort : "")
					+ (Utilizer.FindChildByName(card.transform, "BtnPurchase").gameObject.activeSelf ? " locked, price " + Text(Utilizer.FindChildByName(card.transform, "LblPrice")) : "")
					+ " attack " + Text(Utilizer.FindChildByName(card.transform, "LblDamageNumber")) + " ammo " + Text(Utilizer.FindChildByName(card.transform, "LblShotNumber")));
			if (panel.name == "Ranking" && panel.GetComponentsInChildren<RankingPlayerEntity>().Length == 0) continue;
			if (panel.name == "Ranking")
				labels = panel.GetComponentsInChildren<RankingPlayerEntity>().Where(r => r.content.activeSelf).Select(r =>
					Text(Utilizer.FindChildByName(r.transform, "LblNumber")) + ". " + Text(Utilizer.FindChildByName(r.transform, "lbName")) + " " + Text(Utilizer.FindChildByName(r.transform, "lbScore")));
			yield return "[" + panel.name + "] " + string.Join("; ", labels);
		}
		foreach (string name in new[] { "PausePanel", "ResultPanel", "ResetDialog", "NewScore" })
		{
			GameObject go = GameObject.Find(name);
			if (go != null) yield return "[" + name + "] " + string.Join("; ", go.GetComponentsInChildren<UILabel>().Where(l => l.text != "").Select(l => l.text));
		}
	}
}
