/*
 * Checks state that outlives a pause or a launch: one return reminder scheduled per pause and
 * cancelled on resume, an opt-out kept in the save directory, a finished game's high score, and
 * mute flags read from saved settings.
 */
using System.Globalization;
using Xunit;

// What outlives a launch: notifications, high scores, mute settings.
public class SaveTests
{
	/// <summary>
	/// Keeps only scheduling lines, so counts ignore cancels and other output.
	/// </summary>
	static string[] Scheduled(string output) => output.Split('\n').Where(l => l.StartsWith("notify: scheduled")).ToArray();

	[Fact]
	public void GoingToTheBackgroundSchedulesOneNotificationFourToSevenDaysAheadUntilBack()
	{
		App app = new App();
		string[] once = Scheduled(app.Do("wait 1\npause\npause"));
		Assert.Single(once);
		Assert.StartsWith("notify: scheduled 1 \"Ninja Chain\" \"New ninjas are falling. / Come and slash them!\" in ", once[0]);
		DateTime at = DateTime.Now + TimeSpan.ParseExact(once[0].Split(" in ")[1], @"d\.hh\:mm\:ss", CultureInfo.InvariantCulture);
		// Rounds to the nearest minute by adding half a minute, then cutting to whole minutes:
		// 10:29:31 becomes 10:30, while 10:29:29 stays 10:29.
		at = new DateTime((at.Ticks + TimeSpan.TicksPerMinute / 2) / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute);
		Assert.InRange((at.Date - DateTime.Today).Days, 4, 7);
		Assert.InRange(at.Hour, 8, 20);
		Assert.Contains("notify: cancelled 1", app.Do("resume"));
		Assert.Single(Scheduled(app.Do("pause")));
		app.Do("resume");
		// A month apart from thirty days on: neither time wraps round.
		app.Call("MyNotify", "Schedule", 0, DateTime.Now.AddDays(30).AddSeconds(1), "Tick", "Body", 0, "Month");
		Assert.Contains(Scheduled(app.End()), l => l.EndsWith(" in 30.00:00:00 every 30.00:00:00"));
	}

	[Fact]
	public void NotificationsTurnedOffStayOffInTheNextLaunchUntilTurnedOn()
	{
		App app = new App();
		app.Do("wait 1");
		app.Call("MyNotify", "SetDisabled");
		Assert.Contains("toast: Notifications off", app.Do("show"));
		app.Do("pause");
		Assert.Empty(Scheduled(app.End()));
		// A new App on the same save directory acts as the next launch.
		app = new App(app.save);
		Assert.Empty(Scheduled(app.Do("wait 1\npause\nresume")));
		app.Call("MyNotify", "SetEnabled");
		string o = app.Do("show\npause");
		Assert.Contains("toast: Notifications on", o);
		Assert.Single(Scheduled(o));
	}

	[Fact]
	public void HighScoreOfAFinishedGameIsOnTheNextLaunchsTitle()
	{
		App app = new App(App.HintsSeen());
		var three = App.Same(app.Do("seed 1\nwait 1\npress ButtonStartEasy\nwait 4\nshow"), 3, 0.3f);
		app.Do(App.Drag(three) + "\nwait 2");
		var bomb = App.Field(app.Do("show")).First(o => o.name == "Bomb");
		string result = app.Do(App.Tap(bomb) + "\nwait 16\nshow");
		// Fourteen characters is the length of the "  Text_Score: " prefix, which leaves a value
		// such as "9 pts".
		string score = result.Split('\n').Single(l => l.StartsWith("  Text_Score: ")).Substring(14);
		Assert.NotEqual("0 pts", score);
		app.Do("press Button_Back");
		app.End();
		// The trailing newline ends the match at the line's end, so a longer number with the same
		// start cannot pass.
		Assert.Contains("Text_HighScoreEasy: " + score + "\n", App.Play("wait 1\nshow", app.save));
	}

	[Fact]
	public void MuteSettingsSilenceSoundsAndMusic()
	{
		const string PLAY = "wait 1\npress ButtonStartEasy\nwait 2\npress MenuUl";
		Assert.DoesNotContain("sound:", App.Play(PLAY, App.Saved(("i", "MuteSound", 1), ("i", "MuteMusic", 1))));
		string[] music = App.Play(PLAY, App.Saved(("i", "MuteSound", 1))).Split('\n').Where(l => l.StartsWith("sound:")).ToArray();
		Assert.Equal(new[] { "sound: Title", "sound: BGM", "sound: BGM" }, music);
	}
}
