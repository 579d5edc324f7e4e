// Stand-in for Unity's UI (UnityEngine.UI): texts, buttons, the layout width and the grid layout.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class GridLayoutGroup : Behaviour
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

		public Constraint constraint;
	}

	public static class LayoutUtility
	{
		public static float GetPreferredWidth(RectTransform rect) => rect.width;
	}
}
