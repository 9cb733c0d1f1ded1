// Stand-in for Futile's Futile component: sets up the screen, stages, atlases and touches; each frame dispatches touches, SignalUpdate and delayed calls, then redraws the stages.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Futile : MonoBehaviour
{
	public static Futile instance = null;
	public static FScreen screen;
	public static FStage stage;
	public static FAtlasManager atlasManager;
	public static FTouchManager touchManager;
	public static List<FStage> stages;

	public static readonly Color white = Color.white;
	public static FAtlasElement whiteElement;

	public event Action SignalUpdate;

	public Camera camera;

	private class DelayedCallback
	{
		public Action func;
		public float timeRemaining;
	}

	private List<DelayedCallback> _delayedCallbacks = new List<DelayedCallback>();
	private bool _isInited = false;

	void Awake()
	{
		instance = this;
	}

	// Screen size in points (the host's pixels here), the white element and the default stage.
	public void Init(float width, float height)
	{
		screen = new FScreen(width, height);
		atlasManager = new FAtlasManager();
		whiteElement = new FAtlasElement("Futile_White", 16f, 16f);
		new FAtlas(new List<FAtlasElement> { whiteElement });
		touchManager = new FTouchManager();
		stages = new List<FStage>();
		stage = new FStage("Futile.stage");
		AddStage(stage);
		camera = new GameObject("FCamera").AddComponent<Camera>();
		_isInited = true;
	}

	// Stages draw (and take touches) in list order: the default stage first, the last added on top.
	public static void AddStage(FStage stageToAdd)
	{
		stages.Add(stageToAdd);
	}

	// Calls func once, after delayTime seconds of frames.
	public void StartDelayedCallback(Action func, float delayTime)
	{
		DelayedCallback callback = new DelayedCallback();
		callback.func = func;
		callback.timeRemaining = delayTime;
		_delayedCallbacks.Add(callback);
	}

	void Update()
	{
		if (!_isInited) return;

		touchManager.Update();

		if (SignalUpdate != null) SignalUpdate();

		for (int i = 0; i < _delayedCallbacks.Count; i++)
		{
			DelayedCallback callback = _delayedCallbacks[i];
			callback.timeRemaining -= Time.deltaTime;
			if (callback.timeRemaining <= 0f)
			{
				_delayedCallbacks.RemoveAt(i);
				i--;
				callback.func();
			}
		}
	}

	void LateUpdate()
	{
		if (!_isInited) return;

		foreach (FStage stageToDraw in stages)
		{
			stageToDraw.Redraw();
		}
	}
}
