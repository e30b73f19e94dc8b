using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// The host's keyboard and mouse: a typed line becomes one key a frame, then Return unless the line
// ends with a {…} key. {TAB}, {UP} and {ESC} press those keys; {MOUSE x y} moves the mouse for a frame.
public static class Keyboard
{
    /// <summary>
    /// One entry per frame: the character typed, the mouse move and the keys held down in that
    /// frame.
    /// </summary>
    static readonly Queue<(char? typed, Vector2 mouse, KeyCode[] held)> keys = new Queue<(char?, Vector2, KeyCode[])>();
    static readonly Dictionary<string, KeyCode> named = new Dictionary<string, KeyCode> { ["TAB"] = KeyCode.Tab, ["UP"] = KeyCode.UpArrow, ["ESC"] = KeyCode.Escape };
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
        // The {…} alternatives come before the single character, so {TAB} is one key, while an
        // unknown one such as {F1} is typed as four characters.
        foreach (Match key in Regex.Matches(line, @"\{MOUSE (-?\d+(?:\.\d+)?) (-?\d+(?:\.\d+)?)\}|\{(TAB|UP|ESC)\}|."))
        {
            // Only the last match counts, and an empty line has no match, so it gives Return
            // alone.
            endsWithKey = key.Length > 1;
            if (key.Groups[1].Success)
            {
                keys.Enqueue((null, new Vector2(float.Parse(key.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(key.Groups[2].Value, CultureInfo.InvariantCulture)), new KeyCode[0]));
            }
            else
            {
                // a typed space is the Space key
                keys.Enqueue((key.Length > 1 ? null : key.Value[0], default, key.Groups[3].Success ? new[] { named[key.Groups[3].Value] } : key.Value == " " ? new[] { KeyCode.Space } : new KeyCode[0]));
            }
        }
        if (!endsWithKey)
        {
            // Return gets a frame of its own, with no character typed.
            keys.Enqueue((null, default, new[] { KeyCode.Return }));
        }
    }

    // sets the input of the next frame: Escape stays down while no key comes, and comes up a frame before the next one
    public static void NextFrame()
    {
        (char? typed, Vector2 mouse, KeyCode[] held) = escapeDown || Idle ? (null, default, escapeDown && Idle ? new[] { KeyCode.Escape } : new KeyCode[0]) : keys.Dequeue();
        escapeDown = held.Contains(KeyCode.Escape);
        Input.SetFrame(typed, mouse, held);
    }
}
