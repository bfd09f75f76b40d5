// Stand-in for the NGUI widget library: a label's text, a button that the host clicks, and a text input.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button being clicked, for the length of its handler's call.</summary>
    public static UIButton current;
    public string normalSprite;
    public bool isEnabled = true;
    /// <summary>The handler that the scene wires to the button.</summary>
    public Action onClick;

    /// <summary>A disabled or inactive button takes no click.</summary>
    public void Click()
    {
        if (!isEnabled || !gameObject.activeInHierarchy) return;
        current = this;
        try { onClick(); }
        catch (Exception e) { Console.Error.WriteLine(e); }
        current = null;
    }
}
