using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Remembers the text key of the SpriteText beside it, so the label follows a change of language.
/// </summary>
public class TextHandler : MonoBehaviour
{
	private static List<TextHandler> handlers = new List<TextHandler>();
	private string key;

	public void SetOneTextIndex(string key)
	{
		this.key = key;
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
			h.GetComponent<SpriteText>().Text = Language.Get(h.key);
		}
	}
}
