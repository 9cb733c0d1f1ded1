/*
 * Base for page transitions. It holds both pages and the stage that receives the new page, which
 * is Futile.stage unless reassigned. Progress advances by the frame time, so a run to 1 takes one
 * second, and the container's alpha follows C_curve. Subclasses decide when done is set.
 */
using UnityEngine;

public class Transition : FContainer
{
	public Transition(Page fromPage, Page toPage)
	{
		_fromPage = fromPage;
		_toPage = toPage;
		_addToStage = Futile.stage;
	}
	
	public virtual void Update(float time)
	{
		_progress += 1.0f * time;
		
		alpha = Mathf.Lerp(0.0f, 1.0f, NMMath.C_curve(_progress));
	}
	
	public float progress
	{
		get { return _progress; }
		set { _progress = value; }
	}
	
	public Page pageFrom
	{
		get { return _fromPage; }
	}
	
	public FStage addToStage
	{
		get { return _addToStage; }
		set { _addToStage = value; }
	}

	public bool done
	{
		get { return _done; }
	}
	
	protected float _progress = 0.0f;
	protected bool _done = false;
	protected Page _fromPage;
	protected Page _toPage;
	protected FStage _addToStage;
}
