using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

/// <summary>
/// Keeps the game's progress; Save writes what a level changes to the Easy Save file, and Awake reads
/// it back.
/// </summary>
public class SaveManager : MonoBehaviour {
	public float LevelSpeed;
	public int SelectedGun, SelectedCharacter, GunsUnlock, levelPresent, Crystals;
	public bool Sound, InfinityOn;
	public int[] GunUpgradeAmount, StoreUpgradeAmount, infiniteInformation;
	public List<LevelClass> list = new List<LevelClass>();
	public List<levelInfo> levelInformation = new List<levelInfo>();
	string fileLocation = "fileSav.txt";

	void Awake(){
		if (ES2.Exists (fileLocation + "?tag=levelInformation"))
			levelInformation = ES2.Load<List<levelInfo>> (fileLocation + "?tag=levelInformation");
		if (ES2.Exists (fileLocation + "?tag=infiniteInformation"))
			infiniteInformation = ES2.Load<int[]> (fileLocation + "?tag=infiniteInformation");
		if (ES2.Exists (fileLocation + "?tag=Crystals"))
			Crystals = ES2.Load<int> (fileLocation + "?tag=Crystals");
		if (ES2.Exists (fileLocation + "?tag=SelectedGun"))
			SelectedGun = ES2.Load<int> (fileLocation + "?tag=SelectedGun");
	}

	public void Save(){
		ES2.Save (levelInformation, fileLocation + "?tag=levelInformation");
		ES2.Save (infiniteInformation, fileLocation + "?tag=infiniteInformation");
		ES2.Save (Crystals, fileLocation + "?tag=Crystals");
		ES2.Save (SelectedGun, fileLocation + "?tag=SelectedGun");
	}

	public void VideoADShow(){
		if (Advertisement.IsReady ("rewardedVideo"))
			Advertisement.Show ("rewardedVideo");
	}
}
