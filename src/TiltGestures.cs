using UnityEngine;
using System.Collections.Generic;

public class TiltGestures : MonoBehaviour {
	public List<GameObject> OnOff = new List<GameObject>();
	public GameObject nextCliff;
}
