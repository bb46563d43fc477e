// Stand-in for NGUI's input side: UICamera.Notify (how the host's press reaches an object), UIButton,
// UIEventListener, UIScrollView and UIGrid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>Sends an event such as OnClick or OnDrag to the object under the pointer.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj);
    }
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;

    /// <summary>What the inspector wires to the button.</summary>
    public List<Action> onClick = new List<Action>();

    void OnClick()
    {
        if (enabled)
            foreach (var call in onClick.ToArray()) call();
    }

    protected internal override string Describe() { return defaultColor.r < 1 ? "(grey)" : null; }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null) onDrag(gameObject, delta);
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Scrolls back to the top; the printed screen has no scrolling, so nothing moves.</summary>
    public void ResetPosition()
    {
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 50;

    /// <summary>Lays the active children out in a column.</summary>
    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * row++);
        }
    }
}
