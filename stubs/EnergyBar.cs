// Stand-in for Energy Bar Toolkit's EnergyBar: it keeps its values; it draws nothing.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent, valueMax;
}
