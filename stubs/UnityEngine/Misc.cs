// Stand-in for the Unity engine's plain holders (UnityEngine): animator, renderers, materials, light
// and sound, which keep what they are given and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<int, float> layers = new Dictionary<int, float>();
		Dictionary<string, bool> flags = new Dictionary<string, bool>();

		public void SetLayerWeight(int layerIndex, float weight) => layers[layerIndex] = weight;

		public float GetLayerWeight(int layerIndex) => layers.TryGetValue(layerIndex, out float w) ? w : 0;

		public void SetTrigger(string name) => flags[name] = true;

		public void SetBool(string name, bool value) => flags[name] = value;

		public bool GetBool(string name) => flags.TryGetValue(name, out bool v) && v;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer { }

	public class Material : Object { }

	public class Light : Behaviour { }

	public class AudioClip : Object { }
}

namespace UnityEngine.SceneManagement
{
	// Scenes are not rebuilt: the scene asked for is recorded in Engine.LoadedScene.
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine.LoadedScene = sceneBuildIndex;
	}
}

namespace UnityEngine.Advertisements
{
	// Stand-in for the ad service: no ad network is here, so no ad is ever ready and none is shown.
	public static class Advertisement
	{
		public static bool IsReady(string placementId = null) => false;

		public static void Show(string placementId = null) { }
	}
}
