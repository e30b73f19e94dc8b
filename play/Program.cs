using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// Plays the room from the console, as Unity's Play mode did from the keyboard and the mouse: frames
// run in real time while standard input is read on the side, and after each frame it prints each text
// or image whose text or visibility changed.
Room.Build();
BlockingCollection<string> lines = new BlockingCollection<string>();
// Reading blocks, so it runs on a background thread, which cannot keep the process alive once play
// ends.
new Thread(() =>
{
    for (string line; (line = Console.ReadLine()) != null;)
    {
        lines.Add(line);
    }
    lines.CompleteAdding();
}) { IsBackground = true }.Start();

Dictionary<Graphic, string> seen = new Dictionary<Graphic, string>();
Stopwatch clock = Stopwatch.StartNew();
for (bool played = false; Application.isPlaying && !played;)
{
    // A new line is taken only after the last one has been fully played, so the keys of two lines
    // never mix.
    if (Keyboard.Idle && lines.TryTake(out string typed))
    {
        Keyboard.Type(typed);
    }
    // once input has ended and all of it has been played, this last frame shows what the last key did
    played = Keyboard.Idle && lines.IsCompleted;
    Keyboard.NextFrame();
    Thread.Sleep(33);
    // The time since the last frame includes the 33 ms sleep and the printing.
    Application.RunFrame((float)clock.Elapsed.TotalSeconds);
    clock.Restart();
    foreach (Graphic graphic in UnityEngine.Object.FindObjectsOfType<Graphic>())
    {
        string now = Room.Seen(graphic);
        // A graphic met for the first time counts as "" before, so a hidden one prints nothing
        // until it shows.
        if (now != seen.GetValueOrDefault(graphic, ""))
        {
            Console.WriteLine(graphic.name + ": " + (now == "" ? "(hidden)" : now));
        }
        seen[graphic] = now;
    }
}
