/*
 * Slides the old page off and the new page on vertically with an in-out sine ease over one second.
 * Subclass constructors add and start the new page at once and set the four Y positions. Update
 * interpolates those positions, and on finishing snaps the new page into place, begins it, and
 * destroys and removes the old page.
 */
using UnityEngine;

public class TransitionSlide : Transition
{
	/// <summary>
	/// Only the Up and Down subclasses can construct it, since they supply the start and end
	/// positions.
	/// </summary>
	protected TransitionSlide(Page fromPage, Page toPage) : base(fromPage, toPage)
	{
	}
	
	public override void Update(float time)
	{
		base.Update(time);
		
		if(_progress < 1.0f)
		{
			if(_fromPage != null)
			{
				_fromPage.y = NMMath.Lerp_clamp_ease(_fromPageStartY, _fromPageEndY, _progress, EaseMethods.easeMethodInOutSine);
			}
			_toPage.y = NMMath.Lerp_clamp_ease(_toPageStartY, _toPageEndY, _progress, EaseMethods.easeMethodInOutSine);
		}
		else
		{	
			_toPage.y = _toPageEndY;
			_toPage.Begin();
			_done = true;
		}
		
		if(_done)
		{
			if(_fromPage != null) {
				_fromPage.Destroy();
				_fromPage.RemoveFromContainer();
				_fromPage = null;
			}
		}
	}
	
	protected float _fromPageStartY;
	protected float _fromPageEndY;
	protected float _toPageStartY;
	protected float _toPageEndY;
}

public class TransitionSlideUp : TransitionSlide
{
	public TransitionSlideUp(Page fromPage, Page toPage, bool moveNewPageToBottom=false) : base(fromPage, toPage)
	{
		_addToStage.AddChild(_toPage);
		_addToStage.HandleFacetsChanged();
		if(moveNewPageToBottom == true)
		{
			_toPage.MoveToBack();
		}		
		_toPage.Start();
		
		_fromPageStartY = fromPage.y;
		// The distance the old page travels upward is one screen height, plus any part of the old
		// page below the screen's bottom and of the new page above its top. On a 960-high screen
		// with both pages fitting exactly, the extra terms are 0, so the old page ends at 960 and
		// the new page starts at -960.
		_fromPageEndY = Futile.screen.height + (-Futile.screen.halfHeight - _fromPage.bottomY) + (_toPage.topY - Futile.screen.halfHeight);
		_toPageStartY = -_fromPageEndY;
		_toPageEndY = toPage.y;
		_toPage.y = _toPageStartY;
	}
}

public class TransitionSlideDown : TransitionSlide
{
	public TransitionSlideDown(Page fromPage, Page toPage, bool moveNewPageToBottom=false) : base(fromPage, toPage)
	{
		_addToStage.AddChild(_toPage);
		_addToStage.HandleFacetsChanged();
		if(moveNewPageToBottom == true)
		{
			_toPage.MoveToBack();
		}
		_toPage.Start();
		
		_fromPageStartY = fromPage.y;
		// Mirror of the slide-up distance. It is negative, so the old page leaves downward and the
		// new page starts above the screen.
		_fromPageEndY = -Futile.screen.height - (-Futile.screen.halfHeight - _toPage.bottomY) - (_fromPage.topY - Futile.screen.halfHeight);
		_toPageStartY = -_fromPageEndY;
		_toPageEndY = toPage.y;
		_toPage.y = _toPageStartY;
	}
}
