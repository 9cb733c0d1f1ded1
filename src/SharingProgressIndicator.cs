/*
 * Draws a dimming overlay with a spinning progress sprite, created fully transparent. Whoever
 * shows it raises the container's alpha. Each Update then gives the button 0.75 of that alpha and
 * the sprite all of it, and advances the sprite's rotation by 100 times SwingGameMain.time.
 */
using UnityEngine;
using System;

public class SharingProgressIndicator : FContainer
{
    private FButton _button;
    private FSprite _progressIndicator;
    private Single _progressIndicatorProgress;
	
    public SharingProgressIndicator ()
    {
        // The button is sized to 1.1 times the screen in both directions so that the black overlay
        // covers the whole screen.
        _button = new FButton("Blank");
        _button.sprite.alpha = 0.75f;
        _button.sprite.color = Color.black;
        _button.sprite.width = Futile.screen.width * 1.1f;
        _button.sprite.height = Futile.screen.height * 1.1f;
        _button.expansionAmount = Futile.screen.width;

        AddChild(_button);

        _progressIndicator = new FSprite("Progress");
        AddChild(_progressIndicator);

        alpha = 0.0f;
    }

    public override void HandleAddedToStage()
    {
        // Update runs only while the indicator is on stage; HandleRemovedFromStage unsubscribes
        // it.
        ListenForUpdate(Update);

        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        RemoveListenForUpdate();

        base.HandleRemovedFromStage();
    }

    public void Update()
    {
        _button.alpha = 0.75f * alpha;
        _progressIndicator.alpha = alpha;
        // The angle accumulates without wrapping, growing by 100 units for each unit of
        // SwingGameMain.time.
        _progressIndicatorProgress += SwingGameMain.time * 100;
        _progressIndicator.rotation = _progressIndicatorProgress;
    }
}
