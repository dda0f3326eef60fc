// The host's part, played here in Unity's place: builds each scene's objects as the Unity scene would hold
// them, calls Start, runs frames of 1/60 s and feeds them the input typed on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class Gastheer
{
	/// <summary>
	/// Each Frame adds this to Time.time, so 60 frames make one second of game time and Volg can
	/// count seconds in frames.
	/// </summary>
	const float frametijd = 1f / 60;

	/// <summary>
	/// The level-select script. Only Open sets it and Ruim clears it, so it is null while a map is
	/// loaded; Frame and Sleep check for that.
	/// </summary>
	scene3b2 menu;

	/// <summary>
	/// The map's block scripts in row order, at index y * mapbreedte + x. It is the same array as
	/// Globals.scriptsmap.
	/// </summary>
	Blokjescript[] blokjes;

	/// <summary>
	/// Kept after Open so Toon can report the white dot's x.
	/// </summary>
	GameObject witscrollbolletje;

	/// <summary>
	/// Kept after Open so Toon can report whether the finger is shown.
	/// </summary>
	GameObject vinger;

	/// <summary>
	/// Set by Speel; every report and error message is written here.
	/// </summary>
	TextWriter uit;

	public static void Main()
	{
		new Gastheer().Speel(Console.In, Console.Out);
	}

	/// <summary>
	/// Reads commands until the input ends. Map reads its rows from the same reader, so those rows
	/// are never taken for commands. Format, index and null errors are reported and the loop goes
	/// on; other exceptions leave Speel.
	/// </summary>
	public virtual void Speel(TextReader invoer, TextWriter uitvoer)
	{
		uit = uitvoer;
		string regel;
		while ((regel = invoer.ReadLine()) != null)
		{
			// A blank line gives an empty array, which FirstOrDefault turns into the null case
			// below.
			string[] woorden = regel.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				Voer(woorden, invoer);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
			{
				uit.WriteLine("cannot do '" + regel + "': " + e.Message);
			}
		}
	}

	public virtual void Voer(string[] woorden, TextReader invoer)
	{
		// Parses word i with the invariant culture, so "0.5" reads the same on every machine. A
		// missing word throws IndexOutOfRangeException, which Speel reports.
		Func<int, float> getal = i => float.Parse(woorden[i], CultureInfo.InvariantCulture);
		// Word 1 is the column and word 2 the row. With mapbreedte 5, "leeg 1 0" gives index 0 * 5
		// + 1 = 1. The block is looked up again on each call.
		Func<Blokjescript> blokje = () => blokjes[(int)getal(2) * Globals.mapbreedte + (int)getal(1)];
		switch (woorden.FirstOrDefault())
		{
			case null:
				break;
			case "pack":
				Globals.aantalpuzzels = (int)getal(1);
				Globals.aantallevels = (int)getal(2);
				Globals.lockedpack = getal(3) != 0;
				// The starting level is optional and defaults to 1; the page is reset to the
				// first.
				Globals.level = woorden.Length > 4 ? (int)getal(4) : 1;
				Globals.scherm = 0;
				// One title per 36 puzzles, rounded up: 72 gives (72 + 35) / 36 = 2 titles, "Level
				// 1" and "Level 2".
				Globals.levelstring = Enumerable.Range(1, (Globals.aantalpuzzels + 35) / 36).Select(i => "Level " + i).ToArray();
				break;
			case "open":
				Open();
				break;
			case "tap":
				// A tap is a swipe that starts and ends at the same x, so it has no drag frames.
				Sleep(getal(1), getal(1), getal(2));
				break;
			case "swipe":
				Sleep(getal(1), getal(2), getal(3));
				break;
			case "escape":
				// Frame clears the key set after the Updates, so the key counts for this one frame
				// only.
				Input.toetsen.Add(KeyCode.Escape);
				Frame();
				break;
			case "frames":
				// The count is parsed on each pass, and a fraction rounds up: 2.5 runs frames 0, 1
				// and 2.
				for (int i = 0; i < getal(1); i++)
				{
					Frame();
				}
				break;
			case "updatetegeltjes":
				menu.UpdateTegeltjes((int)getal(1));
				break;
			case "show":
				Toon();
				break;
			case "map":
				Map((int)getal(1), invoer);
				break;
			case "leeg":
				// nummer is zeroed before SetBlokjeLeeg is called, and the map is printed right
				// after.
				blokje().nummer = 0;
				blokje().SetBlokjeLeeg();
				Toon();
				break;
			case "vergroot":
				blokje().Vergroot();
				// Follows one second (60 frames), printing the scale's x to three decimals and the
				// world z to two whenever the text changes.
				Volg(60, () => string.Format(CultureInfo.InvariantCulture, "scale {0:0.###} z {1:0.##}", blokje().transform.localScale.x, blokje().transform.position.z));
				break;
			case "animeer":
				blokje().Animeer(getal(3), getal(4));
				// Follows for t + 1 seconds: t 0.5 gives (int)(1.5 * 60) = 90 frames.
				Volg((int)((getal(3) + 1) * 60), () => "particles emitted " + blokje().particle.particleEmitter.particleCount);
				break;
			default:
				uit.WriteLine("unknown command: " + woorden[0]);
				break;
		}
	}

	// One frame: Update on each script of the scene, then the level load that one asked for.
	public virtual void Frame()
	{
		// deltaTime is the same every frame, so frame-based timing in the scripts is exact.
		Time.deltaTime = frametijd;
		Time.time += frametijd;
		// The menu comes first, then the blocks in index order; either may be absent.
		menu?.Update();
		foreach (Blokjescript b in blokjes ?? new Blokjescript[0])
		{
			b.Update();
		}
		// The press and release edges are cleared only after every Update, so each lasts exactly
		// one frame. The held state, muisVast, stays set until Sleep clears it.
		Input.muisNeer = false;
		Input.muisOp = false;
		Input.toetsen.Clear();
		// LoadLevel only records the name. The load is reported with the puzzle number and then
		// the scene is cleared, so later frames run nothing until the next open or map.
		if (Application.loadedLevelName != null)
		{
			uit.WriteLine("LoadLevel " + Application.loadedLevelName + " puzzelnummer " + Globals.puzzelnummer);
			Application.loadedLevelName = null;
			Ruim();
		}
	}

	// As Unity's loader does, the old scene's objects go.
	public virtual void Ruim()
	{
		// Inactive objects are included so hidden templates and the finger go too. Each child has
		// its own entry in the live list, so children are destroyed as well.
		foreach (Transform t in Object.FindObjectsOfType<Transform>(true))
		{
			Object.Destroy(t.gameObject);
		}
		// Clearing these makes Frame, Sleep and Toon treat the scene as gone.
		menu = null;
		blokjes = null;
	}

	// Runs frames, printing the state whenever it changes, with the seconds since the start.
	void Volg(int frames, Func<string> staat)
	{
		float begin = Time.time;
		// The starting state is only remembered. A change first seen after frame 31 prints as
		// 31/60, that is "0.52 s".
		string vorige = staat();
		for (int i = 0; i < frames; i++)
		{
			Frame();
			if (staat() != vorige)
			{
				vorige = staat();
				uit.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0.00} s: {1}", Time.time - begin, vorige));
			}
		}
	}

	// A puzzle's square map from n rows of n digits, 0 an empty cell: on each cell a block and its floor sprite,
	// built and started as the puzzle scene does.
	public virtual void Map(int n, TextReader invoer)
	{
		// Any earlier scene, menu or map, is cleared first.
		Ruim();
		Globals.mapbreedte = n;
		Globals.blokjew = 1;
		Globals.spritesmap = new Component[n * n];
		Globals.scriptsmap = blokjes = new Blokjescript[n * n];
		string rij = "";
		for (int i = 0; i < n * n; i++)
		{
			// A new input line is read at the start of each row. A short row throws
			// IndexOutOfRangeException and a missing one NullReferenceException; Speel reports
			// both.
			rij = i % n == 0 ? invoer.ReadLine() : rij;
			// This centres the map on the origin with row 0 at the top. For n 5, cell 0 lands at
			// (-2, 2) and cell 24 at (2, -2).
			float x = i % n - n / 2f + 0.5f;
			float y = n / 2f - 0.5f - i / n;
			Globals.spritesmap[i] = Sprite("vloer", x, y, 1).GetComponent<tk2dSprite>();
			blokjes[i] = Maak("blokje", x, y, 0).AddComponent<Blokjescript>();
			// Turns the digit character into its value: '3' minus '0' is 3.
			blokjes[i].nummer = rij[i % n] - '0';
			// The particle object is a child at local (0, 0, 0), so it sits on its block.
			blokjes[i].particle = Maak("particle", 0, 0, 0, blokjes[i].transform);
			blokjes[i].particle.AddComponent<ParticleEmitter>();
		}
		// Start and Init run only after every cell has its block and floor sprite, so each call
		// sees both Globals arrays filled.
		foreach (Blokjescript b in blokjes)
		{
			b.Start();
			b.Init();
		}
		// Shadows are set only on filled cells, and only after every block is initialised.
		foreach (Blokjescript b in blokjes.Where(b => b.nummer > 0))
		{
			b.SetSchaduwen();
		}
	}

	GameObject Maak(string naam, float x, float y, float z, Transform ouder = null)
	{
		GameObject g = new GameObject(naam);
		// The parent is set before localPosition, so x, y and z are taken relative to the parent,
		// or as world coordinates when there is none.
		g.transform.parent = ouder;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	GameObject Sprite(string naam, float x, float y, float z, Transform ouder = null)
	{
		GameObject g = Maak(naam, x, y, z, ouder);
		g.AddComponent<tk2dSprite>();
		g.AddComponent<Renderer>();
		return g;
	}

	// The level-select scene; templates sit out of sight, at x 1000.
	public virtual void Open()
	{
		// With a 960-pixel height and orthographic size 4.5, one pixel is 2 * 4.5 / 960 = 0.009375
		// units, so the 640-pixel screen is 6 units wide.
		Ruim();
		Screen.width = 640;
		Screen.height = 960;
		GameObject camera = Maak("Main Camera", 0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 4.5f;
		GameObject tegeltje = Sprite("tegeltje", 1000, 0, 16);
		tegeltje.AddComponent<BoxCollider>();
		tegeltje.layer = LayerMask.NameToLayer("tegeltjes");
		Maak("Label", 0, 0, -0.1f, tegeltje.transform).AddComponent<tk2dTextMesh>();
		// The buttons are children of the camera, so they move with it.
		GameObject knoppen = Maak("knoppen", 0, 0, 5, camera.transform);
		GameObject home = Sprite("home", -2, 0, 0, knoppen.transform);
		home.AddComponent<BoxCollider>();
		home.layer = LayerMask.NameToLayer("knoppen");
		vinger = Sprite("vinger", 0, 0, 5);
		vinger.SetActive(false);
		witscrollbolletje = Sprite("witscrollbolletje", 0, 0, 0);
		// All the menu's fields are filled before Start is called.
		menu = Maak("scene3b2", 0, 0, 0).AddComponent<scene3b2>();
		menu.gameObject.AddComponent<AudioSource>();
		menu.tegeltje = tegeltje;
		menu.eentje_achtergrond = Sprite("eentje_achtergrond", 1000, 0, 10);
		menu.grijsscrollbolletje = Sprite("grijsscrollbolletje", 1000, 0, 7);
		menu.witscrollbolletje = witscrollbolletje;
		menu.vinger = vinger;
		menu.puzzellabel = Maak("puzzellabel", 0, 0, 5).AddComponent<tk2dTextMesh>();
		menu.balkboven = Sprite("balkboven", 0, 0, 6);
		menu.balkonder = Sprite("balkonder", 0, 0, 6);
		menu.knoppen = knoppen;
		menu.klikknop = new AudioClip { name = "klikknop" };
		menu.klikknopmenu = new AudioClip { name = "klikknopmenu" };
		menu.kliktegel = new AudioClip { name = "kliktegel" };
		menu.Start();
	}

	// Press at x1, drag in steps of 10 pixels to x2, release, then frames until the camera rests.
	public virtual void Sleep(float x1, float x2, float y)
	{
		// Pixels are counted in steps of 10, rounded up: 500 to 300 gives 20 steps, and a tap
		// gives 0.
		int stappen = (int)Math.Ceiling(Math.Abs(x2 - x1) / 10);
		Input.mousePosition = new Vector3(x1, y, 0);
		Input.muisNeer = true;
		Input.muisVast = true;
		Frame();
		for (int i = 1; i <= stappen; i++)
		{
			Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / stappen, y, 0);
			Frame();
		}
		Input.muisVast = false;
		Input.muisOp = true;
		Frame();
		// vorige starts at zero while the camera sits at z -10, so at least one frame runs. The
		// loop stops once a frame leaves the camera where it was, or once a load has cleared the
		// menu.
		Vector3 vorige = new Vector3();
		while (menu != null && Camera.main.transform.position != vorige)
		{
			vorige = Camera.main.transform.position;
			Frame();
		}
	}

	public virtual void Toon()
	{
		// With a map loaded it prints one line per row: a filled cell's number, or else its floor
		// sprite's name, each padded to 10 characters.
		if (blokjes != null)
		{
			for (int y = 0; y < Globals.mapbreedte; y++)
			{
				uit.WriteLine(string.Join(" ", blokjes.Skip(y * Globals.mapbreedte).Take(Globals.mapbreedte)
					.Select((b, x) => (b.nummer > 0 ? b.nummer.ToString() : ((tk2dSprite)Globals.spritesmap[y * Globals.mapbreedte + x]).spriteNaam).PadRight(10))).TrimEnd());
			}
			return;
		}
		Vector3 camera = Camera.main.transform.position;
		uit.WriteLine(string.Format(CultureInfo.InvariantCulture, "page {0} of {1}, title {2}, camera x {3:0.##}, white dot x {4:0.##}, grey dots x {5}, finger {6}",
			Globals.scherm + 1, Globals.aantalschermen, menu.puzzellabel.getoond, camera.x, witscrollbolletje.transform.localPosition.x,
			string.Join(" ", Object.FindObjectsOfType<Transform>(true).Where(t => t.parent == menu.knoppen.transform && t.gameObject.name == "grijsscrollbolletje").Select(t => t.localPosition.x.ToString("0.##", CultureInfo.InvariantCulture))),
			vinger.activeSelf ? "on" : "off"));
		// Tiles are boxes with a Label child within 3 units of the camera's x, half the 6-unit
		// screen. They are grouped by height, top row first.
		var rijen = Object.FindObjectsOfType<BoxCollider>(true)
			.Select(b => b.transform)
			.Where(t => t.Find("Label") != null && Math.Abs(t.position.x - camera.x) < 3)
			.GroupBy(t => -t.position.y)
			.OrderBy(r => r.Key);
		foreach (var rij in rijen)
		{
			uit.WriteLine(string.Join(" ", rij.OrderBy(t => t.position.x).Select(Tegel)));
		}
	}

	/// <summary>
	/// Gives "label/sprite" for a tile, with "-" for the label when it is hidden.
	/// </summary>
	static string Tegel(Transform t)
	{
		GameObject label = t.Find("Label").gameObject;
		return (label.activeSelf ? label.GetComponent<tk2dTextMesh>().getoond : "-") + "/" + t.GetComponent<tk2dSprite>().spriteNaam;
	}
}
