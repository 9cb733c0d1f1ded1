/*
 * Plays a one-shot additive flash that fades and grows over about a third of a time unit, then
 * sets obsolete. Reset readies the flash for reuse.
 */
using UnityEngine;

public class Flash : FContainer
{
    public float progress;

    public bool obsolete;

    private FSprite _flash;

    private float _baseAlphaBlast = 0.5f;

    private float _baseAlphaHalo = 0.75f;

    public float size;

    public Color color
    {
        set
        {
            _flash.color = value;
        }
    }

    public Flash()
    {
        _flash = new FSprite("Particles/Flash");
        _flash.scale = 4f;
        _flash.shader = FShader.Additive;
        AddChild(_flash);
        Reset();
    }

    public void Reset()
    {
        obsolete = false;
        progress = 0f;
        size = 1f;
        _flash.alpha = _baseAlphaBlast;
    }

    public void Update(float time)
    {
        progress += time * 3f;
        // Alpha falls linearly from 0.5 to 0 as progress goes from 0 to 1, while scale eases out
        // from 10 to 15 times size.
        _flash.alpha = _baseAlphaBlast - progress * _baseAlphaBlast;
        _flash.scale = NMMath.Lerp_ease(10f * size, 15f * size, progress, EaseMethods.easeMethodOutCubic);
        if (progress > 1f)
        {
            obsolete = true;
        }
    }
}
