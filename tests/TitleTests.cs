using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleShowsSavedHighScoresAndParadesThreeNinjas()
	{
		string save = Directory.CreateTempSubdirectory("ninja").FullName;
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), "i\tHighScore_Normal\t1234\n");
		string o = App.Play("wait 2\nshow", save);
		Assert.Contains("sound: Title", o);
		Assert.Contains("sound: TitleCall", o);
		Assert.Contains("Text_HighScoreEasy: 0 pts", o);
		Assert.Contains("Text_HighScoreNormal: 1,234 pts", o);
		Assert.Equal(3, o.Split('\n').Count(l => l.StartsWith("parade: Ball(")));
		Assert.Equal(3, o.Split('\n').Count(l => l.StartsWith("name plate: ")));
	}
}
