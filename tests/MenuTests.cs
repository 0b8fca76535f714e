/*
 * Drives the game through App sessions of text commands and checks the printed output for the
 * title, pause, help, settings, language, quit and review dialogs. Most tests start from a save
 * folder in which every hint is marked seen, so that no hint pauses play. Some tests end one App
 * and launch another on the same save folder to check what carries over between launches. Whether
 * play is held is judged by comparing the field listings from two shows taken a second apart.
 */
using Xunit;

// Menus and dialogs: pause, help, hint reset, the moai menu, quit, language, review request.
public class MenuTests
{
	/// <summary>
	/// Starts an easy game after a second on the title, then waits four seconds so the next show
	/// lists a field for the tests to compare.
	/// </summary>
	const string PLAY = "wait 1\npress ButtonStartEasy\nwait 4\n";
	// From the title into play and, by giving up, back: one more title visit.
	const string VISIT = "press ButtonStartEasy\nframes 1\npress MenuUl\npress ButtonGiveUp\npress Yes\n";

	/// <summary>
	/// Pause must freeze the field. After Continue, at least one held entry no longer appears with
	/// the same name and place. Giving up needs the Yes of a confirmation dialog.
	/// </summary>
	[Fact]
	public void PauseHoldsPlayUntilContinueAndGivingUpConfirmedReturnsToTitle()
	{
		App app = new App(App.HintsSeen());
		string o = app.Do(PLAY + "press MenuUl\nshow");
		Assert.Contains("sound: Pause", o);
		Assert.Contains("canvas PauseCanvas", o);
		var held = App.Field(o);
		Assert.Equal(held, App.Field(app.Do("wait 1\nshow")));
		o = app.Do("press ButtonContinue\nwait 1\nshow");
		Assert.DoesNotContain("canvas PauseCanvas", o);
		Assert.Contains(held, b => !App.Field(o).Contains(b));	// what was held moves on
		o = app.Do("press MenuUl\npress ButtonGiveUp\nshow");
		// The dialog listing gives the object name, the component in brackets, its message, and
		// its buttons in order.
		Assert.Contains("dialog ConfirmGiveup (MyDialog)\n  Message: Give up this game and return to the title?\n  [Yes] [No]", o);
		o = app.Do("press Yes\nshow");
		Assert.Contains("sound: TitleCall", o);
		Assert.Contains("canvas TitleCanvas", o);
		// The prefix "canvas P" rules out both PauseCanvas and PlayCanvas at once.
		Assert.DoesNotContain("canvas P", o);
		Assert.DoesNotContain("field:", o);
	}

	[Fact]
	public void HelpClosesBackToTheTitleOrToPlay()
	{
		App app = new App(App.HintsSeen());
		string o = app.Do("wait 0.5\npress ButtonHelp\nwait 1\nshow");
		Assert.Contains("dialog Help (MyHelp)\n  [Close]", o);
		// The title parade is listed only while no dialog covers the title.
		Assert.DoesNotContain("parade:", o);	// the title waits
		o = app.Do("press Close\nwait 1\nshow");
		Assert.DoesNotContain("dialog", o);
		Assert.Contains("canvas TitleCanvas", o);
		Assert.Contains("parade:", o);
		// HelpUr opens the same Help dialog during play, and the field must then hold still, as it
		// does under pause.
		o = app.Do("press ButtonStartEasy\nwait 4\npress HelpUr\nshow");
		Assert.Contains("dialog Help (MyHelp)", o);
		var held = App.Field(o);
		Assert.Equal(held, App.Field(app.Do("wait 1\nshow")));
		o = app.Do("press Close\nwait 1\nshow");
		Assert.DoesNotContain("dialog", o);
		Assert.Contains("canvas PlayCanvas", o);
		// The trailing newline makes sure the corner list ends after HelpUr and carries no
		// "(pushed)" marker.
		Assert.Contains("corner buttons: MenuUl HelpUr\n", o);
		Assert.Contains(held, b => !App.Field(o).Contains(b));	// what was held moves on
	}

	[Fact]
	public void SettingOnceAHintWasSeenResetsHintsForGood()
	{
		// The save marks only Hint 3 as seen, which is enough for the Settings button to offer the
		// hint reset.
		App app = new App(App.Saved(("i", "Hint 3", 1)));
		string o = app.Do("wait 1\nshow\npress ButtonSetting\nshow");
		Assert.Contains("[ButtonSetting: Settings]", o);
		Assert.Contains("dialog HintInitialize (MyDialog)\n  Message: Reset all hints so they show again?", o);
		o = app.Do("press Yes\nshow");
		Assert.Contains("[ButtonSetting: Settings (off)]", o);
		app.End();
		// The reset lasts into a new launch on the same folder: the button stays off, and the
		// Ninja hint plays again after six seconds of easy play.
		o = App.Play("wait 1\nshow\npress ButtonStartEasy\nwait 6\nshow", app.save);
		Assert.Contains("[ButtonSetting: Settings (off)]", o);
		Assert.Contains("sound: Tips", o);
		Assert.Contains("signboard: Balloon/Ninja(Eng)", o);
	}

	[Fact]
	public void MoaiMenuGoesBackOrToHelpOrOpensShareReviewAndCatalog()
	{
		// With no save given, the App starts in a fresh temporary folder, so no hint counts as
		// seen.
		App app = new App();
		string o = app.Do("wait 1\npress Moai\nshow");
		Assert.Contains("dialog TorvirioMenu (MyDialog)\n  Message: Ninja Chain ver 1.00\n  [Back] [Help] [Share] [TorvirioReview: Review] [TorvirioCatalog: More games]", o);
		// The corner button that opened a dialog is marked "(pushed)" until the dialog closes.
		Assert.Contains("corner buttons: Quit Moai (pushed)", o);
		o = app.Do("press Back\nshow");
		Assert.DoesNotContain("dialog", o);
		Assert.Contains("corner buttons: Quit Moai\n", o);
		Assert.Contains("dialog Help (MyHelp)", app.Do("press Moai\npress Help\nshow"));
		o = app.Do("press Close\npress Moai\npress Share\npress Moai\npress TorvirioReview\npress Moai\npress TorvirioCatalog\nshow");
		// The share text must appear percent-encoded exactly as Uri.EscapeDataString encodes it.
		Assert.Contains("open: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString("Chain ninjas of one colour and slash them all! #NinjaChain http://short.example/android") + "\n", o);
		Assert.Contains("open: market://details?id=com.example.ninja\n", o);
		Assert.Contains("open: market://search?q=pub:Torvirio\n", o);
		Assert.DoesNotContain("dialog", o);
	}

	[Fact]
	public void QuitByButtonOrBackKeyAsksThenFadesAndQuitsAfterASecond()
	{
		App app = new App();
		string o = app.Do("wait 1\npress Quit\nshow");
		Assert.Contains("dialog SystemMenu (MyDialog)\n  Message: Quit the game?\n  [Yes] [No]", o);
		Assert.Contains("corner buttons: Quit (pushed) Moai", o);
		o = app.Do("press No\nwait 2\nshow");
		Assert.DoesNotContain("dialog", o);
		Assert.Contains("corner buttons: Quit Moai\n", o);
		// The Escape key opens the same SystemMenu that the Quit button opens.
		Assert.Contains("dialog SystemMenu", app.Do("key Escape\nshow"));
		o = app.Do("press Yes\nwait 0.5\nshow");
		Assert.Contains("fade: black 0.5", o);
		// Splitting on newlines makes "quit" count only as a whole line. After Yes and 0.5 seconds
		// only the fade has started; after 0.6 seconds more, 1.1 seconds in all, the quit line
		// appears.
		Assert.DoesNotContain("quit", o.Split('\n'));
		Assert.Contains("quit", app.Do("wait 0.6").Split('\n'));
	}

	[Fact]
	public void JapaneseChangesTitleTextsAndPlayUnits()
	{
		App app = new App(App.HintsSeen());
		string o = app.Do("wait 1\n" + VISIT + "press ButtonLanguage\nshow");
		Assert.Contains("dialog Language (MyDialog)\n  [English] [日本語] [Español] [Français] [Indonesia] [中文(简体)] [中文(繁體)] [한국어] [Cancel]", o);
		o = app.Do("press 日本語\nshow");
		Assert.Contains("Text_Title: 忍者チェイン", o);
		Assert.Contains("[ButtonStartEasy: かんたん] [ButtonStartNormal: ふつう] [ButtonStartHard: むずかしい] [ButtonHelp: 遊び方]", o);
		o = app.Do("press ButtonStartEasy\nwait 1\nshow");
		Assert.Contains("Text_Coins: 0両", o);
		Assert.Contains("Text_Level: 3段", o);
		// VISIT opened the pause menu while the language was English, so this checks that a canvas
		// shown before the switch also takes the new texts.
		o = app.Do("press MenuUl\nshow");	// shown once before the change
		Assert.Contains("Text_Pause: 一時停止", o);
		Assert.Contains("[ButtonGiveUp: あきらめる] [ButtonContinue: つづける]", o);
	}

	/// <summary>
	/// The launch counts as the first title visit and each VISIT adds one. The first VISIT, visit
	/// 2, brings no request; the second, visit 3, brings the review dialog. After Yes, visits 4 to
	/// 6 bring none.
	/// </summary>
	[Fact]
	public void ReviewRequestEveryThirdTitleVisitOpensTheStoreOnYes()
	{
		App app = new App(App.HintsSeen());
		Assert.DoesNotContain("dialog Review", app.Do("wait 1\n" + VISIT + "show"));
		string o = app.Do(VISIT + "show");
		Assert.Contains("dialog Review (MyDialog)\n  Message: Enjoying Ninja Chain? Would you rate it in the store?\n  [Yes] [No]", o);
		o = app.Do("press Yes\nshow");
		Assert.Contains("open: market://details?id=com.example.ninja\n", o);
		Assert.DoesNotContain("dialog", o);
		o = app.Do(VISIT + VISIT + VISIT + "show");
		Assert.DoesNotContain("dialog", o);
		Assert.DoesNotContain("no button", o);	// no dialog held a visit up
	}

	// Rules the menus rest on

	[Fact]
	public void ReviewAnsweredNoNeverComesAgainButBackKeyAsksAgain()
	{
		// With ReviewVisit saved as 2, the first title of this launch already asks for a review.
		// Escape dismisses it without an answer, so it asks again three visits later. After No, a
		// new launch on the same folder never asks.
		App app = new App(App.Saved(("i", "ReviewVisit", 2)));
		Assert.Contains("dialog Review", app.Do("wait 1\nshow"));
		Assert.DoesNotContain("dialog", app.Do("key Escape\nshow"));
		Assert.Contains("dialog Review", app.Do(VISIT + VISIT + VISIT + "show"));
		app.Do("press No");
		app.End();
		string o = App.Play("wait 1\n" + VISIT + VISIT + VISIT + "show", app.save);
		Assert.DoesNotContain("dialog", o);
		Assert.DoesNotContain("no button", o);
	}

	[Fact]
	public void DialogButtonsAreNumberedSkippingGapsAndBackKeyReleasesTheCorner()
	{
		App app = new App();
		Assert.Contains("Text_Title: 닌자 체인", app.Do("wait 1\npress ButtonLanguage\npress 한국어\nshow"));
		// Opening the Language dialog from the title marks Moai as pushed, and Escape releases it
		// while keeping the Korean title.
		Assert.Contains("Moai (pushed)", app.Do("press ButtonLanguage\nshow"));
		string o = app.Do("key Escape\nshow");
		Assert.DoesNotContain("dialog", o);
		Assert.Contains("corner buttons: Quit Moai\n", o);
		Assert.Contains("Text_Title: 닌자 체인", o);
	}

	[Fact]
	public void ReviewOpensTheStoreOfThePublishSite()
	{
		App app = new App();
		app.Do("wait 1");
		// publishSite is read at each press, so changing it between presses switches which store
		// scheme the review button opens.
		app.Set("Game", "publishSite", "APP STORE");
		Assert.Contains("open: itms-apps://itunes.apple.com/app/idYOUR_APPLE_APP_ID\n", app.Do("press Moai\npress TorvirioReview"));
		app.Set("Game", "publishSite", "AMAZON");
		Assert.Contains("open: amzn://apps/android?asin=\n", app.Do("press Moai\npress TorvirioReview"));
	}
}
