using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	public void InterstialOnOff(bool on){
		if (on && Advertisement.IsReady ())
			Advertisement.Show ();
	}
}
