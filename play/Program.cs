// play does the engine's part for the game's scripts: it builds each scene in code, as the scene
// would hold it, registers them with the stand-in's Host in build order, and reads typed commands.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each builder runs inside Host.Load while Host.building is set. The objects it makes are
/// therefore awoken and enabled only after the whole scene exists, so fields wired here (tm, quad,
/// npc, prefab and the rest) are in place before any script's Awake or OnEnable runs.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Registration order is the build index that Application.LoadLevel(int) and OnLevelWasLoaded
	/// use: start 0, menu 1, game 2, exit 3, load 4, credits 5, nodes 6. Sending LoadScene 5
	/// therefore opens credits.
	/// </summary>
	public static void Register()
	{
		Host.Register("start", Start);
		Host.Register("menu", Menu);
		Host.Register("game", Game);
		Host.Register("exit", () => new GameObject("exit").AddComponent<AdOnExit>());
		Host.Register("load", Load);
		Host.Register("credits", Credits);
		Host.Register("nodes", Nodes);
	}

	/// <summary>
	/// The Renderer is where Look and the tests find the picture, through its material's
	/// mainTexture name.
	/// </summary>
	static GameObject Picture(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<Renderer>();
		g.AddComponent<loadJPG>();
		return g;
	}

	static TextMesh Text(string name, string text)
	{
		TextMesh t = new GameObject(name).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The key serves as both the object's name and its first text, so tests find the label by key.
	/// The menu test expects tNewGame to end up reading New game.
	/// </summary>
	static GameObject Label(string key)
	{
		TextMesh t = Text(key, key);
		t.gameObject.AddComponent<SwithTranslate>();
		return t.gameObject;
	}

	/// <summary>
	/// Calls make once for each index from 0 to count - 1 in order, so names such as ad0, ad1 and
	/// ad2 match array positions. A count of 0 gives an empty array.
	/// </summary>
	static GameObject[] Many(int count, Func<int, GameObject> make)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++) all[i] = make(i);
		return all;
	}

	static void Start()
	{
		GameObject app = new GameObject("app");
		app.AddComponent<StartApp>();
		app.AddComponent<MUI_AutoRotation>();
		// The three ad objects start inactive, so none of their scripts wake at load. The ads test
		// expects exactly one of them to count after 1.2 s.
		new GameObject("ads").AddComponent<AdManager>().addObjects = Many(3, i =>
		{
			GameObject ad = new GameObject("ad" + i);
			ad.SetActive(false);
			return ad;
		});
	}

	static void Menu()
	{
		GameObject menu = Picture("menu");
		menu.AddComponent<FadeInOut>();
		menu.AddComponent<MainMenu>();
		menu.AddComponent<Credits>();
		foreach (string key in new[] { "tNewGame", "tLoad", "tEnglish", "tPolish", "tCredits" })
			Label(key);
		// Only tExit gets an Anchor and a start position of (1.2, -1.5, 0). The screen test
		// expects its x to read 1.6 once the screen is 1920 by 1080.
		Label("tExit").AddComponent<Anchor>().transform.position = new Vector3(1.2f, -1.5f, 0);
	}

	static void Game()
	{
		GameObject game = Picture("game");
		game.AddComponent<AudioSource>();
		game.AddComponent<FadeInOut>();
		game.AddComponent<DarkenPulse>();
		game.AddComponent<Global>().tm = Text("state", "");
		game.AddComponent<Backgrounds>();
		game.AddComponent<ClickAreas>().quad = Many(4, i =>
		{
			GameObject quad = new GameObject("quad" + i);
			quad.AddComponent<Renderer>();
			quad.AddComponent<PulseShader>();
			return quad;
		});
		game.AddComponent<Characters>().npc = Many(3, i => Picture("npc" + i));
		// 66150 samples at 44100 Hz make a 1.5 s clip, so the AudioSource reports isPlaying for
		// 1.5 s of game time after Play.
		game.AddComponent<Sounds>().clip = new[] { AudioClip.Create("door", 66150, 1, 44100, false) };
		Dialogs dialogs = game.AddComponent<Dialogs>();
		dialogs.tm = Text("dialog", "");
		dialogs.charName = Text("name", "");
		dialogs.nextButton = new GameObject("next");
		dialogs.choiceButtons = Many(2, i => new GameObject("choice" + i));
		GameFlow flow = game.AddComponent<GameFlow>();
		// One Material object is both the renderer's material and GameFlow's black, so a colour
		// set through either reference is what Look prints for game.
		flow.black = game.renderer.material = new Material { name = "black" };
		flow.helpButton = new GameObject("help");
	}

	static void Load()
	{
		GameObject load = new GameObject("load");
		load.AddComponent<LoadMenu>().button = Many(5, i =>
		{
			// Each slot starts with the key tSlot and a TranslatePlus holding its index. The load
			// test expects slot 3 to read Slot 3.
			GameObject slot = Text("slot" + i, "tSlot").gameObject;
			slot.AddComponent<TranslatePlus>().num = i;
			return slot;
		});
		load.AddComponent<PreviewManager>().preview = Many(5, i =>
		{
			// Preview i and description i share the index given to SavePreview.num, and the tests
			// read slot i's picture and text from them.
			GameObject preview = Picture("preview" + i);
			SavePreview save = preview.AddComponent<SavePreview>();
			save.num = i;
			save.tm = Text("description" + i, "");
			return preview;
		});
	}

	static void Credits()
	{
		new GameObject("credits").AddComponent<Credits>();
		Label("tCredits");
	}

	static GameObject NodePrefab(string name)
	{
		GameObject g = Picture(name);
		// The TextMesh sits on the picture object itself. When NodeManager clones it, Clone remaps
		// Node.tm to the clone's own TextMesh.
		g.AddComponent<Node>().tm = g.AddComponent<TextMesh>();
		return g;
	}

	static void Nodes()
	{
		GameObject nodes = new GameObject("nodes");
		nodes.AddComponent<Backgrounds>();
		// The nodes scene reuses Backgrounds, ClickAreas and Characters, but with empty arrays, so
		// no hotspot or portrait object exists there.
		nodes.AddComponent<ClickAreas>().quad = new GameObject[0];
		nodes.AddComponent<Characters>().npc = new GameObject[0];
		NodeManager manager = nodes.AddComponent<NodeManager>();
		manager.prefab = NodePrefab("node");
		manager.charPrefab = NodePrefab("character");
		// cube and sphere are templates. The map test counts their clones by the name cube(Clone).
		manager.cube = new GameObject("cube");
		manager.cube.AddComponent<Renderer>();
		manager.sphere = new GameObject("sphere");
		manager.sphere.AddComponent<Renderer>();
		nodes.AddComponent<TextCompare>();
	}
}

static class Program
{
	static void Main(string[] args)
	{
		Scenes.Register();
		// The first command-line argument names the first scene; without one it is start.
		Host.Load(args.Length > 0 ? args[0] : "start");
		string line;
		// The loop ends when input runs out or a script sets Host.quit through Application.Quit.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			// Runs of spaces are tolerated because empty entries are dropped. A blank line is
			// skipped without running a frame.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") return;
			try
			{
				// Every command except wait is followed by one frame, so its effect passes through
				// Start, Update, coroutines and OnGUI, and a pending LoadLevel takes place.
				if (Command(w)) Host.Frame();
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				// A missing word, a bad number, an unknown key or orientation name, or an unknown
				// command all end here and print the usage; the loop goes on.
				Console.WriteLine("commands: look, send OBJECT MESSAGE [ARG], mouse X Y, key NAME, tilt NAME, wait S, quit");
			}
		}
	}

	/// <summary>Carries out one command; false when it ran its own frames.</summary>
	static bool Command(string[] w)
	{
		switch (w[0])
		{
			case "look":
				Look();
				return true;
			case "send":
				// The first object in creation order with exactly that name receives the message.
				GameObject g = Host.objects.Find(o => o.name == w[1]);
				int n;
				// A fourth word that parses as an integer is passed as an int and any other word
				// as the string. No fourth word passes null, so only parameterless methods match;
				// for example, "send load Load 3" calls Load with 3.
				if (g) g.SendMessage(w[2], w.Length < 4 ? null : int.TryParse(w[3], out n) ? n : (object)w[3]);
				else Console.WriteLine("no object " + w[1]);
				return true;
			case "mouse":
				// Invariant culture keeps "512.5" parsing the same under any system locale; z
				// stays 0.
				Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
				return true;
			case "key":
				// Enum.Parse is case-sensitive here, so "Tab" works and "tab" fails. The key
				// counts as down only during the frame that follows.
				Host.Key(Enum.Parse<KeyCode>(w[1]));
				return true;
			case "tilt":
				Input.deviceOrientation = Enum.Parse<DeviceOrientation>(w[1]);
				return true;
			case "wait":
				// Host.Run turns seconds into whole frames, so "wait 1" at 30 fps runs 30 frames.
				// The false result keeps Main from adding another.
				Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
				return false;
		}
		throw new FormatException();
	}

	/// <summary>Prints each active object with what it shows.</summary>
	static void Look()
	{
		foreach (GameObject g in Host.objects)
		{
			// An inactive object is left out together with all its components.
			if (!g.activeSelf) continue;
			string s = g.name;
			Renderer r = g.renderer;
			// A disabled renderer prints hidden instead of its texture name; its colours are still
			// printed after.
			if (r && !r.enabled) s += " hidden";
			else if (r && r.material.mainTexture) s += " picture " + r.material.mainTexture.name;
			if (r) foreach (var c in r.material.colors) s += " " + c.Key + " " + c.Value;
			// Position and scale are printed only when they differ from (0, 0, 0) and (1, 1, 1).
			if (g.transform.position.magnitude != 0) s += " pos " + g.transform.position;
			if ((g.transform.localScale - new Vector3(1, 1, 1)).magnitude != 0) s += " scale " + g.transform.localScale;
			AudioSource a = g.GetComponent<AudioSource>();
			// A clip counts as playing until its length in game time has passed since Play.
			if (a && a.isPlaying) s += " sound " + a.clip.name;
			TextMesh t = g.GetComponent<TextMesh>();
			// Each text line is printed indented on its own line. A trailing newline is trimmed
			// first so no empty line ends the block.
			if (t) s += " text:\n    " + t.text.TrimEnd('\n').Replace("\n", "\n    ");
			Console.WriteLine(s);
		}
		// Host.Frame clears overlay before OnGUI, so this is only the texture drawn during the
		// last frame. Its first pixel's alpha shows how far a fade has gone.
		Texture2D fade = Host.overlay as Texture2D;
		if (fade) Console.WriteLine("fade alpha " + fade.GetPixel(0, 0).a.ToString("0.00", CultureInfo.InvariantCulture));
		Console.WriteLine("scene " + Host.scene + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
	}
}
