/*
 * Gives a group of TextMeshPro labels one shared font size, the smallest among them, so that
 * labels sized separately end up matching.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TextSizeController : MonoBehaviour
{
	#region Objects

	[SerializeField]
	private List<TextMeshProUGUI> texts;

	[SerializeField]
	private float minSize;

	#endregion
	
	#region Properties

	public List<TextMeshProUGUI> Texts { get { return texts; } }

	public float MinSize { get { return minSize; } set { minSize = value; } }

	#endregion

	#region Methods

	IEnumerator Start()
	{
		// The sizes are read only after this short delay, so they reflect the labels' layout after
		// their first frames.
		yield return new WaitForSeconds(0.05f);

		// Starts high so the first label's size replaces it; with an empty list MinSize stays 999
		// and nothing changes.
		this.MinSize = 999;

		for (int i = 0; i < this.texts.Count; i++)
		{
			if(this.texts[i].fontSize < this.MinSize)
			{
				this.MinSize = this.texts[i].fontSize;
			}
		}

		for (int i = 0; i < this.texts.Count; i++)
		{
			// Capping fontSizeMax as well keeps the label from growing back above the shared size;
			// sizes 24, 18 and 30 all become 18.
			this.texts[i].fontSizeMax = this.MinSize;

			this.texts[i].fontSize = this.MinSize;
		}
	}
	#endregion
}
