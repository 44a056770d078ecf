/*
 * Serializable enumeration choosing between two pick-up styles: Replace or Add.
 */
using UnityEngine;

[System.Serializable]
	public enum PickUpStyle{
	Replace,
	Add
}
