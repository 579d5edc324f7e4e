[System.Serializable]
public class levelInfo {
	public bool active;
	public int presentScore, bestScore, noOfKills, noOfVirus, noOfAntidote, noOfGold, noOfGem;
}
