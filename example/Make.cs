// Scene-building helpers: what Unity would read from a scene file, made in code.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
	public static GameObject Object(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	public static GameObject At(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = Object(name, parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "", bool active = true)
	{
		Text label = Object(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	public static GameObject Button(string name, Transform parent, UnityAction onClick, bool active = true)
	{
		GameObject go = Object(name, parent, active);
		go.AddComponent<Button>();
		if (onClick != null)
			go.GetComponent<Button>().onClick.AddListener(onClick);
		return go;
	}
}
