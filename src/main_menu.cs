/*
 * Draws the game's front-end menus with Unity's immediate-mode GUI, moving between a main screen,
 * settings, a quit dialog, mission selection and level selection through boolean flags that OnGUI
 * checks on every pass. Awake restores mute settings and shield counts from PlayerPrefs, and Start
 * reads the unlocked-level count and finds an ads object by tag. Picking a level writes the static
 * GameManager.level_no and sets the store component's is_store_selected flag, which makes this
 * OnGUI return early. start_play then loads scene "1". Ad requests go out through SendMessage, and
 * only when the ads object was found.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class main_menu : MonoBehaviour {
	
	 /// <summary>
	 /// Stays 0 unless a shield is picked before play. Being static, it keeps its value across the
	 /// scene load that load_level performs.
	 /// </summary>
	 public static int shield_value;
	 /// <summary>
	 /// Every Rect in this class is laid out in the 1280x800 space. OnGUI scales that space to the
	 /// real screen through rx and ry.
	 /// </summary>
	 float rx, ry, native_width = 1280, native_height = 800;
	 bool is_level_selection, is_quit_dia, is_mission_selection, is_loading;
	 store store_script;
	 bool is_shield_selection;
	  bool  is_store_prompt;
	 bool is_setting;
	 bool Mission_Add_Check;
	 int selected_mission;
	 /// <summary>
	 /// The highest unlocked level number. After Start it is at least 1, because a missing key is
	 /// seeded with 1.
	 /// </summary>
	 int levels_unlocked;
	 GameObject ads_obj;
	
	 int max_type_of_shields=5;
	 int[] shield_count_array;
	 /// <summary>
	 /// A value of -1 means no shield is selected. set_btn_display sets it to the chosen index.
	 /// </summary>
	 int shield_selected;
	
	/// <summary>
	/// Read by index in the quit dialog's hot-games loop, so it needs an entry for every element of
	/// hot_games_btnR.
	/// </summary>
	string[] links={ 
	    "https://store.example/apps/details?id=com.example.truck.gunner.destroyer",
	    "https://store.example/apps/details?id=com.example.worldatwar" ,
	    "https://store.example/apps/details?id=com.example.race.to.deaths"  
	};
	    
	
	 public GUISkin skin;
	public Texture2D bg;
	public Texture2D title;
	 public Rect title_R;
	 public GUIStyle play_btn, settings_btn,policy_btn, rate_us_btn, share_btn, more_games_btn, store_btn, close_btn;
	 public Rect play_btnR, settings_btnR,
	 policy_btnR, rate_us_btnR, share_btnR, more_games_btnR,
	 store_btnR,  close_btnR;
	 public Texture2D quit_bg;
	 public Rect quit_bgR;
	 public GUIStyle yes_btn, no_btn, quit_more_games_btn, quit_rate_us_btn;
	 public Rect yes_btnR, no_btnR, quit_more_games_btnR, quit_rate_us_btnR;
	 public GUIStyle[] hot_games_btn; public Rect[] hot_games_btnR;

	 public Texture2D level_selection_bg, level_selection_title;
	 public Rect  level_selection_titleR;
	 public GUIStyle level_btn, level_locked_btn;
	 /// <summary>
	 /// The level loop reads indices 1 to 10 and never reads 0, so this array needs at least 11
	 /// entries.
	 /// </summary>
	 public Rect[] level_btnR;
	 public GUIStyle back_btn;
	 public Rect back_btnR;

	 public GUIStyle[] mission_selection_btn;
	 public Rect[] mission_selection_btnR;
	 public GUIStyle missionb_selection_locked_btn;
	
	 public Texture2D mission_selection_bg, mission_selection_label;
	 public Rect mission_selection_labelR;
	
	 public Rect play_btn_onShieldR; // ShieldActivation
	 public GUIStyle[] shield_btn; /* ShieldActivation */ 
	 public Rect[] shield_btnR; /* ShieldActivation */
	 public GUIStyle select_btn; /* ShieldActivation */ 
	 public GUIStyle buy_btn; /* ShieldActivation*/
	
	 public Texture2D  store_propmt_bg; 
	 public Rect store_prompt_bgR;
	 public GUIStyle remove_ads_btn;
	 public Rect remove_ads_btnR;
	 [HideInInspector]
	public GoogleAnalyticsV3 ana_script;
	 public Texture2D settings_bg;
	 public Rect settings_bgR;
	bool isSoundMute;
	bool isMusicMute;
	 public GUIStyle sound_btn; public Rect soundR;
	 public GUIStyle music_btn; public Rect music_btnR;
	 public Rect settings_backR;
	 public Share share_script;
	 
	 void Awake()
	 {
	 	shield_value = 0;
		shield_selected = -1;
		
		// Seeds and loads the per-type shield counts before any GUI pass reads shield_count_array.
		get_shield_count_array();
		
		// A stored "yes" means muted. The button's normal look is swapped to its active style for
		// muted and its focused style for unmuted, and the settings toggles keep the same pairing.
		if( PlayerPrefs.GetString("Music") == "yes" ){
			isMusicMute = true;
			music_btn.normal = music_btn.active;
		}
		else{
			isMusicMute  = false;
			music_btn.normal = music_btn.focused;
		}
		if( PlayerPrefs.GetString("Sound") == "yes" ){
			isSoundMute = true;
			sound_btn.normal = sound_btn.active;
		}
		else{
			isSoundMute = false;
			sound_btn.normal = sound_btn.focused;
		}
		
		// Without an object tagged for analytics, ana_script stays null, and Start then skips
		// logging the screen.
		if (GameObject.FindGameObjectWithTag("google_analytics")!=null ) {
			ana_script=GameObject.FindGameObjectWithTag("google_analytics").GetComponent<GoogleAnalyticsV3>();
		}

	 }
	 
	void Start () {
	
		Mission_Add_Check = true;
		store_script = gameObject.GetComponent<store>();
		
		if (!PlayerPrefs.HasKey("levels_unlocked")) {
			PlayerPrefs.SetInt("levels_unlocked", 1);
		}
		levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");
		
		if (GameObject.FindGameObjectWithTag("ads_obj") != null) {
			ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
		}
		
		if ( ana_script!=null ) {
			ana_script.LogScreen("main_menu");

		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Asks the ads object for a banner after a 3-second delay. ShowBanner does nothing when no
		// ads object was found.
		Invoke ("ShowBanner", 3f);
		
	}

	void ShowBanner() {
		if (ads_obj != null) {
			ads_obj.SendMessage("ShowBanner");
		}
	}

	
	 void Update() {
		// Escape closes the innermost open screen first: settings, then level selection, then
		// mission selection. Only when none of these is open does it toggle the quit dialog.
		// Closing level selection this way does not reopen mission selection, so the player lands
		// on the main screen.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (is_setting) {
				is_setting = false;
			}
			else  if (is_level_selection) {
				is_level_selection = false;
			}
			else if (is_mission_selection) {
				is_mission_selection = false;
			}
			
			else
			is_quit_dia = !is_quit_dia;
		}
	}
	
	 void OnGUI(){
	 
		// While a level is loading, only the label is drawn and every button is skipped.
		if (is_loading) {
			GUI.Label( new Rect(Screen.width/2-20, Screen.height/2-20, 0,0),"Loading...",skin.customStyles[3]);
			return;
		}
		// Once the store component has taken over, this menu draws nothing until that flag is
		// cleared.
		if (store_script.is_store_selected) {
			return;
		}
		// On a 1920x1200 screen this gives rx = 1.5 and ry = 1.5, so a Rect at x = 100 is drawn at
		// 150 pixels.
		rx = Screen.width / native_width;
		ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity, new Vector3(rx, ry, 1));
		
		// The main screen appears only when every overlay flag is false.
		if (!is_level_selection && !is_quit_dia && !is_mission_selection && !is_store_prompt && !is_setting) {
			
			GUI.DrawTexture( new Rect(0, 0, native_width, native_height), bg );
			GUI.DrawTexture( title_R, title );
			if( GUI.Button(play_btnR, string.Empty, play_btn) ){
				Camera.main.SendMessage("Click");
				is_mission_selection = true;
				// Re-arms the one-time interstitial shown on the first mission-screen pass.
				Mission_Add_Check = true;
			}
			if( GUI.Button(settings_btnR, string.Empty, settings_btn) ){
				Camera.main.SendMessage("Click");
				is_setting = true;
				show_ads();
			}
			if( GUI.Button(policy_btnR, string.Empty, policy_btn) ){
				Camera.main.SendMessage("Click");
				GameObject.FindObjectOfType<PolicyUI>().PrivacyPolicyBtn();
			}

			if( GUI.Button(rate_us_btnR, string.Empty, rate_us_btn) ){
				Camera.main.SendMessage("Click");
				Application.OpenURL( "https://store.example/apps/details?id=com.example.alone.gunner.commando");
			}
			if( GUI.Button(more_games_btnR, string.Empty, more_games_btn) ){
				Camera.main.SendMessage("Click");
				Application.OpenURL( "https://store.example/apps/dev?id=1000000000000000000");
			}
			
			
			if( GUI.Button(store_btnR, string.Empty, store_btn) ){
				 store_script.is_store_selected = true;
						
			}
			
			
			if( GUI.Button(share_btnR, string.Empty, share_btn) ){
				Camera.main.SendMessage("Click");
				share_script.CallToShare();
			}

			if( GUI.Button(close_btnR, string.Empty, close_btn) ){
				Camera.main.SendMessage("Click");
				is_quit_dia = true;
				if (ads_obj != null) {
					ads_obj.SendMessage("ShowInterstitial");
				}
			}
		}
		

		// settings UI
		if(is_setting)
		{
			GUI.DrawTexture( new Rect(0, 0, native_width, native_height), bg );
			GUI.DrawTexture( settings_bgR, settings_bg );
			
			// Each press flips the mute state and saves it both to PlayerPrefs and to the matching
			// static on GameManager1. The two stay in step only through this handler.
			if( GUI.Button(soundR, string.Empty, sound_btn) ){
				if(!isSoundMute){
					Camera.main.SendMessage("Click");
					sound_btn.normal = sound_btn.active;
					isSoundMute = true;
					PlayerPrefs.SetString("Sound", "yes");
					GameManager1.isSoundMute = true;
				}else{
					Camera.main.SendMessage("Click");
					sound_btn.normal = sound_btn.focused;
					isSoundMute = false;
					PlayerPrefs.SetString("Sound", "no");
					GameManager1.isSoundMute = false;
				}
			}
			if( GUI.Button(music_btnR, string.Empty, music_btn) ){
				if(!isMusicMute){
					Camera.main.SendMessage("Click");
					music_btn.normal = music_btn.active;
					isMusicMute = true;
					PlayerPrefs.SetString("Music", "yes");
					GameManager1.isMusicMute = true;
				}
				else{
					Camera.main.SendMessage("Click");
					music_btn.normal = music_btn.focused;
					isMusicMute = false;
					PlayerPrefs.SetString("Music", "no");
					GameManager1.isMusicMute = false;
				}
			}
			if( GUI.Button(settings_backR, string.Empty, back_btn) ){
				Camera.main.SendMessage("Click");
				is_setting = false;
			}
		}


		// Quit dia
		
				 if (is_quit_dia) {
					 GUI.DrawTexture( quit_bgR, quit_bg );
			 
					 if( GUI.Button(yes_btnR, string.Empty, yes_btn) ){
						 Camera.main.SendMessage("Click");
						 Application.Quit();
					 }
					 if( GUI.Button(no_btnR, string.Empty, no_btn) ){
						 Camera.main.SendMessage("Click");
						 is_quit_dia = false;
					 }
					 
					 
					 
					 if( GUI.Button(quit_more_games_btnR, string.Empty, quit_more_games_btn) ){
						Camera.main.SendMessage("Click");
						Application.OpenURL( "https://store.example/apps/developer?id=Example+Games" );
					 }
					 
					 if( GUI.Button(quit_rate_us_btnR,string.Empty, quit_rate_us_btn) ){
						Camera.main.SendMessage("Click");
						Application.OpenURL( "https://store.example/apps/details?id=com.example.alone.gunner.commando");
					 }
					 
					 // The loop length comes from hot_games_btnR, so hot_games_btn and links need
					 // at least as many elements.
					 for (int i = 0; i < hot_games_btnR.Length; i++) {
						 if( GUI.Button(hot_games_btnR[i],string.Empty, hot_games_btn[i]) ){
							Camera.main.SendMessage("Click");
						 	Application.OpenURL( links[i]);
						 }
					 } 
					 
					 
				} //quit dia
				
				if (is_mission_selection) {
					GUI.DrawTexture(new Rect(0, 0, native_width, native_height), mission_selection_bg);
					
					for (int i = 0; i < mission_selection_btnR.Length; i++) {
						// Mission i unlocks once levels_unlocked passes i*10. With levels_unlocked
						// = 11, missions 0 and 1 are open and mission 2 shows the locked style.
						if (levels_unlocked > i * 10) {
							 if( GUI.Button(mission_selection_btnR[i],string.Empty, mission_selection_btn[i]) ){
							 	Camera.main.SendMessage("Click");
								selected_mission = i;
								is_mission_selection = false;
								is_level_selection = true;
							 }
						}
						else {
							if( GUI.Button(mission_selection_btnR[i],string.Empty, missionb_selection_locked_btn) ){
								Camera.main.SendMessage("Click");
							 }
						}
						
					}
					if( GUI.Button(back_btnR,string.Empty, back_btn) ){
						Camera.main.SendMessage("Click");
						is_mission_selection = false;
						is_level_selection = false;
					 }
					 
					 // OnGUI runs several times per frame, so this flag limits the interstitial to
					 // one request per entry into the mission screen.
					 if (Mission_Add_Check) {
						Mission_Add_Check=false;
						show_ads();
					 }
				}
				//---- level selection
				
				if (is_level_selection) {
					
					GUI.DrawTexture(new Rect(0, 0, native_width, native_height), level_selection_bg);
					
					// Mission 1 covers levels 11 to 20. Each button is labelled 1 to 10 within its
					// mission, while level_no holds the absolute number.
					int level_no =1+ selected_mission *10;
					for (int i = 1; i <= 10; i++) {
						if (levels_unlocked >= level_no) {
							if( GUI.Button(level_btnR[i],string.Empty, level_btn) ){
								Camera.main.SendMessage("Click");
								GameManager.level_no = level_no;
								// Does not load a level here. It only records the level and hands
								// over to the store component, which hides this menu from the next
								// pass.
								store_script.is_store_selected = true;
							}
							GUI.Label(level_btnR[i], i.ToString(), skin.customStyles[2]);
						}
						else
						{
							if( GUI.Button(level_btnR[i],string.Empty, level_locked_btn) ){
								Camera.main.SendMessage("Click");
							}
						}
						level_no += 1;
					
					}
					
					// Returning from levels re-arms Mission_Add_Check, so the mission screen
					// requests another interstitial.
					if( GUI.Button(back_btnR,string.Empty, back_btn) ){
						Camera.main.SendMessage("Click");
						is_level_selection = false;
						is_mission_selection = true;
						Mission_Add_Check = true;
					 }
				}
				
				 // ShieldActivation
				
				if(is_shield_selection){
					
					GUI.DrawTexture( new Rect(0, 0, native_width, native_height), bg );
					
					for (int i = 0; i < shield_count_array.Length; i++) {
						
						if( GUI.Button(shield_btnR[i],string.Empty, shield_btn[i]) ){
							Camera.main.SendMessage("Click");
						}
						GUI.Label( shield_btnR[i], shield_count_array[i].ToString() , skin.customStyles[9] );
						
						
						// A count of zero or less shows a buy button in place of select. Both are
						// placed 270 units below the shield button.
						if (shield_count_array[i]<=0) {
							if( GUI.Button(new Rect(shield_btnR[i].x, shield_btnR[i].y+270, 250, 60),string.Empty, buy_btn) ){
							 		Camera.main.SendMessage("Click");
							}
						}
						else
						{
							
							if( GUI.Button(new Rect(shield_btnR[i].x, shield_btnR[i].y+270, 250, 60),string.Empty, select_btn) ){
									Camera.main.SendMessage("Click");
									set_btn_display(i);
							}
						}
					 } // for
					 
					 if( GUI.Button(play_btn_onShieldR,string.Empty, play_btn) ){
					 	Camera.main.SendMessage("Click");
						
						is_loading = true;
						
						if (shield_selected != -1) {
							// Shield index 2 gives 100 + 2*20 = 140. With no selection,
							// shield_value keeps the 0 set in Awake.
							shield_value = 100 + shield_selected *20;
						}
						StartCoroutine(load_level());
					 }
				
				} // shield_select
				
				if(is_store_prompt ){
					
					GUI.DrawTexture( new Rect(0, 0, native_width, native_height), bg );
					GUI.DrawTexture(store_prompt_bgR, store_propmt_bg);
					
					if( GUI.Button(yes_btnR,string.Empty, yes_btn) ){
						Camera.main.SendMessage("Click");
						is_store_prompt = false;
						is_mission_selection = true;
						store_script.is_store_selected	= true;
					 }
					 
					 if( GUI.Button(no_btnR,string.Empty, no_btn) ){
					  Camera.main.SendMessage("Click");
						is_store_prompt = false;
						is_mission_selection = true;
					 }
				}	
	 } // ONGUI
	 
	 /// <summary>
	 /// Starts the load of scene "1" and ends at once, so the coroutine adds no waiting of its own.
	 /// </summary>
	 IEnumerator load_level() {
		Application.LoadLevel("1");
		yield break;
	}
	 
	
	 //ShieldActivation
	 public void get_shield_count_array(){
	 	// Missing keys "shield_0" to "shield_4" are written as 0 first, so every index ends up
	 	// with a stored count.
	 	shield_count_array  = new int[max_type_of_shields];
		for (int i = 0; i < max_type_of_shields; i++) {
			
			string item_str = "shield_"+i.ToString();
			
			if ( !PlayerPrefs.HasKey(item_str) ) {
				PlayerPrefs.SetInt(item_str, 0);
			}
			shield_count_array[i]=PlayerPrefs.GetInt(item_str);
		}
	 }
	//ShieldActivation
	 public void set_btn_display(int selected_item){
	 	for (int i = 0; i < shield_count_array.Length; i++) {
			if (i == selected_item) {
				shield_btn[i].normal = shield_btn[i].focused;
				shield_selected = i;
			}
			else{
				shield_btn[i].normal = shield_btn[i].active;
			}
		}
	 }
	 
	public void start_play() {
		// When no level was picked, or level selection is not open, the level falls back to
		// levels_unlocked.
		if (GameManager.level_no == 0) {
			GameManager.level_no = levels_unlocked;
		}
		if (!is_level_selection) {
			GameManager.level_no = levels_unlocked;
		}
		
		is_loading = true;
		StartCoroutine(load_level());
		if (ads_obj != null) {
			ads_obj.SendMessage("HideBanner");
			ads_obj.SendMessage("ShowInterstitial");
		}
	}
	 
	/// <summary>
	/// Shared by the settings button and the first mission-screen pass. It does nothing without an
	/// ads object.
	/// </summary>
	public void show_ads() {
		if (ads_obj != null) {
			ads_obj.SendMessage("ShowInterstitial");
		}
	}

}
