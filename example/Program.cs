using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine host's part: starts the game in scene 0 on a 1280x720 screen, feeds it the input that
/// commands on standard input describe, one a line, and prints what the engine shows.
/// </summary>
public static class Program
{
	static readonly Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();

	public static void Main()
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.LoadLevel(0);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		// The engine saves the prefs when the game ends.
		PlayerPrefs.Save();
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

	static GameObject Named(string name) => Engine.objects.Find(o => o.name == name) ?? throw new ArgumentException("no object " + name);

	static void Run(string[] words)
	{
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "frames":
				for (int i = 0; i < int.Parse(words[1]) && !Engine.quit; i++) Frame();
				break;
			case "click":
				Input.click = new Vector2(Number(words[1]), Number(words[2]));
				Frame();
				break;
			case "key":
				KeyCode key = Key(words[1]);
				bool held = Input.held.Contains(key);
				Input.held.Add(key);
				Input.down.Add(key);
				Input.up.Add(key);
				Frame();
				if (!held) Input.held.Remove(key);
				break;
			case "hold":
				if (Input.held.Add(Key(words[1]))) Input.down.Add(Key(words[1]));
				break;
			case "release":
				if (Input.held.Remove(Key(words[1]))) Input.up.Add(Key(words[1]));
				break;
			case "touch":
				int id = int.Parse(words[1]);
				// GUI points have y down from the top, touches y up from the bottom.
				Vector2 position = new Vector2(Number(words[2]), Screen.height - Number(words[3]));
				TouchPhase phase = !fingers.TryGetValue(id, out Touch old) ? TouchPhase.Began
					: old.position.x == position.x && old.position.y == position.y ? old.phase : TouchPhase.Moved;
				fingers[id] = new Touch { fingerId = id, position = position, phase = phase };
				break;
			case "lift":
				Touch lifted = fingers[int.Parse(words[1])];
				lifted.phase = TouchPhase.Ended;
				fingers[lifted.fingerId] = lifted;
				break;
			case "axis":
				// Axis names hold spaces, as in "Mouse X".
				Input.axes[string.Join(" ", words[1..^1])] = Number(words[^1]);
				break;
			case "mouse":
				string method = words[2] == "enter" ? "OnMouseEnter" : words[2] == "exit" ? "OnMouseExit" : "OnMouseDown";
				Send(words[1], method);
				break;
			case "place":
				Named(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
				break;
			case "hit":
				Send(words[1], "OnTriggerEnter", (Collider)null);
				break;
			case "send":
				Send(words[1], words[2], words.Skip(3).Select(word => (object)int.Parse(word)).ToArray());
				break;
			case "gui":
				GUI.drawn.ForEach(Console.WriteLine);
				break;
			case "show":
				Show(Named(words[1]));
				break;
			case "prefs":
				if (File.Exists(PlayerPrefs.file)) Console.Write(File.ReadAllText(PlayerPrefs.file));
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
	}

	static void Send(string name, string method, params object[] args)
	{
		foreach (Component component in Named(name).components.ToArray()) Engine.Send(component, method, args);
	}

	/// <summary>One frame with this input; then began and moved fingers stay, ended ones go, and key presses end (the engine ends the click).</summary>
	static void Frame()
	{
		Input.touches = fingers.Values.ToArray();
		Engine.Frame();
		foreach (Touch touch in Input.touches)
			if (touch.phase == TouchPhase.Ended) fingers.Remove(touch.fingerId);
			else fingers[touch.fingerId] = new Touch { fingerId = touch.fingerId, position = touch.position, phase = TouchPhase.Stationary };
		Input.down.Clear();
		Input.up.Clear();
	}

	static void Show(GameObject o)
	{
		Console.WriteLine(o.name + " position=" + o.transform.position + " rotation=" + o.transform.eulerAngles + " active=" + o.active);
		foreach (Component component in o.components)
		{
			if (component is Transform) continue;
			Type type = component.GetType();
			foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				object value = member is FieldInfo field ? field.GetValue(component)
					: member is PropertyInfo property && property.GetIndexParameters().Length == 0 ? property.GetValue(component) : null;
				// Adding 0 prints a negative zero as 0.
				if (Simple(value) && member.DeclaringType != typeof(Object)) Console.WriteLine(type.Name + "." + member.Name + "=" + (value is float f ? (f + 0f).ToString("0.###") : value));
			}
		}
	}

	/// <summary>Numbers, flags, text, vectors, colours, materials and the names of assets.</summary>
	static bool Simple(object value) => value != null && (value is string || value is Enum || value.GetType().IsPrimitive
		|| value is Vector2 || value is Vector3 || value is Quaternion || value is Rect || value is Color || value is Material
		|| value is Object && !(value is Component || value is GameObject));
}
