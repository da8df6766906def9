/*
 * Loads the string table for Game.Language from XML into a static dictionary and serves lookups
 * from it. Initialize must run before GetText returns translations; it reads strings.xml from the
 * Resources folder on disk and, if that load throws, loads the bundled Resources asset of the same
 * path instead.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class Localizator
{
	#region External Library

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	static extern bool SetWindowText(IntPtr hwnd, string lpString);

	#endregion

	#region Variables

	private static Dictionary<string, string> text = new Dictionary<string, string>();

    #endregion

    #region Properties

    public static Dictionary<string, string> Text { get { return text; } set { text = value; } }

    #endregion

    #region Methods

    public static void Initialize()
	{
		Text = new Dictionary<string, string>();
		
		XmlDocument document = new XmlDocument();

		// With no resolver, external entities and DTDs referenced by the XML are not fetched.
		document.XmlResolver = null;

		try
		{
			document.Load(Application.dataPath + "/Resources/Localization/" + Game.Language + "/strings.xml");
		}

		catch
		{
			TextAsset textAsset = (TextAsset)Resources.Load("Localization/" + Game.Language + "/strings");
			
			document.LoadXml(textAsset.text);
		}
		
		XmlNodeList nodes = document.GetElementsByTagName("Row");
		
		for (int i = 0; i < nodes.Count; i++)
		{
			// Each Row's first child holds the key and its last child the value, both read from
			// their first child's text.
			string key = nodes[i].FirstChild.FirstChild.InnerText;
			
			// The first entry for a key wins and rows with an empty key are skipped.
			if (!Text.ContainsKey(key) && key.Length >= 1)
			{
				Text.Add(key, nodes[i].LastChild.FirstChild.InnerText);
			}
		}

		// Retitles the game window through Win32, looking it up by the product name.
		SetWindowText(FindWindow(null, Application.productName), GetText("windowname_pc"));
	}
	
	public static string GetText(string key)
	{
		if (Text.ContainsKey(key))
		{
			return Text[key];
		}
		
		return key;
	}

	public static string GetRegexText(string key, string symbol, string replace)
	{
		// The symbol goes into the pattern as is, with an optional trailing dot; for "Level #."
		// with symbol "#" and replace "5", the result is "Level 5".
		return Regex.Replace(GetText(key), "(" + symbol + "\\.?)", replace);
	}
	
	#endregion
}
