// The host: does the engine's and the phone's part for the game's scripts. It builds each scene in code, runs frames
// of 0.02 s, takes one command a line from standard input and prints the screen after each (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
Engine.Load("Menu");
Print();
string line;
while (!Application.quit && (line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 3);
    int frames = 1;
    switch (words[0])
    {
        case "click": Find<UIButton>(words[1])?.Click(); break;
        case "type": Find<UIInput>(words[1])?.value = words.Length > 2 ? words[2] : ""; break;
        case "key": Input.key = Enum.Parse<KeyCode>(words[1]); break;
        case "drag":
            Input.touchCount = 1;
            Input.phase = TouchPhase.Moved;
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
            break;
        case "wait": frames = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime); break;
        case "pause": Engine.Broadcast("OnApplicationPause", true); break;
        default: Console.WriteLine("unknown command: " + line); break;
    }
    // A wait prints the screen after each whole second of it.
    for (int i = 1; i <= frames && !Application.quit; i++)
    {
        Engine.Step();
        if (i % 50 == 0 && i < frames) Print();
    }
    Print();
}
Application.Quit();

/// <summary>The active widget of that type named NAME, or PARENT/NAME.</summary>
static T Find<T>(string path) where T : Component
{
    var names = path.Split('/');
    var found = UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>()
        .FirstOrDefault(c => c.name == names[^1] && (names.Length == 1 || c.transform.parent?.name == names[0]));
    if (found == null) Console.WriteLine("no active " + typeof(T).Name + " " + path);
    return found;
}

/// <summary>The scene's name, then each active label's name and text and each active button's name, sprite and state.</summary>
static void Print()
{
    Console.WriteLine("== " + Application.loadedLevelName);
    foreach (var c in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
        if (c is UILabel label) Console.WriteLine("  " + label.name + ": " + label.text);
        else if (c is UIButton b) Console.WriteLine("  [" + (b.transform.parent == null ? "" : b.transform.parent.name + "/") + b.name + "] " + b.normalSprite + (b.isEnabled ? "" : " disabled"));
}
