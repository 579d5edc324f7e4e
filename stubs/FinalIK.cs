// Stand-in for Final IK's AimIK (RootMotion.FinalIK): it keeps the solver's values; no IK is solved.
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class AimIK : MonoBehaviour
	{
		public IKSolverAim solver = new IKSolverAim();
	}

	[System.Serializable]
	public class IKSolverAim
	{
		public Transform target, transform;
		public float IKPositionWeight = 1f;
	}
}
