// The start: plays the Unity host's part for the game's scripts, and no more. It registers the
// scenes, loads FirstScene and runs frames of a fixed step, reading the player's input from
// standard input, one command a line:
//   wait SECONDS | key NAME | stick X Y (0 0 lets go) | button NAME | click OBJECT METHOD [ARG] | show
// Arguments: Android or IPhonePlayer (else the desktop), pro, and the saves' file (PlayerPrefs.txt).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	static MovingJoystick stick;

	public static void Main(string[] args)
	{
		RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		bool pro = false;
		string prefs = "PlayerPrefs.txt";
		foreach(string arg in args) {
			if(arg == "pro") pro = true;
			else if(arg == "Android" || arg == "IPhonePlayer") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), arg);
			else prefs = arg;
		}
		Start(platform, pro, prefs);
		string line;
		while((line = Console.ReadLine()) != null) Command(line);
	}

	public static void Start(RuntimePlatform platform, bool pro, string prefs)
	{
		Host.Reset();
		stick = null;
		Application.platform = platform;
		PlayerPrefs.Open(prefs);
		PlayGameServices.Open(prefs + ".playgames");
		Scenes.Register(pro);
		Application.LoadLevel("FirstScene");
		Frame();
	}

	public static void Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) return;
		Console.WriteLine("> " + line);
		GameController game = GameController.SharedController();
		switch(w[0]) {
			case "wait":
				for(int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Host.step); i > 0; i--) Frame();
				break;
			case "key":
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Frame();
				break;
			case "stick":
				Stick(game, float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
				Frame();
				break;
			case "button":
				if(game) game.SendMessage("On_ButtonDown", w[1]);
				Frame();
				break;
			case "click":
				GameObject target = GameObject.Find(w[1]);
				int number;
				if(!target) Console.WriteLine("No object " + w[1]);
				else if(w.Length > 3) target.SendMessage(w[2], int.TryParse(w[3], out number) ? (object)number : w[3]);
				else target.SendMessage(w[2]);
				Frame();
				break;
			case "show":
				Console.WriteLine("--- screen ---");
				foreach(UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
					if(label.text != string.Empty) Console.WriteLine(label.gameObject.name + ": " + label.text.Replace("\n", " "));
				foreach(UISlider slider in UnityEngine.Object.FindObjectsOfType(typeof(UISlider)))
					Console.WriteLine(slider.gameObject.name + ": " + slider.value);
				Console.WriteLine("--------------");
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
	}

	// EasyTouch's messages to GameController's object: touch and move start when the stick is
	// taken, a move every frame while it is held, move end and touch up when it is let go.
	static void Stick(GameController game, float x, float y)
	{
		if(!game) return;
		if(x == 0f && y == 0f) {
			if(stick != null) {
				game.SendMessage("On_JoystickMoveEnd", stick);
				game.SendMessage("On_JoystickTouchUp", stick);
			}
			stick = null;
			return;
		}
		bool taken = stick == null;
		stick = new MovingJoystick { joystickAxis = new Vector2(x, y), joystickValue = new Vector2(x, y) };
		if(taken) {
			game.SendMessage("On_JoystickTouchStart", stick);
			game.SendMessage("On_JoystickMoveStart", stick);
		}
	}

	static void Frame()
	{
		GameController game = GameController.SharedController();
		if(stick != null && game) game.SendMessage("On_JoystickMove", stick);
		Host.Step();
	}
}
