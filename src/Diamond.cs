/*
 * Runs a collectible diamond through idle bobbing, a quick disappearing phase or a falling tumble,
 * each ending in Done. Reset, Collect and Drop only set the state and its starting values. Update
 * is registered while the container is on stage and advances the active state by
 * SwingGameMain.time each tick. Position is held as the offsets xBase and yBase, and the container
 * follows platform only while platform is set.
 */
using UnityEngine;

public class Diamond : FContainer
{
    private FSprite _diamond;

    public DiamondStates state;

    private float _progress;

    public float xBase;

    public float yBase;

    public Platform platform;

    private float _width;

    private float _height;

    private float _velocityY;

    private float _floatProgress;

    private ParticleSystems _particleSystem;

    public float width
    {
        get
        {
            return _width;
        }
    }

    public float height
    {
        get
        {
            return _height;
        }
    }

    public Diamond()
    {
        _diamond = new FSprite("Diamond");
        _diamond.scale = 0.75f;
        AddChild(_diamond);
        // Width and height are read after scaling, so they include the 0.75 scale.
        _width = _diamond.width;
        _height = _diamond.height;
        _particleSystem = new ParticleSystems(8, 8);
        Reset();
    }

    public void Reset()
    {
        rotation = 0f;
        _diamond.isVisible = true;
        state = DiamondStates.Idle;
    }

    public void Collect()
    {
        state = DiamondStates.Disappearing;
        _progress = 0f;
    }

    public void Drop()
    {
        _velocityY = 100f;
        state = DiamondStates.Dropping;
    }

    public override void HandleAddedToStage()
    {
        base.HandleAddedToStage();
        ListenForUpdate(Update);
    }

    public override void HandleRemovedFromStage()
    {
        base.HandleRemovedFromStage();
        RemoveListenForUpdate();
    }

    public void Update()
    {
        _particleSystem.Update(SwingGameMain.time, 0f, 0f);
        if (state == DiamondStates.Idle)
        {
            // The phase advances 2 radians per unit time, so one bob takes about 3.14, with an
            // amplitude of a quarter of the sprite height.
            _floatProgress += SwingGameMain.time * 2f;
            _diamond.y = Mathf.Sin(_floatProgress) * _diamond.height * 0.25f;
        }
        if (state == DiamondStates.Disappearing)
        {
            // At rate 100, a 0.016 step alone makes progress 1.6, so the sprite hides on the first
            // update after Collect.
            _progress += SwingGameMain.time * 100f;
            if (_progress >= 1f)
            {
                state = DiamondStates.Done;
                _diamond.isVisible = false;
            }
        }
        if (state == DiamondStates.Dropping)
        {
            // The diamond starts moving upward at 100, and gravity of 900 turns it downward after
            // about 0.11.
            _velocityY -= 900f * SwingGameMain.time;
            yBase += _velocityY * SwingGameMain.time;
            rotation += 100f * SwingGameMain.time;
            if (y < -Futile.screen.halfHeight - _height)
            {
                state = DiamondStates.Done;
            }
        }
        if (platform != null)
        {
            x = xBase + platform.x;
            y = yBase + platform.y;
        }
    }
}
