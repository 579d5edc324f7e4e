using UnityEngine;

public class OnOffer : MonoBehaviour {
	public GameObject nextCliff;
}
