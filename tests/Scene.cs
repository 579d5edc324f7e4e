/*
 * Builds the shared setup for the game's tests. The constructor gives each test a fresh Engine,
 * its own save folder under the temp path and a fixed random seed. The helpers make objects,
 * colliders and a SpawnPool registered as "Desert". Level wires a full level around a LevelUI
 * canvas: save data, energy bars, power timers, a player with three guns, the swipe cube, the
 * player collider and a main camera, with every cross-reference set by hand. Alien adds a separate
 * enemy, and tests run one at a time because each constructor resets the static Engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PathologicalGames;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene; Level() builds the objects that a level scene holds.
public abstract class Scene
{
	protected LevelUI ui;
	protected SaveManager save;
	protected PrefabHolder ph;
	protected MobileSwipe cube;
	protected HumanGuns human;
	protected CharacterMovement runner;
	protected PlayerDeath playerDeath;
	protected SpawnPool pool;

	protected Scene()
	{
		Engine.Reset();
		// A new Guid folder per test keeps files saved by one test from being read by the next.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
		// A fixed seed makes the game's random picks repeat from run to run, so expectations that
		// depend on them stay stable.
		UnityEngine.Random.InitState(7);
	}

	protected static GameObject Obj(string name = "x", GameObject parent = null, float x = 0, float z = 0, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		// The offset is added to the parent's world position rather than set as a local position:
		// a parent at (0,0,10) with x = 3 puts the child at (3,0,10).
		g.transform.position = (parent ? parent.transform.position : Vector3.zero) + new Vector3(x, 0, z);
		g.SetActive(active);
		return g;
	}

	protected static T Add<T>(string name = "x", GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

	protected static Collider Box(GameObject g, bool trigger = false)
	{
		Collider c = g.AddComponent<Collider>();
		c.isTrigger = trigger;
		return c;
	}

	protected SpawnPool Pool(params string[] names)
	{
		// Replaces any pool already registered as "Desert", so the new pool holds only the names
		// given in this call.
		pool = PoolManager.Pools["Desert"] = Add<SpawnPool>("Desert");
		foreach (string n in names)
		{
			// Each prefab is tagged with its own name, which lets Instances find the spawned
			// copies by tag.
			GameObject prefab = Engine.Prefab(new GameObject(n) { tag = n });
			prefab.AddComponent<Rigidbody>();
			pool.prefabs[n] = prefab.transform;
		}
		return pool;
	}

	protected static GameObject[] Instances(string name) => GameObject.FindGameObjectsWithTag(name);

	protected GameObject[] Objs(int n, bool active = false) => Enumerable.Range(0, n).Select(i => Obj("o" + i, active: active)).ToArray();

	protected LevelUI Level(bool infinite = false, string levelName = "Desert (Single Lane)")
	{
		// Prefabs that the level's code can spawn by name: bullets, gun sounds, blood effects and
		// Power20.
		Pool("PistolBullet", "PistolSound", "RevolverSound", "AK47Sound", "RedBlood", "GreenBlood", "Power20");
		save = Add<SaveManager>("SaveManager");
		save.LevelSpeed = 2;
		save.Sound = true;
		save.InfinityOn = infinite;
		save.Crystals = 1;
		save.list = new List<LevelClass> { new LevelClass { levelName = levelName } };
		// Three level entries, of which only the first is unlocked.
		save.levelInformation = Enumerable.Range(0, 3).Select(i => new levelInfo { active = i == 0 }).ToList();
		save.GunUpgradeAmount = new int[9];
		// Fourteen store upgrades, all at level 1, one for each of the fourteen inventory texts
		// and obstacle types set below.
		save.StoreUpgradeAmount = Enumerable.Repeat(1, 14).ToArray();
		save.infiniteInformation = new int[9];
		Add<AdManager>("AdManager");
		ph = Add<PrefabHolder>("PrefabHolder");
		ph.w = 3;

		ui = Add<LevelUI>("Canvas");
		ui.PH = ph;
		// Every public EnergyBar field on LevelUI gets its own bar on the canvas, so the values
		// set below have objects to land in.
		foreach (var f in typeof(LevelUI).GetFields().Where(f => f.FieldType == typeof(EnergyBar)))
			f.SetValue(ui, ui.gameObject.AddComponent<EnergyBar>());
		ui.bullet.valueCurrent = 10;
		ui.bulletMax.valueCurrent = 100;
		// Health starts full at 1000 of 1000, and bullets start at 10.
		ui.health.valueCurrent = ui.health.valueMax = 1000;
		ui.LevelModeEndBars = Enumerable.Range(0, 16).Select(i => ui.gameObject.AddComponent<EnergyBar>()).ToArray();
		// Every other GameObject field gets an inactive object named after the field;
		// PlayerCollider is skipped because it is set to the real player collider further down.
		foreach (var f in typeof(LevelUI).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name != "PlayerCollider"))
			f.SetValue(ui, Obj(f.Name, active: false));
		foreach (string p in new[] { "magnet", "shield", "cloak", "freezer", "antiDouble", "antiTriple", "goldDouble", "goldTriple", "gemDouble", "gemTriple", "scoreDouble", "scoreTriple" })
			((GameObject)typeof(LevelUI).GetField(p).GetValue(ui)).AddComponent<PowersTimer>().power = Obj(p + "Power", active: false);
		ui.InventoryTexts = Enumerable.Range(0, 14).Select(i => Add<Text>("t" + i)).ToArray();
		ui.obstacleType = new[] { ObstacleCategory.Health, ObstacleCategory.Magnet, ObstacleCategory.Shield, ObstacleCategory.CloakPower, ObstacleCategory.Freezer, ObstacleCategory.Bullets,
			ObstacleCategory.DoublerScore, ObstacleCategory.TriplerScore, ObstacleCategory.DoublerAntidote, ObstacleCategory.TriplerAntidote,
			ObstacleCategory.DoublerGold, ObstacleCategory.TriplerGold, ObstacleCategory.DoublerGem, ObstacleCategory.TriplerGem };
		ui.obstacleTypeBool = Enumerable.Repeat(true, 14).ToArray();
		ui.PortalObjs = Objs(5);
		// All four lock texts are active; the buttons on entries 1 and 3 start non-interactable.
		ui.GunsLockText = Objs(4, true);
		ui.GunsLockText[1].AddComponent<Button>().interactable = false;
		ui.GunsLockText[3].AddComponent<Button>().interactable = false;
		ui.GunsSelectText = Objs(3);
		ui.GunsSelectedText = Objs(3);
		ui.cloakMeshRenderer = Enumerable.Range(0, 4).Select(i => Add<SkinnedMeshRenderer>()).ToArray();
		ui.gunMeshRenderer = new[] { Add<MeshRenderer>() };
		ui.cloakMaterial1 = Enumerable.Range(0, 4).Select(i => new Material { name = "m1-" + i }).ToArray();
		ui.cloakMaterial2 = Enumerable.Range(0, 2).Select(i => new Material { name = "m2-" + i }).ToArray();
		ui.cloakMaterial3 = new[] { new Material { name = "m3-0" } };

		runner = Add<CharacterMovement>("Runner");
		GameObject player = Obj("Player0");
		ui.players = new[] { player, Obj("Player1") };
		// Entries 0 and 2 are the two players, and 1 and 3 are their reload objects; the player
		// and its guns use entry 1.
		ui.BulletReload = new[] { player, Obj("Reload0", active: false), ui.players[1], Obj("Reload1", active: false) };
		ui.gunsguns = new[] { Obj("gunModel") };
		playerDeath = Add<PlayerDeath>("PlayerCollider");
		playerDeath.tag = "Player";
		playerDeath.transform.position = new Vector3(-20, 0, 0);
		Box(playerDeath.gameObject);
		ui.PlayerCollider = playerDeath.gameObject;

		human = player.AddComponent<HumanGuns>();
		human.anim = player.AddComponent<Animator>();
		human.aimIK = player.AddComponent<AimIK>();
		human.characterDummy = runner.gameObject;
		human.reload = ui.BulletReload[1];
		human.canVas = ui;
		foreach (string tag in new[] { "SmallGun", "BigGun", "ShotGun" })
		{
			// Three inactive guns sit under the player, one per tag, and are added to human.guns
			// in the order SmallGun, BigGun, ShotGun. Each fires and aims from its own object.
			Guns g = Add<Guns>(tag, player);
			g.tag = tag;
			g.gameObject.SetActive(false);
			g.Pistol = true;
			g.bulletSpawn = g.gameObject;
			g.characterDummy = runner.gameObject;
			g.muzzle = g.gameObject.AddComponent<MeshRenderer>();
			g.aimTransform = g.transform;
			g.levelUiCanvas = ui;
			g.palm = human;
			g.Reload = ui.BulletReload[1];
			human.guns.Add(g.gameObject);
		}

		cube = Add<MobileSwipe>("Cube");
		// The cube shares the player's AimIK, Animator and player list, so swipes act on the same
		// objects the guns use.
		cube.aimIK = human.aimIK;
		cube.palm = human;
		cube.charDummy = runner.gameObject;
		cube.anim = human.anim;
		cube.players = ui.players;
		ui.cubePlayer = cube;

		var camera = Add<Camera>("Camera");
		camera.tag = "MainCamera";
		// Tagged MainCamera and placed 10 units back along z.
		camera.transform.position = new Vector3(0, 0, -10);
		return ui;
	}

	/// <summary>
	/// Reads the Guns component from whichever gun HumanGuns currently holds in its gun field.
	/// </summary>
	protected static Guns Gun(HumanGuns h) => h.gun.GetComponent<Guns>();

	protected static DamageManager Alien(AlienType type, float x = 0, int hp = 100)
	{
		// The alien root sits 10 units ahead on z, and its AlienGun points back at this root.
		GameObject parent = Obj("Alien", x: x, z: 10);
		parent.AddComponent<AlienGun>().parent = parent;
		parent.AddComponent<AimIK>();
		parent.AddComponent<Animator>();
		// The part that takes damage is a child tagged Enemy with a trigger collider; dad and son
		// both point to the root.
		DamageManager dm = Add<DamageManager>("Enemy", parent);
		dm.tag = "Enemy";
		Box(dm.gameObject, true);
		dm.alienType = type;
		dm.dad = parent;
		dm.son = parent;
		dm.HP = hp;
		return dm;
	}
}
