using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// The host's keyboard and mouse: a typed line becomes one key a frame, then Return unless the line
// ends with a {…} key. {TAB}, {UP} and {ESC} press those keys; {MOUSE x y} moves the mouse for a frame.
public static class Keyboard
{
    static readonly Queue<(char? typed, Vector2 mouse, KeyCode key)> keys = new Queue<(char?, Vector2, KeyCode)>();
    static bool escapeDown;

    public static bool Idle => keys.Count == 0;

    public static void Clear()
    {
        keys.Clear();
        escapeDown = false;
    }

    public static void Type(string line)
    {
        bool endsWithKey = false;
        foreach (Match key in Regex.Matches(line, @"\{MOUSE (-?\d+(?:\.\d+)?) (-?\d+(?:\.\d+)?)\}|\{(TAB|UP|ESC)\}|."))
        {
            endsWithKey = key.Length > 1;
            if (key.Groups[1].Success)
            {
                keys.Enqueue((null, new Vector2(float.Parse(key.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(key.Groups[2].Value, CultureInfo.InvariantCulture)), KeyCode.None));
            }
            else if (key.Groups[3].Success)
            {
                keys.Enqueue((null, default, key.Value == "{TAB}" ? KeyCode.Tab : key.Value == "{UP}" ? KeyCode.UpArrow : KeyCode.Escape));
            }
            else
            {
                // a typed space is the Space key
                keys.Enqueue((key.Value[0], default, key.Value == " " ? KeyCode.Space : KeyCode.None));
            }
        }
        if (!endsWithKey)
        {
            keys.Enqueue((null, default, KeyCode.Return));
        }
    }

    // sets the input of the next frame: Escape stays down until the next key comes, and comes up a frame before it
    public static void NextFrame()
    {
        if (escapeDown || Idle)
        {
            escapeDown = escapeDown && Idle;
            Input.SetFrame(null, default, escapeDown ? new[] { KeyCode.Escape } : new KeyCode[0]);
            return;
        }
        (char? typed, Vector2 mouse, KeyCode key) = keys.Dequeue();
        escapeDown = key == KeyCode.Escape;
        Input.SetFrame(typed, mouse, new[] { key }.Where(held => held != KeyCode.None).ToArray());
    }
}
