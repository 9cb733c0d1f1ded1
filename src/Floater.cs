/*
 * Shows a "+1" label that pops in, holds, then fades, drifting upward and cycling colors the whole
 * time. Update steps through Appearing, Floating, Disappearing and Done. It resets _progress at
 * each change, so each phase measures its own time. Reset restores the defaults for reuse, and
 * Kill shortens whichever phase is active.
 */
using UnityEngine;

public class Floater : FLabel
{
    private FloaterStates _state;

    private float _progress;

    public float baseScale;

    public float lifeTime;

    public uint multiplier = 1u;

    private Color color1 = RXColor.GetColorFromHex(14233147u);

    private Color color2 = RXColor.GetColorFromHex(16742915u);

    public FloaterStates state
    {
        get
        {
            return _state;
        }
    }

    public float progress
    {
        get
        {
            return _progress;
        }
    }

    public Floater()
        : base("Font_Big", "+1")
    {
        Reset();
    }

    public void Reset()
    {
        _progress = 0f;
        baseScale = 0.75f;
        scale = baseScale;
        alpha = 1f;
        lifeTime = 0.5f;
        _state = FloaterStates.Appearing;
    }

    public void Kill()
    {
        // During Appearing, Kill lets the pop finish but makes Floating end on its first update.
        // In Disappearing or Done it does nothing.
        if (_state == FloaterStates.Appearing)
        {
            lifeTime = 0f;
        }
        else if (_state == FloaterStates.Floating)
        {
            _state = FloaterStates.Disappearing;
            _progress = 0f;
        }
    }

    public void Update(float time)
    {
        y += time * 15f;
        // The color sweeps from color1 to color2 every half unit of progress and restarts at each
        // state change.
        color = Color.Lerp(color1, color2, RXMath.Mod(_progress * 2f, 1f));
        switch (_state)
        {
        case FloaterStates.Appearing:
            _progress += time * 2f;
            scale = baseScale * NMMath.EaseOutElastic(_progress);
            if (_progress >= 1f)
            {
                _progress = 0f;
                _state = FloaterStates.Floating;
            }
            break;
        case FloaterStates.Floating:
            _progress += time;
            if (_progress >= lifeTime)
            {
                _progress = 0f;
                _state = FloaterStates.Disappearing;
            }
            break;
        case FloaterStates.Disappearing:
            _progress += time * 4f;
            alpha = 1f - _progress;
            // Scale shrinks by 6 per unit time and is clamped to the range 0 to 1. A scale of 0.75
            // therefore reaches zero in 0.125, before the 0.25 fade ends.
            scale -= time * 6f;
            scale = Mathf.Clamp01(scale);
            if (_progress >= 1f)
            {
                _progress = 0f;
                _state = FloaterStates.Done;
            }
            break;
        }
    }
}
