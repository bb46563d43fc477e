// Stand-in for tk2d, the sprite and camera library (a renderer, so a plain stand-in): sprites keep their scale
// and the clip they play, drawn as text lines on the printed screen; the camera keeps its zoom.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;

    protected internal override string Describe() { return "at " + transform.position; }
}

public class tk2dTiledSprite : MonoBehaviour
{
    /// <summary>The sprite names of its collection, as the scene gives them.</summary>
    public string[] spriteNames = new string[0];
    public int spriteId;

    public int GetSpriteIdByName(string name) { return System.Array.IndexOf(spriteNames, name); }

    protected internal override string Describe() { return spriteId >= 0 && spriteId < spriteNames.Length ? "[" + spriteNames[spriteId] + "]" : null; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string playing;

    public void Play(string clip) { playing = clip; }

    protected internal override string Describe() { return playing; }
}

public class tk2dCamera : MonoBehaviour
{
    public class Settings
    {
        public float orthographicPixelsPerMeter = 200;
    }

    public Settings CameraSettings = new Settings();

    protected internal override string Describe()
    {
        return string.Format("zoom {0:F0} px/m, looking at {1}", CameraSettings.orthographicPixelsPerMeter, transform.position);
    }
}
