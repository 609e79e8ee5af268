/*
 * Plays the title scene: the menu items, the how-to and information dialogs, the link urls, the
 * language switch, the tweet text, the volume slider and the start jump. Tests that share a prefs
 * file path can see values saved by an earlier session.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TheMenuShowsItsItemsAndTweetOnceATryIsKept()
	{
		string prefs = System.IO.Path.GetTempFileName();
		var s = Play.New(prefs: prefs);
		s.Wait(1);
		Assert.Equal(new[] { "開始", "遊び方", "お知らせ", "English" }, s.Labels());

		// A second session on the same prefs file reads the stored try count, and the menu gains
		// Tweet as its last item.
		PlayerPrefs.SetInt("TryCount", 1);
		s = Play.New(prefs: prefs);
		s.Wait(1);
		Assert.Equal("Tweet", s.Labels().Last());
	}

	[Fact]
	public void HowToOpensItsDialogAndBackClosesBoth()
	{
		var s = Play.New();
		s.Wait(1);
		// Click returns whether a label was hit. The last click proves the menu item works again
		// after the dialog closes.
		Assert.True(s.Click("遊び方"));
		s.Wait(1);
		Assert.True(s.Shows("凛 を操作して、生き抜きましょう"));
		Assert.True(s.Click("戻る"));
		s.Wait(1);
		Assert.False(s.Shows("戻る"));
		Assert.False(s.Shows("凛 を操作して"));
		Assert.True(s.Click("遊び方"));
	}

	[Fact]
	public void InformationLinksOpenTheirUrls()
	{
		var s = Play.New();
		s.Wait(1);
		s.Click("お知らせ");
		s.Wait(1);
		Assert.True(s.Shows("quavirio様制作"));
		s.Click("公式サイト");
		s.Click("動画を観る");
		s.Click("MusMus");
		// Each of the three link clicks prints its own http url line.
		Assert.Equal(3, s.Output.Count(l => l.StartsWith("[url] http")));
		s.Click("戻る");
		s.Wait(1);
		Assert.False(s.Shows("quavirio様制作"));
	}

	[Fact]
	public void LanguageSwitchesTheLabels()
	{
		var s = Play.New();
		s.Wait(1);
		s.Click("English");
		Assert.Equal(new[] { "Start", "How to", "Information", "日本語" }, s.Labels());
		s.Click("日本語");
		Assert.Equal("開始", s.Labels()[0]);
	}

	[Fact]
	public void TweetReportsTheTriesAndTheStageOfTheFall()
	{
		var s = Play.New();
		// The result values are set before the title scene restarts, so the tweet reads them.
		// Stage 1 appears as "2戦目" and TryCount 3 as "3度目".
		GlobalParam.Inst.Result.TryCount = 3;
		GlobalParam.Inst.Result.Stage = 1;
		s.Start("title");
		s.Wait(1);
		s.Click("Tweet");
		string url = s.Output.Last(l => l.StartsWith("[url]"));
		Assert.StartsWith("[url] http://twitter.com/intent/tweet?text=", url);
		Assert.Contains(System.Net.WebUtility.UrlEncode("3度目の壁越え、2戦目にて倒れる。"), url);
	}

	[Fact]
	public void TheVolumeSliderSetsTheVolumeOfLaterSounds()
	{
		var s = Play.New();
		s.Wait(1);
		// With the slider at 0.5, the next hover sound plays at volume 0.25.
		s.Slide(0.5f);
		Assert.Equal(0.5f, GlobalParam.Inst.Volume);
		s.Click("English");
		Assert.Equal("[sound] se_sys_cursor_hover (volume 0.25)", s.Output.Last(l => l.StartsWith("[sound]")));
	}

	[Fact]
	public void StartJumpsCountsTheTryAndLoadsTheMainScene()
	{
		var s = Play.New();
		s.Wait(1);
		s.Click("開始");
		Assert.Contains("[sound] se_sys_title_jump (volume 1)", s.Output);
		// After 3.4 seconds the fade mask's alpha is 1 to two decimal places. One second later the
		// try is saved as 1 and the scene is main.
		s.Wait(3.4f);
		Assert.Equal(1f, FadeMask.Inst.GetComponent<UITexture>().color.a, 2);
		s.Wait(1);
		Assert.Equal(1, PlayerPrefs.GetInt("TryCount"));
		Assert.Equal("main", Engine.SceneName);
	}
}
