// The start: the host's part for the game's pages. It builds a page's scene, as its scene file would,
// runs its frames and clicks its buttons, as the player would, through the engine stand-in.
//   dotnet run --project example -- <page> <currentLevel> <levelScore> [button ...]
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Only these four page names are accepted; any other first argument prints the usage and exits
	/// with 1.
	/// </summary>
	static readonly string[] pages = { "LevelFailed", "LevelComplete", "GameWin", "Store" };

	static int Main(string[] args)
	{
		if (args.Length < 3 || !pages.Contains(args[0]))
		{
			Console.WriteLine("usage: <page> <currentLevel> <levelScore> [button ...], with page one of " + string.Join(", ", pages));
			return 1;
		}
		MenuPage.currentLevel = int.Parse(args[1]);
		MenuPage.lvlscore = int.Parse(args[2]);
		Engine.sceneLoaded = name =>
		{
			Console.WriteLine("loaded " + name);
			if (name == "Loading")
				new GameObject("Loading").AddComponent<Loading>();
		};
		Console.WriteLine("loaded " + args[0]);
		Build(args[0]);
		// This gives 120 frames of 1/60 s. The page's Start runs on the first of them, and two
		// seconds of game time then pass for its Update, Invoke and coroutines.
		Run(2);
		foreach (string name in args.Skip(3))
		{
			var button = GameObject.Find(name);
			// Find skips inactive objects, so a button under a deactivated parent is reported here
			// as missing.
			if (button == null)
			{
				Console.WriteLine("no button " + name + " in this scene");
				continue;
			}
			// The click goes to the centre of the button's screen rect. For HomeBtn at world (0.3,
			// 0.25), x is 0.3 × 1280 − 128 + 128 = 384 and y is 0.25 × 720 − 64 + 64 = 180.
			Rect rect = button.guiTexture.GetScreenRect();
			Input.mousePosition = new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0);
			// The press lasts one frame, because the engine clears buttonsDown after it; the
			// page's Update sees it in that frame.
			Input.buttonsDown.Add(0);
			Engine.Frame(1 / 60f);
			Run(2);
		}
		Console.WriteLine("total score " + PlayerPrefs.GetInt(GameEnums.Totalscore) + ", unlocked levels " + PlayerPrefs.GetInt(GameEnums.TotalUnlockedLevs)
			+ ", currentLevel " + MenuPage.currentLevel + ", Loading.levelName " + Loading.levelName);
		return 0;
	}

	static void Run(float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
			Engine.Frame(1 / 60f);
	}

	// the objects that the page's script finds by name or has set in the inspector
	static void Build(string page)
	{
		var cam = new GameObject("Main Camera").AddComponent<Camera>();
		// Its Awake runs inside AddComponent, so TestTimer.instance is set before any page script
		// starts.
		new GameObject("TestTimer").AddComponent<TestTimer>();
		var root = new GameObject(page);
		if (page == "Store")
		{
			var store = root.AddComponent<JStore>();
			store.btn1 = Button("btn1", root, 0.2f, 0.2f).guiTexture;
			store.btn2 = Button("btn2", root, 0.5f, 0.2f).guiTexture;
			store.btn3 = Button("btn3", root, 0.8f, 0.2f).guiTexture;
			return;
		}
		// Positions are screen fractions, as GetScreenRect reads them: y 1.5 and −0.5 lie above
		// and below the 0..1 screen, while 0.75 and 0.25 lie on it.
		Child("pageupupposs", null, 0.5f, 1.5f);
		Child("pageupmainposs", null, 0.5f, 0.75f);
		Child("pagedowndownposs", null, 0.5f, -0.5f);
		Child("pagedownmainposs", null, 0.5f, 0.25f);
		new GameObject("Plane").AddComponent<Renderer>();
		new GameObject("LeftFan");
		new GameObject("RightFan");
		Button("Background", root, 0.5f, 0.5f).tag = "bg";
		var up = Child("MenuUp", root, 0.5f, 1.5f);
		var down = Child("MenuDown", root, 0.5f, -0.5f);
		Button("HomeBtn", down, 0.3f, -0.5f);
		// GameWin has no RetryBtn, only LevelComplete has a NextBtn, and GameWin's share button is
		// named Fb rather than FbBtn.
		if (page != "GameWin")
			Button("RetryBtn", down, 0.5f, -0.5f);
		if (page == "LevelComplete")
			Button("NextBtn", down, 0.7f, -0.5f);
		Button(page == "GameWin" ? "Fb" : "FbBtn", up, 0.5f, 1.5f);
		var score = Child("ScoreObjects", root, 0.5f, -0.5f);
		// dynamic lets the same field names be set on whichever class was added; a field missing
		// from that class throws at run time.
		dynamic script = page == "LevelFailed" ? root.AddComponent<LevelFailedPage>() : page == "LevelComplete" ? root.AddComponent<LevelCompletPage>() : root.AddComponent<GameWinPage>();
		script.menuup = up;
		script.menudown = down;
		script.cam = cam;
		if (page != "GameWin")
		{
			script.lvlScoreTxt = Child("LevelScore", score, 0.4f, -0.5f).AddComponent<GUIText>();
			script.totalScoreTxt = Child("TotalScore", score, 0.6f, -0.5f).AddComponent<GUIText>();
		}
	}

	static GameObject Child(string name, GameObject parent, float x, float y)
	{
		var g = new GameObject(name);
		// The position is set before the parent, and the parent setter keeps world position, so x
		// and y stay world coordinates under MenuUp or MenuDown.
		g.transform.position = new Vector3(x, y, 0);
		if (parent != null)
			g.transform.parent = parent.transform;
		return g;
	}

	// a GUITexture of 256 x 128 pixels, centred on its place
	static GameObject Button(string name, GameObject parent, float x, float y)
	{
		var g = Child(name, parent, x, y);
		// The inset of −128, −64 puts the centre of the 256 × 128 rect on the object's position.
		g.AddComponent<GUITexture>().pixelInset = new Rect(-128, -64, 256, 128);
		return g;
	}
}
