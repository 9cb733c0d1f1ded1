/*
 * A plain sprite with motion fields, drawn with the linear-dodge shader and without any behaviour
 * of its own.
 */
using UnityEngine;

public class Spike : FSprite {
    public Vector2 startPos;
    public Vector2 endPos;
    public Vector2 dir;

    public float size;
    public float delay;
    public float progress;

    public Spike(string elementName) : base(elementName) {
        shader = SwingGameMain.linearDodgeShader;
    }
}
