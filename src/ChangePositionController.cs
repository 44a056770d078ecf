/*
 * Holds a single static index, kept across level loads.
 */
using UnityEngine;

public class ChangePositionController : MonoBehaviour {

	public static int index;
}
