/*
 * Opens policy_url through Application.OpenURL whenever PrivacyPolicyBtn is called.
 */
using UnityEngine;

public class PolicyUI : MonoBehaviour {

	 public string policy_url = "https://store.example/privacy-policy";

	public void PrivacyPolicyBtn() {
		Application.OpenURL( policy_url );
	}
}
