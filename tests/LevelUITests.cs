/*
 * Tests of the in-level interface: they set state on the save manager, the prefab holder and the
 * LevelUI through the Scene helpers, drive frames or call LevelUI methods directly, and compare
 * counters, panels, time scale and ES2 save entries with expected values. ES2 keys are the shared
 * file name in file plus a tag. Some buttons and fields are reached by reflection from a string
 * name, so a rename fails only at run time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelUITests : Scene
{
	const string file = "fileSav.txt?tag=";

	/// <summary>
	/// Rows give mode, level name and which of the two players ends up active; names must match
	/// exactly, spaces included.
	/// </summary>
	[Theory]
	[InlineData(true, "Any", false, true)]
	[InlineData(false, "Desert   (Four Lanes)", true, false)]
	[InlineData(false, "Forest    (Two Lanes)", false, true)]
	[InlineData(false, "Forest   (Four Lanes)", false, false)]
	public void StartSetsThePlayerForTheModeAndLevel(bool infinite, string level, bool player0, bool player1)
	{
		Level(infinite, level);
		save.SelectedCharacter = 1;
		ui.players[0].SetActive(false);
		ui.players[1].SetActive(false);
		Engine.Frame();
		Assert.Equal((player0, player1), (ui.players[0].activeSelf, ui.players[1].activeSelf));
		Assert.Equal(infinite, ui.distanceObj.activeSelf);
	}

	[Fact]
	public void StartLoadsTheBulletsAndPromptsAnEmptyGun()
	{
		Level();
		// Values saved before the first frame are what start-up loads; an empty gun shows prompt
		// 1, not 3.
		ES2.Save(0, file + "bullet");
		ES2.Save(55, file + "bulletMax");
		Engine.Frame();
		Assert.Equal((0, 55), (ui.bullet.valueCurrent, ui.bulletMax.valueCurrent));
		Assert.True(ui.BulletReload[1].activeSelf);
		Assert.False(ui.BulletReload[3].activeSelf);
	}

	/// <summary>
	/// Rows give w and the highest gold and gem values seen over 150 frames of each roll.
	/// </summary>
	[Theory]
	[InlineData(2, 1, 1)]
	[InlineData(3, 3, 2)]
	[InlineData(4, 4, 4)]
	[InlineData(5, 6, 5)]
	public void PowersRollGoldAndGemByTheWayCountEveryStep(int w, int maxGold, int maxGem)
	{
		Level();
		ph.w = w;
		Engine.Frame();
		int gold = 0, gem = 0;
		ui.goldPActivated = true;
		for (int i = 0; i < 150; i++, gold = System.Math.Max(gold, ph.gold))
		{
			Engine.Frame();
			Assert.False(ph.GemBool);
		}
		ui.goldPActivated = false;
		ui.gemPActivated = true;
		for (int i = 0; i < 150; i++, gem = System.Math.Max(gem, ph.gem))
		{
			Engine.Frame();
			Assert.False(ph.GoldBool);
		}
		Assert.Equal((maxGold, maxGem), (gold, gem));
	}

	[Fact]
	public void GoldAndGemRollEvery8To15SecondsAndEscapePauses()
	{
		Level();
		Engine.Frame();
		Assert.InRange(ui.nextFire, 8.02f, 15.02f);
		ph.GoldBool = ph.GemBool = true;
		// The raised flags and -1 values are markers: they hold until just before nextFire and are
		// rolled over within 0.1 seconds after it.
		ph.gold = ph.gem = -1;
		Engine.Run(ui.nextFire - Time.time - 0.05f);
		Assert.Equal((true, true, -1, -1), (ph.GoldBool, ph.GemBool, ph.gold, ph.gem));
		Engine.Run(0.1f);
		Assert.True(!ph.GoldBool || ph.gold > 0);
		Assert.True(!ph.GemBool || ph.gem > 0);
		Assert.NotEqual((true, true, -1, -1), (ph.GoldBool, ph.GemBool, ph.gold, ph.gem));

		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.True(ui.Pause.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void InfiniteDistanceAddsUpTheActivePlayersMovement()
	{
		Level(true);
		Engine.Frame();
		// 2.6 units show as 2 and the total 3.1 after the next 0.5 as 3, so whole units of the
		// summed movement are counted.
		ui.players[0].transform.position += new Vector3(2.6f, 0, 0);
		Engine.Frame();
		Assert.Equal(2, ui.distance.valueCurrent);
		ui.players[0].transform.position += new Vector3(0, 0, 0.5f);
		Engine.Frame();
		Assert.Equal(3, ui.distance.valueCurrent);
	}

	[Fact]
	public void PickupsAndAliensScoreByTheMultiplier()
	{
		Level();
		ui.scoremultiplier = 2;
		ui.LevelInterface(ObstacleCategory.Antidote);
		ui.LevelInterface(ObstacleCategory.Gem);
		ui.LevelInterface(ObstacleCategory.Gold);
		// With multiplier 2 the three pickups give a score of 6.
		Assert.Equal((1, 1, 1, 6), (ui.anti.valueCurrent, ui.gem.valueCurrent, ui.gold.valueCurrent, ui.score.valueCurrent));
		Assert.Equal((1, 1, 1), (ui.antidotes, ui.gems, ui.golds));
		// The expected 14 × 20 takes Health to TriplerScore as fourteen categories, each worth 20
		// at this multiplier.
		for (var power = ObstacleCategory.Health; power <= ObstacleCategory.TriplerScore; power++)
			ui.LevelInterface(power);
		Assert.Equal(6 + 14 * 20, ui.score.valueCurrent);
		ui.AlienScore(AlienType.Grey3);
		// Grey3's 30 points double to 60.
		Assert.Equal(6 + 280 + 60, ui.score.valueCurrent);
	}

	[Fact]
	public void TheLevelEndShowsThePortalAndEndsThePowers()
	{
		Level();
		ph.levelEndSteps = 2;
		Engine.Frame();
		ui.End();
		Assert.Equal(new[] { true, true, false, false, true }, ui.PortalObjs.Select(p => p.activeSelf));
		Assert.Equal((1000, 1000), (ph.ip1, ph.iportal1));
		ph.powers.Add(Obj());
		ui.EndWait();
		// EndWait leaves the power list holding only the Power20 prefab, dropping the object just
		// added.
		Assert.Equal(new[] { pool.prefabs["Power20"].gameObject }, ph.powers);
		Assert.True(ph.PortalEndBool);
		ui.PortalDoubleCheckk();
		Engine.Run(2.9f);
		Assert.False(ph.PortalDoubleCheck);
		Engine.Run(0.2f);
		Assert.True(ph.PortalDoubleCheck);
	}

	[Fact]
	public void LevelScorePosterStoresTheResultsThatARestartReadsBack()
	{
		Level();
		ph.presentLevelCount = 1;
		save.levelInformation[1].bestScore = 5;
		ES2.Save(4, file + "Gold");
		Engine.Frame();
		(ui.score.valueCurrent, ui.noOfKills, ui.noOfVirus, ui.antidotes, ui.golds, ui.gems) = (9, 2, 3, 4, 5, 6);

		// Posting level 1 with score 9 beats the stored best of 5, unlocks level 2 and adds the 5
		// gold to the saved 4.
		ui.LevelScorePoster();
		// After the reset a fresh SaveManager reads the saved entries back for the checks below.
		Engine.Reset();
		SaveManager restarted = Add<SaveManager>("SaveManager");
		Engine.Frame();

		levelInfo info = restarted.levelInformation[1];
		Assert.True(restarted.levelInformation[2].active);
		Assert.Equal((9, 9, 2, 3, 4, 5, 6), (info.presentScore, info.bestScore, info.noOfKills, info.noOfVirus, info.noOfAntidote, info.noOfGold, info.noOfGem));
		Assert.Equal((4, 9, 6, 10, 100), (ES2.Load<int>(file + "Antidote"), ES2.Load<int>(file + "Gold"), ES2.Load<int>(file + "Gem"), ES2.Load<int>(file + "bullet"), ES2.Load<int>(file + "bulletMax")));
		ui.score.valueCurrent = 1;
		ui.LevelScorePoster();
		Assert.Equal(9, save.levelInformation[1].bestScore);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LevelModeEndFillsTheBarsOfTheMode(bool infinite)
	{
		Level(infinite);
		ph.presentLevelCount = 2;
		// All stored infinite totals are 1 except the best score 50 at index 6 and 3 at index 8.
		save.infiniteInformation = new[] { 1, 1, 1, 1, 1, 1, 50, 1, 3 };
		Engine.Frame();
		(ui.score.valueCurrent, ui.noOfKills, ui.noOfVirus, ui.antidotes, ui.golds, ui.gems, ui.distance.valueCurrent) = (9, 2, 3, 4, 5, 6, 7);

		ui.LevelModeEnd();

		int[] bars = ui.LevelModeEndBars.Select(b => b.valueCurrent).ToArray();
		// Level mode fills bars 0 to 6 with the level count 2 and the run's score and counts and
		// leaves bars 7 on at 0; infinite mode fills only 7 on.
		Assert.Equal(infinite ? new int[7] : new[] { 2, 9, 2, 3, 4, 5, 6 }, bars.Take(7));
		Assert.Equal(infinite ? new[] { 9, 50, 2, 3, 4, 5, 6, 7, 7 } : new int[9], bars.Skip(7));
		if (infinite)
		{
			ui.InfiniteScore();
			// The first six entries add this run to the old totals, e.g. 1 + 9 = 10; index 6 keeps
			// 50 over the score 9, index 7 goes from 1 to 2 and index 8 from 3 to the distance 7.
			Assert.Equal(new[] { 10, 3, 4, 5, 6, 7, 50, 2, 7 }, ES2.Load<int[]>(file + "infiniteInformation"));
		}
	}

	/// <summary>
	/// Rows give the LevelUI method, mode, scene index and whether infiniteInformation[7] becomes
	/// 1, which only MainMenu and DeadPlayAgain do in infinite mode.
	/// </summary>
	[Theory]
	[InlineData("MainMenu", false, 1, false)]
	[InlineData("MainMenu", true, 1, true)]
	[InlineData("MainMenuPause", true, 1, false)]
	[InlineData("DeadPlayAgain", false, 2, false)]
	[InlineData("DeadPlayAgain", true, 2, true)]
	[InlineData("DeadPlayAgainPause", false, 2, false)]
	[InlineData("DeadPlayAgainPause", true, 2, false)]
	public void MenuButtonsLoadTheirScene(string button, bool infinite, int scene, bool banks)
	{
		Level(infinite);
		ph.presentLevelCount = 2;
		Engine.Frame();
		ui.Paused();
		Assert.Equal((0f, true), (Time.timeScale, ui.Pause.activeSelf));

		typeof(LevelUI).GetMethod(button).Invoke(ui, null);

		Assert.Equal((1f, true, scene), (Time.timeScale, ui.loading.activeSelf, Engine.LoadedScene));
		Assert.Equal(banks ? 1 : 0, save.infiniteInformation[7]);
		// Only the Dead buttons in level mode store the present level, here 2.
		Assert.Equal(!infinite && button.StartsWith("Dead") ? 2 : 0, save.levelPresent);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AWatchedVideoClaimsACrystal(bool infinite)
	{
		Level(infinite);
		Engine.Frame();
		ui.VideoAD();
		Assert.Equal(1, save.Crystals);
		ui.VideoButtonClaim();
		Assert.Equal((2, 2), (save.Crystals, (infinite ? ui.crysInfinite : ui.crys).valueCurrent));
		Assert.Equal(2, ES2.Load<int>(file + "Crystals"));
	}

	[Fact]
	public void TheInventoryShowsItsCountsAndUsesHealthAndBullets()
	{
		Level();
		Engine.Frame();
		ph.InventoryAmount = Enumerable.Range(0, 14).ToArray();
		ui.GameInventory();
		Assert.Equal(Enumerable.Range(0, 14).Select(i => i.ToString()), ui.InventoryTexts.Select(t => t.text));
		Assert.Equal((true, 0f), (ui.Inventory.activeSelf, Time.timeScale));
		ui.Pause.SetActive(true);
		ui.GunsCollection.SetActive(true);
		ui.GameInventoryCancel();
		Assert.False(ui.Inventory.activeSelf || ui.Pause.activeSelf || ui.GunsCollection.activeSelf);
		Assert.Equal(1, Time.timeScale);

		ui.GameInventoryUsage(0);
		// With a count of 0 the health slot changes nothing, and the save file exists afterwards.
		Assert.Equal((0, 1000, 1000), (ph.InventoryAmount[0], playerDeath.HP, ui.health.valueCurrent));
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "fileSav.txt")));
		ph.InventoryAmount[0] = 1;
		save.StoreUpgradeAmount[0] = 3;
		// With one item and upgrade level 3 the health slot raises HP and the bar to 1700.
		ui.GameInventoryUsage(0);
		Assert.Equal((0, 1700, 1700), (ph.InventoryAmount[0], playerDeath.HP, ui.health.valueCurrent));
		ui.bullet.valueCurrent = 0;
		save.StoreUpgradeAmount[5] = 6;
		// The bullet slot, 5 from the range, drops to 4 and with upgrade 6 sets the reserve to 650
		// and saves it.
		ui.GameInventoryUsage(5);
		Assert.Equal((4, 650, 650), (ph.InventoryAmount[5], ui.bulletMax.valueCurrent, ES2.Load<int>(file + "bulletMax")));
		Assert.True(ui.BulletReload[1].activeSelf);
	}

	/// <summary>
	/// Rows give the inventory slot, the LevelUI field of its power object, the score multiplier
	/// while it runs, and the tag whose inactive children it activates.
	/// </summary>
	[Theory]
	[InlineData(1, "magnet", 1, null)]
	[InlineData(2, "shield", 1, null)]
	[InlineData(3, "cloak", 1, null)]
	[InlineData(4, "freezer", 1, null)]
	[InlineData(6, "scoreDouble", 2, null)]
	[InlineData(7, "scoreTriple", 3, null)]
	[InlineData(8, "antiDouble", 1, "DoublerAntidote")]
	[InlineData(9, "antiTriple", 1, "TriplerAntidote")]
	[InlineData(10, "goldDouble", 1, "DoublerGold")]
	[InlineData(11, "goldTriple", 1, "TriplerGold")]
	[InlineData(12, "gemDouble", 1, "DoublerGem")]
	[InlineData(13, "gemTriple", 1, "TriplerGem")]
	public void AnInventoryPowerRunsForItsTime(int slot, string power, int multiplier, string tag)
	{
		Level();
		GameObject tagged = Obj("Tagged");
		tagged.tag = tag ?? "None";
		GameObject child = Obj("Child", tagged, active: false);
		Engine.Frame();
		ph.InventoryAmount[slot] = 1;
		ph.Cloak = ph.Freeze = true;
		// slot ^ 1 is the paired slot, such as 2 with 3 or 10 with 11; the pair's flag is cleared
		// for slots 6 and up and left set below 6.
		ui.obstacleTypeBool[slot ^ 1] = true;
		var powerObject = (GameObject)typeof(LevelUI).GetField(power).GetValue(ui);

		ui.GameInventoryUsage(slot);

		Assert.Equal((0, multiplier, true, 10f), (ph.InventoryAmount[slot], ui.scoremultiplier, powerObject.activeSelf, powerObject.GetComponent<PowersTimer>().timeLeft));
		Assert.Equal(slot < 6, ui.obstacleTypeBool[slot ^ 1]);
		Assert.Equal(tag != null, child.activeSelf);
		Assert.Equal((slot != 3, slot != 4), (ph.Cloak, ph.Freeze));
		Assert.Equal(slot == 1, powerObject.GetComponent<PowersTimer>().powerShieldBool);
		string[] flags = { "AntiDoteDoubler", "AntiDoteTripler", "GoldDoubler", "GoldTripler", "GemDoubler", "GemTripler" };
		// Slots 8 to 13 map in pairs, (slot - 8) / 2, to antidote, gold and gem; an even slot sets
		// only the doubler and an odd one both, so slot 11 sets GoldDoubler and GoldTripler.
		Assert.Equal(flags.Select((f, i) => slot >= 8 && i / 2 == (slot - 8) / 2 && (i % 2 == 0 || slot % 2 == 1)), flags.Select(f => (bool)typeof(PrefabHolder).GetField(f).GetValue(ph)));
		// Time scale is set to 1 so the 10.1-second run counts the ten-second timer down.
		Time.timeScale = 1;
		Engine.Run(10.1f);
		Assert.Equal((false, 1), (powerObject.activeSelf, ui.scoremultiplier));
		ui.GameInventoryUsage(slot);
		Assert.Equal(0, ph.InventoryAmount[slot]);
	}

	[Fact]
	public void TheCloakSwapsTheMaterialsUntilItsTimeRunsOut()
	{
		Level();
		Engine.Frame();
		ph.InventoryAmount[3] = 1;
		ui.GameInventoryUsage(3);
		// The cloak renderers, then the gun renderers, take cloakMaterial2 entries 0, 0, 0, 1, 0
		// in that order.
		Assert.Equal(new[] { 0, 0, 0, 1, 0 }.Select(i => ui.cloakMaterial2[i]), ui.cloakMeshRenderer.Concat<Renderer>(ui.gunMeshRenderer).Select(r => r.material));
		Time.timeScale = 1;
		Engine.Run(10.1f);
		Assert.Equal(ui.cloakMaterial1.Concat(ui.cloakMaterial3), ui.cloakMeshRenderer.Concat<Renderer>(ui.gunMeshRenderer).Select(r => r.material));
	}

	[Fact]
	public void UnlockedGunsCanBeSelected()
	{
		Level();
		save.GunsUnlock = 1;
		save.GunUpgradeAmount[0] = 4;
		Engine.Frame();

		ui.GunsUnlockText();
		Assert.Equal((0f, true), (Time.timeScale, ui.GunsCollection.activeSelf));
		Assert.Equal(new[] { false, true, true, true }, ui.GunsLockText.Select(g => g.activeSelf));
		Assert.Equal(new[] { true, false }, new[] { 1, 3 }.Select(i => ui.GunsLockText[i].GetComponent<UnityEngine.UI.Button>().interactable));
		Assert.True(ui.GunsSelectText[1].activeSelf);

		ui.SelectGun(1);
		Assert.Equal(new[] { false, true, false }, ui.GunsSelectedText.Select(g => g.activeSelf));
		Assert.Equal(1, save.SelectedGun);
		Assert.Same(human.guns[1], human.gun);
		Assert.Equal(new[] { false, true, false }, human.guns.Select(g => g.activeSelf));
		Assert.Equal(1, human.anim.GetLayerWeight(3));
		ui.SelectGun(0);
		// Gun 0 at upgrade 4 deals 200, as in the StartArms rows.
		Assert.Equal(200, human.guns[0].GetComponent<Guns>().damage);
	}
}
