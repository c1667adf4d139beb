// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UILabel, UISpriteAnimation,
// UIAtlas, UIGrid, UIScrollView, UIDragScrollView, TypewriterEffect): they keep their values;
// nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] private Color mColor = new Color(1f, 1f, 1f, 1f);
    [SerializeField] private int mDepth;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] private float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] private string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public int fontSize = 20;
    public int spacingX;
    public int spacingY;

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] private string mPrefix = "";
    [SerializeField] private int mFPS = 30;

    public string namePrefix { get { return mPrefix; } set { mPrefix = value; } }
    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
}

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement;
}

/// <summary>
/// Empty here: NGUI's UIGrid arranges its children in rows and columns, which never happens in this
/// stub.
/// </summary>
public class UIGrid : MonoBehaviour { }

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour { }

/// <summary>
/// Empty here, so label text shows at once; NGUI's TypewriterEffect reveals it character by
/// character.
/// </summary>
public class TypewriterEffect : MonoBehaviour { }
