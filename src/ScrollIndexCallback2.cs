using UnityEngine;
using UnityEngine.UI;

public class ScrollIndexCallback2 : MonoBehaviour {
	public Button coverButton;
	public Text presentScoreS, bestScoreS, noOfKillsS, noOfVirusS, noOfAntidoteS, noOfGoldS, noOfGemS;

	void ScrollCellIndex(int idx){
		LoopHorizontalScrollRect scroll = GetComponentInParent<LoopHorizontalScrollRect> ();
		scroll.blocks.Add (gameObject);
		scroll.LayOuts ();
	}
}
