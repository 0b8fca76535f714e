/*
 * Starts from a save holding only a normal-mode high score and checks the title's sounds, both
 * high scores, a parade of three different ninjas with name plates, then the banner ad once the
 * parade is gone, and the parade's return.
 */
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleShowsSavedHighScoresAndParadesThreeNinjasThenTheBanner()
	{
		string save = Directory.CreateTempSubdirectory("ninja").FullName;
		// One tab-separated row: type tag, key, value.
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), "i\tHighScore_Normal\t1234\n");
		App app = new App(save);
		string o = app.Do("wait 2\nshow");
		Assert.Contains("sound: Title", o);
		Assert.Contains("sound: TitleCall", o);
		Assert.Contains("Text_HighScoreEasy: 0 pts", o);
		Assert.Contains("Text_HighScoreNormal: 1,234 pts", o);
		Assert.Equal(3, o.Split('\n').Where(l => l.StartsWith("parade: Ball(")).Select(l => l.Split(' ')[1]).Distinct().Count());	// three different ninjas
		Assert.Equal(3, o.Split('\n').Count(l => l.StartsWith("name plate: ")));
		o = app.Do("wait 8\nshow");
		Assert.Contains("ad: banner shown", o);	// when the parade has passed
		Assert.DoesNotContain("parade:", o);
		Assert.Contains("parade:", app.Do("wait 11\nshow"));	// and again
	}
}
