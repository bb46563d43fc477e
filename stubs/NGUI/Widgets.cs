// Stand-in for NGUI's widgets: UILabel, UISprite and UIPanel, drawn as text lines on the printed screen
// (a label by its text, a sprite by its name). A widget or panel at alpha 0 hides what lies under it.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1;

    protected internal override bool Shown { get { return alpha > 0; } }
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
}

public class UILabel : UIWidget
{
    public string text = "";

    protected internal override string Describe() { return enabled ? text : null; }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1;

    /// <summary>Sizes the widget to its sprite; every placeholder sprite is 32 pixels square.</summary>
    public void MakePixelPerfect()
    {
        width = height = 32;
    }

    protected internal override string Describe()
    {
        return enabled ? "[" + spriteName + (fillAmount < 1 ? " " + (int)(fillAmount * 100) + "%" : "") + "]" : null;
    }
}

public class UIPanel : UIRect
{
}
