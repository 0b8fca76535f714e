/*
 * Plays one easy game to its end and checks the result screen in turn: sounds in order, coins,
 * rank, score, new-record badge and leaderboard submission, then each result button, the shared
 * picture's pixels and the title's new high score.
 */
using Xunit;

// Game over: the result in turn, the new record, and the result's buttons.
public class ResultTests
{
	[Fact]
	public void GameOverShowsCoinsRankScoreAndNewRecordThenItsButtonsWork()
	{
		App app = new App(App.HintsSeen());
		// Seed 1 makes the field repeat, so three matching pieces are found, and dragging them
		// leaves a bomb to tap.
		var three = App.Same(app.Do("seed 1\nwait 1\npress ButtonStartEasy\nwait 5\nshow"), 3);
		var bomb = App.Field(app.Do(App.Drag(three) + "\nwait 3\nshow")).First(o => o.name == "Bomb");
		string o = app.Do(App.Tap(bomb) + "\nwait 16\nshow");
		// Only result and high-score sounds are kept, so other sounds played meanwhile cannot
		// break the order check.
		string[] sounds = o.Split('\n').Where(l => l.StartsWith("sound: Result") || l == "sound: HighScore").ToArray();
		Assert.Equal(new[] { "sound: ResultCoinLevel", "sound: ResultCoinLevel", "sound: ResultScore", "sound: HighScore" }, sounds);
		Assert.Contains("  Text_Coin: 3 coins", o);
		Assert.Contains("  Text_Level: 3 rank", o);
		Assert.Contains("  Text_Score: 9 pts", o);
		Assert.Contains("  RawImage_New: NewRecord", o);
		Assert.Contains("social: score YOUR_LEADERBOARD_ID_EASY 9", o);
		Assert.Contains("[Button_Back: Back] [Button_Leaderboard: Leaderboard] [Button_Video: Replay] [Button_Share: Share]", o);

		Assert.Contains("social: leaderboard YOUR_LEADERBOARD_ID_EASY", app.Do("press Button_Leaderboard"));
		Assert.Contains("video: playing last recording", app.Do("press Button_Video"));
		o = app.Do("press Button_Share\nframes 2");
		string png = Path.Combine(app.save, "share.png");
		Assert.Contains("log: Share image -> " + png, o);
		Assert.Contains("open: https://twitter.com/intent/tweet?text=", o);
		// Over 1000 bytes shows a real image was written, not an empty file.
		Assert.True(File.ReadAllBytes(png).Length > 1000);

		// The picture: the screen's centre square (256 of 480x800), framed white then black; the watermark is on the capture.
		dynamic picture = app.Get("MIO", "pictureTexture"), capture = app.Get("MIO", "captureTexture");
		Assert.Equal(256, (int)picture.width);
		Assert.Equal(256, (int)picture.height);
		Assert.Equal(1f, (float)picture.GetPixel(0, 0).r);
		Assert.Equal(1f, (float)picture.GetPixel(7, 128).g);
		// White ends at x 7 and black starts at 8; black is still at y 9 and the screen's colour
		// starts at 10, so the frame is eight white pixels then two black.
		Assert.Equal(0f, (float)picture.GetPixel(8, 128).g);
		Assert.Equal(0f, (float)picture.GetPixel(128, 9).b);
		Assert.Equal(49 / 255f, (float)picture.GetPixel(128, 10).r, 3);
		Assert.Equal((1 + 49 / 255f) / 2, (float)capture.GetPixel(0, 0).r, 3);

		o = app.Do("press Button_Back\nshow");
		Assert.Contains("Text_HighScoreEasy: 9 pts", o);
		Assert.Contains("canvas TitleCanvas", o);
	}
}
