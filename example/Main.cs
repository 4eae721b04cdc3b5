// The start: does the engine's part. It builds the scene that the scripts look up, runs the frame
// loop and takes one typed command a line from standard input as the device's input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class Program
{
	static GameObject curMap;
	static Renderer gray;

	static void Main(string[] args)
	{
		// The first argument, if given, must name a RuntimePlatform such as Android, because
		// Enum.Parse throws on any other text; with no argument the platform stays at its default.
		if (args.Length > 0)
			Application.platform = Enum.Parse<RuntimePlatform>(args[0]);

		Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
		Camera.main.transform.position = Conf.Default_Cam_Pos;
		Camera.main.orthographicSize = Conf.Default_Cam_Size;

		GameObject game = new GameObject("Game");
		PathFind pathFind = game.AddComponent<PathFind>();
		// paths.txt is read from the program's own folder, not the working folder, so a run
		// started in a fresh temporary folder still finds it.
		pathFind.path_file = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "paths.txt")));
		pathFind.InitialDefaultPaths();

		// Show prints these names as station colours; index 0, plain, is every button's starting
		// material and is left out of the stations line.
		Material[] materials = new[] { "plain", "green", "red", "purple", "circle", "transfer" }.Select(n => new Material { name = n }).ToArray();
		GameObject buttons = new GameObject("Buttons"), paths = new GameObject("Paths");
		buttons.transform.position = paths.transform.position = Conf.Default_Cam_Pos;
		// One row a colour range, below the info and refresh buttons.
		int[] inRow = new int[4];
		for (int i = 0; i < PathFind.num_nodes; i++)
			if (!GameObject.Find("" + PathFind.drawNodes[i]))
			{
				int row = (int)DrawGraph.WhatStation(i);
				GameObject button = Child("" + PathFind.drawNodes[i], "Button", buttons);
				// Each row fills from left to right, 30 apart, and rows step down by 100, so the
				// third button in row 1 sits at 75, 380; the position is set after parenting, so
				// it stays a world position.
				button.transform.position = new Vector3(15 + 30 * inRow[row]++, 480 - 100 * row, 0);
				button.AddComponent<Collider>();
				button.renderer.material = materials[0];
			}
		for (int i = 0; i < PathFind.num_nodes; i++)
			for (int j = i + 1; j < PathFind.num_nodes; j++)
			{
				// The smaller id comes first, so nodes 1001 and 4 give 4-1001 in either order; a
				// != b and the Find check skip self pairs and names already made.
				int a = Math.Min(PathFind.drawNodes[i], PathFind.drawNodes[j]), b = Math.Max(PathFind.drawNodes[i], PathFind.drawNodes[j]);
				if (PathFind.defaultPaths[i, j] > 0 && a != b && !GameObject.Find(a + "-" + b))
					Child(a + "-" + b, "Path", paths).renderer.enabled = false;
			}
		// These suffixed names are made separately, because the pair loop only makes min-max
		// names; they also start hidden, and Show lists only enabled paths.
		Child("1003-1004a", "Path", paths).renderer.enabled = false;
		Child("1003-1004b", "Path", paths).renderer.enabled = false;

		curMap = new GameObject("Map");
		GameObject futureMap = new GameObject("Future Map");
		futureMap.active = false;
		gray = new GameObject("Gray").AddComponent<Renderer>();

		// Start and Update run in the order the objects were created and the components added;
		// every field below is set before the first RunFrame, so each Start sees it.
		game.AddComponent<Data>();
		game.AddComponent<Control_Cam>();
		game.AddComponent<ClickNodeControl>();
		DrawGraph drawGraph = game.AddComponent<DrawGraph>();
		drawGraph.materials = materials.Take(5).ToArray();
		drawGraph.transferMaterial = materials[5];
		Game_GUI gameGUI = game.AddComponent<Game_GUI>();
		gameGUI.curMap = curMap;
		gameGUI.futureMap = futureMap;
		gameGUI.gray = gray;
		gameGUI.helpPic = new Texture2D { name = "help" };
		gameGUI.menu_image = new Texture2D { name = "menu" };
		UpgradeDialog upgradeDialog = game.AddComponent<UpgradeDialog>();
		upgradeDialog.gray = gray;
		upgradeDialog.upgradeBg = new Texture2D { name = "upgrade" };
		RateApp rateApp = new GameObject("RateApp").AddComponent<RateApp>();
		rateApp.gray = gray;
		rateApp.rateScreenBg = new Texture2D { name = "rate" };

		MonoBehaviour.RunFrame();
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', 2);
			string arg = words.Length > 1 ? words[1] : "";
			bool phone = Data.runplatform == 1;
			switch (words[0])
			{
				case "tap":
					GameObject station = GameObject.Find(arg);
					// A station that is not found maps to -1, -1, which the screen rectangle
					// rejects, so it gets the same not-on-screen message.
					Vector3 point = station ? Camera.main.WorldToScreenPoint(station.transform.position) : new Vector3(-1, -1, 0);
					if (!new Rect(0, 0, Screen.width, Screen.height).Contains(point))
						Console.WriteLine("station " + arg + " is not on screen");
					else
					{
						Input.mousePosition = point;
						Input.keyDown = Input.keyUp = KeyCode.Mouse0;
						MonoBehaviour.RunFrame();
					}
					break;
				case "press":
					// GUI.click holds the label for one frame; a repeated label is matched with
					// its count, as in radio 2.
					GUI.click = arg;
					MonoBehaviour.RunFrame();
					break;
				case "slide":
					GUI.slider = float.Parse(arg);
					MonoBehaviour.RunFrame();
					break;
				case "drag":
					float[] d = arg.Split(' ').Select(float.Parse).ToArray();
					if (phone)
						Touches(new Vector2(480, 320), new Vector2(480 + d[0], 320 + d[1]));
					else
					{
						Input.button = "Fire1";
						Input.axes["Horizontal"] = d[0];
						Input.axes["Vertical"] = d[1];
						MonoBehaviour.RunFrame();
					}
					break;
				case "zoom":
					if (phone)
						Touches(new Vector2(430, 320), new Vector2(430, 320), new Vector2(530, 320), new Vector2(530 + float.Parse(arg), 320));
					else
					{
						Input.axes["Mouse ScrollWheel"] = float.Parse(arg);
						MonoBehaviour.RunFrame();
					}
					break;
				case "wait":
					// Each frame advances Time.time by 0.125, so wait 1 runs 8 frames.
					for (float end = Time.time + float.Parse(arg); Time.time < end; )
						MonoBehaviour.RunFrame();
					break;
				case "key":
					if (Enum.TryParse(arg, out KeyCode key))
						Input.key = key;
					MonoBehaviour.RunFrame();
					break;
			}
			// Every line, known or not, ends with one more frame before the screen is printed.
			MonoBehaviour.RunFrame();
			Show();
		}
	}

	static GameObject Child(string name, string tag, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent.transform;
		go.AddComponent<Renderer>();
		return go;
	}

	// Fingers as from, to pairs: one frame down where they start, the next moved where they end.
	static void Touches(params Vector2[] fingers)
	{
		Input.touches = fingers.Where((f, i) => i % 2 == 0).Select(f => new Touch { position = f, phase = TouchPhase.Began }).ToArray();
		MonoBehaviour.RunFrame();
		Input.touches = fingers.Where((f, i) => i % 2 == 1).Select(f => new Touch { position = f, phase = TouchPhase.Moved }).ToArray();
		MonoBehaviour.RunFrame();
	}

	static void Show()
	{
		Vector3 cam = Camera.main.transform.position;
		// Each screen starts with camera, which the tests split on; numbers keep up to three
		// decimals, as in 479.999.
		Console.WriteLine("camera " + cam.x.ToString("0.###") + " " + cam.y.ToString("0.###") + " size " + Camera.main.orthographicSize.ToString("0.###"));
		Console.WriteLine("map " + (curMap.active ? "current" : "future") + ", gray " + (gray.enabled ? "on" : "off"));
		Console.WriteLine("stations" + string.Concat(GameObject.FindGameObjectsWithTag("Button").Where(b => b.renderer.material.name != "plain").Select(b => " " + b.name + ":" + b.renderer.material.name)));
		Console.WriteLine("paths" + string.Concat(GameObject.FindGameObjectsWithTag("Path").Where(p => p.renderer.enabled).Select(p => " " + p.name)));
		Console.WriteLine("gui " + string.Join(" | ", GUI.drawn));
	}
}
