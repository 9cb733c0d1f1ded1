using UnityEngine;
using System.Collections.Generic;

public enum FSpacerType
{
	Horizontal,
	Vertical
}

/// <summary>
/// Lays its children out in a row (left to right) or a column (top to bottom), spacing apart,
/// the whole block centred on the spacer with the margins around it. Only the main axis is set,
/// so an offset given across it (a y in a row, an x in a column) stays. Static children are
/// left where they are put and do not count towards the size.
/// </summary>
public class FSpacer : FContainer
{
	private FSpacerType _type;
	private List<FNode> _layoutChildren = new List<FNode>();
	private float _width;
	private float _height;

	public float spacing = Defines.GUI_SPACING;
	public float marginTop;
	public float marginBottom;
	public float marginLeft;
	public float marginRight;

	// When true every AddChild lays the children out again at once.
	public bool autoUpdate;

	public FSpacer(FSpacerType type, bool autoUpdate = true)
	{
		_type = type;
		this.autoUpdate = autoUpdate;
		UpdatePositions();
	}

	/// <summary>
	/// Width of the laid-out children with spacing and margins, in the spacer's own space. Set
	/// by UpdatePositions; a caller may set it to force a width.
	/// </summary>
	public float width
	{
		get { return _width; }
		set { _width = value; }
	}

	public float height
	{
		get { return _height; }
		set { _height = value; }
	}

	public new void AddChild(FNode node)
	{
		_layoutChildren.Remove(node);
		_layoutChildren.Add(node);
		base.AddChild(node);
		if (autoUpdate)
		{
			UpdatePositions();
		}
	}

	public void AddStaticChild(FNode node)
	{
		_layoutChildren.Remove(node);
		base.AddChild(node);
	}

	public void UpdatePositions()
	{
		// Children taken out (or moved to another container) since they were added drop out.
		_layoutChildren.RemoveAll(node => node.container != this);

		int count = _layoutChildren.Count;
		Rect[] bounds = new Rect[count];
		float along = 0.0f;
		float across = 0.0f;
		for (int i = 0; i < count; i++)
		{
			bounds[i] = GetScaledBounds(_layoutChildren[i]);
			if (_type == FSpacerType.Horizontal)
			{
				along += bounds[i].width;
				across = Mathf.Max(across, bounds[i].height);
			}
			else
			{
				along += bounds[i].height;
				across = Mathf.Max(across, bounds[i].width);
			}
		}
		if (count > 1)
		{
			along += spacing * (count - 1);
		}

		// The block sits in the middle of the box that the margins leave.
		float centreX = (marginLeft - marginRight) * 0.5f;
		float centreY = (marginBottom - marginTop) * 0.5f;

		if (_type == FSpacerType.Horizontal)
		{
			_width = along + marginLeft + marginRight;
			_height = across + marginTop + marginBottom;
			float cursor = centreX - along * 0.5f;
			for (int i = 0; i < count; i++)
			{
				_layoutChildren[i].x = cursor - bounds[i].xMin;
				cursor += bounds[i].width + spacing;
			}
		}
		else
		{
			_width = across + marginLeft + marginRight;
			_height = along + marginTop + marginBottom;
			float cursor = centreY + along * 0.5f;
			for (int i = 0; i < count; i++)
			{
				_layoutChildren[i].y = cursor - bounds[i].yMax;
				cursor -= bounds[i].height + spacing;
			}
		}
	}

	/// <summary>
	/// The node's bounds around its own origin, scaled as its parent sees it (rotation left out).
	/// </summary>
	private static Rect GetScaledBounds(FNode node)
	{
		Rect r = GetLocalBounds(node);
		float x1 = r.xMin * node.scaleX;
		float x2 = r.xMax * node.scaleX;
		float y1 = r.yMin * node.scaleY;
		float y2 = r.yMax * node.scaleY;
		return Rect.MinMaxRect(Mathf.Min(x1, x2), Mathf.Min(y1, y2), Mathf.Max(x1, x2), Mathf.Max(y1, y2));
	}

	private static Rect GetLocalBounds(FNode node)
	{
		if (node is FSpacer)
		{
			FSpacer spacer = (FSpacer)node;
			return new Rect(-spacer.width * 0.5f, -spacer.height * 0.5f, spacer.width, spacer.height);
		}
		if (node is FButton)
		{
			return GetBoundsInParent(((FButton)node).sprite);
		}
		if (node is FSprite)
		{
			return ((FSprite)node).textureRect;
		}
		if (node is FLabel)
		{
			return ((FLabel)node).textRect;
		}
		if (node is FPseudoHtmlText)
		{
			FPseudoHtmlText text = (FPseudoHtmlText)node;
			return new Rect(-text.width * 0.5f, -text.height * 0.5f, text.width, text.height);
		}
		if (node is FContainer)
		{
			FContainer container = (FContainer)node;
			bool any = false;
			Rect union = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
			for (int i = 0; i < container.GetChildCount(); i++)
			{
				Rect child = GetBoundsInParent(container.GetChildAt(i));
				union = any ? Rect.MinMaxRect(Mathf.Min(union.xMin, child.xMin), Mathf.Min(union.yMin, child.yMin), Mathf.Max(union.xMax, child.xMax), Mathf.Max(union.yMax, child.yMax)) : child;
				any = true;
			}
			return union;
		}
		return new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	}

	private static Rect GetBoundsInParent(FNode node)
	{
		Rect r = GetScaledBounds(node);
		return new Rect(r.x + node.x, r.y + node.y, r.width, r.height);
	}
}
