using UnityEngine;

public class store : MonoBehaviour {

	 public bool is_store_selected;
	 float rx, ry, native_width = 1280, native_height = 800;
	 public Texture2D store_bg;
	 public GUIStyle store_play_btn, store_back_btn;
	 public Rect store_play_btnR, store_back_btnR;

	 void OnGUI(){
		// The store screen is drawn only while main_menu has handed the screen over to it.
		if (!is_store_selected) {
			return;
		}
		rx = Screen.width / native_width;
		ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity, new Vector3(rx, ry, 1));

		GUI.DrawTexture( new Rect(0, 0, native_width, native_height), store_bg );
		if( GUI.Button(store_play_btnR, string.Empty, store_play_btn) ){
			Camera.main.SendMessage("Click");
			is_store_selected = false;
			gameObject.GetComponent<main_menu>().start_play();
		}
		// Back leaves the menu's own panels as they were, so it shows again the one it had open.
		if( GUI.Button(store_back_btnR, string.Empty, store_back_btn) ){
			Camera.main.SendMessage("Click");
			is_store_selected = false;
		}
	 }
}
