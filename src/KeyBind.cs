using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A key or mouse button with the alt, control and shift modifiers that must be held with it.
/// Keys holds the binds by name, such as "KnockbackKey" and "SprintKey".
/// </summary>
public class KeyBind
{
    public static Dictionary<string, KeyBind> Keys;

    public KeyCode key;
    public int mouseButton;
    public bool isMouse;
    public bool alt;
    public bool control;
    public bool shift;

    public KeyBind(KeyCode key, bool alt, bool control, bool shift)
    {
        this.key = key;
        this.alt = alt;
        this.control = control;
        this.shift = shift;
    }

    public KeyBind(int mouseButton, bool alt, bool control, bool shift)
    {
        this.mouseButton = mouseButton;
        isMouse = true;
        this.alt = alt;
        this.control = control;
        this.shift = shift;
    }

    // True in the frame the key or button goes down while exactly these modifiers are held.
    public bool IsPressed()
    {
        bool down = isMouse ? Input.GetMouseButtonDown(mouseButton) : Input.GetKeyDown(key);
        bool altHeld = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
        bool controlHeld = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        bool shiftHeld = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        return down && alt == altHeld && control == controlHeld && shift == shiftHeld;
    }

    // The label of the key-binding screen, modifiers first, e.g. "Shift+Alpha6" or "Mouse2".
    public override string ToString()
    {
        string label = isMouse ? "Mouse" + mouseButton : key.ToString();
        if (shift)
        {
            label = "Shift+" + label;
        }
        if (control)
        {
            label = "Ctrl+" + label;
        }
        if (alt)
        {
            label = "Alt+" + label;
        }
        return label;
    }
}
