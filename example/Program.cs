// The start: loads the scene, runs a frame, then runs the typed commands, one a line, until quit or the end of the input.
using System;
using UnityEngine;

MainScene.Load();
PlayerLoop.Frame(MainScene.Step);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    MainScene.Run(line.Trim());
}
PlayerLoop.Unload();
