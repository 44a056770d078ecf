using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The methods are private, which works because Engine.Call also searches non-public members. Each
/// handler appends a tag, so tests can compare the order in which messages arrived.
/// </summary>
public class Recorder : MonoBehaviour {
	public List<string> got = new();
	void HeadShot (bool head) => got.Add("HeadShot " + head);
	void Explode () => got.Add("Explode");
	void ApplyAnimation (string animation) => got.Add(animation);
	void EnemyDied (bool value) => got.Add("EnemyDied");
	void Damage (int damage) => got.Add("Damage " + damage);
	void AdmobInterShow () => got.Add("Ad");
}

// The tests share the engine stand-in's scene and the scripts' statics, so they run one at a time.
public class GameTests {
	readonly Level level;

	public GameTests () {
		Application.LoadLevel("Game");
		Time.timeScale = 1;
		GameStarter.showStory = true;
		level = new Level();
		// 0.1 s is five frames of 0.02 s.
		Engine.Run(0.1f);
	}

	/// <summary>
	/// The position gives the target a SphereCollider of radius 0.5, so bullets can hit it.
	/// </summary>
	Recorder Target (string name, string tag, Vector3 position) => level.Make(name, null, tag, position).AddComponent<Recorder>();

	/// <summary>
	/// Counts active Impact-tagged objects. The template is inactive, so only clones count.
	/// </summary>
	static int Impacts => GameObject.FindGameObjectsWithTag("Impact").Length;

	/// <summary>
	/// The destroys are only queued; running 0.1 s applies them and lets the scripts react to the
	/// empty wave.
	/// </summary>
	void ClearWave () {
		Object.Destroy(level.enemyA);
		Object.Destroy(level.enemyB);
		Engine.Run(0.1f);
	}

	[Fact]
	public void BulletHitsAnEnemyOnceAndIsGoneASecondLater () {
		var enemy = level.enemyB.AddComponent<Recorder>();
		var bullet = level.Fire(level.enemyB.transform.position);
		// Fire has already added the impact template, so the list now holds it twice.
		bullet.impactObjects.Add(level.impact);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "HeadShot False", "Dying", "EnemyDied", "Damage 20" }, enemy.got);
		// Hitting an enemy leaves no impact effect.
		Assert.Equal(0, Impacts);
		Engine.Run(0.9f);
		Assert.True(bullet);
		Engine.Run(0.1f);
		Assert.False(bullet);
	}

	[Fact]
	public void BulletBranches () {
		// The bullet starts at the origin, so firing up travels straight at this target at y 20.
		var head = Target("Head", "EnemyHead", new Vector3(0, 20, 0));
		level.Fire(Vector3.up).impactObjects.Add(level.impact);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "HeadShot True", "Dying", "EnemyDied", "Damage 20" }, head.got);
		Assert.Equal(1, Impacts);
		var tank = Target("EnemyTank", "Enemy", new Vector3(0, -20, 0));
		var barrel = Target("Barrel", "Concrete", new Vector3(-20, 0, 0));
		// The Rigidbody lets the check below read how far the shot pushed the barrel.
		var pushed = barrel.gameObject.AddComponent<Rigidbody>();
		level.Fire(tank.transform.position);
		level.Fire(barrel.transform.position);
		// Fired forward from z -20, this bullet's path crosses the player at the origin. The
		// health check below shows the player takes no damage.
		level.Fire(Vector3.forward).transform.position = new Vector3(0, 0, -20);
		// Aimed along (1, 1, 0), this bullet hits nothing, so its lifetime alone removes it: it is
		// alive at about 2.9 s and gone by 3.1 s.
		var missed = level.Fire(new Vector3(1, 1, 0));
		Engine.Run(0.1f);
		Assert.Equal(new[] { "Damage 20" }, tank.got);
		Assert.Contains("Explode", barrel.got);
		// Two impacts: the head shot's effect, which lasts five seconds, plus one more from this
		// volley.
		Assert.Equal((2, 100), (Impacts, level.health.health));
		// A velocity of -10 on x pushes the barrel, which sits at x -20, further away from the
		// shooter.
		Assert.Equal(-10, pushed.velocity.x, 3);
		Engine.Run(2.8f);
		Assert.True(missed);
		Engine.Run(0.2f);
		Assert.False(missed);
	}

	[Fact]
	public void ImpactEffectIsGoneAfterFiveSeconds () {
		// The clone of the inactive template is active, so it counts and its timer runs.
		Object.Instantiate(level.impact, Vector3.up, Quaternion.identity);
		Engine.Run(4.9f);
		Assert.Equal(1, Impacts);
		Engine.Run(0.2f);
		Assert.Equal(0, Impacts);
	}

	[Fact]
	public void EnemyBulletDamagesThePlayerAndStopsOnAnythingElse () {
		// The crate at z -3 lies on the path from z -5 to the player. One shot hits the player for
		// 10, and the other is stopped by the crate.
		level.Make("Crate", null, "Untagged", new Vector3(0, 0, -3));
		var shot = level.EnemyFire(new Vector3(0, 0, 5));
		var stopped = level.EnemyFire(new Vector3(0, 0, -5));
		Engine.Run(1);
		Assert.Equal(90, level.health.health);
		Assert.False(shot || stopped);
	}

	[Fact]
	public void PlayerHealthRunningOutFailsTheWave () {
		// The Recorder sits on the ads object, so it also receives the ad message sent there.
		var ad = GameObject.Find("AdsController").AddComponent<Recorder>();
		// 60 leaves 40 health; the next 40 brings it to zero, which fails the wave.
		level.health.Damage(60);
		Assert.True(level.player.activeSelf);
		level.health.Damage(40);
		Assert.Equal(new[] { "Ad" }, ad.got);
		Assert.False(WaveManager.isWaveComplete || level.player.activeSelf || GameObject.Find("Controls") || level.enemyB.activeInHierarchy);
		Assert.True(level.waveEndMenu.activeSelf && GameObject.Find("WaveEndCamera"));
	}

	[Fact]
	public void ClearedWaveStartsTheNextByItself () {
		Assert.Equal((1, "2", "1"), (ChangePositionController.index, level.total.text, level.current.text));
		ClearWave();
		Assert.True(level.waveManager.btn_Left.activeSelf);
		Assert.Equal(1, WaveManager.WaveNum);
		Engine.Run(0.5f);
		Assert.Equal((2, "1", "1"), (WaveManager.WaveNum, level.total.text, level.current.text));
	}

	[Fact]
	public void WaveButtonFollowsTheIndexAndTheLastWaveUnlocksTheNextMap () {
		// Index 2 makes the cleared wave show btn_Right instead of btn_Left. CurrentMap 3 should
		// unlock map 4 once the last wave ends.
		ChangePositionController.index = 2;
		PlayerPrefs.SetInt("CurrentMap", 3);
		ClearWave();
		Assert.True(level.waveManager.btn_Right.activeSelf);
		Assert.False(level.waveManager.btn_Left.activeSelf);
		Engine.Run(0.5f);
		// The button is hidden first, so the check below shows that clearing the last wave does
		// not show it again.
		level.waveManager.btn_Right.SetActive(false);
		Object.Destroy(level.enemyC);
		Engine.Run(0.1f);
		Assert.False(level.waveManager.btn_Right.activeSelf);
		Engine.Run(0.5f);
		Assert.Equal((1, "LevelSelection"), (PlayerPrefs.GetInt("Map_4_Available"), Application.loadedLevelName));
	}

	[Fact]
	public void NextWaveStartsTheFollowingWaveWithThePlayerBackOn () {
		level.waveManager.ActionToPerformAfterWaveOver(false);
		level.waveManager.NumEenemyWave = new[] { 2, 1, 9 };
		level.waveManager.NextWave();
		Assert.Equal(1, level.waveManager.NumEnemyInWave);
		Assert.True(level.player.activeSelf && level.enemyC.transform.parent.gameObject.activeSelf);
		Assert.False(level.waveEndMenu.activeSelf);
	}

	[Fact]
	public void WaveEndMenuShowsTheFailedWaveAndNextStartsTheFollowing () {
		level.waveManager.ActionToPerformAfterWaveOver(false);
		Engine.Frame();
		// The texture name comes from the field name that Wire gave it.
		Assert.Equal(("lvl_failed", "First wave over", "1"), (level.bg.texture.name, level.message.text, level.number.text));
		Level.Click(level.next);
		Assert.Equal(2, WaveManager.WaveNum);
		Assert.False(level.waveEndMenu.activeSelf);
	}

	[Fact]
	public void WaveEndButtons () {
		level.waveManager.ActionToPerformAfterWaveOver(false);
		WaveManager.WaveNum = 0;
		Engine.Frame();
		Assert.Equal("MissionBegin", level.bg.texture.name);
		Assert.False(level.restart.gameObject.activeSelf);
		level.next.OnMouseEnter();
		Assert.Equal("SelecterBtnImage", level.next.BtnGuiTexture.texture.name);
		level.next.OnMouseExit();
		Assert.Equal("normalBtnImage", level.next.BtnGuiTexture.texture.name);
		level.next.OnMouseDown();
		// Setting the last wave number between mouse down and mouse up makes the release load
		// level selection.
		WaveManager.WaveNum = 2;
		Engine.Frame();
		level.next.OnMouseUp();
		Assert.Equal(("normalBtnImage", "LevelSelection"), (level.next.BtnGuiTexture.texture.name, Application.loadedLevelName));
		Level.Click(level.restart);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		// Loading a level empties the scene, so the old player now tests false.
		Assert.False(level.player);
		Level.Click(level.home);
		Assert.Equal((false, "Story"), (GameStarter.showStory, Application.loadedLevelName));
	}

	[Fact]
	public void PauseMenuStopsPlayAndResumeGoesBack () {
		level.pauseMenu.SetActive(true);
		Assert.False(level.player.activeSelf || GameObject.Find("Controls"));
		Assert.True(GameObject.Find("WaveEndCamera"));
		// Only clicks follow and no frames, since with a time scale of 0 Time.time would not
		// advance.
		Time.timeScale = 0;
		Level.Click(level.resume);
		Assert.Equal((true, false, 1f), (level.player.activeSelf, level.pauseMenu.activeSelf, Time.timeScale));
	}

	[Fact]
	public void PauseMenuRestartAndHome () {
		Time.timeScale = 0;
		Level.Click(level.pauseRestart);
		Assert.Equal(("Game", 1f), (Application.loadedLevelName, Time.timeScale));
		Assert.False(level.player);
		Level.Click(level.pauseHome);
		Assert.Equal((false, "Story"), (GameStarter.showStory, Application.loadedLevelName));
	}

	[Fact]
	public void ProceedHidesTheIntroAndShowsItsEnemies () {
		Assert.False(level.enemyA.activeSelf);
		level.waveManager.SetObjects(false);
		Level.Click(level.proceed);
		Assert.True(level.enemyA.activeSelf && level.player.activeSelf);
		Assert.False(level.proceed.gameObject.activeSelf || level.waveEndMenu.activeSelf);
	}

	[Fact]
	public void TruckSwitchesItsEnemiesOn () {
		// Activating Wave2 enables the truck, which within one frame switches on the Gunner,
		// inactive until now.
		level.enemyC.transform.parent.gameObject.SetActive(true);
		Engine.Frame();
		Assert.True(level.enemyC.activeSelf);
	}
}
