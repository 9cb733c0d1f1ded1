/*
 * Base class for screens: it stores the page type and the screen's top and bottom edges as bounds,
 * and hooks HandleUpdate into per-frame updates; subclasses override the empty Start, Begin,
 * HandleUpdate and Destroy methods.
 */
using UnityEngine;

public class Page : FContainer
{
	public PageTypes type;

	protected float _topY;

	protected float _bottomY;

	public float topY
	{
		get
		{
			return _topY;
		}
	}

	public float bottomY
	{
		get
		{
			return _bottomY;
		}
	}

	public Page(PageTypes type)
	{
		this.type = type;
		_topY = Futile.screen.halfHeight;
		_bottomY = -Futile.screen.halfHeight;
		// The delegate is bound to a virtual method, so a subclass's override of HandleUpdate is
		// the one called each frame.
		ListenForUpdate(HandleUpdate);
	}

	public virtual void Destroy()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Begin()
	{
	}

	public virtual void HandleUpdate()
	{
	}
}
