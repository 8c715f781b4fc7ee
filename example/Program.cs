// The host's start: builds the demo scene, runs its first frame, then runs the commands read from the file named on
// the command line or from standard input, echoing each one after "> ".
using System;
using System.IO;
using Example;
using UnityEngine;

var demo = DemoScene.Build();
var commands = new Commands(demo);
Host.Frame();
using TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
for (string line; (line = input.ReadLine()) != null;)
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line);
    if (!commands.Execute(line)) return;
}
commands.Execute("quit");
