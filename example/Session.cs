// The host's input and screen: each command is fed to the engine stand-in as Unity's player and
// event system would, and `show` prints what is on the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Session
{
	public Session()
	{
		Host.RegisterScene("work", WorkScene.Build);
		Host.RegisterScene("Leaderboard/leader", LeaderScene.Build);
	}

	/// <summary>Loads scene "work" and runs its first frame.</summary>
	public void Start()
	{
		SceneManager.LoadScene("work");
		Host.Frame();
	}

	/// <summary>Runs one command; false when the session ends.</summary>
	public bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string arg = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "click":
				Button button = GameObject.Find(arg)?.GetComponent<Button>();
				if (button == null)
					output.WriteLine("no active button " + arg);
				else if (!button.interactable)
					output.WriteLine(arg + " is disabled");
				else
					button.onClick.Invoke();
				break;
			case "type":
				InputField field = GameObject.Find(arg)?.GetComponent<InputField>();
				if (field == null)
				{
					output.WriteLine("no active input field " + arg);
					break;
				}
				field.text = words.Length > 2 ? words[2] : string.Empty;
				field.onEndEdit.Invoke(field.text);
				break;
			case "swipe":
				Swipe(Number(arg), Number(words.Length > 2 ? words[2] : "0"));
				break;
			case "drag":
				Drag(GameObject.Find(arg), Number(words.Length > 2 ? words[2] : "0"), output);
				break;
			case "key":
				if (Enum.TryParse(arg, out KeyCode key))
					Input.PressKey(key);
				else
					output.WriteLine("no key " + arg);
				break;
			case "net":
				Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "wait":
				Host.Run(Number(arg));
				return true;
			case "show":
				Show(output);
				return true;
			case "quit":
				return false;
			default:
				output.WriteLine("commands: click NAME, type NAME TEXT, swipe DX DY, drag NAME DY, key NAME, net on|off, wait SECONDS, show, quit");
				return true;
		}
		Host.Frame();
		return true;
	}

	private static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>Press at the screen centre, move by dx,dy over five frames, release.</summary>
	private static void Swipe(float dx, float dy)
	{
		Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
		for (int i = 0; i <= 5; i++)
		{
			Input.SetMouse(true, centre + new Vector2(dx, dy) * (i / 5f));
			Host.Frame();
		}
		Input.SetMouse(false, centre + new Vector2(dx, dy));
	}

	/// <summary>Pointer down, a drag by dy, pointer up, through the object's pointer handlers.</summary>
	private static void Drag(GameObject target, float dy, TextWriter output)
	{
		if (target == null)
		{
			output.WriteLine("no such active object");
			return;
		}
		PointerEventData data = new PointerEventData { position = new Vector2(Screen.width / 2, Screen.height / 2), delta = new Vector2(0, dy) };
		foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>())
			h.OnPointerDown(data);
		foreach (IDragHandler h in target.GetComponents<IDragHandler>())
			h.OnDrag(data);
		foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>())
			h.OnPointerUp(data);
	}

	private static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>Every active Text (with its object's path), image, sprite and button, where the ball, the hoop and
	/// the board's list are, then the GUI draws of the last frame.</summary>
	public static void Show(TextWriter output)
	{
		foreach (GameObject go in Host.SceneObjects().Where(o => o.activeInHierarchy))
		{
			string path = PathOf(go.transform);
			Text text = go.GetComponent<Text>();
			if (text != null && text.text != string.Empty)
				output.WriteLine(path + ": " + text.text);
			RawImage image = go.GetComponent<RawImage>();
			if (image != null)
				output.WriteLine(path + ": image " + (image.texture == null ? "none" : image.texture.name));
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
				output.WriteLine(path + ": sprite " + sprite.sprite.name);
			Image icon = go.GetComponent<Image>();
			if (icon != null && icon.sprite != null)
				output.WriteLine(path + ": sprite " + icon.sprite.name);
			Button button = go.GetComponent<Button>();
			if (button != null)
				output.WriteLine(path + ": [button" + (button.interactable ? "]" : ", disabled]"));
			if (go.GetComponent<Rigidbody>() != null || go.name == "Hoop")
				output.WriteLine(path + " at " + go.transform.position);
			ScrollRect scroll = go.GetComponent<ScrollRect>();
			if (scroll != null)
				output.WriteLine(PathOf(scroll.content) + " at y " + scroll.content.localPosition.y);
		}
		foreach (string draw in Host.guiDraws)
			output.WriteLine("GUI " + draw);
	}
}
