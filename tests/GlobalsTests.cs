using UnityEngine;
using Xunit;

// The tests share static state (Globals, Input, Time, PlayerPrefs), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GlobalsTests
{
	[Fact]
	public void LoadRecords_GeeftElkePuzzelVanHetPakZijnRecord()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("record2_0", 5);
		PlayerPrefs.SetInt("record2_2", 7);
		PlayerPrefs.SetInt("record1_1", 9);
		Globals.level = 2;
		Globals.aantalpuzzels = 3;
		Globals.LoadRecords();
		Assert.Equal(new[] { 5, 0, 7 }, Globals.records);
	}
}
