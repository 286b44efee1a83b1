/*
 * Tests the game's core rules: how data pairs parse and change, when a part counts as active, how
 * hotspots map to the screen, how dialog pages split, how often interstitials may show, and which
 * language loads first. Pair and Global build the data straight from text, with no scene loaded.
 * The other tests open scenes through the Host on Play's fresh copy of Assets and read the results
 * from the objects or the captured log.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
	static DataPair Pair(string text)
	{
		DataPair d = new DataPair();
		d.ParseText(text);
		return d;
	}

	/// <summary>
	/// Builds a bare Global holding exactly the given pairs, in order, set to the given scene.
	/// </summary>
	static Global Global(int scene, params string[] pairs)
	{
		Global g = new GameObject("g").AddComponent<Global>();
		g.bkgNum = scene;
		g.data.Init(pairs.Length);
		for (int i = 0; i < pairs.Length; i++) g.data.data[i].ParseText(pairs[i]);
		return g;
	}

	[Fact]
	public void CellsParseAndIfSetWritesOnlyOnAMatch()
	{
		// A dash and the malformed "a=b=c" both parse to the pair null=1.
		Assert.Equal("null=1", Pair("-").GetSaveString());
		Assert.Equal("null=1", Pair("a=b=c").GetSaveString());
		Assert.Equal("day=2", Pair("day=2").GetSaveString());
		// Runs of tabs or spaces count as one separator, and the trailing carriage return leaves
		// an empty last cell.
		Assert.Equal(new[] { "1", "x", "y", "" }, LineParser.CleanSplit("1\t\tx    y\r"));
		Global g = Global(1, "aa=1", "bb=0");
		// IfSet writes only when both the id and the value of the first pair match; an unknown id
		// writes nothing.
		g.data.IfSet(Pair("aa=2"), Pair("bb=5"));
		Assert.Equal("0", g.data.GetByID("bb").text);
		g.data.IfSet(Pair("zz=1"), Pair("bb=5"));
		Assert.Equal("0", g.data.GetByID("bb").text);
		g.data.IfSet(Pair("aa=1"), Pair("bb=5"));
		Assert.Equal("5", g.data.GetByID("bb").text);
		// Set changes only ids that already exist and adds no new one.
		g.data.Set(Pair("cc=1"));
		Assert.Null(g.data.GetByID("cc"));
	}

	[Fact]
	public void EachPartIsActiveOnlyInItsSceneWithAllThreeConditions()
	{
		Global g = Global(2, "null=1", "aa=1", "bb=1");
		// The "-" cell parses to null=1, which the data holds, so all three conditions are met.
		const string cells = "aa=1\tbb=1\t-\t-\t-\t-\t-\t-\t-\tvisited=0";
		Character c = new Character();
		c.ParseText("2\tx.jpg\t" + cells);
		Sound s = new Sound();
		s.ParseText("2\tx\t" + cells);
		Dialog d = new Dialog();
		d.ParseText("2\tx\t" + cells + "\t-\t-\t-\t-\tdialog_list=0");
		ClickArea a = new ClickArea();
		a.ParseText("2\t3\t0\t0\t1024\t768\t" + cells);
		Assert.True(c.IsActive(g) && s.IsActive(g) && d.IsActive(g) && a.IsActive(g));
		g.data.GetByID("bb").text = "0";
		Assert.False(c.IsActive(g) || s.IsActive(g) || d.IsActive(g) || a.IsActive(g));
		g.data.GetByID("bb").text = "1";
		g.bkgNum = 3;
		Assert.False(c.IsActive(g) || s.IsActive(g) || d.IsActive(g) || a.IsActive(g));

		Backgrounds b = new GameObject("b").AddComponent<Backgrounds>();
		// The first row fails on aa=2, so the second row is picked; its doubled tab collapses as
		// in CleanSplit.
		b.ParseText("3\tone.jpg\taa=2\t-\t-\t-\t-\t-\t-\t-\t-\tvisited=0\n3\t\ttwo.jpg\taa=1\tbb=1\t-\t-\t-\t-\t-\t-\t-\tvisited=2");
		Assert.Equal("bg/two.jpg", b.GetActiveBackground(g).GetFullFileName());
		Assert.True(b.isPulsing);
		g.bkgNum = 4;
		Assert.Null(b.GetActiveBackground(g));
		Assert.Contains("Error: No background found!", log.ToString());
	}

	[Fact]
	public void HotspotsMapTheScreenBetweenSideBarsAndAFullScreenOneLightsAlone()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		ClickArea a = new ClickArea();
		a.ParseText("1\t2\t0\t0\t512\t384\t-\t-\t-\t-\t-\t-\t-\t-\t-\tvisited=0");
		// At 1920x1080, a 1024x768 view scaled to the height is 1440 pixels wide with 240-pixel
		// side bars. So x=250 lies just inside the area, x=230 lies in a bar, and y=500 falls
		// below the area.
		Assert.True(a.InArea(new Vector2 { x = 250, y = 1070 }));
		Assert.False(a.InArea(new Vector2 { x = 230, y = 1070 }));
		Assert.False(a.InArea(new Vector2 { x = 250, y = 500 }));

		Write("Data/button", "1\t2\t10\t10\t100\t100\t-\t-\t-\t-\t-\t-\t-\t-\t-\tvisited=0\n1\t2\t0\t0\t1024\t768\t-\t-\t-\t-\t-\t-\t-\t-\t-\tvisited=0");
		Game(1, "d1=1");
		Send("game", "ShowHelp");
		Assert.Equal(new Vector3(0, 0, -1), Obj("quad0").transform.localPosition);
		Assert.False(Obj("quad1").activeSelf);
	}

	[Fact]
	public void DialogOfFourteenLinesShowsPagesOfSixSixAndTwo()
	{
		// Fourteen lines split into pages of 6, 6 and 2; each shown line ends with a newline,
		// which the count below relies on.
		Write("EN/intro", string.Join("\n", Enumerable.Range(1, 14)));
		Game(1);
		int[] pages = new int[3];
		for (int i = 0; i < 3; i++)
		{
			pages[i] = Text("dialog").Split('\n').Length - 1;
			Send("game", "ClickDialog");
			Host.Run(0.1f);
		}
		Assert.Equal(new[] { 6, 6, 2 }, pages);
	}

	[Fact]
	public void InterstitialsComeOnceInTwoMinutesUnlessTheTimerIsReset()
	{
		// No interstitial has been loaded yet, so none shows.
		Assert.False(AdManager.ShowFullScreen());
		AdMobController.Instance.LoadInterstitial();
		Open("credits", 0.1f);
		Assert.True(AdManager.ShowFullScreen());
		// After 119 seconds the two-minute gap has not yet passed; one more second reaches it.
		Host.Run(119);
		Assert.False(AdManager.ShowFullScreen());
		Host.Run(1);
		Assert.True(AdManager.ShowFullScreen());
		AdManager.ResetTime();
		Assert.True(AdManager.ShowFullScreen());
	}

	[Fact]
	public void PolishSystemGetsPolishAtFirstStartOverTheEnglishBase()
	{
		CultureInfo.CurrentUICulture = new CultureInfo("pl-PL");
		Write("PL/trl", "tNewGame\tNowa gra");
		// Keys missing from the Polish table fall back to English.
		Assert.Equal("PL", Trl.ID());
		Assert.Equal("Nowa gra", Trl.Get("tNewGame"));
		Assert.Equal("Exit", Trl.Get("tExit"));
		Assert.Equal("PL", PlayerPrefs.GetString("Language"));
		Open("load", 0.1f);
		Get<TextMesh>("slot2").text = "tLoad";
		Send("slot2", "TranslateFromStart");
		Assert.Equal("Load game 2", Text("slot2"));
		Open("credits", 0.1f);
		Get<TextMesh>("tCredits").text = "tExit";
		Send("tCredits", "TranslateFromStart");
		Assert.Equal("Exit", Text("tCredits"));
	}
}
