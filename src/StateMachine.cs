using System;

/// <summary>
/// Table of handlers by event and state. HandleEvent runs the handler registered for the event in
/// the current state and does nothing when there is none; handlers set the next state themselves.
/// </summary>
public class StateMachine
{
	private Action[,] _handlers;
	private int _state;

	public StateMachine(int nrOfStates, int nrOfEvents)
	{
		_handlers = new Action[nrOfEvents, nrOfStates];
	}

	public void AddEventHandler(int eventId, int stateId, Action handler)
	{
		_handlers[eventId, stateId] = handler;
	}

	public void HandleEvent(int eventId)
	{
		Action handler = _handlers[eventId, _state];
		if(handler != null)
		{
			handler();
		}
	}

	public int state
	{
		get { return _state; }
		set { _state = value; }
	}
}
