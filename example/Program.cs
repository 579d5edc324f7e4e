using System;
using System.Collections.Generic;
using System.IO;
using PathologicalGames;
using RootMotion.FinalIK;
using UnityEngine;

// Plays the host of one desert level: the objects and fields that the scene would hold, then the frame
// loop, with clicks on a Grey1 alien until it dies.
static class Program
{
	static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	static void Main()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example");
		Directory.CreateDirectory(Application.persistentDataPath);
		File.Delete(Path.Combine(Application.persistentDataPath, "fileSav.txt"));

		SaveManager save = Add<SaveManager>("SaveManager");
		save.list = new List<LevelClass> { new LevelClass { levelName = "Desert (Single Lane)" } };
		save.LevelSpeed = 1.5f;
		save.SelectedGun = 0;
		save.GunUpgradeAmount = new int[9];
		save.Sound = true;

		SpawnPool pool = PoolManager.Pools["Desert"] = Add<SpawnPool>("Desert");
		foreach (string name in new[] { "PistolBullet", "PistolSound", "GreenBlood", "RedBlood" })
		{
			GameObject prefab = Engine.Prefab(new GameObject(name));
			prefab.AddComponent<Rigidbody>();
			pool.prefabs[name] = prefab.transform;
		}

		LevelUI ui = Add<LevelUI>("Canvas");
		ui.PH = Add<PrefabHolder>("PrefabHolder");
		ui.PH.w = 2;
		ui.bullet = ui.gameObject.AddComponent<EnergyBar>();
		ui.bullet.valueCurrent = 30;
		ui.bulletMax = ui.gameObject.AddComponent<EnergyBar>();
		ui.score = ui.gameObject.AddComponent<EnergyBar>();
		Add<AdManager>("AdManager");

		GameObject player = new GameObject("Player");
		GameObject reload = new GameObject("Reload");
		reload.SetActive(false);
		ui.BulletReload = new[] { player, reload, new GameObject("OtherPlayer"), new GameObject("OtherReload") };
		HumanGuns human = player.AddComponent<HumanGuns>();
		human.anim = player.AddComponent<Animator>();
		human.aimIK = player.AddComponent<AimIK>();
		human.characterDummy = Add<CharacterMovement>("Runner").gameObject;
		human.reload = reload;
		human.canVas = ui;

		Guns gun = Add<Guns>("SmallGun");
		gun.tag = "SmallGun";
		gun.Pistol = true;
		gun.ammo = 30;
		gun.bulletSpawn = player;
		gun.characterDummy = human.characterDummy;
		gun.muzzle = gun.gameObject.AddComponent<MeshRenderer>();
		gun.aimTransform = gun.transform;
		gun.levelUiCanvas = ui;
		gun.palm = human;
		gun.Reload = reload;
		gun.gameObject.SetActive(false);
		human.guns.Add(gun.gameObject);

		MobileSwipe cube = Add<MobileSwipe>("Cube");
		cube.aimIK = human.aimIK;
		cube.palm = human;
		cube.anim = human.anim;
		cube.charDummy = human.characterDummy;
		cube.players = new[] { player, ui.BulletReload[2] };
		ui.cubePlayer = cube;

		Camera camera = Add<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 1, -10);

		GameObject alien = new GameObject("Grey1");
		alien.transform.position = new Vector3(2, 1, 20);
		alien.AddComponent<AlienGun>().parent = alien;
		alien.AddComponent<AimIK>();
		Animator alienAnim = alien.AddComponent<Animator>();
		DamageManager enemy = Add<DamageManager>("Body");
		enemy.transform.parent = alien.transform;
		enemy.transform.localPosition = Vector3.zero;
		enemy.tag = "Enemy";
		enemy.gameObject.AddComponent<Collider>().size = new Vector3(1, 2, 1);
		enemy.alienType = AlienType.Grey1;
		enemy.dad = alien;
		enemy.HP = 300;

		UnityEngine.Random.InitState(1);
		Engine.Frame();
		int shots = 0;
		while (enemy.tag == "Enemy" && shots++ < 20)
		{
			Engine.Click(new Vector3(2, 1, 0));
			Engine.Run(1.1f);
		}

		Console.WriteLine("Bullets left: " + ui.bullet.valueCurrent);
		Console.WriteLine("Score: " + ui.score.valueCurrent);
		Console.WriteLine("Kills: " + ui.noOfKills);
		foreach (string trigger in new[] { "Death", "RifleDeath", "DeathFront" })
			if (alienAnim.GetBool(trigger))
				Console.WriteLine("Alien death trigger: " + trigger);
	}
}
