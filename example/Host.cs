// The start of the game on the Unity stand-in: it registers the two scenes' builders, opens the
// shop and runs the commands of the README, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	static readonly List<UIButton> held = new List<UIButton>();
	static readonly string[] objectCommands = { "tap", "press", "release", "send", "show" };

	/// <summary>A fresh start of the program: the scenes registered and the shop open.</summary>
	public static void Start()
	{
		Engine.Reset();
		held.Clear();
		Engine.Scenes["Shop"] = ShopScene.Build;
		Engine.Scenes["HunterSpace"] = FightScene.Build;
		Engine.LoadScene("Shop");
		Engine.Frame();
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
		{
			Engine.Frame();
			foreach (UIButton b in held.ToList()) Send(b, POINTER_INFO.INPUT_EVENT.NO_CHANGE);
		}
	}

	static void Send(UIButton b, POINTER_INFO.INPUT_EVENT evt)
	{
		var ptr = new POINTER_INFO { evt = evt };
		b.OnInput(ref ptr);
	}

	/// <summary>Runs one command and gives what it prints.</summary>
	public static string Do(string line)
	{
		string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		GameObject go = a.Length < 2 ? null : a[0] == "show" ? Engine.FindAny(a[1]) : GameObject.Find(a[1]);
		UIButton button = go == null ? null : go.GetComponent<UIButton>();
		switch (a[0])
		{
		case "load":
			if (!Engine.Scenes.ContainsKey(a[1])) return "no such scene: " + a[1];
			if (a[1] == "HunterSpace" && !PlayerPrefs.HasKey("Gate")) return "choose a floor in the shop's level list first";
			Application.LoadLevel(a[1]);
			Frames(2);
			return "";
		case "frames": Frames(int.Parse(a[1])); return "";
		case "prefs": return string.Join("\n", PlayerPrefs.All.Select(p => p.Key + " = " + p.Value));
		case "quit": Application.Quit(); return "";
		case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Frames(1); return "";
		case "mouse": Input.MouseDown(ParseFloat(a[1]), ParseFloat(a[2])); Frames(1); return "";
		case "mouseup": Input.MouseUp(); Frames(1); return "";
		case "move":
			Joystick stick = GameObject.FindObjectOfType<Joystick>();
			if (stick == null) return "no joystick in this scene";
			stick.Position = new Vector2(ParseFloat(a[1]), ParseFloat(a[2]));
			Frames(1);
			return "";
		}
		if (Array.IndexOf(objectCommands, a[0]) < 0) return "unknown command: " + a[0];
		if (go == null) return "no such object: " + a[1];
		switch (a[0])
		{
		case "show": return Show(go);
		case "send":
			if (go.GetComponent<ZCStoreEventHandler>() != null) return "only the payment SDK answers a purchase";
			go.SendMessage(a[2], a.Length > 3 ? a[3] : null); Frames(1); return "";
		}
		if (button == null) return "no button: " + a[1];
		switch (a[0])
		{
		case "tap": Send(button, POINTER_INFO.INPUT_EVENT.PRESS); Send(button, POINTER_INFO.INPUT_EVENT.TAP); break;
		case "press": Send(button, POINTER_INFO.INPUT_EVENT.PRESS); held.Add(button); break;
		case "release": held.Remove(button); Send(button, POINTER_INFO.INPUT_EVENT.RELEASE); break;
		}
		Frames(1);
		return "";
	}

	static float ParseFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static string Show(GameObject go)
	{
		var sb = new StringBuilder(go.name + (go.activeInHierarchy ? " active" : " inactive"));
		foreach (SpriteText t in go.GetComponentsInChildren<SpriteText>(true))
			sb.Append("\n  " + t.name + ": " + t.Text);
		return sb.ToString();
	}

	/// <summary>
	/// Gives a component's unset public object fields new child objects named after the field;
	/// a TextHandler field is left for the builder to point at its label's handler.
	/// </summary>
	public static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null) continue;
			Type t = f.FieldType;
			if (t == typeof(GameObject)) f.SetValue(c, Child(c.gameObject, f.Name));
			else if (t == typeof(Transform)) f.SetValue(c, Child(c.gameObject, f.Name).transform);
			else if (t == typeof(Material)) f.SetValue(c, new Material());
			else if (typeof(Component).IsAssignableFrom(t) && t != typeof(TextHandler)) f.SetValue(c, Add(Child(c.gameObject, f.Name), t));
		}
		return c;
	}

	/// <summary>A new active child with a renderer and a collider, as the scenes' sprites have.</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.AddComponent<Renderer>();
		go.AddComponent<Collider>();
		return go;
	}

	public static Component Add(GameObject go, Type t)
	{
		Component c = go.AddComponent(t);
		if (c is SpriteText) go.AddComponent<TextHandler>();
		return c;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component { return (T)Add(Child(parent, name), typeof(T)); }

	/// <summary>A button that sends its method to the script when tapped.</summary>
	public static UIButton Button(GameObject parent, string name, MonoBehaviour script, string method)
	{
		UIButton b = Add<UIButton>(parent, name);
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	public static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }
}
