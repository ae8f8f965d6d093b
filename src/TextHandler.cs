using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Remembers the text key of the SpriteText beside it, so the label follows a change of language.
/// A caption keyed by its textId follows it too.
/// </summary>
public class TextHandler : MonoBehaviour
{
	private static List<TextHandler> handlers = new List<TextHandler>();
	private string key;

	void Awake()
	{
		Register();
	}

	public void SetOneTextIndex(string key)
	{
		this.key = key;
		Register();
	}

	private void Register()
	{
		if(!handlers.Contains(this))
		{
			handlers.Add(this);
		}
	}

	void OnDestroy()
	{
		handlers.Remove(this);
	}

	public static void Relabel()
	{
		handlers.RemoveAll(h => h == null);
		foreach(TextHandler h in handlers)
		{
			SpriteText text = h.GetComponent<SpriteText>();
			string id = text.textId != "" ? text.textId : h.key;
			if(id != null)
			{
				text.Text = Language.Get(id);
			}
		}
	}
}
