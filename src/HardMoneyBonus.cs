/*
 * Flies a bonus icon from one point to another in one call to Show, growing and shrinking it along
 * a curve.
 */
using UnityEngine;

public class HardMoneyBonus : MonoBehaviour {

	private float speed = 1f;
	private float maxScale = 2f;
	[SerializeField] private Transform bonusTransform;

	[SerializeField] private AnimationCurve scaleCurve;

	private bool showing;
	private float t;

	private Vector3 from;
	private Vector3 to;

	private void Awake() {
		bonusTransform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Calling this again mid-flight restarts from the new start point with t reset to zero.
	/// </summary>
	public void Show(Vector3 from, Vector3 to) {
		showing = true;

		this.from = from;
		this.to = to;

		t = 0;

		bonusTransform.position = from;
		bonusTransform.gameObject.SetActive(true);
	}

	private void Update() {
		if(showing) {
			// At speed 1 the flight lasts about one second.
			t += Time.deltaTime * speed;

			// Vector3.Lerp clamps t, so an overshoot past 1 on the last frame still lands exactly
			// on the target.
			bonusTransform.position = Vector3.Lerp(from, to, t);

			// The curve's value is multiplied by 2 and added to 1: a curve value of 0.5 gives
			// scale 2.
			float scale = 1f + scaleCurve.Evaluate(t) * maxScale;
			bonusTransform.localScale = new Vector3(scale, scale, scale);

			if(t >= 1f) {
				showing = false;
				bonusTransform.gameObject.SetActive(false);
			}
		}
	}

}
