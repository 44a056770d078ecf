// The start: plays one level through the engine stand-in, doing the engine's part and the player's hand.
using UnityEngine;

Application.LoadLevel("Game");
var level = new Level();
Engine.Run(0.1f);
level.Show("Wave intro");
Level.Click(level.proceed);
Engine.Frame();
level.Show("Proceeded");
var shot = level.Fire(level.enemyA.transform.position);
level.Fire(level.surface.transform.position);
Engine.Run(0.1f);
Debug.Log("Bullet stopped at z = " + shot.transform.position.z + ", impact effect shown: " + (bool)GameObject.Find("Concrete(Clone)"));
Engine.Run(5);
Debug.Log("Impact effect after 5 s: " + (bool)GameObject.Find("Concrete(Clone)"));
// The enemies' own scripts, not in this project, remove them once dead.
Object.Destroy(level.enemyA);
Object.Destroy(level.enemyB);
Engine.Run(0.1f);
level.Show("Wave cleared");
Debug.Log("btn_Left shown: " + level.waveManager.btn_Left.activeSelf);
Engine.Run(0.5f);
level.Show("Next wave");
level.pauseMenu.SetActive(true);
Engine.Frame();
level.Show("Paused");
Level.Click(level.resume);
level.Show("Resumed");
while (level.health.health > 0) {
	level.EnemyFire(new Vector3(0, 0, 5));
	Engine.Run(1);
	Debug.Log("Player health: " + level.health.health);
}
level.Show("Player down");
Level.Click(level.next);
Debug.Log("Map_1_Available = " + PlayerPrefs.GetInt("Map_1_Available"));
