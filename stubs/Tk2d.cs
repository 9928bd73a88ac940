// Stand-in for 2D Toolkit (tk2d, a 2D sprite and UI kit for Unity): the components the scripts use keep the state
// they are given (sprite, colour, playing, multi-touch); nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public int spriteId { get; private set; }
    public string spriteName { get; private set; }

    public void SetSprite(int newSpriteId) { spriteId = newSpriteId; spriteName = null; }
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public bool Playing { get; private set; }

    public void Play() { Playing = true; }
}

public class tk2dButton : MonoBehaviour { }

// A tk2dCamera requires a Camera on its object, as Unity adds one with it.
public class tk2dCamera : MonoBehaviour
{
    void Awake() { if (GetComponent<Camera>() == null) gameObject.AddComponent<Camera>(); }
}

public class tk2dUIManager : MonoBehaviour
{
    public bool UseMultiTouch { get; set; }
}
