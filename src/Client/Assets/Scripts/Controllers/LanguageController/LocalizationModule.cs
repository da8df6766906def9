/*
 * Binds a localization key to one TextMeshPro label and writes the translated, optionally
 * upper-cased, text into it when LocalizeText is called.
 */
using TMPro;
using UnityEngine;

[System.Serializable]
public class LocalizationModule
{
	#region Variables

	[SerializeField]
	private string key;

	[SerializeField]
	private TextMeshProUGUI localizableMeshText;

	[SerializeField]
	private bool toLower;

	#endregion

	#region Properties

	public string Key { get { return key; } set { key = value; } }

	public TextMeshProUGUI LocalizableMeshText { get { return localizableMeshText; } set { localizableMeshText = value; } }

	public bool ToUpper { get { return toLower; } set { toLower = value; } }

	#endregion

	#region Methods

	public void LocalizeText()
	{
		// A key with no entry comes back unchanged from Localizator.GetText, so the label then
		// shows the key itself.
		string 	text = Localizator.GetText(Key);

		if(ToUpper)
		{
			text = text.ToUpper();
		}

		// The label is checked only after the lookup, so a missing label skips the write.
		if(LocalizableMeshText != null)
		{
			LocalizableMeshText.SetText(text);
		}
	}

	#endregion
}
