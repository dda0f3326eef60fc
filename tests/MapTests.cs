/*
 * Builds maps with Gastheer's map command and checks the blocks' start cells, the floor sprites,
 * the shadows, and the timing of Vergroot and Animeer. xUnit makes a new instance for each test,
 * so several Speel calls in one test share one host and its loaded map.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
	/// <summary>
	/// A 5 x 5 map; row 0 reads 0 1 1 0 0.
	/// </summary>
	const string kaart = "map 5\n01100\n00000\n10000\n10011\n00010\n";

	readonly Gastheer gastheer = new Gastheer();

	string[] Speel(string opdrachten)
	{
		StringWriter uit = new StringWriter();
		gastheer.Speel(new StringReader(opdrachten), uit);
		// Runs of spaces from the padded map columns are collapsed to one, so expected rows can be
		// written with single spaces.
		return uit.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(r => string.Join(" ", r.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))).ToArray();
	}

	[Fact]
	public void Start_GeeftHetVakjeUitDeWereldpositie()
	{
		Speel(kaart);
		// Each block's start cell must equal its index: index 7 gives column 2, row 1.
		Assert.All(Enumerable.Range(0, 25), i => Assert.Equal((i % 5, i / 5), (Globals.scriptsmap[i].xstart, Globals.scriptsmap[i].ystart)));
	}

	[Fact]
	public void Init_ZetDeRandsprites()
	{
		Assert.Equal(new[] { "binnenhoek h2 h2", "v2 leeg leeg", "v2 leeg leeg" }, Speel("map 3\n000\n000\n000\nshow"));
	}

	[Fact]
	public void SetSchaduwen_VolgtDeRegelsVanSetSchaduwMetDeRandAlsMuur()
	{
		Assert.Equal(new[]
		{
			"binnenhoek 1 1 binnenhoek h2",
			"v2 h1 h2 buitenhoek leeg",
			"1 v1 leeg leeg leeg",
			"1 v2 leeg 1 1",
			"binnenhoek buitenhoek leeg 1 binnenhoek"
		}, Speel(kaart + "show"));
	}

	[Fact]
	public void SetBlokjeLeeg_BerekentEigenEnBurenSchaduwOpnieuw()
	{
		// Empties column 1 of row 0, index 1, and compares the first two rows of the reprinted
		// map.
		string[] uit = Speel(kaart + "leeg 1 0");
		Assert.Equal("binnenhoek h2 1 binnenhoek h2", uit[0]);
		Assert.Equal("v2 leeg h1 buitenhoek leeg", uit[1]);
	}

	[Fact]
	public void Animeer_StraaltNaTSecondenEenmaalGDeeltjesUitEnMaaktDeVloerWit()
	{
		Speel(kaart);
		((tk2dBaseSprite)Globals.spritesmap[10]).color = new Color(0f, 0f, 0f, 1f);
		// Cell (0, 2) is index 2 * 5 + 0 = 10, the floor blackened above. Words 3 and 4 go to
		// Animeer, and Volg follows (0.5 + 1) * 60 = 90 frames.
		string[] uit = Speel("animeer 0 2 0.5 20.7");
		Assert.Single(uit);
		Assert.EndsWith("s: particles emitted 20", uit[0]);
		// The emission must be seen between 0.5 and 0.54 seconds after the start.
		Assert.InRange(float.Parse(uit[0].Split(' ')[0], CultureInfo.InvariantCulture), 0.5f, 0.54f);
		Assert.Equal(1f, ((tk2dBaseSprite)Globals.spritesmap[10]).color.r);
	}

	[Fact]
	public void Vergroot_GroeitTot1Punt3EnEindigtOpDeRustschaal()
	{
		string[] uit = Speel(kaart + "vergroot 0 2");
		// In "0.52 s: scale 1.05 z -1", word 3 is the scale.
		float[] schalen = uit.Select(r => float.Parse(r.Split(' ')[3], CultureInfo.InvariantCulture)).ToArray();
		Assert.InRange(schalen.Max(), 1.3f, 1.33f);
		Assert.EndsWith("s: scale 1 z 0", uit.Last());
		Assert.All(uit.SkipLast(1), r => Assert.EndsWith("z -1", r));

		// Called again while the pulse shrinks: it grows anew and z goes back to 0 once.
		Blokjescript blokje = Globals.scriptsmap[10];
		blokje.Vergroot();
		Speel("frames 15");
		blokje.Vergroot();
		Speel("frames 5");
		Assert.True(blokje.transform.localScale.x > 1.1f);
		Assert.Equal(-1f, blokje.transform.position.z);
		// 60 frames is one second, enough for the scale to settle at 1 and z at 0.
		Speel("frames 60");
		Assert.Equal((1f, 0f), (blokje.transform.localScale.x, blokje.transform.position.z));
	}
}
