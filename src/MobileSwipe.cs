using UnityEngine;
using RootMotion.FinalIK;

public class MobileSwipe : MonoBehaviour {
	public AimIK aimIK;
	public HumanGuns palm;
	public GameObject charDummy;
	public Animator anim;
	public bool death;
	public GameObject[] players;

	/// <summary>
	/// Only player i stays active.
	/// </summary>
	public void PlayerSet(int i){
		for (int p = 0; p < players.Length; p++)
			players [p].SetActive (p == i);
	}
}
