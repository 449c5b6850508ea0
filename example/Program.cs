// The start: the host's part of the Unity player for this game. It loads the main scene (built in
// MainScene.cs), keeps PlayerPrefs in a file in the working folder and plays typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public static class Program {

	public static void Main() {
		Boot("playerprefs.txt");
		Console.WriteLine(Status());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			if (Execute(line)) {
				Console.WriteLine(Status());
			}
		}
	}

	public static void Boot(string prefsFile) {
		Engine.UsePrefsFile(prefsFile);
		MainScene.Register();
		Engine.LoadLevel(0);
		Engine.Step();
	}

	/// <summary>
	/// Plays one command: tap X Y, key NAME, click OBJECT METHOD [ARG], wait SECONDS, background,
	/// foreground. False when it was not understood.
	/// </summary>
	public static bool Execute(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.Length > 0 ? words[0] : "") {
			case "tap":
				Engine.Touch(Number(words[1]), Number(words[2]));
				break;
			case "key":
				Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
				break;
			case "click":
				if (!Click(words[1], words[2], words.Length > 3 ? words[3] : null)) {
					return false;
				}
				break;
			case "wait":
				Engine.Run(Number(words[1]));
				return true;
			case "look":
				return Look(words[1]);
			case "drag":
				return Drag(words[1], Number(words[2]));
			case "background":
			case "foreground":
				Engine.ApplicationPause(words[0] == "background");
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				return false;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException) {
			Console.WriteLine("bad command: " + line);
			return false;
		}
		Engine.Step();
		return true;
	}

	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// As a Button's OnClick: a public method of a component on the named object, or of the object.
	/// </summary>
	static bool Click(string objectName, string method, string argument) {
		GameObject target = Named(objectName);
		if (target == null) {
			return false;
		}
		foreach (object receiver in target.GetComponents<Component>().Cast<object>().Prepend(target)) {
			MethodInfo found = receiver.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
			if (found != null) {
				object[] args = argument == null ? null : new[] { Convert.ChangeType(argument, found.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
				try {
					found.Invoke(receiver, args);
				} catch (TargetInvocationException e) {
					// As Unity logs an exception thrown by a button's handler and goes on.
					Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				}
				return true;
			}
		}
		Console.WriteLine("unknown method: " + objectName + " " + method);
		return false;
	}

	static GameObject Named(string objectName) {
		GameObject found = Engine.SceneObjects.Where(o => o.name == objectName).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (found == null) {
			Console.WriteLine("unknown object: " + objectName);
		}
		return found;
	}

	/// <summary>
	/// Prints the object and its active children, indented by depth, with their Text's text and Image's sprite.
	/// </summary>
	static bool Look(string objectName) {
		GameObject target = Named(objectName);
		if (target != null) {
			Print(target.transform, 0);
		}
		return target != null;
	}

	static void Print(Transform t, int depth) {
		Text text = t.GetComponent<Text>();
		Image image = t.GetComponent<Image>();
		Console.WriteLine(new string(' ', 2 * depth) + t.gameObject.name + (text != null ? " text=\"" + text.text + "\"" : "")
			+ (image != null && image.sprite != null ? " sprite=" + image.sprite.name : ""));
		for (int i = 0; i < t.childCount; i++) {
			if (t.GetChild(i).gameObject.activeSelf) {
				Print(t.GetChild(i), depth + 1);
			}
		}
	}

	/// <summary>
	/// A finger drags a scroll view whose content is the named object: BeginDrag on the handler above it,
	/// the content's anchored x moves by dx over a quarter second of frames, then EndDrag.
	/// </summary>
	static bool Drag(string objectName, float dx) {
		RectTransform content = Named(objectName)?.GetComponent<RectTransform>();
		MonoBehaviour handler = content == null ? null : Engine.SceneObjects.SelectMany(o => o.GetComponents<MonoBehaviour>())
			.FirstOrDefault(m => m.GetType().GetMethod("BeginDrag") != null && Holds(m.transform, content));
		if (handler == null) {
			Console.WriteLine("nothing to drag: " + objectName);
			return false;
		}
		handler.GetType().GetMethod("BeginDrag").Invoke(handler, null);
		for (int frame = 0; frame < 15; frame++) {
			content.anchoredPosition += new Vector2(dx / 15, 0);
			Engine.Step();
		}
		handler.GetType().GetMethod("EndDrag").Invoke(handler, null);
		Engine.Step();
		return true;
	}

	static bool Holds(Transform t, Transform part) {
		return Enumerable.Range(0, t.childCount).Any(i => t.GetChild(i) == part || Holds(t.GetChild(i), part));
	}

	public static string Status() {
		UIController ui = UIController.GetInstance();
		string screens = string.Join(",", typeof(UIController).GetFields()
			.Where(f => f.FieldType == typeof(GameObject)).Select(f => (GameObject)f.GetValue(ui))
			.Where(o => o != null && o.activeInHierarchy).Select(o => o.name).Distinct());
		Vector3 player = PlayerSpawner.player.transform.position;
		return string.Format(CultureInfo.InvariantCulture, "t={0:F2} score={1} coins={2} player=({3:F2}, {4:F2}) screens=[{5}]",
			Time.time, (int)GameController.GetInstance().GetScore(), ObscuredPrefs.GetInt("coins"), player.x, player.y, screens);
	}
}
