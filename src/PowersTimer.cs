using UnityEngine;

public class PowersTimer : MonoBehaviour {
	public float fullTime = 10f;
	public float timeLeft;
	public GameObject power;
	public bool powerShieldBool;

	public void StartingTime(){
		timeLeft = fullTime;
	}

	/// <summary>
	/// Counts down on scaled time; at 0 the power and this object switch off.
	/// </summary>
	void Update(){
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) {
			if (power)
				power.SetActive (false);
			gameObject.SetActive (false);
		}
	}
}
