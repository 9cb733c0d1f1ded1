/*
 * An additively shaded ring that grows from zero to radiusEnd along an ease-out cubic curve while
 * fading from alpha 0.5. After Reset, each Update advances progress by speed per unit of time and
 * sets obsolete once progress passes 1.
 */
using UnityEngine;

public class Blast : Circle {
    private float _baseAlphaFlash = 0.5f;

    public float progress;
    public bool obsolete;

    public float radiusEnd;
    public float speed;

    public Blast() : base("Blank", 0, 20, 60 ) {
        shader = FShader.Additive;
    }

    public void Reset() {
        obsolete = false;
        progress = 0;
        radius = 0;
        radiusEnd = 0;
        speed = 2.0f;
    }

    public void Update(float time) {
        progress += time * speed;
        alpha = _baseAlphaFlash - progress * _baseAlphaFlash;

        radius = NMMath.Lerp_ease(0, radiusEnd, progress, EaseMethods.easeMethodOutCubic);

        if(progress > 1.0f) {
            obsolete = true;
        }
    }
}
