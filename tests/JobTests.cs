/*
 * Each test opens a scene built by Scenes through Host, drives it with messages, keys, mouse
 * positions and game time, and then checks scene names, pictures, texts, saved prefs and the
 * captured console log. The helpers Open, Game, Send, Get, Obj, Text, Picture, Value, Count and
 * log come from the Play base class. Game time moves only through Host.Frame and Host.Run, one
 * thirtieth of a second a frame whether or not start has set 30 fps.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, through the scenes as play builds them.</summary>
public class JobTests : Play
{
	[Fact]
	public void StartSetsTheFrameRateAndOpensTheMenuKeepingRotationAndAds()
	{
		Open("start", 0.6f);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal("start", Host.scene);
		// The scene is still start after 0.6 s. Another 0.2 s, six frames, is enough to reach
		// menu.
		Host.Run(0.2f);
		Assert.Equal("menu", Host.scene);
		Assert.NotNull(Get<MUI_AutoRotation>("app"));
		Assert.NotNull(Get<AdManager>("ads"));
	}

	[Fact]
	public void MenuFadesInShowsItsPictureHidesTheBannerAndTranslatesItsLabels()
	{
		Open("menu", 0.5f);
		// Half a second into the menu the fade overlay is mid-way, with alpha between 0.4 and 0.6.
		Assert.InRange(((Texture2D)Host.overlay).GetPixel(0, 0).a, 0.4f, 0.6f);
		Assert.Equal("menu.jpg", Picture("menu"));
		Assert.Contains("ad: banner hidden", log.ToString());
		Assert.Equal("New game", Text("tNewGame"));
	}

	[Fact]
	public void LanguageSwitchesTheMenuAndIsRemembered()
	{
		Open("menu", 0.1f);
		Send("menu", "SetPolish");
		Host.Frame();
		Assert.Equal("menu", Host.scene);
		Assert.Equal("Nowa gra", Text("tNewGame"));
		// A key with no translation comes back as itself.
		Assert.Equal("tUnknown", Trl.Get("tUnknown"));
		// After Reset drops the cached prefs, Trl still answers in Polish, so SetPolish must have
		// written the choice to the prefs file.
		Host.Reset();
		ForgetLanguage();
		Assert.Equal("PL", Trl.ID());
		Assert.Equal("Wyjście", Trl.Get("tExit"));
	}

	[Fact]
	public void NewGameStartsFromTheDefaultState()
	{
		Open("menu", 0.1f);
		Send("menu", "StartNewGame");
		Host.Run(0.5f);
		Assert.Equal("game", Host.scene);
		Assert.Equal(File.ReadAllText("Assets/Resources/Data/global_default.txt"), State.GetSaveString());
		Assert.Equal("en/day1.jpg", Picture("game"));
	}

	[Fact]
	public void SceneShowsPictureAndPortraitsAndPlaysItsSoundIgnoringClicks()
	{
		EndWithNewline("Data/background_default", "Data/button", "Data/character_default", "Data/global_default", "Data/sound_default", "Data/text_default");
		Trl.SetLanguage("PL");
		Game(1);
		Assert.Equal("pl/day1.jpg", Picture("game"));
		Game(2, "d1=1");
		Assert.Contains("sound: door", log.ToString());
		Send("game", "Click");
		Assert.False(Get<GameFlow>("game").mouseDown);
		// The door clip is 66150 / 44100 = 1.5 s long, so Run(1.5f) waits until it has played out
		// before the pictures are checked.
		Host.Run(1.5f);
		Assert.Equal("bg/street.jpg", Picture("game"));
		Assert.Equal("characters/nate.jpg", Picture("npc0"));
		Assert.Equal("characters/anna.jpg", Picture("npc1"));
		Assert.Null(Picture("npc2"));
		// Two portraits sit symmetrically at x -0.18 and 0.18, while the third npc shows no
		// picture.
		Assert.Equal(-0.18f, Obj("npc0").transform.localPosition.x);
		Assert.Equal(0.18f, Obj("npc1").transform.localPosition.x);
		Assert.False(Get<DarkenPulse>("game").pulse);
		Game(3);
		Assert.True(Get<DarkenPulse>("game").pulse);
		Assert.DoesNotContain("Error", log.ToString());
	}

	[Fact]
	public void DialogPagesThroughItsTextAndChangesTheState()
	{
		EndWithNewline("EN/intro");
		Game(1);
		Assert.StartsWith("The first morning of autumn.\n", Text("dialog"));
		// Counting newlines shows that the first page holds six lines.
		Assert.Equal(6, Text("dialog").Split('\n').Length - 1);
		Assert.False(Obj("name").activeSelf);
		Assert.Equal("0", Value("d1"));
		Send("game", "ClickDialog");
		Host.Run(0.1f);
		Assert.Equal("lock the door\nand step outside.\n", Text("dialog"));
		Send("game", "ClickDialog");
		Host.Run(0.1f);
		Assert.False(Obj("dialog").activeSelf);
		Assert.Equal("1", Value("d1"));
		// With EN/park gone, the day 3 dialog shows the missing-file text followed by the path.
		File.Delete("Assets/Resources/EN/park.txt");
		Game(3);
		Assert.Equal("File not found\nEN/park\n", Text("dialog"));
	}

	[Fact]
	public void ChoiceShowsTwoButtonsAndWritesTheChosenResult()
	{
		Game(2, "d1=1", "s1=1");
		Assert.Equal("Nathan", Text("name"));
		Assert.True(Obj("choice0").activeSelf && Obj("choice1").activeSelf);
		Assert.False(Obj("next").activeSelf);
		// Choosing button 1 sets path to 2, marks d2 and hides both buttons.
		Send("game", "ClickDialogChoice", 1);
		Host.Run(0.1f);
		Assert.Equal("2", Value("path"));
		Assert.Equal("1", Value("d2"));
		Assert.False(Obj("choice0").activeSelf);
	}

	[Fact]
	public void HotspotsLightUpWhenIdleAndMoveToTheirScene()
	{
		Game(2, "d1=1", "s1=1", "d2=1", "path=2");
		Host.Run(3.4f);
		Assert.Equal(1, Count("quad0") + Count("quad1"));
		// Expected x is (574 + 200) / 1024 - 0.5 = 774 / 1024 - 0.5, about 0.256, compared to
		// three decimals.
		Assert.Equal((574 + 200) / 1024f - 0.5f, Obj("quad0").transform.localPosition.x, 3);
		float alpha = Get<Renderer>("quad0").material.colors["_TintColor"].a;
		// One more frame changes the tint alpha, so the lit hotspot pulses.
		Host.Frame();
		Assert.NotEqual(alpha, Get<Renderer>("quad0").material.colors["_TintColor"].a);
		Input.mousePosition = new Vector3(200, 300, 0);
		Send("game", "Click");
		Host.Run(0.2f);
		// A click at x 200 leads to background 2; a click at x 700 from there leads to 4 and hides
		// quad0.
		Assert.Equal(2, State.bkgNum);
		Input.mousePosition = new Vector3(700, 300, 0);
		Send("game", "Click");
		Host.Run(0.2f);
		Assert.Equal(4, State.bkgNum);
		Assert.False(Obj("quad0").activeSelf);
	}

	[Fact]
	public void LeavingSavesSlotsThatTheLoadSceneShowsAndLoads()
	{
		Game(2, "d1=1", "s1=1", "d2=1", "path=2");
		string saved = State.GetSaveString();
		Send("game", "SetSaveSlot", 3);
		Send("game", "Save");
		Send("game", "ExitToMenu");
		Assert.Equal("menu", Host.scene);
		// Slot 0 holds the state, background and description after ExitToMenu, although Save was
		// aimed at slot 3. The load screen then shows both slots filled.
		Assert.Equal(saved, PlayerPrefs.GetString("saveSlot0"));
		Assert.Equal("bg/street.jpg", PlayerPrefs.GetString("saveSlotBkg0"));
		Assert.Equal("Day 1\nNathan", PlayerPrefs.GetString("saveSlotDescr0"));
		Send("menu", "LoadScene", 4);
		Host.Run(0.5f);
		// Only slots 0 and 3 count one; the empty slots count none.
		Assert.Equal(new[] { 1, 0, 0, 1, 0 }, new[] { Count("slot0"), Count("slot1"), Count("slot2"), Count("slot3"), Count("slot4") });
		Assert.Equal("Slot 3", Text("slot3"));
		Assert.Equal("bg/street.jpg", Picture("preview3"));
		Assert.Equal("Day 1\nNathan", Text("description0"));
		Assert.Equal(0, Count("preview1"));
		Assert.Equal("empty slot", Text("description1"));
		Send("load", "Load", 1);
		// Loading empty slot 1 stays on the load scene. Slot 3 needs one frame for its pending
		// scene change.
		Assert.Equal("load", Host.scene);
		Send("load", "Load", 3);
		Host.Frame();
		Assert.Equal("game", Host.scene);
		Assert.Equal(saved, State.GetSaveString());
	}

	[Fact]
	public void ExitFromTheGameSavesAndFromTheMenuFadesBothShowAnAdAndQuit()
	{
		AdMobController.Instance.LoadInterstitial();
		Game(1);
		Send("game", "Exit");
		Assert.Equal("exit", Host.scene);
		Assert.True(PlayerPrefs.HasKey("saveSlot0"));
		Host.Run(0.9f);
		Assert.Contains("ad: interstitial shown", log.ToString());
		// Of the 1.1 s after leaving, the ad has shown by 0.9 s, while quitting waits until after
		// the remaining 0.2 s.
		Assert.False(Host.quit);
		Host.Run(0.2f);
		Assert.True(Host.quit);

		Host.quit = false;
		Open("menu", 1.1f);
		Send("menu", "Exit");
		Host.Run(0.5f);
		Assert.InRange(((Texture2D)Host.overlay).GetPixel(0, 0).a, 0.4f, 0.6f);
		// Splitting the log on the ad line gives one more piece than there are matches, so 2 means
		// the interstitial was shown twice, once per exit.
		Assert.Equal(2, log.ToString().Split("ad: interstitial shown").Length - 1);
		Host.Run(0.6f);
		Assert.True(Host.quit);
	}

	[Fact]
	public void AdsPickOneObjectLoadAnInterstitialAndShowTheBannerWithADialog()
	{
		Open("start", 1.2f);
		Assert.Equal(1, Count("ad0") + Count("ad1") + Count("ad2"));
		Assert.True(AdMobController.Instance.IsInterstitialReady());
		Game(1);
		// The banner shows while the dialog is open and is hidden once both pages have been
		// clicked through.
		Assert.EndsWith("ad: banner shown\n", log.ToString());
		Send("game", "ClickDialog");
		Host.Run(0.1f);
		Send("game", "ClickDialog");
		Host.Run(0.2f);
		Assert.EndsWith("ad: banner hidden\n", log.ToString());
	}

	[Fact]
	public void TabShowsAndHidesTheState()
	{
		Game(1, "d1=1");
		Assert.False(Obj("state").activeSelf);
		Host.Key(KeyCode.Tab);
		Host.Frame();
		Assert.True(Obj("state").activeSelf);
		// The state panel lists the values starting with d1=1 as set through Game.
		Assert.StartsWith("1\nnull=1   day=1\nchar=anon   lasttext=0\nd1=1   d2=0\n", Text("state"));
		Host.Key(KeyCode.Tab);
		Host.Frame();
		Assert.False(Obj("state").activeSelf);
	}

	[Fact]
	public void CreditsOpenScenesByBuildIndex()
	{
		Open("menu", 0.1f);
		// These are build indices from Scenes.Register, 5 for credits and 1 for menu. The scene
		// changes without waiting for a frame.
		Send("menu", "LoadScene", 5);
		Assert.Equal("credits", Host.scene);
		Send("credits", "LoadScene", 1);
		Assert.Equal("menu", Host.scene);
	}

	[Fact]
	public void StoryMapDrawsNodesAndLinksAndSavesTheirPlaces()
	{
		// The appended button row links node 2 to 9, which the map reports as an error.
		File.AppendAllText("Assets/Resources/Data/button.txt", "\n2\t9\t0\t0\t9\t9\t-\t-\t-\t-\t-\t-\t-\t-\t-\tvisited=0");
		Open("nodes", 2);
		Assert.Equal(4, Count("node(Clone)"));
		Assert.Equal(new Vector3(-8, -10, 0), Host.objects.Find(o => o.name == "node(Clone)" && o.GetComponent<TextMesh>().text == "2").transform.position);
		Assert.Equal(3, Count("character(Clone)"));
		Assert.Equal(6, Count("cube(Clone)"));
		Assert.Equal(0.03f, Host.objects.FindLast(o => o.name == "cube(Clone)").transform.localScale.x);
		Assert.Contains("Error: Przejscie z błędem!!!2 ->9", log.ToString());
		Host.Key(KeyCode.U);
		Host.Run(1);
		// U followed by a second of frames leaves the count of link cubes at six.
		Assert.Equal(6, Count("cube(Clone)"));
		Host.Key(KeyCode.F2);
		Host.Frame();
		// F2 writes one "id,x,y" line per node. Writing "1,5,6" back places exactly one node at
		// (5, 6) when the scene is opened again.
		Assert.StartsWith("0,-10,-10\n1,-8,-10\n", File.ReadAllText("Assets/Resources/NodePosition.txt"));
		Write("NodePosition", "1,5,6\n");
		Open("nodes", 2);
		Assert.Single(Host.objects.FindAll(o => o.name == "node(Clone)" && o.transform.position.x == 5 && o.transform.position.y == 6));
	}

	[Fact]
	public void TextCheckReportsLineCountsEmptyPolishLinesAndMissingEnglishFiles()
	{
		EndWithNewline("Data/text_default");
		Write("PL/park", "W parku jest cicho.");
		Write("PL/intro", File.ReadAllText("Assets/Resources/PL/intro.txt").Replace("Deszcz stuka w okno,", ""));
		File.Delete("Assets/Resources/EN/station.txt");
		Open("nodes", 0.1f);
		Assert.Contains("Error:  Error! lines amount not equal in file: [park]", log.ToString());
		Assert.Contains("Error: File intro line difference in line 2", log.ToString());
		Assert.Contains("Error: FileNotFound: [Resources/EN/station]", log.ToString());
		Assert.DoesNotContain("meet", log.ToString());
	}

	[Fact]
	public void ScreenHelpersFollowTheScreenAndAnimate()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		Open("start", 0.8f);
		Input.deviceOrientation = DeviceOrientation.LandscapeRight;
		Host.Frame();
		// LandscapeRight is taken up, while the later Portrait tilt leaves the screen orientation
		// unchanged.
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Input.deviceOrientation = DeviceOrientation.Portrait;
		Host.Frame();
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Assert.Equal(1.6f, Obj("tExit").transform.position.x, 4);

		Game(3, "d3=1");
		Color before = Get<Renderer>("game").material.colors["_Color"];
		Host.Frame();
		// On day 3 with d3 set, the game picture's _Color differs between two frames.
		Assert.NotEqual(before, Get<Renderer>("game").material.colors["_Color"]);

		Obj("npc0").SendMessage("LoadJPG", "bg/park.jpg");
		Obj("npc1").SendMessage("LoadJPG", "bg/street.jpg");
		Host.Frame();
		Assert.Equal("bg/park.jpg", Picture("npc0"));
		// npc1's picture arrives only after 0.2 s, whereas npc0's loads at once while its renderer
		// is disabled.
		Assert.Null(Picture("npc1"));
		Host.Run(0.2f);
		Assert.Equal("bg/street.jpg", Picture("npc1"));
		Get<Renderer>("npc0").enabled = false;
		Obj("npc0").SendMessage("LoadJPG", "bg/park.jpg");
		Assert.Equal("bg/park.jpg", Picture("npc0"));
	}
}
