/*
 * Runs in the editor: ticking one of the two inspector flags triggers a one-shot pass over every
 * Text object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FontReplacer : MonoBehaviour {
	
	[Header("Replace")]
	[SerializeField] private bool replace;
	[SerializeField] private Font from;
	[SerializeField] private Font to;

	[Header("Find")]
	[SerializeField] private bool findAll;

	/// <summary>
	/// Each flag is cleared before its pass runs, so one tick of the flag gives one pass.
	/// </summary>
	private void Update() {
		if(replace) {
			replace = false;
			// FindObjectsOfTypeAll also returns inactive objects, so hidden UI is swapped as well.
			Text[] texts = Resources.FindObjectsOfTypeAll(typeof(Text)) as Text[];
			foreach(Text text in texts) {
				if(text.font == from) {
					text.font = to;
				}
			}
		}

		if(findAll) {
			findAll = false;
			Text[] texts = Resources.FindObjectsOfTypeAll(typeof(Text)) as Text[];
			// Counts how many Text components use each font, then logs one line per font.
			Dictionary<Font, int> fonts = new Dictionary<Font, int>();

			foreach(Text text in texts) {
				if(!fonts.ContainsKey(text.font)) {
					fonts.Add(text.font, 1);
				} else {
					fonts[text.font]++;
				}
			}

			foreach(var font in fonts) {
				Debug.Log(font.Key.name + ": " + font.Value);
			}
		}
	}

}
