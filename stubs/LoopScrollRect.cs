// Stand-in for the LoopScrollRect plug-in's base class (UnityEngine.UI): the cells from
// itemTypeStart to itemTypeEnd lie side by side under content, made from cellPrefab, and each new
// cell gets the message ScrollCellIndex with its index; each LateUpdate hands UpdateItems the view's
// and the content's bounds along x.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public abstract class LoopScrollRect : MonoBehaviour
	{
		public enum MovementType { Unrestricted, Elastic }

		public int totalCount;
		public bool horizontal = true;
		public MovementType movementType = MovementType.Elastic;
		public RectTransform content;
		public GameObject cellPrefab;
		public float contentSpacing;
		protected int directionSign;
		protected float threshold;
		int itemTypeStart, itemTypeEnd;
		List<RectTransform> cells = new List<RectTransform>();

		protected virtual void Awake() { }

		protected abstract float GetSize(RectTransform item);

		protected abstract float GetDimension(Vector2 vector);

		protected abstract Vector2 GetVector(float value);

		protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

		protected float NewItemAtEnd()
		{
			if (itemTypeEnd >= totalCount)
				return 0;
			RectTransform cell = NewCell(cells.Count == 0 ? 0 : End(cells[cells.Count - 1]), itemTypeEnd);
			itemTypeEnd++;
			cells.Add(cell);
			return GetSize(cell);
		}

		protected float NewItemAtStart()
		{
			if (itemTypeStart <= 0)
				return 0;
			itemTypeStart--;
			RectTransform cell = NewCell(0, itemTypeStart);
			float size = GetSize(cell);
			cell.localPosition = new Vector3(cells[0].localPosition.x - size, 0, 0);
			cells.Insert(0, cell);
			return size;
		}

		protected float DeleteItemAtEnd() => cells.Count > 1 ? Delete(cells.Count - 1, ref itemTypeEnd, -1) : 0;

		protected float DeleteItemAtStart() => cells.Count > 1 ? Delete(0, ref itemTypeStart, 1) : 0;

		float Delete(int index, ref int itemType, int step)
		{
			RectTransform cell = cells[index];
			cells.RemoveAt(index);
			itemType += step;
			Destroy(cell.gameObject);
			return GetSize(cell);
		}

		RectTransform NewCell(float x, int index)
		{
			GameObject cell = Instantiate(cellPrefab, Vector3.zero, Quaternion.identity);
			cell.transform.parent = content;
			cell.transform.localPosition = new Vector3(x, 0, 0);
			Engine.Send(cell, "ScrollCellIndex", index);
			return (RectTransform)cell.transform;
		}

		float End(RectTransform cell) => cell.localPosition.x + GetSize(cell);

		void LateUpdate()
		{
			var view = (RectTransform)transform;
			float left = content.position.x + (cells.Count == 0 ? 0 : cells[0].localPosition.x);
			float right = content.position.x + (cells.Count == 0 ? 0 : End(cells[cells.Count - 1]));
			UpdateItems(Span(view.position.x, view.position.x + view.width), Span(left, right));
		}

		static Bounds Span(float min, float max) => new Bounds(new Vector3((min + max) / 2, 0, 0), new Vector3(max - min, 0, 0));
	}
}
