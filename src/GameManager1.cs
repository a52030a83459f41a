/*
 * Two public static mute flags that any script can read or set.
 */
using UnityEngine;

public class GameManager1 : MonoBehaviour {

	 public static bool isSoundMute, isMusicMute;
}
