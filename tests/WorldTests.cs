/*
 * Tests track generation and runner movement on hand-built pieces. Piece makes a BlockSticker with
 * attach points, gesture objects, four ways with two side spots each, obstacles and five
 * antidotes. OnDistinctWays checks that placed objects sit on those twelve spots without sharing
 * one. Lanes makes a tile whose third child holds four lanes of four nodes, which
 * CharacterMovement turns into paths. The remaining tests cover despawning, the two leapfrogging
 * roads, environment switches, trigger switches and the magnet.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class WorldTests : Scene
{
	// A track piece: attach points under child 0, OnOffer and TiltGestures on child 1, four ways with
	// two side children each, and the given obstacles.
	static BlockSticker Piece(string tag, int spawner, params string[] obstacleTags)
	{
		BlockSticker piece = Add<BlockSticker>("Piece");
		piece.tag = tag;
		piece.obstacleSpawner = spawner;
		GameObject attach = Obj("Attach", piece.gameObject);
		for (int i = 0; i < 3; i++)
			Obj("Point" + i, attach, x: i * 10, z: 50);
		Obj("Gestures", piece.gameObject).AddComponent<OnOffer>().gameObject.AddComponent<TiltGestures>();
		GameObject lanes = Obj("Lanes", piece.gameObject);
		for (int i = 0; i < 4; i++)
		{
			// Ways sit at z 5 and their sides at z 7 and 9, since Obj adds offsets to the parent's
			// world position.
			GameObject way = Obj("Way" + i, lanes, x: i * 10, z: 5);
			Obj("Side0", way, z: 2);
			Obj("Side1", way, z: 4);
			piece.ways.Add(way);
		}
		foreach (string t in obstacleTags)
		{
			// Obstacles are inactive root objects tagged with their name; the piece decides which
			// ones to keep and turn on.
			GameObject o = Obj(t, active: false);
			o.tag = t;
			piece.obstacle.Add(o);
		}
		for (int i = 0; i < 5; i++)
			piece.antidotes.Add(Obj("Antidote", piece.gameObject, active: false));
		return piece;
	}

	static void OnDistinctWays(IEnumerable<GameObject> placed, BlockSticker piece)
	{
		// Child 2 is Lanes, after Attach and Gestures.
		Transform lanes = piece.transform.GetChild(2);
		// Twelve spots in all: each way plus its two sides.
		var spots = Enumerable.Range(0, 4).Select(lanes.GetChild).SelectMany(w => new[] { w, w.GetChild(0), w.GetChild(1) }).Select(t => t.position).ToList();
		var at = placed.Select(p => p.transform.position).ToList();
		Assert.All(at, p => Assert.Contains(p, spots));
		Assert.Equal(at.Count, at.Distinct().Count());
	}

	[Theory]
	[InlineData("PillarDown", new[] { 0, 1, 5 })]
	[InlineData("EnemyUp", new[] { 0, 1, 5, 6 })]
	[InlineData("Antidote", new[] { 0, 1, 2 })]
	[InlineData("InfinityVirus", new[] { 0, 1, 2, 5, 6 })]
	public void AStraightPieceSwitchesOnTheObstaclesItsPickKeeps(string tag, int[] dropped)
	{
		// Seven obstacles of one tag on spawner 0; dropped lists the indices expected to leave the
		// piece's obstacle list.
		BlockSticker piece = Piece("Straight", 0, Enumerable.Repeat(tag, 7).ToArray());
		List<GameObject> all = piece.obstacle.ToList();
		Engine.Frame();

		List<GameObject> kept = all.Where((o, i) => !dropped.Contains(i)).ToList();
		Assert.Equal(kept, piece.obstacle);
		Assert.All(kept, o => Assert.True(o.activeSelf));
		if (tag != "PillarDown")
			Assert.All(dropped, i => Assert.False(all[i].activeSelf));
		OnDistinctWays(kept, piece);
		// Each kept obstacle uses up one spot in piece.ways, out of twelve for most tags and nine
		// for PillarDown. For example, EnemyUp keeps indices 2, 3 and 4, leaving 12 - 3 = 9 ways,
		// while PillarDown keeps 2, 3, 4 and 6, leaving 9 - 4 = 5.
		Assert.Equal((tag == "PillarDown" ? 3 + 6 : 4 + 8) - kept.Count, piece.ways.Count);
	}

	[Fact]
	public void AStraightPieceSwitchesOnItsFirstAntidotes()
	{
		BlockSticker piece = Piece("Straight", 1);
		Engine.Frame();

		int on = piece.antidotes.Count(a => a.activeSelf);
		// Spawner 1 turns on between one and four antidotes, always the leading ones in the list,
		// each on its own spot.
		Assert.InRange(on, 1, 4);
		Assert.All(piece.antidotes.Take(on), a => Assert.True(a.activeSelf));
		OnDistinctWays(piece.antidotes.Take(on), piece);
		Assert.Equal(12 - on, piece.ways.Count);
	}

	[Theory]
	[InlineData(2, "InfinityVirusParent")]
	[InlineData(3, "PillarUpParent")]
	public void AStraightPieceSpawnsFromThePoolOnDistinctWays(int spawner, string name)
	{
		Pool(name);
		BlockSticker piece = Piece("Straight", spawner);
		Engine.Frame();

		GameObject[] spawned = Instances(name);
		// Spawner 2 places up to four pool copies and counts all twelve spots. Spawner 3 places up
		// to three and counts only the four ways.
		Assert.InRange(spawned.Length, 1, spawner == 2 ? 4 : 3);
		Assert.Equal((spawner == 2 ? 12 : 4) - spawned.Length, piece.ways.Count);
		OnDistinctWays(spawned, piece);
	}

	[Fact]
	public void AStraightPieceSpawnsASlideOnlyFirst()
	{
		Pool("PillarDown", "SlideDown");
		for (int seed = 0; seed < 20; seed++)
		{
			// Twenty seeds check the rule over many random picks: at most one slide, and at least
			// one way always left free.
			Random.InitState(seed);
			BlockSticker piece = Piece("Straight", 4);
			Engine.Frame();
			Assert.InRange(Instances("SlideDown").Length, 0, 1);
			Assert.Equal(4 - Instances("SlideDown").Length - Instances("PillarDown").Length, piece.ways.Count);
			Assert.NotEmpty(piece.ways);
			// Spawns go back to the pool and the piece is destroyed, so the next seed counts only
			// its own spawns.
			foreach (GameObject g in Instances("SlideDown").Concat(Instances("PillarDown")))
				pool.Despawn(g.transform);
			Object.Destroy(piece.gameObject);
		}
	}

	[Theory]
	[InlineData("Straight", 1)]
	[InlineData("Jn1", 1)]
	[InlineData("Jn2", 1)]
	[InlineData("Jn3", 2)]
	[InlineData("Jn4", 3)]
	[InlineData("Jn5", 2)]
	[InlineData("Jn6", 2)]
	public void SpawnTilePlacesTheNextPiecesAtTheAttachPoints(string tag, int count)
	{
		Pool();
		for (int i = 1; i < 7; i++)
		{
			// The pool maps FemaleP1–6 and FemaleJunctionP1–6 to Straight pieces on spawner 1, so
			// their copies turn on antidotes.
			pool.prefabs["FemaleP" + i] = Engine.Prefab(Piece("Straight", 1).gameObject).transform;
			pool.prefabs["FemaleJunctionP" + i] = Engine.Prefab(Piece("Straight", 1).gameObject).transform;
		}
		Add<Despawner>("Despawner").tag = "Respawn";
		BlockSticker piece = Piece(tag, 5);
		Engine.Frame();

		piece.SpawnTile();
		Engine.Frame();

		List<GameObject> spawned = Instances("Straight").Where(g => g != piece.gameObject).ToList();
		// The tag sets how many pieces follow, each on an attach point: one for Straight, Jn1 and
		// Jn2, two for Jn3, Jn5 and Jn6, and three for Jn4.
		Assert.Equal(count, spawned.Count);
		Assert.All(spawned, s => Assert.Contains(s.transform.position, new[] { 0, 10, 20 }.Select(x => new Vector3(x, 0, 50))));
		// OnOffer links to the next piece only after a Straight, and TiltGestures only after Jn1
		// or Jn2. When more than one piece follows, OnOff lists them all, ordered by x.
		Assert.Equal(tag == "Straight" ? spawned[0] : null, piece.GetComponentInChildren<OnOffer>().nextCliff);
		TiltGestures gestures = piece.GetComponentInChildren<TiltGestures>();
		Assert.Equal(tag == "Jn1" || tag == "Jn2" ? spawned[0] : null, gestures.nextCliff);
		Assert.Equal(count > 1 ? spawned : new List<GameObject>(), gestures.OnOff.OrderBy(g => g.transform.position.x).ToList());
		BlockSticker copy = spawned[0].GetComponent<BlockSticker>();
		bool Under(Transform t) => t == copy.transform || (t.parent != null && Under(t.parent));
		// A copy's ways and antidotes are its own children, and every prefab still has exactly its
		// four ways, so filling a copy leaves the prefab as it was.
		Assert.Equal(12 - copy.antidotes.Count(a => a.activeSelf), copy.ways.Count);
		Assert.All(copy.ways.Concat(copy.antidotes), w => Assert.True(Under(w.transform)));
		Assert.All(pool.prefabs.Values, p => Assert.Equal(4, p.GetComponent<BlockSticker>().ways.Count));
	}

	[Fact]
	public void DespawnReturnsPooledPiecesAndDestroysTheNamedOnes()
	{
		Pool("Tile");
		Despawner despawner = Add<Despawner>();
		Transform tile = pool.Spawn("Tile", Vector3.zero, Quaternion.identity);
		GameObject god = Obj("CGodFather"), current = Obj("CurrentCliff");
		despawner.deser.AddRange(new[] { tile.gameObject, god, current });

		despawner.Despawn();

		// The pooled tile goes back to the pool instead of being destroyed: it turns inactive, and
		// the next Spawn returns the same transform.
		Assert.False(tile.gameObject.activeSelf);
		Assert.Same(tile, pool.Spawn("Tile", Vector3.zero, Quaternion.identity));
		// The objects named CGodFather and CurrentCliff are destroyed, so they compare false, and
		// the list ends empty.
		Assert.False(god);
		Assert.False(current);
		Assert.Empty(despawner.deser);
	}

	static GameObject Lanes()
	{
		// Children a and b put Lanes at child index 2, as in Piece.
		GameObject tile = Obj("Tile");
		Obj("a", tile);
		Obj("b", tile);
		ObstacleManager lanes = Add<ObstacleManager>("Lanes", tile);
		lanes.spawnPoints = new GameObject[4];
		for (int k = 0; k < 4; k++)
		{
			// Lane k sits at x = 3k, with four nodes at z 0, 10, 20 and 30.
			lanes.spawnPoints[k] = Obj("Lane" + k, lanes.gameObject, x: k * 3);
			for (int n = 0; n < 4; n++)
				Obj("Node", lanes.spawnPoints[k], z: n * 10);
		}
		return tile;
	}

	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	public void SwipeBuildsOneLaneFewerThanTheWayCountAndRuns(int w)
	{
		CharacterMovement runner = Add<CharacterMovement>("Runner");
		Engine.Frame();
		runner.Swipe(Lanes(), w);
		// Swipe with w ways builds w - 1 lanes, so w - 2 is the last valid index.
		runner.iPath = w - 2;
		runner.runSpeed = 2;

		Engine.Run(1);

		// One second at runSpeed 2 advances 0.02 × 2 × 1 = 0.04 of the path, which on a path 30
		// long is z = 1.2. The runner stays in lane x = (w - 2) × 3 and faces +z.
		Assert.Equal(0.02f * 2 * 1, runner.currentPathPercent, 4);
		Assert.Equal((w - 2) * 3, runner.transform.position.x, 3);
		Assert.Equal(0.04f * 30, runner.transform.position.z, 2);
		Assert.Equal(1, (runner.transform.rotation * Vector3.forward).z, 3);
		runner.iPath = w - 1;
		// Lane w - 1 was never built, so the next frame indexes past the lane array.
		Assert.Throws<System.IndexOutOfRangeException>(() => Engine.Frame());
	}

	[Theory]
	[InlineData(2, 0, 0, 0)]
	[InlineData(3, 0, 1, 0)]
	[InlineData(3, 1, 1, 0)]
	[InlineData(4, 1, 2, 0)]
	[InlineData(4, 2, 2, 1)]
	[InlineData(5, 2, 3, 1)]
	[InlineData(5, 3, 3, 2)]
	public void LeftAndRightChangeLanesByTheWayCount(int w, int lane, int right, int left)
	{
		// Right stops at w - 2 and Left stops at 0: for w = 4, lane 2 goes right to 2 and left to
		// 1.
		CharacterMovement runner = Add<CharacterMovement>();
		runner.Swipe(Lanes(), w);
		runner.iPath = lane;
		runner.Right();
		Assert.Equal(right, runner.iPath);
		runner.iPath = lane;
		runner.Left();
		Assert.Equal(left, runner.iPath);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void PlayerWaySettingAlignsTheRunnerAndLaneZero(int lane)
	{
		CharacterMovement runner = Add<CharacterMovement>();
		runner.cubing = Obj("Cube", x: 2, z: 40);
		runner.transform.position = new Vector3(5, 1, 3);
		GameObject tile = Lanes();
		runner.Swipe(tile, 3);
		Transform lane0Root = tile.GetComponentInChildren<ObstacleManager>().spawnPoints[0].transform;
		Transform[] lane0 = Enumerable.Range(0, 4).Select(lane0Root.GetChild).ToArray();
		// Lane 0's nodes are shifted 4 along x before the call, so their return to x = 0 can be
		// seen.
		foreach (Transform t in lane0)
			t.position += new Vector3(4, 0, 0);
		runner.cubing.transform.position = new Vector3(7, 0, 40);
		runner.iPath = lane;

		runner.PlayerWaySetting();

		// The runner takes the cube's z of 40 but keeps its own x and y.
		Assert.Equal(new Vector3(5, 1, 40), runner.transform.position);
		Assert.All(lane0, t => Assert.Equal(0, t.position.x));
		// The cube moves to x = 0 only when the runner is on lane 0.
		Assert.Equal(lane == 0 ? 0 : 7, runner.cubing.transform.position.x);
	}

	[Theory]
	[InlineData("Road1", "Player", 350 + 100)]
	[InlineData("Road2", "Player", 350 + 100)]
	[InlineData("Road1", "Enemy", 0)]
	public void GroundTilerLeapfrogsTheOtherRoad(string entered, string tag, float z)
	{
		GroundTiler road1 = Add<GroundTiler>("Road1"), road2 = Add<GroundTiler>("Road2");
		foreach (GroundTiler r in new[] { road1, road2 })
		{
			(r.road1, r.road2) = (road1.gameObject, road2.gameObject);
			Box(r.gameObject, true);
			// The entered road sits at z 100 under the runner, and the other starts far back at
			// -500.
			r.transform.position = new Vector3(9, 0, r.name == entered ? 100 : -500);
		}
		GroundTiler other = entered == "Road1" ? road2 : road1;
		Vector3 before = other.transform.position;
		Box(Obj("Runner", x: 9, z: 100)).tag = tag;
		Engine.Frame();

		// A Player entering one road moves the other to x = 0 and z = 100 + 350 = 450; an Enemy
		// moves nothing.
		Assert.Equal(z == 0 ? before : new Vector3(0, 0, z), other.transform.position);
	}

	[Fact]
	public void LevelEnviActivatorLeavesOnlyTheChosenSetOn()
	{
		LevelEnviActivator envi = Add<LevelEnviActivator>();
		envi.Environment = Objs(2, true);
		envi.Grounds = Objs(2, true);
		envi.Roads = Objs(4, true);
		bool[] On(GameObject[] set) => set.Select(g => g.activeSelf).ToArray();

		// Desert turns on the first half of each set and Forest the second half.
		envi.DesertActivate();
		Assert.Equal(new[] { true, false }, On(envi.Environment));
		envi.ForestActivate();
		Assert.Equal(new[] { false, true }, On(envi.Environment));
		envi.DesertGroundActivate();
		Assert.Equal(new[] { true, false }, On(envi.Grounds));
		envi.ForestGroundActivate();
		Assert.Equal(new[] { false, true }, On(envi.Grounds));
		envi.DesertRoadActivate();
		Assert.Equal(new[] { true, true, false, false }, On(envi.Roads));
		envi.ForestRoadActivate();
		Assert.Equal(new[] { false, false, true, true }, On(envi.Roads));
	}

	[Theory]
	[InlineData("Player4", true)]
	[InlineData("Player", false)]
	public void ObjectsOnnerSwitchesOnForPlayer4(string tag, bool on)
	{
		ObjectsOnner onner = Add<ObjectsOnner>();
		Box(onner.gameObject, true);
		onner.Objects = Objs(2);
		Box(Obj()).tag = tag;
		// A Player4 collider touching the trigger turns the objects on, and Oning turns them all
		// off again.
		Engine.Frame();
		Assert.All(onner.Objects, o => Assert.Equal(on, o.activeSelf));

		onner.Oning();
		Assert.All(onner.Objects, o => Assert.False(o.activeSelf));
	}

	[Theory]
	[InlineData("Antidote", true)]
	[InlineData("Gold", true)]
	[InlineData("Gem", true)]
	[InlineData("Enemy", false)]
	public void MagnetAttractsAntidotesGoldAndGems(string tag, bool pulled)
	{
		Box(Add<MagnetAttraction>().gameObject, true);
		Obstacle item = Add<Obstacle>();
		item.tag = tag;
		Box(item.gameObject);
		Engine.Frame();
		// Only Antidote, Gold and Gem items touching the magnet's trigger get magnet1 set.
		Assert.Equal(pulled, item.magnet1);
	}
}
