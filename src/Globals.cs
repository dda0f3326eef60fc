using System.Collections.Generic;
using UnityEngine;

// The game's shared state, handed from scene to scene.
public class Globals
{
	public static float blokjew;

	public static int mapbreedte;

	public static int uimapbreedte;

	public static Component[] spritesmap;

	public static Blokjescript[] scriptsmap;

	public static List<GameObject> achtergrondblokjesmap = new List<GameObject>();

	public static int level;

	public static int scherm;

	public static int aantalschermen;

	public static int aantalpuzzels;

	public static int aantallevels;

	public static int puzzelnummer;

	public static bool lockedpack;

	public static string[] levelstring;

	public static int[] records;

	/// <summary>
	/// A puzzle's record is kept under the key "record" + level + "_" + puzzle, puzzles counted from 0;
	/// 0, or no key, means not solved.
	/// </summary>
	public static void LoadRecords()
	{
		records = new int[aantalpuzzels];
		for (int i = 0; i < aantalpuzzels; i++)
		{
			records[i] = PlayerPrefs.GetInt("record" + level + "_" + i);
		}
	}
}
