using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: registers the game's scenes, loads the first one and runs the engine stand-in's
/// loop on typed commands (see README). Reads standard input, or the file named as argument.
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Screen.width = 1280;
		Screen.height = 720;
		Scenes.Register();
		Host.LoadScene(Scenes.First);
		string line;
		while (!Host.quit && (line = input.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			string[] words = line.Split(new char[] {' '}, 2);
			string arg = words.Length > 1 ? words[1] : "";
			switch (words[0]) {
			case "wait": Host.Run(float.Parse(arg)); break;
			case "click": Host.Click(arg); Host.Step(); break;
			case "clickat": {
				string[] xy = arg.Split(' ');
				Host.ClickAt(float.Parse(xy[0]), float.Parse(xy[1]));
				Host.Step();
				break;
			}
			case "type": Host.Type(arg); Host.Step(); break;
			case "press": Host.Tap(arg); Host.Step(); break;
			case "hold": Host.Press(arg); Host.Step(); break;
			case "release": Host.Release(arg); Host.Step(); break;
			case "axis": {
				int space = arg.LastIndexOf(' ');
				Host.SetAxis(arg.Substring(0, space), float.Parse(arg.Substring(space + 1)));
				break;
			}
			case "mouse": {
				string[] xy = arg.Split(' ');
				Host.MoveMouse(float.Parse(xy[0]), float.Parse(xy[1]));
				Host.Step();
				break;
			}
			case "screen": Host.Step(); Console.WriteLine(Host.ScreenText()); break;
			case "quit": return 0;
			default: Console.WriteLine("unknown command: " + line); break;
			}
		}
		return 0;
	}
}
