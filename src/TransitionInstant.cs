/*
 * Completes the whole swap on the first Update, ignoring time: destroys the old page, then adds,
 * starts and begins the new one.
 */
using UnityEngine;

public class TransitionInstant : Transition
{
	public TransitionInstant(Page fromPage, Page toPage) : base(fromPage, toPage)
	{
	}
	
	public override void Update(float time)
	{
		if(_fromPage != null) {
			_fromPage.Destroy();
			_fromPage.RemoveFromContainer();
			_fromPage = null;
		}
		_addToStage.AddChild(_toPage);
		_toPage.Start();
		_toPage.Begin();
		_done = true;
	}
}
