/*
 * Whenever the player data changes, and on every enable, it forces this object's Canvas to take
 * its own sorting order.
 */
using UnityEngine;
using static Clicker.Core;

public class FixCanvasSorting : MonoBehaviour {

	private Canvas cnv;

	private void Awake() {
		Player.OnChanged += onPlayerChanged;
	}

	private void OnDestroy() {
		Player.OnChanged -= onPlayerChanged;
	}

	private void OnEnable() {
		onPlayerChanged();
	}

	private void onPlayerChanged() {
		if(cnv == null) {
			cnv = GetComponent<Canvas>();
		}

		if(cnv != null) {
			// The increment and decrement leave the order value unchanged while still assigning
			// the property.
			cnv.sortingOrder++;
			cnv.sortingOrder--;
			cnv.overrideSorting = true;
		}
	}

}
