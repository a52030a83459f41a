using UnityEngine;

public class GameManager : MonoBehaviour {

	 // The level that the game scene plays.
	 public static int level_no;
}
