// The start: does the engine's part. Loads the menu, then reads commands from standard input until
// it ends or the game quits. --pad plugs one pad in before the menu loads.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;

Host.Register();
if (args.Contains("--pad"))
{
	GamePad.Pads[0].IsConnected = true;
	Engine.Joysticks = new[] { "Controller (XBOX 360 For Windows)" };
}
// One frame loads the menu, the next starts it, so the screen shows it as it first appears.
Application.LoadLevelAdditive(GMBase.MENU);
Engine.Run(0.04f);

string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// A word that is not a number reads as NaN; a command missing an argument or given a wrong one
	// prints the command list.
	float[] values = word.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
	bool Number(int i) => i < values.Length && !float.IsNaN(values[i]);
	switch (word.FirstOrDefault())
	{
		case null:
			break;
		case "wait" when Number(0):
			Engine.Run(values[0]);
			break;
		case "key" when Enum.TryParse(word.ElementAtOrDefault(1), out KeyCode key):
			Engine.Press(key);
			Engine.Frame();
			break;
		case "axis" when Number(1):
			Engine.Axes[word[1]] = values[1];
			break;
		case "mouse" when Number(0):
			Engine.Click((int)values[0]);
			Engine.Frame();
			break;
		case "click" when GameObject.Find(word.ElementAtOrDefault(1))?.GetComponent<UIButton>() is UIButton button:
			button.Press();
			break;
		case "pad" when word.Length > 1 && Host.Pad(word[1], values.Skip(1).ToArray()):
			break;
		case "show":
			Console.Write(Host.Show());
			break;
		default:
			Console.WriteLine("commands: wait S | key CODE | axis NAME V | mouse N | click OBJECT | pad CONTROL [V...] | show");
			break;
	}
}
