/*
 * Scales this RectTransform uniformly to fit inside its parent, then stretches one side to fill
 * the leftover space.
 */
using UnityEngine;
using UnityEngine.UI;

public class FitParent : MonoBehaviour {

	private RectTransform parent;
	private RectTransform me;

	private Vector2 baseSize;

	private void OnEnable() {
		if(parent == null || me == null) {
			parent = transform.parent as RectTransform;
			me = transform as RectTransform;
			// baseSize is captured only on the first enable, so later enables rescale from the
			// original size.
			baseSize = me.sizeDelta;
		}


		float scaleX = parent.rect.size.x / baseSize.x;
		float scaleY = parent.rect.size.y / baseSize.y;

		float min = Mathf.Min(scaleX, scaleY);

		me.localScale = Vector3.one * min;
		float dx = parent.rect.size.x - baseSize.x * min;
		float dy = parent.rect.size.y - baseSize.y * min;

		// Example: parent 800x600, base 400x200 gives min 2, dx 0 and dy 200, so the size becomes
		// 400x300 at scale 2.
		if(dx > dy) {
			me.sizeDelta =  baseSize + new Vector2(dx / min, 0);
		} else {
			me.sizeDelta = baseSize + new Vector2(0, dy / min);
		}
	}

}
