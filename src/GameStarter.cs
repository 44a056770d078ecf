/*
 * A static flag, true until something sets it otherwise.
 */
using UnityEngine;

public class GameStarter : MonoBehaviour {

	public static bool showStory = true;
}
