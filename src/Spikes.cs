/// <summary>
/// Shows pooled spike particles, each flying from a source point to a destination after a short
/// random delay and pointing along its path. AddSpikeOn takes a spike from the pool, resets it to
/// invisible at zero scale and adds it as a child. The caller must then call Update with the
/// elapsed time each frame; it eases each spike in the pool's objects list along its path, fades
/// and shrinks it, and removes it and returns it to the pool once its progress passes 1.
/// </summary>
public class Spikes : FContainer
{ 
    private ObjectPool<Spike> _spikes = new ObjectPool<Spike>(()=>{return new Spike("Particles/Spike");}, 0);

    public Spikes()
    {
        // Takes a spike from the pool and returns it 30 times before any real use.
        for(int i = 0; i < 30; i++)
        {
            Spike spike = _spikes.GetObject();
            _spikes.PutObject(spike);
        }
    }
    public void AddSpikeOn(float sourceX, float sourceY, float destX, float destY, float size, UnityEngine.Color color)
    {
        Spike spike = _spikes.GetObject();
        spike.x = sourceX;
        spike.y = sourceY;

        spike.startPos.x = sourceX;
        spike.startPos.y = sourceY;

        spike.endPos.x = destX;
        spike.endPos.y = destY;

        spike.dir.x = destX - sourceX;
        spike.dir.y = destY - sourceY;
        // Only the direction is kept here; the distance stays in startPos and endPos for the
        // position lerp.
        spike.dir.Normalize();

        spike.size = size;
        spike.rotation = RXUtils.GetAngle(spike.dir);

        spike.alpha = 0.0f;
        spike.scale = 0.0f;
        // Staggers spikes added in the same frame by up to 0.1 seconds.
        spike.delay = NMRandom.Range(0.0f, 0.1f);
        spike.progress = 0;
        spike.color = color;

        AddChild(spike);
    }
    public void Update(float time)
    {
        // Remove the done spikes:
        // Walks backwards so that, if returning a spike removes it from objects, the spikes not
        // yet visited keep their indices.
        for(int i = _spikes.objects.Count - 1; i >= 0; i--)
        {
            Spike spike = _spikes.objects[i];
            if(spike.delay > 0)
            {
                // The frame that uses up the delay does not move the spike; movement starts on the
                // next Update.
                spike.delay -= time;
                continue;
            }else
            {
                if(spike.progress <= 1.0f )
                {
                    // Progress grows by twice the elapsed time, so a spike reaches 1 about half a
                    // second after its delay ends.
                    spike.progress += time * 2.0f;
                    float progress = NMMath.Sig_curve(spike.progress);
                    spike.x = NMMath.Lerp(spike.startPos.x, spike.endPos.x, progress);
                    spike.y = NMMath.Lerp(spike.startPos.y, spike.endPos.y, progress);
                    // Do the sizing/fading here:
                    spike.alpha = NMMath.C_curve(spike.progress) * 0.5f;
                    // Scale shrinks linearly from the full size. Example: size 2 at progress 0.25
                    // gives scale 1.5.
                    spike.scale = (1.0f - spike.progress) * spike.size;
                }else
                {
                    // Spike is destroyed:
                    spike.RemoveFromContainer();
                    // Back in the pool, the spike can be handed out again by AddSpikeOn, which
                    // resets all of its animation fields.
                    _spikes.PutObject(spike);
                }
            }
        }       
    }

}
