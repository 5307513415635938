/*
 * Base for sprite views: caches transform and renderer in Awake, forwards _OnMouseDown and
 * _OnMouseUp to overridable hooks, and each frame derives draw order and depth from height.
 */
using UnityEngine;

namespace Clicker
{
	public class EntityView : MonoBehaviour 
	{
        public Transform t;
        protected SpriteRenderer sr;

        protected virtual void Awake()
        {
            t = transform;
            sr = GetComponent<SpriteRenderer>();
        }

		public void Place(Vector3 position)
		{
			t.localPosition = position;
		}

		public void _OnMouseDown(int touchId)
		{
			mouseDown(touchId);
		}

		public void _OnMouseUp(int touchId)
		{
			mouseUp(touchId);
		}

		protected virtual void mouseUp(int touchId)
		{
		}

		protected virtual void mouseDown(int touchId)
		{
		}

		protected virtual void Update()
		{
            // Lower sprites draw on top: y 0 gives order 500, y 5 gives 450; z is then placed in
            // -5..5 from the clamped 0..1 value.
            sr.sortingOrder = 1000 - (int)((t.position.y + 50f) * 10f);
			
            float normalized = Utils.scaleBetween(t.position.y, 0, 1, -5, 5);
            normalized = Mathf.Clamp01(normalized);

            var position = t.position;
            position.z = 10f * normalized - 5f;

            t.position = position;
		}
	}
}
