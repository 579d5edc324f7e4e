[System.Serializable]
public class Damage {
	public float amount;
}
