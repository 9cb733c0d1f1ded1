/*
 * Extends FSprite with the per-particle state that ParticleSystems.AddParticle copies and
 * randomises from an emitter and that ParticleSystems.Update advances each frame. That state is
 * start and finish values with ease methods for position, colour, rotation and size, plus radial
 * and gravity motion terms. It also holds timeToLive and timeLived, whose ratio becomes progress.
 */
using UnityEngine;

public class Particle : FSprite
{
    public ParticleTypes type;
    public ParticleEmitter emitter;

    public float progress;

    public Vector2 position;
    public Vector2 direction;
    public Vector2 startPos;
    public Vector2 endPos;
    public EaseMethods moveEaseMethod;

    public Color colorStart;
    public Color colorFinish;
    public float saturation;
    public float lumination;
    public float hslProgress;
    public float hslSpeed;
    public EaseMethods colorEaseMethod;

    public float rotationStart;
    public float rotationFinish;
    public EaseMethods rotationEaseMethod;

    public float radialAcceleration;
    public float tangentialAcceleration;

    public float radius;
    public float radiusDelta;
    public float angle;
    public float degreesPerSecond;

    public float particleSizeStart;
    public float particleSizeFinish;
    public EaseMethods particleSizeEaseMethod;

    public float timeToLive;
    public float timeLived;

    public Particle (FAtlasElement element) : base (element)
    {
    }
}
