using UnityEngine;

public class Share : MonoBehaviour {

	 public string subject = "A game to try";
	 public string text = "I am playing this game, get it here: https://store.example/apps/details?id=com.example.alone.gunner.commando";

	// The text is handed to the system's sharing as a mail, with subject and body escaped.
	public void CallToShare() {
		Application.OpenURL( "mailto:?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(text) );
	}
}
