// The start: Unity's part and no more. Creates the scene's root objects (engine scenes are not written), runs frames
// of 1/30 s game time and reads commands from standard input, one per line (see README).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

static class Program
{
	/// <summary>
	/// One engine step of game time; Run turns seconds into a count of these, so 1 s is 30 steps.
	/// </summary>
	const float FRAME = 1f / 30f;

	static int Main()
	{
		// Builds by hand the UI tree a loaded scene would hold: UI Root with an Anchor child,
		// which ScreenManager receives below, an FPS label and a spinner.
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		new GameObject("Anchor").transform.parent = uiRoot.transform;
		GameObject fps = new GameObject("FPS");
		fps.transform.parent = uiRoot.transform;
		fps.AddComponent<FPSCounter>().label = fps.AddComponent<UILabel>();
		GameObject spinner = new GameObject("Spinner");
		spinner.transform.parent = uiRoot.transform;
		spinner.AddComponent<UISpinner>();
		// The spinner starts inactive; World only receives its transform below.
		spinner.SetActive(false);

		// Inactive while the Inspector's fields are set, so that Awake sees them, as in a loaded scene.
		GameObject game = new GameObject("Game");
		game.SetActive(false);
		game.AddComponent<ResourcesManager>();
		ScreenManager screens = game.AddComponent<ScreenManager>();
		screens.anchor = uiRoot.transform.Find("Anchor");
		screens.root = uiRoot.GetComponent<UIRoot>();
		screens.textAssets = new TextAsset[] {
			Resources.Load<TextAsset>("Localization/English"), Resources.Load<TextAsset>("Localization/Russian") };
		game.AddComponent<SlotTweenManager>().tweeners = new SlotTweenerType[] {
			Tweener(ETweenType.window_show, 0f, 0f, 0.3f, 1f),
			Tweener(ETweenType.window_hide, 0f, 1f, 0.3f, 0f),
			Tweener(ETweenType.elemet_win, 0f, 1f, 0.25f, 1.2f, 0.5f, 1f) };
		game.AddComponent<NotificationUtils>();
		World world = game.AddComponent<World>();
		world.m_game_font = Placeholder<UIFont>("GameFont");
		world.m_game_atlas = Placeholder<UIAtlas>("GameAtlas");
		world.spinner = spinner.transform;
		// Any field assigned after this line would be set only after Awake has run.
		game.SetActive(true);

		// One second, 30 steps, lets the scene start up before the first command is read.
		Run(1f);
		string line;
		// Reads until the input ends or EngineLoop reports a quit request.
		while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Splits at the first space: "wait 2.5" gives the command "wait" and the argument
			// "2.5"; a line with no space has an empty argument.
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command) {
			case "": break;
			case "click": Click(arg); break;
			case "press": UICamera.Notify(Target(arg), "OnPress", true); break;
			case "release": UICamera.Notify(Target(arg), "OnPress", false); break;
			case "back": EngineLoop.RaiseKey(KeyCode.Escape); break;
			// Invariant culture, so "0.5" always means half a second, 15 steps; a value under 1/60
			// s rounds to 0 steps, which leaves only the step after the switch.
			case "wait": Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "seed": UnityEngine.Random.InitState(int.Parse(arg)); break;
			case "show": Show(); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("unknown command: " + line + " (click, press, release, back, wait, seed, show, quit)"); break;
			}
			// Every line, even an empty or unknown one, is followed by one step so its effects
			// settle before the next command; no step runs once a quit is requested.
			if (!EngineLoop.quitRequested) {
				EngineLoop.Step(FRAME);
			}
		}
		// The input ended without a quit, so the game still gets its quit.
		if (!EngineLoop.quitRequested) {
			Application.Quit();
		}
		return 0;
	}

	/// <summary>
	/// Turns a flat list of time,value pairs into curve keys: (0, 0, 0.3, 1) gives the keys (0,0)
	/// and (0.3,1); an odd last number is dropped by the integer division.
	/// </summary>
	static SlotTweenerType Tweener(ETweenType type, params float[] timeValue)
	{
		Keyframe[] keys = new Keyframe[timeValue.Length / 2];
		for (int i = 0; i < keys.Length; i++) {
			keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
		}
		SlotTweenerType tweener = new SlotTweenerType();
		tweener.type = type;
		tweener.curve = new AnimationCurve(keys);
		return tweener;
	}

	/// <summary>
	/// Gives World a named object of the font or atlas type, with nothing else set.
	/// </summary>
	static T Placeholder<T>(string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	static void Run(float seconds)
	{
		// Rounds to whole steps, so 2.5 s is 75 steps, and stops early once a quit is requested.
		for (int i = Mathf.RoundToInt(seconds / FRAME); i > 0 && !EngineLoop.quitRequested; i--) {
			EngineLoop.Step(FRAME);
		}
	}

	// A segment NAME#N after the first picks the N-th active child of that name, counting from 1.
	// A touch does not reach an object whose collider is off.
	static GameObject Target(string path)
	{
		// The prefix up to the last '/' before the first '#' is looked up whole with
		// GameObject.Find, and the rest is walked one segment at a time: "UI
		// Root/Anchor/Row#2/Buy" finds "UI Root/Anchor", then its second active child named Row,
		// then that child's first active child named Buy. Without a '#' the whole path goes to
		// Find.
		int hash = path.IndexOf('#');
		int cut = hash < 0 ? path.Length : Math.Max(path.LastIndexOf('/', hash), 0);
		GameObject go = GameObject.Find(path.Substring(0, cut));
		foreach (string part in path.Substring(cut).Split('/', StringSplitOptions.RemoveEmptyEntries)) {
			string[] nameAndIndex = part.Split('#');
			int n = nameAndIndex.Length > 1 ? int.Parse(nameAndIndex[1]) : 1;
			Transform found = null;
			for (int i = 0; go != null && found == null && i < go.transform.childCount; i++) {
				Transform child = go.transform.GetChild(i);
				// n counts down only on active matches, because && stops early; "#0" never reaches
				// zero and finds nothing.
				if (child.name == nameAndIndex[0] && child.gameObject.activeSelf && --n == 0) {
					found = child;
				}
			}
			// A missing segment makes go null, and every later segment then stays null because the
			// child loop needs go.
			go = found == null ? null : found.gameObject;
		}
		if (go == null) {
			Console.WriteLine("no active object " + path);
			return null;
		}
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled) {
			Console.WriteLine("ignored " + path + " (it takes no clicks now)");
			return null;
		}
		return go;
	}

	// A tap as NGUI delivers it.
	static void Click(string path)
	{
		GameObject go = Target(path);
		if (go == null) {
			return;
		}
		// Press, release, then click, in this order.
		UICamera.Notify(go, "OnPress", true);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
	}

	// The renderer's stand-in: the active objects as a tree, with what each one shows.
	static void Show()
	{
		// Starts from each active root; the overload below walks the children.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			if (t.parent == null && t.gameObject.activeInHierarchy) {
				Show(t, 0);
			}
		}
	}

	static void Show(Transform t, int depth)
	{
		// Two spaces of indent per level, then the name, then what each component shows.
		StringBuilder text = new StringBuilder(new string(' ', 2 * depth)).Append(t.name);
		foreach (Component c in t.GetComponents<Component>()) {
			// A widget at alpha 0 adds nothing, whatever else it is; each component adds at most
			// one item, from the first branch that matches.
			if (c is UIWidget && ((UIWidget)c).alpha == 0f) {
				continue;
			} else if (c is UILabel && ((UILabel)c).enabled) {
				text.Append(" \"").Append(((UILabel)c).text).Append('"');
			} else if (c is UISprite && ((UISprite)c).enabled) {
				text.Append(" sprite=").Append(((UISprite)c).spriteName);
			} else if (c is UI2DSprite && ((UI2DSprite)c).enabled && ((UI2DSprite)c).sprite2D != null) {
				text.Append(" sprite=").Append(((UI2DSprite)c).sprite2D.name);
			} else if (c is UICheckbox) {
				text.Append(((UICheckbox)c).isChecked ? " [x]" : " [ ]");
			} else if (c is UISlider) {
				// "0.##" prints 0.5 as 0.5, 1 as 1 and 0.333 as 0.33.
				text.Append(" slider=").Append(((UISlider)c).sliderValue.ToString("0.##", CultureInfo.InvariantCulture));
			} else if (c is AudioSource && ((AudioSource)c).isPlaying && ((AudioSource)c).clip != null) {
				text.Append(" playing=").Append(((AudioSource)c).clip.name);
				// Pitch is printed only when it differs from 1.
				if (((AudioSource)c).pitch != 1f) {
					text.Append(" pitch=").Append(((AudioSource)c).pitch.ToString("0.##", CultureInfo.InvariantCulture));
				}
			} else if (c is Collider) {
				// An enabled collider means the object takes taps; Target ignores an object whose
				// collider is disabled.
				text.Append(((Collider)c).enabled ? " (click)" : " (locked)");
			}
		}
		Console.WriteLine(text);
		for (int i = 0; i < t.childCount; i++) {
			// Only children that are active themselves are printed, and since this parent is
			// active in the hierarchy, so are they.
			if (t.GetChild(i).gameObject.activeSelf) {
				Show(t.GetChild(i), depth + 1);
			}
		}
	}
}
