/*
 * Gives the text shown for a message key. The texts are read once, on first use, from the
 * key=value lines of Resources/Localization/English; a key with no text gives the key itself.
 * GetMemberName turns () => Messages.x into "x", so callers name keys without spelling strings.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

public class Localize
{
	private static Localize instance;

	public static Localize Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Localize();
			}
			return instance;
		}
	}

	private Dictionary<string, string> texts = new Dictionary<string, string>();

	private Localize()
	{
		TextAsset asset = Resources.Load<TextAsset>("Localization/English");
		if (asset == null)
		{
			Debug.Log("Localize: Localization/English not found");
			return;
		}

		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
			{
				texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}

	public string GetTextValue(string key)
	{
		string value;
		if (texts.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}

	public static string GetMemberName<T>(Expression<Func<T>> member)
	{
		return ((MemberExpression)member.Body).Member.Name;
	}
}
