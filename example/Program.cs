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
Application.LoadLevelAdditive(GMBase.MENU);
Engine.Frame();

string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	float[] values = word.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f).ToArray();
	switch (word.FirstOrDefault())
	{
		case null:
			break;
		case "wait":
			Engine.Run(values[0]);
			break;
		case "key":
			Engine.Press(Enum.Parse<KeyCode>(word[1]));
			Engine.Frame();
			break;
		case "axis":
			Engine.Axes[word[1]] = values[1];
			break;
		case "mouse":
			Engine.Click((int)values[0]);
			Engine.Frame();
			break;
		case "click":
			GameObject.Find(word[1]).GetComponent<UIButton>().Press();
			break;
		case "pad":
			Host.Pad(word[1], values.Skip(1).ToArray());
			break;
		case "show":
			Console.Write(Host.Show());
			break;
		default:
			Console.WriteLine("commands: wait S | key CODE | axis NAME V | mouse N | click OBJECT | pad CONTROL [V...] | show");
			break;
	}
}
