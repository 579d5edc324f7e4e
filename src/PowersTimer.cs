using UnityEngine;

public class PowersTimer : MonoBehaviour {
	public float fullTime = 10f;
	public float timeLeft;
	public GameObject power;
	public bool powerShieldBool;
	private LevelUI levelUI;

	void Awake(){
		levelUI = GameObject.Find ("Canvas").GetComponent<LevelUI> ();
	}

	public void StartingTime(){
		timeLeft = fullTime;
	}

	/// <summary>
	/// Counts down on scaled time; at 0 the power ends: the cloak's materials are restored, the
	/// score multiplier goes back to 1, and the power and this object switch off.
	/// </summary>
	void Update(){
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) {
			if (power)
				power.SetActive (false);
			if (gameObject == levelUI.cloak)
				levelUI.CloakMaterial2To1 ();
			if (gameObject == levelUI.scoreDouble || gameObject == levelUI.scoreTriple)
				levelUI.scoremultiplier = 1;
			gameObject.SetActive (false);
		}
	}
}
