// The start: loads the main menu and plays the commands typed at it until the input ends or the game quits.
using UnityEngine;

var host = new Host();
host.Start();
string line;
while (!Engine.Quitting && (line = System.Console.ReadLine()) != null)
    host.Run(line);
