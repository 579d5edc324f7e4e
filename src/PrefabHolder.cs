using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawn settings and flags shared by the level's spawners and LevelUI.
/// </summary>
public class PrefabHolder : MonoBehaviour {
	public int w, levelEndSteps, ip1, iportal1, presentLevelCount, gold, gem;
	public int[] InventoryAmount = new int[14];
	public List<GameObject> powers = new List<GameObject>();
	public bool GoldBool, GemBool, PortalEndBool, PortalDoubleCheck, Cloak, Freeze;
	public bool AntiDoteDoubler, AntiDoteTripler, GoldDoubler, GoldTripler, GemDoubler, GemTripler;
}
