using UnityEngine;

public class PlayerDeath : MonoBehaviour {
	public int HP = 1000;
	private LevelUI levelUI;

	void Awake(){
		levelUI = GameObject.Find ("Canvas").GetComponent<LevelUI> ();
	}

	/// <summary>
	/// The health bar follows HP; only the hit that takes HP from above 0 to 0 or below calls Dead.
	/// </summary>
	public void ApplyDamagePlayer(int damage){
		bool alive = HP > 0;
		HP -= damage;
		levelUI.health.valueCurrent = HP;
		if (alive && HP <= 0)
			levelUI.Dead ();
	}
}
