/*
 * Checks the scoring rules one beat at a time: the grade windows and their points, which note a
 * press claims, the miss allowance per level with its refunds and cap, the streak multiplier,
 * which local files are refused, and when an ad runs after the song.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void GradeBandsScoreByDepth()
	{
		GuitarGameplay game = Play("120\n4 0 0\n6 0 0\n8 0 0\n10 0 0\n12 0 0\n");
		// Each tap falls at the start of one grade window from GameTest.Tap: bad, good, great,
		// then perfect. The last tap, 0.85 before its note, is still inside perfect.
		Tap(KeyCode.A, 4 - 1.62f);
		Tap(KeyCode.A, 6 - 1.45f);
		Tap(KeyCode.A, 8 - 1.25f);
		Tap(KeyCode.A, 10 - 1);
		Tap(KeyCode.A, 12 - 0.85f);

		Assert.Equal(new float[] { 1, 1, 1, 1, 5, 0 }, new[] { game.GetNumBad(), game.GetNumGood(), game.GetNumGreat(), game.GetNumPerfect(), game.GetNumNotesHit(), game.GetNumNotesMissed() });
		// Bad, good, great and perfect are worth 100, 200, 300 and 500.
		Assert.Equal(100 + 200 + 300 + 500 * 2, game.GetScore());
	}

	[Fact]
	public void PressHitsOneNoteOfItsStringInTheZone()
	{
		GuitarGameplay game = Play("120\n4 0 0\n4.2 0 0\n8 1 0\n");
		// Two beats early is before the bad window opens at b - 1.62, and string 1 has no note
		// near beat 3, so neither tap scores.
		Tap(KeyCode.A, 2);
		Assert.Equal(0, game.GetNumNotesHit());
		Tap(KeyCode.S, 3);
		Assert.Equal(0, game.GetNumNotesHit());
		// One press claims only one of the two close notes on string 0. The next tap, 1.1 beats
		// before 4.2, takes the second.
		EngineHost.Press(KeyCode.A);
		Frames(1);
		Assert.Equal(1, game.GetNumNotesHit());
		EngineHost.Release(KeyCode.A);
		Tap(KeyCode.A, 3.1f);
		Assert.Equal(2, game.GetNumNotesHit());
	}

	[Theory]
	[InlineData(0, 15, 16)]
	[InlineData(3, 8, 9)]
	[InlineData(6, 3, 3)]
	public void MissAllowanceStartsPerModeAndGreatRefundsBelowHard(int level, float start, float afterGreat)
	{
		// The allowance starts at 15, 8 or 3 by level. A great adds one except at level 6, and the
		// unplayed note at 5 takes one away.
		GuitarGameplay game = Play("120\n4 0 0\n5 0 0\n", level);
		Assert.Equal(start, game.GetNumManyMiss());
		Tap(KeyCode.A, 4 - 1.25f);
		Assert.Equal(afterGreat, game.GetNumManyMiss());
		RunTo(5);
		Assert.Equal(afterGreat - 1, game.GetNumManyMiss());
	}

	[Fact]
	public void PerfectRefundsStopAtTheCap()
	{
		// Starting from 3 at level 6, eight perfects would reach 11, but the allowance stops at
		// the cap of 10.
		GuitarGameplay game = Play("120\n4 0 0\n5 0 0\n6 0 0\n7 0 0\n8 0 0\n9 0 0\n10 0 0\n11 0 0\n12 0 0\n", 6);
		for (int beat = 4; beat <= 11; beat++)
		{
			Tap(KeyCode.A, beat - 1);
		}
		Assert.Equal(10, game.GetNumManyMiss());
	}

	[Fact]
	public void MultiplierFollowsTheStreak()
	{
		Play("120\n4 0 0\n5 0 0\n6 0 0\n7 0 0\n");
		GUIText multiplier = GameObject.Find("GUI Multiplier").guiText;
		Tap(KeyCode.A, 3);
		Tap(KeyCode.A, 4);
		Assert.Equal("x2", multiplier.text);
		Assert.True(multiplier.enabled);
		RunTo(6.6f);
		Assert.Equal("x1", multiplier.text);
		Assert.False(multiplier.enabled);
	}

	[Theory]
	[InlineData("mine.ogg")]
	[InlineData("")]
	[InlineData(null)]
	public void LocalSceneRefusesOtherFilesAndNoFile(string fileName)
	{
		// The .ogg file, the empty folder and the missing folder each leave the game on the
		// loading scene in the Menu state.
		PickLocalSong(fileName);

		Assert.Equal(Scenes.Loading, Application.loadedLevelName);
		Assert.Equal(MenuGameView.States.Menu, MenuGameView.stateGame);
	}

	[Theory]
	[InlineData(0.5f, true)]
	[InlineData(100, false)]
	public void AdsShowOnceTheDelayHasRunOut(float delay, bool shown)
	{
		PlayerPrefs.SetFloat("TimeDelayAds", delay);
		MenuGameView.timeDelayAds = delay;
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// The ad is detected by the text it writes to the console. The finally block puts the
		// console back even if Play or Finish throws.
		Console.SetOut(output);
		try
		{
			Play("120\n4 0 0\n");
			Finish();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(shown, output.ToString().Contains("game-over interstitial"));
	}
}
