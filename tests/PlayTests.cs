/*
 * Plays seeded games through App sessions and checks the printed sounds, popups, signboards, texts
 * and field listings. Each test aims its drags and taps at the places of ninjas, heads and bombs
 * found in the last show. Field and Same turn a show into names and viewport places, and Drag and
 * Tap turn those places back into commands. Most tests load a save with every hint seen, so that
 * no hint halts play.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

// Play: starting, chains, swaps, heads, bombs, rank, hints and the result.
public class PlayTests
{
	/// <summary>
	/// Seeds the game with 1, waits a second on the title, then starts an easy game.
	/// </summary>
	const string START = "seed 1\nwait 1\npress ButtonStartEasy\n";

	[Fact]
	public void StartShowsRankCoinsAndTelopThenNinjasFallAndPileUp()
	{
		App app = new App(App.HintsSeen());
		string o = app.Do("seed 1\nwait 1\npress ButtonStartNormal\nwait 0.5\nshow");
		// A normal game starts at rank 6 with no coins.
		Assert.Contains("Text_Level: R.6", o);
		Assert.Contains("Text_Coins: ●0", o);
		Assert.Contains("signboard: GameStart(Eng) at 0.50 0.50", o);
		Assert.DoesNotContain("field: ", o);	// nothing falls before the telop's period
		o = app.Do("wait 5\nshow");
		Assert.DoesNotContain("GameStart", o);	// the telop has ended
		var field = App.Field(o);
		// After five and a half seconds at least 20 objects are listed, some of them resting
		// within 0.15 of the bottom.
		Assert.True(20 <= field.Count);
		Assert.Contains(field, o => o.y < 0.15f);	// on the floor
		Assert.DoesNotContain(field, o => o.y < 0.05f || o.x < 0 || 1 < o.x);	// held by the floor and walls
	}

	[Fact]
	public void ChainOfFiveSlashesThemIntoCoinsWithPraise()
	{
		App app = new App(App.HintsSeen());
		var five = App.Same(app.Do(START + "wait 4\nshow"), 5);
		string o = app.Do(App.Drag(five) + "\nwait 4\nshow");
		// Each of the five ninjas dragged over gives one ChainSelect sound, and each is slashed
		// once.
		Assert.Equal(5, o.Split('\n').Count(l => l == "sound: ChainSelect"));
		Assert.Equal(5, o.Split('\n').Count(l => l == "sound: Slash"));
		Assert.Contains("popup: 5 Hit!", o);
		Assert.Contains("popup: Good!", o);
		Assert.Contains("Text_Coins: ●9", o);	// 1+1+1+1, then 5 for the fifth of the combo
	}

	[Fact]
	public void ChainOfTwoIsCancelledWithTheCantKillHint()
	{
		// Hints 0 to 10 are marked seen except Hint 3, leaving the CantKill balloon free to show
		// when a chain of two is cancelled.
		App app = new App(App.Saved(Enumerable.Range(0, 11).Where(i => i != 3).Select(i => ("i", "Hint " + i, (object)1)).ToArray()));
		var two = App.Same(app.Do(START + "wait 4\nshow"), 2);
		string o = app.Do(App.Drag(two) + "\nwait 1\nshow");
		Assert.Contains("sound: Cancel", o);
		Assert.Contains("signboard: Balloon/CantKill(Eng)", o);
		Assert.DoesNotContain("sound: Slash", o);
		Assert.Contains("Text_Coins: ●0", o);
	}

	[Fact]
	public void MovingFromOneNinjaOntoAnotherColourSwapsTheirColours()
	{
		App app = new App(App.HintsSeen());
		// Only ninjas below 0.3 are used, so the pair dragged across lies in the settled lower
		// rows.
		var field = App.Field(app.Do(START + "wait 4\nshow")).Where(o => o.y < 0.3f).ToList();
		var a = field[0];
		var b = field.First(o => o.name != a.name);
		string o = app.Do(App.Drag(new[] { a, b }) + "\nshow");
		Assert.Contains("sound: Swap", o);
		var after = App.Field(o);
		// After the swap, the object nearest each original place, by the sum of x and y distances,
		// carries the other object's name.
		Assert.Equal(b.name, after.OrderBy(f => Math.Abs(f.x - a.x) + Math.Abs(f.y - a.y)).First().name);
		Assert.Equal(a.name, after.OrderBy(f => Math.Abs(f.x - b.x) + Math.Abs(f.y - b.y)).First().name);
	}

	[Fact]
	public void SlashedHeadTakesAllOfItsColour()
	{
		App app = new App(App.HintsSeen());
		string o = app.Do("seed 6\nwait 1\npress ButtonStartNormal\nwait 6\nshow");
		// A head is listed as "Ball(colour) head at x y". Seed 6 and six seconds of normal play
		// give one, with at least three others of its colour below 0.9.
		Match m = Regex.Match(o, @"  (Ball\(\w+\)) head at (\S+) (\S+)");
		var head = (name: m.Groups[1].Value, x: float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), y: float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture));
		var others = App.Field(o).Where(f => f.name == head.name && f != head && f.y < 0.9f).ToList();
		Assert.True(3 <= others.Count);
		// A chain of the head and two others must remove every ninja of that colour below 0.9
		// within 0.6 seconds.
		o = app.Do(App.Drag(new[] { head, others[0], others[1] }) + "\nwait 0.6\nshow");
		Assert.Contains("sound: EnemyDeadHead", o);
		Assert.DoesNotContain(App.Field(o), f => f.name == head.name && f.y < 0.9f);
		Assert.All(App.Field(o).Where(f => f.name.StartsWith("Coin")), f => Assert.Equal("Coin_0001", f.name));	// fewer than five of its colour
	}

	[Fact]
	public void TouchingABombEndsTheGame()
	{
		App app = new App(App.HintsSeen());
		var bomb = App.Field(app.Do(START + "wait 6\nshow")).First(o => o.name == "Bomb");
		string o = app.Do(App.Tap(bomb) + "\nshow");
		Assert.Contains("signboard: Balloon/BombTouch(Eng)", o);
		Assert.Contains("sound: GameOverStartBeep", o);
		Assert.Contains("vibrate", o);
	}

	[Fact]
	public void BombCountsDownFromThirtyThenEndsTheGame()
	{
		App app = new App(App.HintsSeen());
		// At 5 seconds the bomb shows 30. After 29 more, at 34 seconds, it shows 1 and has not
		// gone off. After 1.1 more it ends the game.
		string o = app.Do(START + "wait 5\nshow");
		Assert.Contains("  Bomb 30 at ", o);
		o = app.Do("wait 29\nshow");
		Assert.DoesNotContain("BombTime", o);
		Assert.Contains("  Bomb 1 at ", o);
		o = app.Do("wait 1.1\nshow");
		Assert.Contains("signboard: Balloon/BombTime(Eng)", o);
		Assert.Contains("sound: GameOverStartBeep", o);
	}

	[Fact]
	public void BombThatReachesTheFloorEscapes()
	{
		App app = new App(App.HintsSeen());
		string o = app.Do(START + "wait 6\nshow"), said = "";
		for (int round = 0; round < 2; round++) {	// slash the colour under the lowest bomb, twice
			var field = App.Field(o);
			var bomb = field.Where(f => f.name == "Bomb").OrderBy(f => f.y).First();
			// The colour under the bomb is that of the lowest ball within 0.12 of the bomb's x and
			// below it.
			string under = field.Where(f => f.name.StartsWith("Ball(") && Math.Abs(f.x - bomb.x) < 0.12f && f.y < bomb.y).OrderBy(f => f.y).First().name;
			// Every ball of that colour up to 0.1 above the bomb is dragged. The output of each
			// round is added to said, so the checks cover both rounds.
			said += o = app.Do(App.Drag(field.Where(f => f.name == under && f.y < bomb.y + 0.1f)) + "\nwait 3\nshow");
		}
		Assert.Contains("sound: EscapeBomb", said);
		Assert.DoesNotContain("sound: GameOverStartBeep", said);
	}

	[Fact]
	public void RankRisesEveryThirtySecondsUpToTen()
	{
		App app = new App(App.HintsSeen());
		// An easy game shows R.3 at 30 seconds and R.4 a second and a half later, with the rank-up
		// signboard and a progress report of 100 for the level-4 achievement.
		string o = app.Do(START + "wait 30\nshow");
		Assert.Contains("Text_Level: R.3", o);
		o = app.Do("wait 1.5\nshow");
		Assert.Contains("Text_Level: R.4", o);
		Assert.Contains("signboard: RankUp(Eng)", o);
		Assert.Contains("social: achievement YOUR_ACHIEVEMENT_ID_LEVEL_04 100", o);
		// Eight presses of L after R.4 must leave the rank at R.10, never R.11.
		o = app.Do(string.Concat(Enumerable.Repeat("key L\n", 8)) + "show");
		Assert.Contains("Text_Level: R.10", o);
		Assert.DoesNotContain("R.11", o);
	}

	[Fact]
	public void HintPausesPlayUntilATapAfterFiveSecondsAndIsShownOnce()
	{
		App app = new App();
		// No hint is saved as seen here. Eight seconds in, the Ninja balloon shows without a tap
		// indicator; three seconds later the indicator appears at 0.85 0.15 while the field stays
		// frozen.
		string o = app.Do(START + "wait 8\nshow");
		Assert.Contains("signboard: Balloon/Ninja(Eng)", o);
		Assert.DoesNotContain("tap indicator", o);
		var paused = App.Field(o);
		o = app.Do("wait 3\nshow");
		Assert.Contains("tap indicator: 0.85 0.15", o);
		Assert.Equal(paused, App.Field(o));	// play is paused
		o = app.Do("tap 0.5 0.5\nwait 1\nshow");
		Assert.DoesNotContain("Balloon/Ninja", o);
		Assert.DoesNotContain("tap indicator", o);
		Assert.NotEqual(paused, App.Field(o));
		app.Do("press MenuUl\npress ButtonGiveUp\npress Yes");	// back on the title, the hints seen are saved
		app.End();
		// A new launch on the same folder plays the same opening without the Ninja balloon.
		o = App.Play(START + "wait 8\nshow", app.save);
		Assert.DoesNotContain("Balloon/Ninja", o);
	}
}
