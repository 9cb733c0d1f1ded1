/*
 * Holds one emitter's settings and its running counters for ParticleSystems. Most settings come in
 * base and variance pairs, which AddParticle combines as base plus variance times NMRandom.Neg for
 * each new particle. Update and AddParticle change particleCount, emitCounter and elapsedTime.
 */
using UnityEngine;

public class ParticleEmitter
{
    public bool active;
    public bool fadeParticlesIn;
    public ParticleTypes emitterType;
    public EmitterSpawnTypes spawnType;

    public Vector2 sourcePosition;
    public Vector2 sourcePositionVariance;
    public float sourceRadius;

    public EaseMethods moveEaseMethod;
    public float speed;
    public float speedVariance;
    public float angle;
    public float angleVariance;
    public float radialAcceleration;
    public float tangentialAcceleration;
    public float radialAccelVariance;
    public float tangentialAccelVariance;
    public Vector2 gravity;

    public float particleLifespan;
    public float particleLifespanVariance;

    public Color startColor;
    public Color startColorVariance;
    public Color finishColor;
    public Color finishColorVariance;
    public EaseMethods colorEaseMethod;

    public ColorTypes colorTypes;

    public float saturation;
    public float saturationVariance;
    public float lumination;
    public float luminationVariance;
    public float hslProgress;
    public float hslProgressVariance;
    public float hslSpeed;
    public float hslSpeedVariance;

    public float startParticleSize;
    public float startParticleSizeVariance;
    public float finishParticleSize;
    public float finishParticleSizeVariance;
    public EaseMethods particleSizeEaseMethod;

    /// <summary>
    /// Cap on live particles; AddParticle returns false and Update's emit loop stops once
    /// particleCount reaches it.
    /// </summary>
    public int maxParticles;

    /// <summary>
    /// Live particles that came from this emitter; Update recycles the emitter only when this is
    /// zero or less and active is false.
    /// </summary>
    public int particleCount;

    public float emissionRate;
    /// <summary>
    /// Accumulated seconds not yet spent on emitting; it keeps growing while the emitter is at its
    /// cap.
    /// </summary>
    public float emitCounter;
    public float elapsedTime;
    /// <summary>
    /// Seconds of emission before Update sets active to false; -1 means no limit.
    /// </summary>
    public float duration;

    public float rotationStart;
    public float rotationStartVariance;
    public float rotationEnd;
    public float rotationEndVariance;
    public EaseMethods rotationEaseMethod;
    public RotationTypes rotationType;

    /// <summary>
    /// Radial particles start at this radius plus variance and shrink on each Update; one that
    /// drops below minRadius ends its life.
    /// </summary>
    public float maxRadius;
    public float maxRadiusVariance;
    public float radiusSpeed;
    public float minRadius;

    public float rotatePerSecond;
    public float rotatePerSecondVariance;

    public FAtlasElement element;
    public FContainer layer;

    public FShader shader = FShader.Basic;
}
