/*
 * Subtracts damage from 100 health; at zero or below, ends the wave as failed.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	public int health = 100;

	public virtual void Damage (int damage) {
		health -= damage;
		if(health <= 0)
			((WaveManager)FindObjectOfType(typeof(WaveManager))).ActionToPerformAfterWaveOver(false);
	}
}
