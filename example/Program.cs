using System;
using UnityEngine;

// The start: builds the first scene and runs the game from commands typed one a line (see README).
Host.Boot();
Host.Frames(Engine.frameTime);
string line;
while ((line = Console.ReadLine()) != null)
{
    try { if (!Host.Run(line)) break; }
    catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
}
if (Application.quitRequested) Console.WriteLine("== quit");
