/*
 * Fades a colored overlay across one second. At the midpoint the old page is destroyed and removed
 * and the new page is added and started. At the end the new page is begun and done is set.
 */
using UnityEngine;

public class TransitionCrossFade : Transition
{
	public TransitionCrossFade(Page fromPage, Page toPage, Color color) : base(fromPage, toPage)
	{
		_overlay = new FSprite(Futile.whiteElement);
		_overlay.color = color;
		_overlay.alpha = 0.0f;
		_overlay.width = Futile.screen.width * 1.1f;
		_overlay.height = Futile.screen.height * 1.1f;
		AddChild(_overlay);
	}
	
	public override void Update(float time)
	{
		float progressBefore = _progress;
		
		base.Update(time);
		
		// Comparing progress before and after this step fires the page swap exactly once.
		if(progressBefore < 0.5f && _progress >= 0.5f)
		{
			if(_fromPage != null) {
				_fromPage.Destroy();
				_fromPage.RemoveFromContainer();
				_fromPage = null;
			}
			_addToStage.AddChild(_toPage);
			_toPage.Start();
		}
		
		if(_progress >= 1.0f)
		{
			_toPage.Begin();
			_done = true;
		}
		
		_overlay.alpha = Mathf.Lerp(0.0f, 1.0f, NMMath.C_curve(_progress));
	}
	
	private FSprite _overlay;
}
