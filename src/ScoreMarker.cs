/*
 * Shows a faint vertical line with a label that follows a platform. After a short delay it slides
 * up and fades in, then it stays until Remove fades it out. It updates from the global frame time
 * only while on stage, and each frame it sits at the platform position plus xBase/yBase.
 */
using UnityEngine;

public class ScoreMarker : FContainer {
	private FLabel _text;
    private FSprite _line;

	private ScoreMarkerStates _state;

	private float _progress;

	public float xBase;
	public float yBase;

    private float _lineAlpha = 0.2f;
    private float _textAlpha = 0.5f;

    public Platform platform;

	public ScoreMarker() {
        _line = new FSprite("Blank");
        _line.anchorY = 0.0f;
        _line.color = Color.black;
        _line.alpha = 0.1f;
        _line.width = 1.0f;
        _line.height = 100.0f;
        AddChild(_line);

        _text = new FLabel("Font", "temp");
		_text.color = Color.black;
        _text.alpha = 0.35f;
        _text.scale = 0.6f;
		_text.anchorY = 0.0f;
		_text.y = _line.height;
		AddChild (_text);


	}

	public void Reset(string text) {
        _line.alpha = 0.0f;
        _text.alpha = 0.0f;
        _text.text = text;

		// Alphas start at zero. The Delay state lasts a third of a second before Appearing begins.
		_state = ScoreMarkerStates.Delay;
		_progress = 0.0f;
	}

	public override void HandleAddedToStage () {
		base.HandleAddedToStage ();
		ListenForUpdate(Update);
	}

	public override void HandleRemovedFromStage () {
		base.HandleRemovedFromStage ();
		RemoveListenForUpdate();
	}

	public void Remove() {
		_state = ScoreMarkerStates.Hiding;
		_progress = 0.0f;
	}

	public void Update() {
		float dt = SwingGameMain.time;

		switch (_state) {
			case ScoreMarkerStates.Delay:
				{
					_progress += dt * 3.0f;
					if (_progress >= 1.0f) {
						_state = ScoreMarkerStates.Appearing;
						_progress = 0.0f;
					}
				}
				break;
			
			case ScoreMarkerStates.Appearing:
				{
					_progress += dt * 2.0f;
                    // Over half a second, the line rises from one line height below with an
                    // overshoot ease, and the label rides on its top end.
                    _line.y = NMMath.Lerp_clamp_ease(-_line.height, 0.0f, _progress, EaseMethods.easeMethodOutBack);
                    _text.y = _line.y + _line.height;
                    _line.alpha = NMMath.Lerp(0.0f, _lineAlpha, _progress);
                    _text.alpha = NMMath.Lerp(0.0f, _textAlpha, _progress);                    
				
					if (_progress >= 1.0f) {
						_state = ScoreMarkerStates.Idle;
						_progress = 0.0f;
					}
				}
				break;

			case ScoreMarkerStates.Hiding:
				{
					_progress += dt * 3.0f;

                    // Fades out in a third of a second. Done leaves the marker in its container
                    // with zero alpha.
                    _line.alpha = NMMath.Lerp(_lineAlpha, 0.0f, _progress);
                    _text.alpha = NMMath.Lerp(_textAlpha, 0.0f, _progress);
                    
		            if (_progress >= 1.0f) {
						_state = ScoreMarkerStates.Done;
					}
				}
				break;
		}

		if (platform != null) {
            x = xBase + platform.x;
            y = yBase + platform.y;
		}
	}
}
