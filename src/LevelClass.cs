[System.Serializable]
public class LevelClass {
	public string levelName;
}
