/*
 * Builds a layered backdrop inside this container: one of several tiled background sprites, a sun,
 * and three drifting clouds. The constructor creates every background variant up front but shows
 * only the first. Reset(type) swaps in the chosen variant, sets the camera clear colour, scales
 * everything by GAME_SCALE and repositions the sun and clouds. Update is meant to run each frame:
 * it scrolls the background by a fraction of offsetX and moves the clouds left, sending each one
 * back to the right once it leaves the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class Background : FContainer {
    /// <summary>
    /// Number of background variants loaded. Each one needs an atlas element named "Background_0"
    /// upward, and Reset's type must be below this count to index _backgrounds.
    /// </summary>
    public static int nrOfBackgrounds = 4;

    private TiledSprite _background;
    private float _backgroundWidth;

    private List<TiledSprite> _backgrounds = new List<TiledSprite>();
    /// <summary>
    /// Source widths read from the atlas, parallel by index with _backgrounds. The chosen one is
    /// scaled by GAME_SCALE and used as the wrap period for scrolling.
    /// </summary>
    private List<float> _backgroundWidths = new List<float>();

    private FSprite _sun;

    private List<Cloud> _clouds = new List<Cloud>();

    public float offsetX;
    /// <summary>
    /// Last offsetX applied, so Update only repositions the background when offsetX has changed.
    /// </summary>
    public float oldOffsetX;
    private float _minOffsetX;
    private float _maxOffsetX;
    
    private Camera _camera;

    public Background() : base() {
        _camera = Futile.instance.camera;


        for (int i = 0; i < nrOfBackgrounds; ++i) {
            TiledSprite bg = new TiledSprite("Background_" + i, 4, 1);
            bg.shader = SwingGameMain.instance.solidShader;
            // An anchorY of 0 combined with y = -halfHeight pins the sprite's bottom edge to the
            // bottom of the screen.
            bg.anchorY = 0;
            bg.y = -Futile.screen.halfHeight;
            _backgrounds.Add(bg);

            FAtlasElement bgElm = Futile.atlasManager.GetElementWithName("Background_" + i);
            _backgroundWidths.Add(bgElm.sourceRect.width);
        }
        
        _background = _backgrounds[0];
        AddChild(_background);
        _backgroundWidth = _backgroundWidths[0] * Defines.GAME_SCALE;

        _sun = new FSprite("Sun");
        AddChild(_sun);

        // add clouds
        for (int i = 0; i < 3; ++i) {
            Cloud cloud = new Cloud();
            // Only the first cloud gets the "Cloud_1" element; the others keep Cloud's default
            // element.
            if (i == 0) {
                cloud.SetElementByName("Cloud_1");
            }
            cloud.x = NMRandom.Range(-Futile.screen.halfWidth, Futile.screen.halfWidth);
            cloud.gameY = -Futile.screen.halfHeight + i * (Futile.screen.height / 5.0f);
            cloud.y = cloud.gameY;
            // These rightward speeds are replaced by leftward ones in Reset, and Update only
            // respawns clouds that leave on the left.
            cloud.speedX = 1 + NMRandom.Int(3);
            cloud.alpha = 0.5f;
            _clouds.Add(cloud);
            AddChild(cloud);
        }

        _minOffsetX = -Futile.screen.halfWidth + _background.width * 3.0f * 0.5f;
        _maxOffsetX = Futile.screen.halfWidth - _background.width * 3.0f * 0.5f;
    }

    public void Reset(int type) {
        offsetX = 0;
        oldOffsetX = 0;

        switch (type) {
            case 0:
                // type selects the clear colour. A value outside 0..3 leaves the colour unchanged,
                // and the _backgrounds[type] lookup below then throws.
                _camera.backgroundColor = RXColor.GetColorFromHex(0xC6F6FC);//C6F6FC
                break;
            case 1:
                _camera.backgroundColor = RXColor.GetColorFromHex(0xF0E9D2);//F0E9D2
                break;
            case 2:
                _camera.backgroundColor = RXColor.GetColorFromHex(0xD0DCCE);//D0DCCE
                break;
            case 3:
                _camera.backgroundColor = RXColor.GetColorFromHex(0xE5E7D0);//E5E7D0
                break;
        }

        // The current sprite is removed before the swap so only one background is a child at a
        // time. MoveToBack keeps it behind the sun and clouds, which were added later.
        _background.RemoveFromContainer();
        _background = _backgrounds[type];
        _backgroundWidth = _backgroundWidths[type] * Defines.GAME_SCALE;
        
        _background.scale = Defines.GAME_SCALE;
        AddChild(_background);
        _background.MoveToBack();

        _sun.scale = Defines.GAME_SCALE;
        // Places the sun 0.6 of its scaled size in from the top-left corner.
        _sun.x = -Futile.screen.halfWidth + _sun.width * 0.6f;
        _sun.y = Futile.screen.halfHeight - _sun.height * 0.6f;

        int count = 0;
        foreach (Cloud cloud in _clouds) {
            cloud.scale = Defines.GAME_SCALE;
            cloud.x = NMRandom.Range(-Futile.screen.halfWidth, Futile.screen.halfWidth);
            // Spaces the clouds upward from a quarter of halfHeight below centre. Each step is a
            // quarter of the screen height. With a height of 640 this gives y = -80, 80 and 240.
            cloud.gameY = -Futile.screen.halfHeight * 0.25f + count * (Futile.screen.height * 0.75f / 3.0f);
            cloud.y = cloud.gameY;
            cloud.speedX = -(2 + NMRandom.Int(6));
            ++count;
        }
    }

    public void Update(float time) {
        if (offsetX != oldOffsetX) {
            // The background moves at 20% of offsetX, taken modulo the scaled tile width so x
            // stays within one width of zero. For example, with a width of 512 and offsetX 3000,
            // 600 % 512 = 88.
            _background.x = (offsetX * 0.2f) % _backgroundWidth;            
            oldOffsetX = offsetX;
        }

        foreach (Cloud cloud in _clouds) {
            cloud.x += cloud.speedX * time;
            // Once a cloud's right edge passes the left edge of the game area, it respawns just
            // past the right edge. It gets a random extra distance of up to a quarter of the game
            // width and a new random leftward speed.
            if (cloud.x + cloud.width * 0.5f < -Defines.GAME_HALF_WIDTH) {
                cloud.x = Defines.GAME_HALF_WIDTH + cloud.width * 0.5f + NMRandom.Float(Defines.GAME_HALF_WIDTH * 0.5f);
                cloud.speedX = -(2 + NMRandom.Int(6));
            }
        }
    }
}
