using System.Linq;
using PathologicalGames;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

public class CombatTests : Scene
{
	[Fact]
	public void KillingAGrey3AlienScoresItsPointsAndAKill()
	{
		Level();
		DamageManager alien = Alien(AlienType.Grey3);
		Engine.Frame();
		// The score is read after the first frame, so the check below measures only the kill,
		// worth 30 for a Grey3.
		int score = ui.score.valueCurrent;

		alien.ApplyDamageSpecific(100);

		Assert.Equal(score + 30, ui.score.valueCurrent);
		Assert.Equal(1, ui.noOfKills);
	}

	/// <summary>
	/// Each row is gun index and upgrade level, then the damage, fire rate and clip ammo expected;
	/// the row (0, 4) matches the 200 damage checked again in
	/// LevelUITests.UnlockedGunsCanBeSelected.
	/// </summary>
	[Theory]
	[InlineData(0, 1, 100, 1f, 10)]
	[InlineData(1, 2, 100, .75f, 20)]
	[InlineData(2, 3, 100, .5f, 30)]
	[InlineData(0, 4, 200, .25f, 50)]
	public void StartArmsTheSelectedGunWithItsUpgrades(int gun, int level, int damage, float fireRate, int ammo)
	{
		Level();
		save.SelectedGun = gun;
		// Each gun owns three consecutive upgrade slots, gun * 3 to gun * 3 + 2, so gun 1 writes
		// slots 3, 4 and 5.
		for (int i = 0; i < 3; i++)
			save.GunUpgradeAmount[gun * 3 + i] = level;
		Engine.Frame();

		Assert.Same(human.guns[gun], human.gun);
		Assert.True(human.gun.activeSelf);
		Assert.Equal((damage, fireRate, ammo), (Gun(human).damage, Gun(human).fireRate, Gun(human).ammo));
		Assert.Equal(2, runner.runSpeed);
		Assert.Same(human.gun.transform, human.aimIK.solver.transform);
		Assert.Equal(1, human.anim.GetLayerWeight(gun == 0 ? 1 : 3));
	}

	/// <summary>
	/// Rows give the gun, the animator layer used while shooting, the rounds fired in the first 0.2
	/// seconds and the sound prefab each shot leaves.
	/// </summary>
	[Theory]
	[InlineData(0, 2, 1, "PistolSound")]
	[InlineData(1, 4, 2, "AK47Sound")]
	[InlineData(2, 4, 1, "PistolSound")]
	public void TappingAnEnemyAimsAndShootsEachFireRate(int gun, int layer, int rounds, string sound)
	{
		Level();
		save.SelectedGun = gun;
		DamageManager alien = Alien(AlienType.Grey1, hp: 1000);
		Engine.Frame();
		int score = ui.score.valueCurrent;

		Engine.Click(Vector3.zero);
		Engine.Run(0.2f);

		Assert.Same(alien.transform, human.aimIK.solver.target);
		Assert.Equal(1, human.anim.GetLayerWeight(layer));
		Assert.Equal(1, runner.runSpeed);
		// Each round costs one bullet, scores one point and deals 100 damage: gun 1 fires twice,
		// leaving 8 bullets, the score plus 2 and 800 hit points.
		Assert.Equal((10 - rounds, score + rounds, 1000 - 100 * rounds), (ui.bullet.valueCurrent, ui.score.valueCurrent, alien.HP));
		Assert.All(Instances("PistolBullet"), b => Assert.Equal(new Vector3(0, 0, 10), b.GetComponent<Rigidbody>().velocity));
		Assert.Equal(rounds, Instances("PistolBullet").Length);
		Assert.Equal(rounds, Instances(sound).Length);
		// After this further run twice the first count has been spent, e.g. 10 - 2 * 2 = 6 bullets
		// left for gun 1, which is run 1.5 seconds instead of 1.
		Engine.Run(gun == 1 ? 1.5f : 1f);
		Assert.Equal(10 - 2 * rounds, ui.bullet.valueCurrent);
		// Clearing both fire flags stops shooting, so four seconds later no bullet or sound
		// instance is left.
		Gun(human).fire = Gun(human).fireAssault = false;
		Engine.Run(4);
		Assert.Empty(Instances("PistolBullet").Concat(Instances(sound)));
	}

	[Fact]
	public void OutOfBulletsTheRunnerRunsAndKeysShootOrRun()
	{
		Level();
		save.Sound = false;
		Alien(AlienType.Grey1, hp: 1000);
		// The wall at x 5, z 10 lies under the first click, and tapping it must not start firing.
		Box(Obj("Wall", x: 5, z: 10));
		Engine.Frame();
		ui.bullet.valueCurrent = 1;

		Engine.Click(new Vector3(5, 0));
		Engine.Frame();
		Assert.False(Gun(human).fire);
		Engine.Click(Vector3.zero);
		Engine.Run(1.2f);

		Assert.Equal(0, ui.bullet.valueCurrent);
		Assert.Empty(Instances("PistolSound"));
		// With the gun empty the reload prompt shows and the runner slows to speed 1; 1.5 seconds
		// later it is back at 2.
		Assert.True(ui.BulletReload[1].activeSelf);
		Assert.Equal(1, human.anim.GetLayerWeight(1));
		Assert.Equal(1, runner.runSpeed);
		Engine.Run(1.5f);
		Assert.Equal(2, runner.runSpeed);
		Engine.Press(KeyCode.S);
		Engine.Frame();
		Assert.Equal((1f, 0f), (human.anim.GetLayerWeight(2), human.anim.GetLayerWeight(1)));
		Engine.Press(KeyCode.N);
		Engine.Frame();
		Assert.Equal((0f, 1f), (human.anim.GetLayerWeight(2), human.anim.GetLayerWeight(1)));
	}

	/// <summary>
	/// Rows are reserve, then bullets loaded and reserve left for a clip of 30: 100 loads 30 and
	/// keeps 70, while 12 loads all 12.
	/// </summary>
	[Theory]
	[InlineData(100, 30, 70)]
	[InlineData(12, 12, 0)]
	[InlineData(0, 0, 0)]
	public void ReloadGunRefillsFromTheReserve(int reserve, int loaded, int left)
	{
		Level();
		Engine.Frame();
		Gun(human).ammo = 30;
		ui.bullet.valueCurrent = 0;
		ui.bulletMax.valueCurrent = reserve;
		human.reload.SetActive(true);

		human.ReloadGun();

		Assert.Equal((loaded, left), (ui.bullet.valueCurrent, ui.bulletMax.valueCurrent));
		Assert.False(human.reload.activeSelf);
	}

	[Theory]
	[InlineData(AlienType.Grey1, 10)]
	[InlineData(AlienType.Grey2, 20)]
	[InlineData(AlienType.Grey4, 40)]
	[InlineData(AlienType.Grey5, 60)]
	[InlineData(AlienType.Grey6, 60)]
	public void AnAlienDiesAndThePlayerAimingAtItRuns(AlienType type, int points)
	{
		Level();
		DamageManager alien = Alien(type);
		AlienGun alienGun = alien.dad.GetComponent<AlienGun>();
		alienGun.grey4 = true;
		alienGun.some = pool.Spawn("PistolBullet", Vector3.zero, Quaternion.identity);
		alienGun.sound = pool.Spawn("AK47Sound", Vector3.zero, Quaternion.identity);
		alien.line = alien.gameObject.AddComponent<LineRenderer>();
		Engine.Frame();
		human.aimIK.solver.target = alien.transform;
		Gun(human).fire = Gun(human).fireAssault = true;

		alien.ApplyDamageSpecific(60);
		Assert.Equal(40, alien.HP);
		// Two hits of 60 take the 100 hit points past zero: 40 after the first, and HP reads 100
		// again after the death.
		alien.ApplyDamageSpecific(60);

		Assert.Equal((100, 1, points), (alien.HP, ui.noOfKills, ui.score.valueCurrent));
		Assert.False(alienGun.enabled);
		Assert.Null(alien.dad.GetComponent<AimIK>().solver.target);
		Assert.Equal(0, alien.dad.GetComponent<AimIK>().solver.IKPositionWeight);
		Assert.Single(new[] { "Death", "RifleDeath", "DeathFront" }, t => alien.dad.GetComponent<Animator>().GetBool(t));
		Assert.False(alien.line.enabled);
		Assert.Equal("Untagged", alien.tag);
		Assert.False(Gun(human).fire || Gun(human).fireAssault);
		Assert.Equal(1, human.anim.GetLayerWeight(1));
		// This rests on the enum order: types from Grey4 up clear grey4 and deactivate the pooled
		// objects, lower types leave both.
		bool grey4 = type >= AlienType.Grey4;
		Assert.Equal(!grey4, alienGun.grey4);
		Assert.Equal(!grey4, alienGun.some.gameObject.activeSelf && alienGun.sound.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(AlienType.Grey11, 30)]
	[InlineData(AlienType.Grey12, 40)]
	public void AVirusDiesIntoBloodAndGoesBackToThePool(AlienType type, int points)
	{
		Level();
		DamageManager virus = Alien(type);
		// Making a pooled Power20 the virus's dad lets the test check that it is deactivated on
		// death.
		virus.dad = pool.Spawn("Power20", Vector3.zero, Quaternion.identity).gameObject;
		Engine.Frame();

		virus.ApplyDamageSpecific(100);

		Assert.Equal((1, 0, points), (ui.noOfVirus, ui.noOfKills, ui.score.valueCurrent));
		Assert.False(virus.dad.activeSelf);
		Assert.Single(Instances("RedBlood"));
		Engine.Run(1.5f);
		Assert.Empty(Instances("RedBlood"));
	}

	/// <summary>
	/// Rows are alien type, damage on entry and damage per stay hit; the one-second run takes two
	/// stay hits, so Grey2 leaves 1000 - 10 - 2 * 10 = 970.
	/// </summary>
	[Theory]
	[InlineData(AlienType.Grey1, 10, 0)]
	[InlineData(AlienType.Grey2, 20, 10)]
	[InlineData(AlienType.Grey3, 30, 0)]
	[InlineData(AlienType.Grey5, 0, 20)]
	[InlineData(AlienType.Grey6, 0, 30)]
	public void AliensHurtThePlayerOnContact(AlienType type, int onEntry, int whileInside)
	{
		Level();
		InGameComp contact = Add<InGameComp>();
		contact.alienType = type;
		// The contact is a trigger box moved onto the player, so the first frame gives
		// OnTriggerEnter and later frames OnTriggerStay.
		Box(contact.gameObject, true).transform.position = playerDeath.transform.position;
		Engine.Frame();
		Assert.Equal(1000 - onEntry, playerDeath.HP);

		Engine.Run(1);

		Assert.Equal(1000 - onEntry - 2 * whileInside, playerDeath.HP);
		Assert.Equal(playerDeath.HP, ui.health.valueCurrent);
	}

	[Theory]
	[InlineData("Enemy", 100, "GreenBlood")]
	[InlineData("Icosphere", 100, "RedBlood")]
	[InlineData("Enemy", 0, null)]
	public void ABulletEnteringALiveEnemyBleedsAtTheAimTarget(string name, int hp, string blood)
	{
		Level();
		DamageManager enemy = Alien(AlienType.Grey1, x: 30, hp: hp);
		enemy.name = name;
		// The aim target at x 3 is away from the enemy at x 30, to show the blood is placed at the
		// target.
		human.aimIK.solver.target = Obj("Target", x: 3).transform;
		InGameComp bullet = Add<InGameComp>();
		bullet.obstacleType = Characters.Player;
		Box(bullet.gameObject).transform.position = enemy.transform.position;
		Engine.Frame();

		GameObject[] spawned = Instances("GreenBlood").Concat(Instances("RedBlood")).ToArray();
		Assert.Equal(blood == null ? new string[0] : new[] { blood }, spawned.Select(b => b.tag));
		Assert.All(spawned, b => Assert.Equal(new Vector3(3, 0, 0), b.transform.position));
		Engine.Run(2);
		Assert.Empty(Instances("GreenBlood").Concat(Instances("RedBlood")));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PlayerDeathOpensTheReviveOrEndPanelAndReviveRestoresThePlayer(bool infinite)
	{
		Level(infinite);
		Engine.Frame();
		ui.score.valueCurrent = 12;
		playerDeath.HP = 30;
		GameObject panel = infinite ? ui.GameInfiniteEnd : ui.Revive;

		// 30 - 10 leaves 20, then the 25 hit kills the player.
		playerDeath.ApplyDamagePlayer(10);
		Assert.Equal((20, 20), (playerDeath.HP, ui.health.valueCurrent));
		playerDeath.ApplyDamagePlayer(25);
		// The panel must open between 1.4 and 1.6 seconds after the death.
		Engine.Run(1.4f);
		Assert.False(panel.activeSelf);
		Engine.Run(0.2f);

		Assert.True(panel.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(10, ES2.Load<int>("fileSav.txt?tag=bullet"));
		Assert.Equal(1, (infinite ? ui.crystalCountInfinite : ui.crystalCount).valueCurrent);
		Assert.Equal(infinite ? 12 : 0, ui.LevelModeEndBars[7].valueCurrent);

		// The revive spends the one crystal and resets HP to 1000 and speed to 2, with a shield
		// and cloak that are off again after ten seconds.
		ui.ReviveAgain();
		Assert.Equal((0, false, 1000, 1000, 2f), (save.Crystals, panel.activeSelf, playerDeath.HP, ui.health.valueCurrent, runner.runSpeed));
		Assert.True(cube.anim.GetBool("Alive") && ui.shield.activeSelf && ui.cloak.activeSelf && ui.shield.GetComponent<PowersTimer>().power.activeSelf);
		Engine.Run(10.1f);
		Assert.False(ui.shield.activeSelf || ui.cloak.activeSelf);

		// With no crystals left a second revive keeps the panel open.
		panel.SetActive(true);
		ui.ReviveAgain();
		Assert.True(panel.activeSelf);
		Time.timeScale = 0;
		ui.GameReviveCancel();
		Assert.False(ui.Revive.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>
	/// Builds a gun on its own: a clip of two, 25 damage per hit, and spread growing 0.06 a shot up
	/// to 0.1.
	/// </summary>
	static T Weapon<T>() where T : Gun, new()
	{
		T gun = Add<T>("Gun");
		gun.muzzlePoint = gun.transform;
		gun.maxSpread = 0.1f;
		gun.spreadPerShot = 0.06f;
		gun.roundsLeft = gun.clipSize = 2;
		gun.bulletInfo.damage.amount = 25;
		return gun;
	}

	static GameObject Tagged(string tag)
	{
		GameObject g = Engine.Prefab(new GameObject(tag) { tag = tag });
		g.AddComponent<Rigidbody>();
		return g;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void GunRayHitsEveryColliderAlongTheRay(bool usePooling)
	{
		Gun_Ray gun = Weapon<Gun_Ray>();
		gun.tracer = Tagged("Tracer");
		gun.usePooling = usePooling;
		Add<ObjectPool>().objectPrefabs = new[] { gun.tracer };
		Add<BulletHoleManager>().hole = Tagged("Hole");
		Health target = Add<Health>("Target");
		Box(target.gameObject).transform.position = new Vector3(0, 0, 10);
		Box(Obj("Glass", z: 15));
		Box(Obj("Wall", z: 20));
		Engine.Frame();

		gun.Fire();

		Assert.Equal(75, target.health);
		// Holes land on the glass and wall but not on the Health target, and their order is
		// checked too.
		Assert.Equal(new[] { 14.5f, 19.5f, 15.5f }, Instances("Hole").Select(h => h.transform.position.z));
		Assert.Single(Instances("Tracer"));
		// Each shot adds 0.06 of spread; the second would make 0.12 and is held at maxSpread 0.1.
		Assert.Equal((0.06f, 1), (gun.spread, gun.roundsLeft));
		gun.Fire();
		Assert.Equal((0.1f, 0), (gun.spread, gun.roundsLeft));
		Engine.Run(0.1f);
		Assert.True(gun.spreadDecreasing);
		gun.Fire();
		Assert.Equal(50, target.health);
		Engine.Run(1);
		// A second of rest brings spread back to 0 and the clip back to 2.
		Assert.Equal((0f, false, 2), (gun.spread, gun.spreadDecreasing, gun.roundsLeft));
		gun.infinteAmmo = true;
		gun.Fire();
		Assert.Equal(2, gun.roundsLeft);
	}

	[Fact]
	public void GunSingleShotFiresOnceEachFireRate()
	{
		Gun_SingleShot gun = Weapon<Gun_SingleShot>();
		gun.projectile = Tagged("Shot");
		gun.bulletInfo.speed = 50;
		gun.bulletInfo.projectileLifeTime = 0.5f;
		gun.fireRate = 0.2f;
		Engine.Frame();

		gun.Fire();
		// The second call in the same frame falls inside the 0.2-second fire rate and is dropped.
		gun.Fire();
		Assert.Single(Instances("Shot"));
		Assert.Equal(1, gun.roundsLeft);
		Engine.Run(0.2f);
		// At speed 50 the shot travels 50 * 0.2 = 10 units along z.
		Assert.Equal(new Vector3(0, 0, 10), Instances("Shot")[0].transform.position);
		Engine.Frame();
		gun.Fire();
		Assert.Equal(2, Instances("Shot").Length);
		Assert.Equal(0, gun.roundsLeft);
		// The 0.5-second lifetime has passed after 0.6 seconds, so both shots are gone.
		Engine.Run(0.6f);
		Assert.Empty(Instances("Shot"));
	}
}
