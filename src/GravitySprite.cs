/*
 * Makes a sprite fall under constant gravity once Move is called. After an optional delay it
 * drifts, spins and accelerates downward each frame using the global frame time. It leaves its
 * container once it is a full sprite height below the bottom of the screen.
 */
using UnityEngine;

public class GravitySprite : FSprite {

	private float _xSpeed;
	private float _ySpeed;
	private float _rotationSpeed;

	private bool _moving;

	private float _moveDelay;

	public float gravity = 500.0f;

	public GravitySprite(string elementName):base(elementName) {
	}

    public void Move(float xSpeed, float ySpeed, float rotationSpeed, float delay = 0.0f) {
		_moving = true;
		_xSpeed = xSpeed;
		_ySpeed = ySpeed;
		_rotationSpeed = rotationSpeed;

		_moveDelay = delay;
	}

	public override void HandleAddedToStage () {
		ListenForUpdate(Update);
		base.HandleAddedToStage ();
	}

	public virtual void Update () {
		float dt = SwingGameMain.time;

        if (_moving) {

            if (_moveDelay > 0.0f) {
                _moveDelay -= dt;
            } else {
                // Speed drops before the position step, so even a sprite with zero ySpeed starts
                // falling on its first moving frame.
                _ySpeed -= gravity * dt;

                x += _xSpeed * dt;
            
                y += _ySpeed * dt;

                rotation += _rotationSpeed * dt;
            }
		
			if (y < -Futile.screen.halfHeight - height) {
				RemoveFromContainer();
			}
		}
	}

	public float ySpeed {
		get {
			return _ySpeed;
		}
	}
}
