using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs in its own copy of Assets in a temporary folder (the current directory), with a fresh
/// host, the game's static state cleared, the scenes as play builds them, and the log captured.
/// </summary>
public abstract class Play : IDisposable
{
	static readonly string root = FindRoot(AppContext.BaseDirectory);
	readonly string dir = Directory.CreateTempSubdirectory("game").FullName;
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();

	protected Play()
	{
		CopyFolder(Path.Combine(root, "Assets"), Path.Combine(dir, "Assets"));
		Directory.SetCurrentDirectory(dir);
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		Host.Reset();
		Scenes.Register();
		ForgetLanguage();
		loadJPG.loading = false;
		AdManager.ResetTime();
		AdMobController.Instance = new AdMobController();
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.SetCurrentDirectory(root);
		Directory.Delete(dir, true);
	}

	/// <summary>Trl loads its table afresh at its next use, as in a new run.</summary>
	protected static void ForgetLanguage() { typeof(Trl).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false); }

	static string FindRoot(string d) { return Directory.Exists(Path.Combine(d, "Assets")) ? d : FindRoot(Path.GetDirectoryName(d)); }

	static void CopyFolder(string from, string to)
	{
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(f, target);
		}
	}

	protected static GameObject Obj(string name) { return Host.objects.Find(o => o.name == name); }
	protected static int Count(string name) { return Host.objects.FindAll(o => o.name == name && o.activeSelf).Count; }
	protected static T Get<T>(string name) where T : Component { return Obj(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<TextMesh>(name).text; }
	protected static string Picture(string name) { Renderer r = Obj(name).renderer; return r.enabled && r.material.mainTexture ? r.material.mainTexture.name : null; }
	protected static Global State { get { return Get<Global>("game"); } }
	protected static string Value(string id) { return State.data.GetByID(id).text; }
	protected static void Write(string resource, string text) { File.WriteAllText("Assets/Resources/" + resource + ".txt", text); }
	/// <summary>Ends the files with a newline, as editors save them.</summary>
	protected static void EndWithNewline(params string[] resources) { foreach (string r in resources) File.AppendAllText("Assets/Resources/" + r + ".txt", "\n"); }

	/// <summary>What a button does: the message to the object, then one frame.</summary>
	protected static void Send(string name, string message, object value = null)
	{
		Obj(name).SendMessage(message, value);
		Host.Frame();
	}

	protected static void Open(string scene, float seconds)
	{
		Host.Load(scene);
		Host.Run(seconds);
	}

	/// <summary>Opens the game at a scene of the story, with the given pairs laid over the default state.</summary>
	protected static void Game(int scene, params string[] pairs)
	{
		Open("game", 0.04f);
		State.bkgNum = scene;
		foreach (string p in pairs)
		{
			DataPair d = new DataPair();
			d.ParseText(p);
			State.data.Set(d);
		}
		Host.Run(0.5f);
	}
}
