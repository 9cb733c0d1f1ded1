/*
 * Runs a pooled 2D particle system on Futile sprites. AddParticleEmitter takes an emitter from an
 * ObjectPool and lists it as active, and the caller then sets its fields. Each Update emits
 * particles at each emitter's emissionRate, moves, colours, scales and rotates every live
 * particle, and retires dead ones. Live particles fill _particles from index 0 up to
 * _particleCount, and a dead one is swapped with the last live slot so that this prefix stays
 * packed. The array grows by increaseAmount when it is full. An emitter goes back to the pool once
 * it is inactive and has no particles left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ParticleSystems
{
    /// <summary>
    /// Read only by the log line written when the particle array grows.
    /// </summary>
    public string name;

    /// <summary>
    /// Slots below _particleCount are live particles; slots above it are detached sprites kept for
    /// reuse.
    /// </summary>
    private Particle[] _particles;
    private Int32 _totalParticles;
    /// <summary>
    /// Must be positive for a full array to grow; with zero, GetParticle indexes one past the end.
    /// </summary>
    private Int32 _increaseAmount;
    private Int32 _particleCount;

    private ObjectPool<ParticleEmitter> _emitterPool = new
        ObjectPool<ParticleEmitter>(() => new ParticleEmitter());

    private List<ParticleEmitter> _activeEmitters = new
        List<ParticleEmitter>();

    /// <summary>
    /// Creates totalParticles sprites up front on Futile.whiteElement; AddParticle gives each one
    /// its emitter's element when it is handed out.
    /// </summary>
    public ParticleSystems(Int32 totalParticles = 8, Int32 increaseAmount = 8)
    {
        _totalParticles = totalParticles;
        _increaseAmount = increaseAmount;

        _particles = new Particle[_totalParticles];

        for (Int32 i = 0; i < _totalParticles; ++i)
        {
            _particles[i] = new Particle(Futile.whiteElement);
        }
    }

    /// <summary>
    /// Returns the first spare slot and counts it as live, growing the array first when every slot
    /// is live. For example, with 8 slots and increaseAmount 8, the ninth request resizes the array
    /// to 16, fills slots 8 to 15 with new sprites and returns slot 8.
    /// </summary>
    private Particle GetParticle()
    {
        if (_particleCount == _totalParticles)
        {
            Int32 previousTotalParticles = _totalParticles;
            _totalParticles += _increaseAmount;

            Debug.Log("Particle array increased to " + _totalParticles +
                " particles (" + name + ")");

            // Array.Resize keeps the existing references; the new slots are null until the loop
            // below fills them.
            Array.Resize<Particle>(ref _particles, _totalParticles);

            for (Int32 i = previousTotalParticles; i < _totalParticles; ++i)
            {
                _particles[i] = new Particle(Futile.whiteElement);
            }
        }

        Particle result = _particles[_particleCount];

        ++_particleCount;

        return result;
    }

    /// <summary>
    /// Sets up one particle from emitter e, adds it to e.layer and counts it against
    /// e.maxParticles. Returns false when the emitter is already at its cap.
    /// </summary>
    private Boolean AddParticle(ParticleEmitter e)
    {
        if (e.particleCount == e.maxParticles)
        {
            return false;
        }

        Particle p = GetParticle();

        if (ReferenceEquals(p, null))
        {
            return false;
        }

        // A reused sprite may still carry another emitter's element, so it is switched to
        // e.element before HandleElementChanged is called.
        p.element = e.element;
        p.HandleElementChanged();

        e.layer.AddChild(p);

        p.emitter = e;

        p.type = e.emitterType;
        p.shader = e.shader;

        // One randomised angle, in radians, sets both the Circle spawn point and the launch
        // direction. With positive speed, Circle particles therefore fly outward from where they
        // spawn. For example, angle 90 with no variance puts the particle straight above the
        // source and aims it upward.
        Single angle = NMMath.DegreesToRadians(e.angle +
                e.angleVariance * NMRandom.Neg());

        // A spawnType other than Point or Circle leaves position as this reused particle last had
        // it.
        switch (e.spawnType)
        {
            case EmitterSpawnTypes.Point:
                p.position.x = e.sourcePosition.x + e.sourcePositionVariance.x *
                    NMRandom.Neg();
                p.position.y = e.sourcePosition.y + e.sourcePositionVariance.y *
                    NMRandom.Neg();
                break;
            case EmitterSpawnTypes.Circle:
                p.position.x = e.sourcePosition.x + Mathf.Cos(angle) * e.sourceRadius;
                p.position.y = e.sourcePosition.y + Mathf.Sin(angle) * e.sourceRadius;

                p.position.x += e.sourcePositionVariance.x * NMRandom.Neg();
                p.position.y += e.sourcePositionVariance.y * NMRandom.Neg();
                break;
        }

        p.startPos.x = p.position.x;
        p.startPos.y = p.position.y;
        p.moveEaseMethod = e.moveEaseMethod;

        Vector2 dir;
        dir.x = Mathf.Cos(angle);
        dir.y = Mathf.Sin(angle);

        Single speed = e.speed + e.speedVariance * NMRandom.Neg();
        p.direction = dir * speed;

        // Only Linear particles get a fixed end point, set one direction vector away. Update eases
        // toward it over the whole lifetime, so with speed 100 and angle 0 the particle covers 100
        // units to the right however long it lives.
        if (e.emitterType == ParticleTypes.Linear)
        {
            p.endPos = p.startPos + p.direction;
        }

        p.radius = e.maxRadius + e.maxRadiusVariance * NMRandom.Neg();
        // Fixed shrink per Update call: maxRadius, without its variance, divided by the lifespan
        // and by Application.targetFrameRate. For example, maxRadius 100, lifespan 2 and 60 fps
        // give about 0.83 per call, whatever time each frame passes.
        p.radiusDelta = (e.maxRadius / e.particleLifespan) *
            (1.0f / Application.targetFrameRate);

        // A second, separately randomised angle is the Radial orbit's starting angle, independent
        // of the spawn angle above.
        p.angle = NMMath.DegreesToRadians(e.angle +
            e.angleVariance * NMRandom.Neg());
        // Stored in radians per second; Update adds it, times time, to the Radial orbit angle and,
        // for PerSecond rotation, to the sprite rotation.
        p.degreesPerSecond = NMMath.DegreesToRadians(e.rotatePerSecond +
            e.rotatePerSecondVariance * NMRandom.Neg());

        p.radialAcceleration = e.radialAcceleration;
        p.tangentialAcceleration = e.tangentialAcceleration;

        // Lifetime is clamped at zero; a zero lifetime makes the next Update remove the particle
        // without drawing it.
        p.timeToLive = Mathf.Max(0, e.particleLifespan +
            e.particleLifespanVariance * NMRandom.Neg());
        p.timeLived = 0.0f;

        Single startParticleSize = e.startParticleSize +
            e.startParticleSizeVariance * NMRandom.Neg();
        Single finishParticleSize = e.finishParticleSize +
            e.finishParticleSizeVariance * NMRandom.Neg();

        // Sizes are clamped at zero so that variance cannot produce a negative scale; colour
        // channels below get no such clamp.
        p.particleSizeStart = Mathf.Max(0, startParticleSize);
        p.particleSizeFinish = Mathf.Max(0, finishParticleSize);
        p.scale = p.particleSizeStart;
        p.particleSizeEaseMethod = e.particleSizeEaseMethod;

        Color startColor = new Color();

        startColor.r = e.startColor.r + e.startColorVariance.r * NMRandom.Neg();
        startColor.g = e.startColor.g + e.startColorVariance.g  * NMRandom.Neg();
        startColor.b = e.startColor.b + e.startColorVariance.b  * NMRandom.Neg();
        startColor.a = e.startColor.a + e.startColorVariance.a  * NMRandom.Neg();

        Color finishColor = new Color();

        finishColor.r = e.finishColor.r + e.finishColorVariance.r * NMRandom.Neg();
        finishColor.g = e.finishColor.g + e.finishColorVariance.g * NMRandom.Neg();
        finishColor.b = e.finishColor.b + e.finishColorVariance.b * NMRandom.Neg();
        finishColor.a = e.finishColor.a + e.finishColorVariance.a * NMRandom.Neg();

        p.color = startColor;
        p.colorStart = startColor;
        p.colorFinish = finishColor;
        p.colorEaseMethod = e.colorEaseMethod;

        // Fade-in particles start at alpha 0; Update passes alpha and 1 to NMMath.Merge each
        // frame, and the None colour mode multiplies alpha into colour alpha.
        p.alpha = (e.fadeParticlesIn) ? 0.0f : 1.0f;

        p.hslProgress = e.hslProgress + e.hslProgressVariance * NMRandom.Neg();
        p.hslSpeed = e.hslSpeed + e.hslSpeedVariance * NMRandom.Neg();
        p.saturation = e.saturation + e.saturationVariance * NMRandom.Neg();
        p.lumination = e.lumination + e.luminationVariance * NMRandom.Neg();

        Single startRotation = e.rotationStart + e.rotationStartVariance *
            NMRandom.Neg();
        Single endRotation = e.rotationEnd + e.rotationEndVariance *
            NMRandom.Neg();

        p.rotation = startRotation;
        p.rotationStart = startRotation;
        p.rotationFinish = endRotation;
        p.rotationEaseMethod = e.rotationEaseMethod;

        ++e.particleCount;

        return true;
    }

    public Boolean HasActiveEmitters()
    {
        return _activeEmitters.Count > 0;
    }

    /// <summary>
    /// Takes a pooled emitter and resets only active, element, layer, shader and rotationType.
    /// Every other field, including elapsedTime and emitCounter, keeps whatever the emitter's
    /// previous use left, so callers must set each setting they rely on.
    /// </summary>
    public ParticleEmitter AddParticleEmitter(String elementName, FContainer layer)
    {
        ParticleEmitter pe = _emitterPool.GetObject();

        pe.active = true;
        pe.element = Futile.atlasManager.GetElementWithName(elementName);
        pe.layer = layer;
        pe.shader = FShader.Basic;
        pe.rotationType = RotationTypes.StartEnd;

        _activeEmitters.Add(pe);

        return pe;
    }

    /// <summary>
    /// Stops emission only; the emitter stays listed until Update sees its live particle count
    /// reach zero.
    /// </summary>
    public void KillEmitter(ParticleEmitter emitter)
    {
        emitter.active = false;
    }

    /// <summary>
    /// Marks every particle dead and every emitter inactive, then a zero-time Update removes the
    /// particles and a second one the emitters they kept.
    /// </summary>
    public void Flush()
    {
        for (Int32 i = 0; i < _particleCount; ++i)
        {
            Particle p = _particles[i];

            // Update treats timeLived equal to timeToLive as dead, even when it is called with
            // time 0.
            p.timeLived = p.timeToLive;
        }

        foreach (ParticleEmitter pe in _activeEmitters)
        {
            pe.active = false;
        }

        Update(0.0f);
        Update(0.0f);
    }

    /// <summary>
    /// Advances every emitter and then every particle by time seconds. offsetX and offsetY are
    /// subtracted only when placing the sprites, so the particle positions stay in emitter space.
    /// </summary>
    public void Update(Single time, Single offsetX = 0, Single offsetY = 0)
    {
        // Iterates backwards so that removing an emitter from _activeEmitters does not skip the
        // next one.
        for (Int32 i = _activeEmitters.Count - 1; i >= 0; --i)
        {
            ParticleEmitter pe = _activeEmitters[i];

            if (pe.active && pe.emissionRate != 0.0f)
            {
                // One particle is due per 1/emissionRate seconds. For example, emissionRate 30
                // gives a rate of about 0.033, and a 0.11 s frame emits three particles (while
                // under the cap) and leaves about 0.01 in emitCounter.
                Single rate = 1.0f / pe.emissionRate;
                pe.emitCounter += time;

                // At the cap emitCounter keeps accumulating, so a burst of emissions follows once
                // particles die.
                while (pe.particleCount < pe.maxParticles && 
                    pe.emitCounter > rate)
                {
                    AddParticle(pe);
                    pe.emitCounter -= rate;
                }

                pe.elapsedTime += time;
                if (pe.duration != -1.0f && pe.duration < pe.elapsedTime)
                {
                    pe.active = false;
                }
            }

            // An inactive emitter is recycled only after its last particle is gone, because live
            // particles still read gravity, minRadius, colorTypes and rotationType through
            // p.emitter.
            if (pe.active == false && pe.particleCount <= 0)
            {
                _emitterPool.PutObject(pe);
                _activeEmitters.Remove(pe);
            }
        }

        Int32 index = 0;

        // index advances only for surviving particles, because a dead one is replaced by the last
        // live particle, which must be processed at the same index.
        while (index < _particleCount)
        {
            Particle p = _particles[index];
            ParticleEmitter pe = p.emitter;

            p.timeLived += time;
            // With the clamp, a particle whose time runs out fails the check below and is removed
            // in this pass, with no final frame drawn at progress 1.
            p.timeLived = Mathf.Min(p.timeLived, p.timeToLive);
            p.progress = p.timeLived / p.timeToLive;

            if (p.timeLived < p.timeToLive)
            {
                switch (p.type)
                {
                    // Orbits startPos: the angle advances by degreesPerSecond times time, the
                    // radius shrinks by radiusDelta, and the position is startPos minus (cos, sin)
                    // of the angle times the radius.
                    case ParticleTypes.Radial:
                        p.angle += p.degreesPerSecond * time;
                        p.radius -= p.radiusDelta;

                        Vector2 temp;
                        temp.x = p.startPos.x - Mathf.Cos(p.angle) * p.radius;
                        temp.y = p.startPos.y - Mathf.Sin(p.angle) * p.radius;

                        p.position = temp;

                        if (p.radius < pe.minRadius)
                        {
                            // The rest of this pass still runs; the particle is removed on the
                            // next Update.
                            p.timeLived = p.timeToLive;
                        }

                        break;
                    // Eases from startPos to endPos by progress, so the particle arrives exactly
                    // at the end of its lifetime.
                    case ParticleTypes.Linear:

                        p.position.x = NMMath.Lerp_ease(p.startPos.x,
                            p.endPos.x, p.progress, p.moveEaseMethod);
                        p.position.y = NMMath.Lerp_ease(p.startPos.y,
                            p.endPos.y, p.progress, p.moveEaseMethod);
                        break;
                    case ParticleTypes.Gravity:
                        Vector2 adjustedStartPos;

                        adjustedStartPos.x = 0.0f;
                        adjustedStartPos.y = 0.0f;

                        // Works relative to the spawn point: v is startPos, which is subtracted
                        // here and added back once the step is done.
                        Vector2 v = p.startPos - adjustedStartPos;
                        p.position = p.position - v;

                        Vector2 direction;

                        // At the spawn point there is no outward direction, so the radial and
                        // tangential terms stay zero and only gravity acts.
                        if (p.position.x != 0.0f || p.position.y != 0.0f)
                        {
                            adjustedStartPos = p.position.normalized;
                        }

                        direction.x = adjustedStartPos.x;
                        direction.y = adjustedStartPos.y;

                        adjustedStartPos *= p.radialAcceleration;

                        // Rotates the unit radial vector by 90 degrees, from (x, y) to (-y, x), to
                        // get the tangential direction.
                        Single tempDirX = direction.x;
                        direction.x = -direction.y;
                        direction.y = tempDirX;

                        direction *= p.tangentialAcceleration;

                        temp = adjustedStartPos + direction + pe.gravity;
                        temp *= time;

                        // Velocity is updated before position. For example, with velocity (0, 0),
                        // gravity (0, -100) and time 0.1, velocity becomes (0, -10) and the
                        // position moves by (0, -1).
                        p.direction += temp;

                        temp = p.direction * time;
                        p.position += temp;

                        p.position += v;
                        break;
                }

                p.alpha = NMMath.Merge(p.alpha, 1.0f, 10f * time);

                // ColorTypes.None eases each channel from colorStart to colorFinish and scales
                // alpha by p.alpha. Any other value advances hslProgress by hslSpeed per second
                // and passes it, with the fixed saturation and lumination, to
                // RXColor.ColorFromHSL.
                if (pe.colorTypes == ColorTypes.None)
                {
                    Color temp2;

                    temp2.r = NMMath.Lerp_ease(p.colorStart.r, p.colorFinish.r,
                        p.progress, p.colorEaseMethod);
                    temp2.g = NMMath.Lerp_ease(p.colorStart.g, p.colorFinish.g,
                        p.progress, p.colorEaseMethod);
                    temp2.b = NMMath.Lerp_ease(p.colorStart.b, p.colorFinish.b,
                        p.progress, p.colorEaseMethod);
                    temp2.a = NMMath.Lerp_ease(p.colorStart.a, p.colorFinish.a,
                        p.progress, p.colorEaseMethod) * p.alpha;

                    p.color = temp2;
                }
                else
                {
                    p.hslProgress += p.hslSpeed * time;
                    p.color = RXColor.ColorFromHSL(p.hslProgress, p.saturation,
                        p.lumination);
                }

                p.scale = NMMath.Lerp_ease(p.particleSizeStart,
                    p.particleSizeFinish, p.progress, p.particleSizeEaseMethod);

                // PerSecond adds degreesPerSecond times time; any other type, including the
                // StartEnd set by AddParticleEmitter, eases from rotationStart to rotationFinish.
                if (pe.rotationType == RotationTypes.PerSecond)
                {
                    p.rotation += p.degreesPerSecond * time;
                }
                else
                {
                    p.rotation = NMMath.Lerp_ease(p.rotationStart,
                        p.rotationFinish, p.progress, p.rotationEaseMethod);
                }

                p.x = p.position.x - offsetX;
                p.y = p.position.y - offsetY;

                ++index;
            }
            else
            {
                // A dead particle is detached, swapped into the last live slot so that it becomes
                // spare, and both counts drop. For example, with 5 live particles and index 1
                // dead, slot 4 moves to slot 1 and the dead sprite goes to slot 4, leaving 4 live.
                p.RemoveFromContainer();

                if (index != _particleCount - 1)
                {
                    Particle tempParticle = _particles[index];

                    _particles[index] = _particles[_particleCount - 1];
                    _particles[_particleCount - 1] = tempParticle;
                }

                _particleCount--;
                pe.particleCount--;
            }
        }
    }
}
