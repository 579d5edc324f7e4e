/*
 * Tests the looping horizontal level list, built by List as a 3000-wide panel of 950-wide cells
 * fed by a three-entry level save. The tests run frames to check the cell layout, the scroll to
 * the last level, the edge movement modes, swipes from touch and mouse, and how cells are dropped
 * and made again as the content moves.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScrollTests : Scene
{
	static RectTransform Rect(string name) => new GameObject(name).AddComponent<RectTransform>();

	LoopHorizontalScrollRect List(int totalCount)
	{
		// Entry 0 is unlocked with best score 7, entry 1 is unlocked with 3 gems, and entry 2 is
		// locked with default values.
		save = Add<SaveManager>("SaveManager");
		save.levelInformation = new List<levelInfo> { new levelInfo { active = true, bestScore = 7 }, new levelInfo { active = true, noOfGem = 3 }, new levelInfo() };
		LoopHorizontalScrollRect scroll = Rect("Panel").gameObject.AddComponent<LoopHorizontalScrollRect>();
		scroll.Panel = scroll.gameObject;
		scroll.content = Rect("Content");
		scroll.content.parent = scroll.transform;
		scroll.Rect = scroll.content.gameObject;
		((RectTransform)scroll.transform).width = 3000;
		ScrollIndexCallback2 cell = Rect("Cell").gameObject.AddComponent<ScrollIndexCallback2>();
		((RectTransform)cell.transform).width = 950;
		cell.tag = "Cell";
		cell.coverButton = cell.gameObject.AddComponent<Button>();
		cell.coverButton.interactable = false;
		// Every Text field of the cell gets a child Text set to "-", so a cell with no level entry
		// keeps showing "-".
		foreach (var f in typeof(ScrollIndexCallback2).GetFields().Where(f => f.FieldType == typeof(Text)))
		{
			Text text = Add<Text>(f.Name, cell.gameObject);
			text.text = "-";
			f.SetValue(cell, text);
		}
		scroll.cellPrefab = Engine.Prefab(cell.gameObject);
		scroll.totalCount = totalCount;
		return scroll;
	}

	static void Move(LoopHorizontalScrollRect scroll, float x)
	{
		// Moves the content the scroll tracks, then runs one frame so the scroll reacts to the new
		// position.
		scroll.Rect.transform.localPosition = new Vector3(x, 0, 0);
		Engine.Frame();
	}

	[Fact]
	public void TheLevelListLaysOutTheCellsItMakesScrollsToTheLastLevelAndSwipesBack()
	{
		LoopHorizontalScrollRect scroll = List(4);
		// The list turns on between 0.06 and 0.1 seconds after start, and it then uses the
		// SaveManager's own levelInformation list.
		Engine.Run(0.06f);
		Assert.False(scroll.activate);
		Engine.Run(0.04f);
		Assert.True(scroll.activate);
		Assert.Same(save.levelInformation, scroll.levelInformation);

		var infos = scroll.blocks.Select(b => b.GetComponent<ScrollIndexCallback2>()).ToList();
		Assert.Equal(Instances("Cell"), scroll.blocks);
		// Cells sit at multiples of the 950 width. The fourth cell has no save entry, so its texts
		// stay "-" and its cover button stays off.
		Assert.Equal(new[] { 0f, 950, 1900, 2850 }, scroll.blocks.Select(b => b.transform.localPosition.x));
		Assert.Equal(new[] { true, true, false, false }, infos.Select(b => b.coverButton.interactable));
		Assert.Equal(new[] { "7", "0", "0", "-" }, infos.Select(b => b.bestScoreS.text));
		Assert.Equal(new[] { "0", "3", "0", "-" }, infos.Select(b => b.noOfGemS.text));

		scroll.horizontal = false;
		scroll.ToInfinity();
		Engine.Run(1);
		// After one second the content has moved three quarters of a cell (0.75 × -950 = -712.5).
		// By 2.1 seconds it rests at -950 with horizontal scrolling back on.
		Assert.Equal(-712.5f, scroll.Rect.transform.localPosition.x, 0.01f);
		Engine.Run(1.1f);
		Assert.Equal(-950, scroll.Rect.transform.localPosition.x);
		Assert.True(scroll.horizontal);

		// Past the start (x = 5) movement is elastic, inside the list it is unrestricted, and past
		// the end (-3000) horizontal scrolling stops.
		Move(scroll, 5);
		Assert.Equal(LoopScrollRect.MovementType.Elastic, scroll.movementType);
		Move(scroll, -100);
		Assert.Equal(LoopScrollRect.MovementType.Unrestricted, scroll.movementType);
		Move(scroll, -3000);
		Assert.False(scroll.horizontal);

		Engine.Touch(TouchPhase.Began, new Vector2(0, 0));
		Engine.Frame();
		// A touch moving 100 on x and 20 on y is a right swipe, which brings the content from
		// -3000 back to -2600 and turns scrolling on again.
		Engine.Touch(TouchPhase.Ended, new Vector2(100, 20));
		Move(scroll, -3000);
		Assert.Equal((Swipe.Right, -2600f, true), (LoopHorizontalScrollRect.SwipeDirection, scroll.Rect.transform.localPosition.x, scroll.horizontal));

		Engine.Click(Vector3.zero);
		Engine.Frame();
		// A half-unit mouse move is no swipe, but the move of 10 on x below is one.
		Engine.Release(new Vector3(0.5f, 0.5f));
		Engine.Frame();
		Assert.Equal(Swipe.None, LoopHorizontalScrollRect.SwipeDirection);
		Engine.Click(Vector3.zero);
		Engine.Frame();
		Engine.Release(new Vector3(10, -5));
		Move(scroll, -3000);
		Assert.Equal((Swipe.Right, -2600f, true), (LoopHorizontalScrollRect.SwipeDirection, scroll.Rect.transform.localPosition.x, scroll.horizontal));
		Engine.Frame();
		// The swipe direction lasts one frame and is reset to None on the next.
		Assert.Equal(Swipe.None, LoopHorizontalScrollRect.SwipeDirection);
	}

	[Theory]
	[InlineData(GridLayoutGroup.Constraint.FixedColumnCount, true)]
	[InlineData(GridLayoutGroup.Constraint.FixedRowCount, false)]
	public void AwakeLogsAnErrorForAGridThatIsNotInRows(GridLayoutGroup.Constraint constraint, bool logged)
	{
		LoopHorizontalScrollRect scroll = List(1);
		scroll.content.gameObject.AddComponent<GridLayoutGroup>().constraint = constraint;
		var error = new StringWriter();
		// Error output goes to a StringWriter for one frame so the logged text can be checked; a
		// stderr writer is put back afterwards.
		System.Console.SetError(error);
		Engine.Frame();
		System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
		Assert.Equal(logged, error.ToString().Contains("unsupported GridLayoutGroup constraint"));
	}

	[Fact]
	public void CellsAreRemovedBeyondTheThresholdAndMadeAgainAtTheStart()
	{
		LoopHorizontalScrollRect scroll = List(4);
		Engine.Run(0.1f);
		// Moving the content 3000 left leaves only the last cell; moving it back makes the other
		// three again under the content.
		scroll.content.position = new Vector3(-3000, 0, 0);
		Engine.Run(0.1f);
		Assert.Equal(new[] { 2850f }, Instances("Cell").Select(c => c.transform.localPosition.x));

		scroll.content.position = Vector3.zero;
		Engine.Run(0.1f);
		Assert.Equal(new[] { 0f, 950, 1900, 2850 }, Instances("Cell").Select(c => c.transform.localPosition.x).OrderBy(x => x));
		Assert.DoesNotContain(Instances("Cell"), c => c.transform.parent != scroll.content);
	}
}
