// The engine's part that a scene holds: one level's objects, their fields wired as the editor would,
// and the player's hand that fires and clicks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Level {

	public WaveManager waveManager;
	public PlayerHealth health;
	public btnProceedToWave proceed;
	public GameObject player, enemyA, enemyB, enemyC, waveEndMenu, pauseMenu, surface, impact;
	public WaveEndController next, restart, home;
	public PauseMenuController resume, pauseRestart, pauseHome;
	public GUIText total, current, message, number;
	public GUITexture bg;
	/// <summary>
	/// Names are matched ignoring case, and the first object made under a name keeps it because
	/// Make uses TryAdd. So named["btn_Restart"] stays the wave-end button after the pause menu's
	/// btn_Restart is made. Wire resolves fields through this table.
	/// </summary>
	readonly Dictionary<string, GameObject> named = new(StringComparer.OrdinalIgnoreCase);

	public Level () {
		// The manager is stored under "WaveManagerObj" as well as the "WaveManager" that Make
		// adds. A field of either name can then be wired to it.
		var manager = named["WaveManagerObj"] = Make("WaveManager");
		// Both waves start inactive, so their children (the intro, its button and the enemies) are
		// inactive in the hierarchy until the wave is switched on.
		var wave1 = Make("Wave1", manager, active: false);
		var wave2 = Make("Wave2", manager, active: false);
		var intro = Make("Intro", wave1);
		intro.AddComponent<WaveIntro>();
		Make("IntroText", intro);
		proceed = Wire<btnProceedToWave>(Make("btn_proceed", intro));
		// Giving a position also adds a SphereCollider of radius 0.5, which is what lets raycasts
		// and collisions find the enemy.
		enemyA = Make("Soldier", intro, "Enemy", new Vector3(0, 0, 20));
		enemyB = Make("Sniper", wave1, "Enemy", new Vector3(-5, 0, 20));
		// The Gunner is inactive itself and not only through Wave2, so activating Wave2 alone does
		// not show it.
		enemyC = Make("Gunner", wave2, "Enemy", new Vector3(0, 0, 30), false);
		// The truck holds the Gunner as its only enemy.
		Make("Truck", wave2).AddComponent<TruckInitializeEnemies>().enemies = new[] { enemyC };
		player = Make("Player", null, "Player", new Vector3(0, 0, 0));
		player.GetComponent<SphereCollider>().radius = 1;
		health = player.AddComponent<PlayerHealth>();
		Make("WaveEndCamera", null, active: false);
		Make("Controls");
		Make("btn_Left", null, active: false);
		Make("btn_Right", null, active: false);
		total = Make("TotalEnemies").AddComponent<GUIText>();
		current = Make("CurrentEnemies").AddComponent<GUIText>();
		waveEndMenu = Make("WaveEndMenu", null, active: false);
		bg = Make("bg", waveEndMenu).AddComponent<GUITexture>();
		message = Make("WaveMessage", waveEndMenu).AddComponent<GUIText>();
		number = Make("WaveNumber", waveEndMenu).AddComponent<GUIText>();
		Make("WaveMessageTxt", waveEndMenu);
		// All four buttons are made before any is wired, so each Wire call can resolve fields that
		// name a sibling button.
		foreach (var type in new[] { "btn_Next", "btn_Restart", "btn_Home", "btn_Quit" })
			Make(type, waveEndMenu);
		next = Wire<WaveEndController>(named["btn_Next"]);
		restart = Wire<WaveEndController>(named["btn_Restart"]);
		home = Wire<WaveEndController>(named["btn_Home"]);
		Wire<WaveEndController>(named["btn_Quit"]);
		pauseMenu = Make("PauseMenu", null, active: false);
		resume = Wire<PauseMenuController>(Make("btn_Resume", pauseMenu));
		pauseRestart = Wire<PauseMenuController>(Make("btn_Restart", pauseMenu));
		pauseHome = Wire<PauseMenuController>(Make("btn_Home", pauseMenu));
		// Wired after the menus and the HUD so that fields named after them resolve. AdsController
		// and the impact object are made later and are not yet in the table here.
		waveManager = Wire<WaveManager>(manager);
		waveManager.Waves = new[] { wave1, wave2 };
		// The counts match what is placed: Soldier and Sniper under Wave1 give 2, and the Gunner
		// under Wave2 gives 1.
		waveManager.NumEenemyWave = new[] { 2, 1 };
		waveManager.WaveEndMessages = new[] { "First wave over", "Second wave over" };
		Make("AdsController").AddComponent<AdsController>();
		// The template is tagged "Impact" and kept inactive, so searches skip it and only its
		// clones, named "Concrete(Clone)", are counted.
		impact = Make("Concrete", null, "Impact", active: false);
		impact.AddComponent<SM_destroyThisTimed>();
		// The wall is tagged "Concrete" and its radius is 2.
		surface = Make("Wall", null, "Concrete", new Vector3(20, 0, 0));
		surface.GetComponent<SphereCollider>().radius = 2;
	}

	// Each public field as the editor holds it: the level's object of that name, a texture of that name,
	// the button's own GUITexture, and the button's name as its btn_type.
	T Wire<T> (GameObject go) where T : Component, new() {
		var component = go.AddComponent<T>();
		// The first rule that matches wins, so a Texture2D field named like an object still gets a
		// fresh texture. Fields that match no rule keep their default. On btn_Next, for example,
		// btn_type becomes "btn_Next".
		foreach (var field in typeof(T).GetFields())
			if (field.FieldType == typeof(Texture2D)) field.SetValue(component, new Texture2D { name = field.Name });
			else if (field.FieldType == typeof(GUITexture)) field.SetValue(component, go.AddComponent<GUITexture>());
			else if (field.Name == "btn_type") field.SetValue(component, go.name);
			else if (named.TryGetValue(field.Name, out var value)) field.SetValue(component, value);
		return component;
	}

	/// <summary>
	/// The parent is set before SetActive, so an object that starts active under an inactive parent
	/// stays inactive in the hierarchy.
	/// </summary>
	public GameObject Make (string name, GameObject parent = null, string tag = "Untagged", Vector3? position = null, bool active = true) {
		var go = new GameObject(name) { tag = tag };
		named.TryAdd(name, go);
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		if (position != null) {
			go.transform.position = position.Value;
			go.AddComponent<SphereCollider>();
		}
		return go;
	}

	/// <summary>
	/// The bullet has no position, so it sits at the origin. The target point therefore also serves
	/// as its direction, and the bullet gets no collider of its own.
	/// </summary>
	public Bullet Fire (Vector3 toward) {
		var bullet = Make("Bullet").AddComponent<Bullet>();
		bullet.transform.rotation = Quaternion.FromToRotation(Vector3.forward, toward);
		bullet.impactObjects.Add(impact);
		bullet.doDamage = true;
		return bullet;
	}

	/// <summary>
	/// The shot gets a small collider and a Rigidbody so that the frame loop's contact check
	/// includes it. It is aimed at wherever the player is now.
	/// </summary>
	public EnemyBullet EnemyFire (Vector3 from) {
		var shot = Make("EnemyBullet", null, "Untagged", from);
		shot.transform.rotation = Quaternion.FromToRotation(Vector3.forward, player.transform.position - from);
		shot.GetComponent<SphereCollider>().radius = 0.1f;
		shot.AddComponent<Rigidbody>();
		return shot.AddComponent<EnemyBullet>();
	}

	/// <summary>
	/// Sends enter, then down, then up, the order of a real click. DontRequireReceiver lets buttons
	/// that lack one of these handlers go through.
	/// </summary>
	public static void Click (Component button) {
		foreach (var message in new[] { "OnMouseEnter", "OnMouseDown", "OnMouseUp" })
			button.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// bg.texture?.name keeps a menu that has no texture yet from throwing.
	/// </summary>
	public void Show (string step) {
		Debug.Log(step + ": wave " + WaveManager.WaveNum + ", enemies left " + current.text + " of " + total.text
			+ (player.activeSelf ? ", playing" : "") + (pauseMenu.activeSelf ? ", pause menu" : "")
			+ (waveEndMenu.activeSelf ? ", wave-end menu on " + bg.texture?.name + ": " + message.text + " (wave " + number.text + ")" : ""));
	}
}
