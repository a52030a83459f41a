/*
 * Drives the menu scene through the stub player and checks what it draws and calls. Each test
 * starts from emptied PlayerPrefs and a freshly built scene, with standard output captured. frame
 * plays one Player frame and keeps its text in last_frame; click finds a button's screen rect in
 * that text, clicks its middle and plays one more frame. Assertions read the drawn controls,
 * logged calls such as ShowInterstitial or OpenURL, GameManager's statics and the stored prefs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One class: the scene, PlayerPrefs and standard output are shared, so the tests run one at a time.
public class main_menu_tests : IDisposable {

	 main_menu menu;
	 StringWriter output = new StringWriter();
	 TextWriter console_out = Console.Out;
	 string last_frame = "";

	/// <summary>
	/// No frame runs here, so a test can still set prefs before the first frame's Awake and Start.
	/// </summary>
	public main_menu_tests() {
		PlayerPrefs.DeleteAll();
		menu = Program.build_scene();
		Console.SetOut(output);
	}

	/// <summary>
	/// Screen is static and outlives the test, so later tests get 1280x800 back.
	/// </summary>
	public void Dispose() {
		Console.SetOut(console_out);
		Screen.width = 1280;
		Screen.height = 800;
	}

	string frame( float seconds = 0, KeyCode key = KeyCode.None, Vector2? click = null ) {
		// Cleared first, so the returned text holds only this frame's lines.
		output.GetStringBuilder().Clear();
		Player.Frame(seconds, key, click);
		return last_frame = output.ToString();
	}

	// Clicks the middle of the nth button of that style drawn in the last frame, and returns that
	// frame's output with the next frame's, which draws what the click opened.
	string click( string style, int nth = 0 ) {
		// For play_btn at 1280x800 the rect is (540,200,200,160), giving a click at (640,280); an
		// nth past the last match throws.
		Match m = Regex.Matches(last_frame, "button " + style + @" \(([\d.]+),([\d.]+),([\d.]+),([\d.]+)\)")[nth];
		Func<int, float> at = g => float.Parse(m.Groups[g].Value);
		string clicked = frame(0, KeyCode.None, new Vector2(at(1) + at(3) / 2, at(2) + at(4) / 2));
		// The button fires in the clicked frame, but what it opens is drawn in the next, which
		// also becomes last_frame for the following click.
		return clicked + frame();
	}

	static int count( string text, string part ) {
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	[Fact]
	public void start_sets_up_a_fresh_install_logs_the_screen_and_shows_the_banner_after_3_seconds() {
		string first = frame();
		Assert.Equal(1, PlayerPrefs.GetInt("levels_unlocked"));
		Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("0", PlayerPrefs.GetString("shield_" + i)));
		Assert.Contains("LogScreen main_menu", first);
		Assert.Contains("texture bg (0,0,1280,800)", first);
		Assert.Contains("texture title ", first);
		Assert.Equal(8, count(first, "button "));
		// The 8 buttons are the main menu's eight rects. The banner is due at 3 seconds, so 2.9
		// seconds shows nothing and the next 0.1 reaches it.
		Assert.DoesNotContain("ShowBanner", frame(2.9f));
		Assert.Contains("ShowBanner", frame(0.1f));
	}

	[Fact]
	public void play_opens_mission_selection_where_a_locked_mission_does_nothing_and_back_returns() {
		frame();
		Assert.Equal(1, count(click("play_btn"), "ShowInterstitial"));
		Assert.Contains("button mission_selection_btn0 ", last_frame);
		Assert.Equal(2, count(last_frame, "button missionb_selection_locked_btn "));
		Assert.Contains("texture mission_selection_bg", click("missionb_selection_locked_btn", 1));
		Assert.Contains("button play_btn ", click("back_btn"));
	}

	[Fact]
	public void the_second_mission_opens_when_levels_unlocked_passes_10() {
		PlayerPrefs.SetInt("levels_unlocked", 10);
		frame();
		// At 10 the slot at x 490 stays locked; the scene is rebuilt so a fresh main_menu reads
		// 11.
		Assert.Contains("button missionb_selection_locked_btn (490,", click("play_btn"));
		PlayerPrefs.SetInt("levels_unlocked", 11);
		Program.build_scene();
		frame();
		Assert.Contains("button mission_selection_btn1 ", click("play_btn"));
	}

	[Fact]
	public void a_mission_opens_its_levels_up_to_levels_unlocked_and_an_open_level_hands_over_to_the_store() {
		PlayerPrefs.SetInt("levels_unlocked", 13);
		frame();
		click("play_btn");
		click("mission_selection_btn1");
		// With 13 unlocked, the second mission opens its first three levels; level_btn 2 is level
		// 13.
		Assert.Equal("1 2 3", string.Join(" ", Regex.Matches(last_frame, @"label (\d+) ").Select(m => m.Groups[1].Value)));
		Assert.Equal(3, count(last_frame, "button level_btn "));
		Assert.Equal(7, count(last_frame, "button level_locked_btn "));
		Assert.DoesNotContain("button store_play_btn", click("level_locked_btn"));
		click("level_btn", 2);
		Assert.Equal(13, GameManager.level_no);
		// The store background is the frame's first line, so nothing was drawn before it.
		Assert.Equal("texture store_bg", last_frame.Split(" (")[0]);
	}

	[Fact]
	public void back_from_levels_returns_to_missions_with_one_interstitial_for_each_entry() {
		frame();
		click("play_btn");
		Assert.Equal(0, count(frame(), "ShowInterstitial"));
		click("mission_selection_btn0");
		string missions = click("back_btn");
		Assert.Contains("button mission_selection_btn0 ", missions);
		Assert.Equal(1, count(missions, "ShowInterstitial"));
		Assert.Equal(0, count(frame(), "ShowInterstitial"));
	}

	[Fact]
	public void the_store_plays_the_chosen_level_and_back_returns_to_the_panel_it_came_from() {
		PlayerPrefs.SetInt("levels_unlocked", 13);
		frame();
		click("play_btn");
		click("mission_selection_btn1");
		click("level_btn", 1);
		Assert.Contains("texture level_selection_bg", click("store_back_btn"));
		click("level_btn", 1);
		string played = click("store_play_btn");
		// level_btn 1 here is level 12; dropping button, texture and blank lines leaves the calls
		// and loading label in order.
		Assert.Equal(new[] { "LoadLevel 1", "HideBanner", "ShowInterstitial", "label Loading... (620,380,0,0)" }, played.Split('\n').Where(l => !l.StartsWith("button") && !l.StartsWith("texture") && l != ""));
		Assert.Equal(12, GameManager.level_no);
	}

	[Fact]
	public void the_store_from_the_main_menu_plays_levels_unlocked() {
		PlayerPrefs.SetInt("levels_unlocked", 7);
		GameManager.level_no = 3;
		frame();
		Assert.Contains("button store_play_btn ", click("store_btn"));
		Assert.Contains("LoadLevel 1", click("store_play_btn"));
		Assert.Equal(7, GameManager.level_no);
	}

	[Fact]
	public void settings_toggle_sound_and_music_and_back_returns() {
		frame();
		Assert.Contains("ShowInterstitial", click("settings_btn"));
		click("sound_btn");
		Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
		Assert.True(GameManager1.isSoundMute);
		// normal, active and focused are distinct GUIStyleState objects, so Assert.Same shows
		// which one normal now is: active when muted, focused when not.
		Assert.Same(menu.sound_btn.active, menu.sound_btn.normal);
		click("sound_btn");
		Assert.Equal("no", PlayerPrefs.GetString("Sound"));
		Assert.False(GameManager1.isSoundMute);
		Assert.Same(menu.sound_btn.focused, menu.sound_btn.normal);
		Assert.Contains("button play_btn ", click("back_btn"));
	}

	[Fact]
	public void the_mute_settings_are_read_back_at_the_next_start() {
		frame();
		click("settings_btn");
		click("music_btn");
		Assert.True(GameManager1.isMusicMute);
		// The constructor's DeleteAll does not run again, so the rebuilt menu reads the saved mute
		// settings.
		menu = Program.build_scene();
		frame();
		Assert.Same(menu.music_btn.active, menu.music_btn.normal);
		Assert.Same(menu.sound_btn.focused, menu.sound_btn.normal);
	}

	[Fact]
	public void rate_us_more_games_privacy_policy_and_share_open_their_addresses() {
		frame();
		Assert.Contains("OpenURL https://store.example/apps/details?id=com.example.alone.gunner.commando", click("rate_us_btn"));
		Assert.Contains("OpenURL https://store.example/apps/dev?id=1000000000000000000", click("more_games_btn"));
		Assert.Contains("OpenURL https://store.example/privacy-policy", click("policy_btn"));
		Assert.Contains("OpenURL mailto:?subject=A%20game%20to%20try&body=I%20am%20playing", click("share_btn"));
	}

	[Fact]
	public void close_opens_the_quit_dialog_whose_buttons_open_links_close_it_or_quit() {
		frame();
		string dialog = click("close_btn");
		Assert.Contains("ShowInterstitial", dialog);
		Assert.Contains("texture quit_bg ", dialog);
		Assert.Contains("OpenURL https://store.example/apps/developer?id=Example+Games", click("quit_more_games_btn"));
		Assert.Contains("OpenURL https://store.example/apps/details?id=com.example.alone.gunner.commando", click("quit_rate_us_btn"));
		Assert.Contains("OpenURL https://store.example/apps/details?id=com.example.truck.gunner.destroyer", click("hot_games_btn0"));
		Assert.Contains("OpenURL https://store.example/apps/details?id=com.example.worldatwar", click("hot_games_btn1"));
		Assert.Contains("OpenURL https://store.example/apps/details?id=com.example.race.to.deaths", click("hot_games_btn2"));
		Assert.Contains("button play_btn ", click("no_btn"));
		click("close_btn");
		// The stub's Application.Quit sets Player.is_quit, which also ends Main's command loop.
		Assert.Contains("Quit", click("yes_btn"));
		Assert.True(Player.is_quit);
	}

	[Fact]
	public void escape_closes_settings_then_level_then_mission_selection_else_toggles_the_quit_dialog() {
		frame();
		click("settings_btn");
		// Each Escape backs out one step; on the main menu it opens, then closes, the quit dialog.
		Assert.Contains("button play_btn ", frame(0, KeyCode.Escape));
		click("play_btn");
		click("mission_selection_btn0");
		Assert.Contains("button play_btn ", frame(0, KeyCode.Escape));
		click("play_btn");
		Assert.Contains("button play_btn ", frame(0, KeyCode.Escape));
		Assert.Contains("texture quit_bg ", frame(0, KeyCode.Escape));
		Assert.Contains("button play_btn ", frame(0, KeyCode.Escape));
	}

	[Fact]
	public void a_larger_screen_stretches_the_menu_and_its_clicks() {
		Screen.width = 1920;
		Screen.height = 1080;
		string first = frame();
		Assert.Contains("texture bg (0,0,1920,1080)", first);
		// Scale is 1920/1280 = 1.5 across and 1080/800 = 1.35 down, so play_btn (540,200,200,160)
		// becomes (810,270,300,216).
		Assert.Contains("button play_btn (810,270,300,216)", first);
		Assert.Contains("texture mission_selection_bg (0,0,1920,1080)", click("play_btn"));
	}
}
