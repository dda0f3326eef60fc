/*
 * Drives the level-select scene through Gastheer's commands and checks its printed lines. Each
 * show prints a page line and then one line per tile row, so output indexes count those lines.
 * Pages are swiped with 200-pixel drags; at 0.009375 units per pixel, a page is 6 units of camera
 * x. Taps and swipes that load a level print a LoadLevel line, and the scene is then cleared,
 * which is why tests issue open again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests
{
	// Runs the commands through the example's host; the hint is seen unless a test asks for the first visit.
	public static string[] Speel(string opdrachten, params string[] records)
	{
		// Starting from empty PlayerPrefs keeps records from earlier tests out; each given record
		// key is set to 1.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("vingerscherm3", 1);
		foreach (string record in records)
		{
			PlayerPrefs.SetInt(record, 1);
		}
		StringWriter uit = new StringWriter();
		new Gastheer().Speel(new StringReader(opdrachten), uit);
		return uit.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
	}

	[Theory]
	[InlineData(2, "1/icoontje0 2/icoontje3 3/icoontje0")]
	[InlineData(1, "37/icoontje0 38/icoontje3 39/icoontje0")]
	public void Open_TekentLabelsIconenTitelEnBolletjes(int levels, string pagina2)
	{
		// Both cases use 72 puzzles with records for puzzles 0 and 37 of level 1. Only the
		// numbering on page 2 depends on the level count, which is why that line is passed in.
		string[] uit = Speel("pack 72 " + levels + " 0\nopen\nshow\nswipe 500 300 746\nshow", "record1_0", "record1_37");
		// uit[0] is the first show's page line, uit[1] to uit[6] its six tile rows, and uit[7] the
		// second show's page line.
		Assert.Equal("page 1 of 2, title Level 1, camera x 0, white dot x -0.45, grey dots x -0.45 0.45, finger off", uit[0]);
		Assert.StartsWith("1/icoontje3 2/icoontje0 3/icoontje0", uit[1]);
		Assert.Equal("31/icoontje0 32/icoontje0 33/icoontje0 34/icoontje0 35/icoontje0 36/icoontje0", uit[6]);
		Assert.StartsWith("page 2 of 2, title Level 2, camera x 6, white dot x 0.45", uit[7]);
		Assert.StartsWith(pagina2, uit[8]);
	}

	[Fact]
	public void LockedPack_AlleenDeEersteOnopgelosteBlijftOpen()
	{
		// A locked pack of 36 puzzles with the first two solved.
		string[] uit = Speel("pack 36 1 1\nopen\nshow\ntap 373 746\ntap 267 746", "record1_0", "record1_1");
		Assert.StartsWith("1/icoontje3 2/icoontje3 3/icoontje0 -/icoontjelock -/icoontjelock", uit[1]);
		Assert.Equal(string.Join(" ", Enumerable.Repeat("-/icoontjelock", 6)), uit[6]);
		// Eight lines in all, the show's seven and this one, so only one LoadLevel is printed.
		Assert.Equal("LoadLevel Tutorial puzzelnummer 2", uit[7]);
		Assert.Equal(8, uit.Length);
	}

	[Fact]
	public void EersteBezoek_VingerEnCameraVanRechtsNaarPagina0()
	{
		// Unlike Speel, this leaves the hint key unset, so the first open is a first visit. Only
		// page lines are kept.
		PlayerPrefs.DeleteAll();
		StringWriter uit = new StringWriter();
		new Gastheer().Speel(new StringReader("pack 72 2 0\nopen\nshow\nframes 100\nshow\nopen\nshow"), uit);
		string[] regels = uit.ToString().Split('\n').Where(r => r.StartsWith("page")).ToArray();
		Assert.Contains("camera x 12,", regels[0]);
		Assert.EndsWith("finger on", regels[0]);
		Assert.Contains("camera x 0,", regels[1]);
		Assert.Contains("camera x 0,", regels[2]);
		Assert.EndsWith("finger off", regels[2]);
	}

	[Fact]
	public void Swipe_WisseltPaginaNooitVoorbijDeEersteOfLaatste()
	{
		// 108 puzzles make three pages. 500 to 300 drags left and 300 to 600 drags right; the
		// extra swipes past either end must not move the page.
		string[] uit = Speel("pack 108 3 0\nopen\nswipe 500 300 746\nshow\nswipe 500 300 746\nswipe 500 300 746\nshow\nswipe 300 600 746\nshow\nswipe 300 600 746\nswipe 300 600 746\nshow")
			.Where(r => r.StartsWith("page")).ToArray();
		Assert.StartsWith("page 2 of 3, title Level 2, camera x 6, white dot x 0,", uit[0]);
		Assert.StartsWith("page 3 of 3, title Level 3, camera x 12, white dot x 0.6,", uit[1]);
		Assert.StartsWith("page 2 of 3, title Level 2, camera x 6, white dot x 0,", uit[2]);
		Assert.StartsWith("page 1 of 3, title Level 1, camera x 0, white dot x -0.6,", uit[3]);
	}

	[Fact]
	public void Tik_LaadtTutorialDanPuzzelMet36EenPaginaEnSlepenIsGeenTik()
	{
		// The final swipe covers 10 pixels in one drag step and must not count as a tap, so only
		// two lines are printed.
		string[] uit = Speel("pack 72 2 0\nopen\ntap 53 746\nopen\nswipe 500 300 746\ntap 160 746\nopen\nswipe 53 63 746");
		Assert.Equal(new[] { "LoadLevel Tutorial puzzelnummer 0", "LoadLevel PuzzelScene2 puzzelnummer 37" }, uit);
	}

	[Fact]
	public void Terug_EscapeEnHomeLadenScene2b()
	{
		// Escape and a tap at pixel (107, 107) each go to Scene2b; the scene is reopened in
		// between because the first load clears it.
		string[] uit = Speel("pack 36 1 0\nopen\nescape\nopen\ntap 107 107");
		Assert.Equal(2, uit.Length);
		Assert.All(uit, r => Assert.StartsWith("LoadLevel Scene2b ", r));
	}

	[Fact]
	public void UpdateTegeltjes_NummertDeTegeltjesOpnieuw()
	{
		// After renumbering from 36, the six rows run from 37 to 72.
		string[] uit = Speel("pack 36 1 0\nopen\nupdatetegeltjes 36\nshow");
		Assert.StartsWith("37/icoontje0 38/icoontje0", uit[1]);
		Assert.EndsWith("72/icoontje0", uit[6]);
	}
}
