using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The Unity player's part for the menu scene: builds the scene and plays it frame by frame from
// typed commands.
public static class Program {

	// Builds the scene as Unity loads it: objects and components first, then the fields that the
	// scene and the serializer fill, all before the first frame calls Awake.
	public static main_menu build_scene() {
		Player.Clear();
		new GameObject("MainCamera").AddComponent<Camera>();
		new GameObject("ads_obj").AddComponent<Ads>();
		new GameObject("google_analytics").AddComponent<GoogleAnalyticsV3>();
		new GameObject("policy").AddComponent<PolicyUI>();
		GameObject menu_obj = new GameObject("main_menu");
		main_menu menu = menu_obj.AddComponent<main_menu>();
		store store_script = menu_obj.AddComponent<store>();
		menu.share_script = menu_obj.AddComponent<Share>();
		fill_blanks(menu);
		fill_blanks(store_script);
		menu.skin = new GUISkin { customStyles = styles("customStyles", 10) };
		menu.hot_games_btn = styles("hot_games_btn", 3);
		menu.mission_selection_btn = styles("mission_selection_btn", 3);

		// All rects are in 1280x800 design units.
		menu.title_R = new Rect(440, 40, 400, 120);
		menu.play_btnR = new Rect(540, 200, 200, 160);
		menu.settings_btnR = new Rect(140, 420, 200, 100);
		menu.policy_btnR = new Rect(400, 420, 200, 100);
		menu.rate_us_btnR = new Rect(660, 420, 200, 100);
		menu.share_btnR = new Rect(920, 420, 200, 100);
		menu.more_games_btnR = new Rect(140, 580, 200, 100);
		menu.store_btnR = new Rect(400, 580, 200, 100);
		menu.close_btnR = new Rect(660, 580, 200, 100);

		menu.quit_bgR = new Rect(240, 100, 800, 600);
		menu.hot_games_btnR = new[] { new Rect(340, 160, 180, 160), new Rect(550, 160, 180, 160), new Rect(760, 160, 180, 160) };
		menu.quit_more_games_btnR = new Rect(340, 380, 280, 80);
		menu.quit_rate_us_btnR = new Rect(660, 380, 280, 80);
		menu.yes_btnR = new Rect(340, 540, 280, 100);
		menu.no_btnR = new Rect(660, 540, 280, 100);

		menu.mission_selection_btnR = new[] { new Rect(140, 250, 300, 300), new Rect(490, 250, 300, 300), new Rect(840, 250, 300, 300) };
		menu.level_btnR = new Rect[11];
		for( int i = 1; i <= 10; i++ ){
			menu.level_btnR[i] = new Rect(140 + (i - 1) % 5 * 210, 160 + (i - 1) / 5 * 240, 180, 180);
		}
		menu.back_btnR = new Rect(40, 680, 200, 100);

		menu.settings_bgR = new Rect(240, 100, 800, 600);
		menu.soundR = new Rect(340, 300, 250, 150);
		menu.music_btnR = new Rect(690, 300, 250, 150);
		menu.settings_backR = new Rect(40, 680, 200, 100);

		store_script.store_play_btnR = new Rect(540, 500, 200, 120);
		store_script.store_back_btnR = new Rect(40, 680, 200, 100);
		return menu;
	}

	// Each public GUIStyle and Texture2D field gets a blank one named after the field.
	static void fill_blanks( object script ) {
		foreach( FieldInfo field in script.GetType().GetFields() ){
			if( field.FieldType == typeof(GUIStyle) ){
				field.SetValue(script, new GUIStyle { name = field.Name });
			}
			if( field.FieldType == typeof(Texture2D) ){
				field.SetValue(script, new Texture2D { name = field.Name });
			}
		}
	}

	static GUIStyle[] styles( string name, int count ) {
		return Enumerable.Range(0, count).Select(i => new GUIStyle { name = name + i }).ToArray();
	}

	// Takes Unity's player arguments -screen-width W -screen-height H, then plays one frame for
	// each typed line: click X Y (screen pixels), key Escape, wait SECONDS.
	public static void Main( string[] args ) {
		for( int i = 0; i + 1 < args.Length; i++ ){
			if( args[i] == "-screen-width" ){
				Screen.width = int.Parse(args[i + 1]);
			}
			if( args[i] == "-screen-height" ){
				Screen.height = int.Parse(args[i + 1]);
			}
		}
		build_scene();
		Player.Frame();
		string line;
		while( !Player.is_quit && (line = Console.ReadLine()) != null ){
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if( words.Length == 3 && words[0] == "click" ){
				Player.Frame(0, KeyCode.None, new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
			}
			else if( words.Length == 2 && words[0] == "key" && words[1] == "Escape" ){
				Player.Frame(0, KeyCode.Escape);
			}
			else if( words.Length == 2 && words[0] == "wait" ){
				Player.Frame(float.Parse(words[1], CultureInfo.InvariantCulture));
			}
			else{
				Console.WriteLine("commands: click X Y, key Escape, wait SECONDS");
			}
		}
	}
}
