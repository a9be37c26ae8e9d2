// The host's device input: turns one input line into mouse, keyboard, UI, XR or file-dialog input and runs the frames.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR;

/// <summary>
/// Each input line is acted on at once and then advances the host by a number of frames.
/// Unrecognised or failing lines print a message and run no frames.
/// </summary>
public static class Driver
{
	/// <summary>Frames run after each line, enough for a 0.2 s panel switch to finish.</summary>
	public const int FramesPerLine = 15;

	static float Number(string s)
	{
		// Both comma and point work as the decimal separator in any culture, so "0,5" and "0.5"
		// both give 0.5. Any other malformed text throws FormatException, which Line reports as an
		// unknown line.
		return float.Parse(s.Replace(',', '.'), CultureInfo.InvariantCulture);
	}

	/// <summary>The active GameObject of that name, else the first inactive one; NAME#n is the n-th active one.</summary>
	public static GameObject FindObject(string name)
	{
		// A suffix after '#' picks the n-th active match, counting from 1; without one n is 1. For
		// "OkButton#2", n is 2 and the name searched is "OkButton". A non-numeric suffix throws
		// FormatException.
		int n = name.Contains('#') ? int.Parse(name.Substring(name.IndexOf('#') + 1)) : 1;
		name = name.Split('#')[0];
		// FindObjectsOfTypeAll includes inactive objects, so the fallback below can reach hidden
		// controls. The query is lazy and is enumerated again for that fallback.
		var all = Resources.FindObjectsOfTypeAll<Transform>().Where(t => t != null && t.name == name).Select(t => t.gameObject);
		// If there are fewer than n active matches, this returns the first match in any state. It
		// returns null only when nothing has the name.
		return all.Where(g => g.activeInHierarchy).Skip(n - 1).FirstOrDefault() ?? all.FirstOrDefault();
	}

	/// <summary>The texts of the active Text components, one a line: what the screen says.</summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		// FindObjectsOfType skips inactive objects; disabled Text components and empty texts are
		// filtered out here, so hidden panels add no lines.
		foreach (var text in Object.FindObjectsOfType<Text>())
		{
			if (text.enabled && !string.IsNullOrEmpty(text.text))
				sb.AppendLine(text.text);
		}
		return sb.ToString();
	}

	public static void Line(string line)
	{
		// The line splits into at most three parts: the command, the first argument and the
		// untouched rest. For example, "type Field some text" keeps "some text" whole, spaces
		// included.
		var parts = line.Trim().Split(' ', 3, System.StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return;
		string arg = parts.Length > 1 ? parts[1] : "";
		// Most commands run FramesPerLine frames afterwards; scroll, file, wait and show replace
		// this count.
		int frames = FramesPerLine;
		try
		{
			switch (parts[0])
			{
				case "click": Click(arg); break;
				// A type line without text clears the field.
				case "type": Control<InputField>(arg).text = parts.Length > 2 ? parts[2] : ""; break;
				// A set line without a value fails on parts[2] with IndexOutOfRangeException and
				// is reported as an unknown line.
				case "set": Set(arg, parts[2]); break;
				// The third part may hold more words; only its first word is read as the Y
				// coordinate.
				case "mouse": Input.mousePosition = new Vector3(Number(arg), Number(parts[2].Split(' ')[0]), 0); break;
				case "point":
					// The whole line is split again here because a world point needs three
					// numbers. Fewer than three throw IndexOutOfRangeException.
					var xyz = line.Trim().Split(' ').Skip(1).Select(Number).ToArray();
					Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(xyz[0], xyz[1], xyz[2]));
					break;
				case "press": Input.SetMouseButton(int.Parse(arg), true); break;
				case "release": Input.SetMouseButton(int.Parse(arg), false); break;
				// Only one frame runs after a scroll, instead of FramesPerLine.
				case "scroll": Input.mouseScrollDelta = new Vector2(0, Number(arg)); frames = 1; break;
				case "key":
					// The key name is case-insensitive, so "escape" matches KeyCode.Escape. An
					// unknown name throws ArgumentException, which is reported as an unknown line.
					var key = (KeyCode)System.Enum.Parse(typeof(KeyCode), arg, true);
					// The key is held for exactly one frame and released before the line's usual
					// frames run.
					Input.SetKey(key, true);
					Host.Frame();
					Input.SetKey(key, false);
					break;
				case "axis":
					// Axis names may contain spaces. Everything after "axis " up to the last space
					// is the name, and the last word is the value. For example, "axis Mouse X 0,5"
					// sets "Mouse X" to 0.5. Without a space, Substring gets -1 and throws
					// ArgumentOutOfRangeException.
					var rest = line.Trim().Substring(5);
					Input.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), Number(rest.Substring(rest.LastIndexOf(' ') + 1)));
					break;
				case "xr": XRSettings.enabled = arg == "on"; break;
				case "node":
					var v = parts[2].Split(' ').Select(Number).ToArray();
					Node((XRNode)System.Enum.Parse(typeof(XRNode), arg, true), new Vector3(v[0], v[1], v[2]));
					break;
				// The path keeps its spaces and is queued for a later file-dialog call; no frames
				// run.
				case "file": SFB.StandaloneFileBrowser.QueuedPaths.Enqueue(line.Trim().Substring(5)); frames = 0; break;
				// "wait 0" runs no frames at all.
				case "wait": frames = int.Parse(arg); break;
				case "show": System.Console.Write(Show()); frames = 0; break;
				// Unknown commands return before any frames run.
				default: System.Console.WriteLine("unknown line: " + line); return;
			}
		}
		catch (System.Exception e) when (e is System.FormatException || e is System.ArgumentException || e is System.IndexOutOfRangeException)
		{
			// This catch also takes ArgumentOutOfRangeException, because it derives from
			// ArgumentException. Any other exception leaves Line uncaught.
			System.Console.WriteLine("unknown line: " + line);
			return;
		}
		catch (MissingControlException e)
		{
			// The message is the control name that was asked for.
			System.Console.WriteLine("unknown name: " + e.Message);
			return;
		}
		Host.Frames(frames);
	}

	/// <summary>
	/// Control, Click and Set throw this when a named object is absent or lacks the needed
	/// component; only Line catches it.
	/// </summary>
	class MissingControlException : System.Exception
	{
		public MissingControlException(string name) : base(name) { }
	}

	static T Control<T>(string name) where T : Component
	{
		// A missing object or a missing component both end in the same exception, so the line
		// reports "unknown name" instead of failing on null.
		var go = FindObject(name);
		var c = go == null ? null : go.GetComponent<T>();
		if (c == null)
			throw new MissingControlException(name);
		return c;
	}

	static void Click(string name)
	{
		var go = FindObject(name);
		// Inactive objects can't be clicked, even though FindObject may return one as its
		// fallback.
		if (go == null || !go.activeInHierarchy)
			throw new MissingControlException(name);
		var button = go.GetComponent<Button>();
		var toggle = go.GetComponent<Toggle>();
		// A button takes precedence over a toggle, and non-interactable controls are skipped.
		// Pointer-down handlers below run in every case.
		if (button != null && button.interactable)
			Host.Guard(button.onClick.Invoke);
		else if (toggle != null && toggle.interactable)
			Host.Guard(() => toggle.isOn = !toggle.isOn);
		// Each pointer-down handler gets the current mouse position, so a preceding mouse or point
		// line decides where the click lands.
		foreach (var handler in go.GetComponents<IPointerDownHandler>())
			Host.Guard(() => handler.OnPointerDown(new PointerEventData(EventSystem.current) { position = Input.mousePosition }));
	}

	static void Set(string name, string value)
	{
		var go = FindObject(name);
		var slider = go == null ? null : go.GetComponent<Slider>();
		var dropdown = go == null ? null : go.GetComponent<Dropdown>();
		if (slider != null)
		{
			// The value is parsed before Guard is called, so a bad value throws FormatException
			// here and Line reports an unknown line.
			float number = Number(value);
			Host.Guard(() => slider.value = number);
		}
		else if (dropdown != null)
		{
			int index = int.Parse(value);
			Host.Guard(() => dropdown.value = index);
		}
		else
			throw new MissingControlException(name);
	}

	/// <summary>
	/// Holds the last state set for each XR node. Each node line replaces one entry and resends
	/// every entry, so nodes set earlier keep their positions.
	/// </summary>
	static readonly System.Collections.Generic.Dictionary<XRNode, XRNodeState> nodes = new System.Collections.Generic.Dictionary<XRNode, XRNodeState>();

	static Driver()
	{
		// The node states are cleared whenever Host raises Resetting, so each new scene starts
		// without node states.
		Host.Resetting += nodes.Clear;
	}

	static void Node(XRNode node, Vector3 position)
	{
		// Every node gets identity rotation and is marked as tracked; only its position comes from
		// the line.
		nodes[node] = new XRNodeState { nodeType = node, position = position, rotation = Quaternion.identity, tracked = true };
		InputTracking.SetNodeStates(nodes.Values.ToList());
	}
}
