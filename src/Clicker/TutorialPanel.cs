using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// The tutorial's hand pointer: it pulses over a point, or moves from one point to another
    /// carrying a creature image.
    /// </summary>
    public class TutorialPanel : MonoBehaviour
    {
        [SerializeField] private RectTransform hand;
        [SerializeField] private RectTransform creature;

        private Vector3 from;
        private Vector3 to;
        private bool moving;
        private float t;

        public void SetHandActive(bool active)
        {
            hand.gameObject.SetActive(active);
            moving &= active;
        }

        public void SetCreatureActive(bool active)
        {
            creature.gameObject.SetActive(active);
        }

        public void HandToPointPulse(Vector3 worldPosition)
        {
            moving = false;
            hand.anchoredPosition = worldToCanvas(worldPosition);
        }

        public void HandPointToFrom(Vector3 fromWorld, Vector3 toWorld)
        {
            if (!moving)
            {
                t = 0;
            }
            moving = true;
            from = fromWorld;
            to = toWorld;
        }

        private Vector2 worldToCanvas(Vector3 worldPosition)
        {
            Vector3 viewport = Camera.main.WorldToViewportPoint(worldPosition);
            return new Vector2((viewport.x - 0.5f) * Screen.width, (viewport.y - 0.5f) * Screen.height);
        }

        private void Update()
        {
            t += Time.deltaTime;

            if (moving)
            {
                var position = Vector3.Lerp(worldToCanvas(from), worldToCanvas(to), t % 1.5f / 1.5f);
                hand.anchoredPosition = position;
                creature.anchoredPosition = position;
                hand.localScale = Vector3.one;
            }
            else
            {
                hand.localScale = Vector3.one * (1f + 0.15f * Mathf.Abs(Mathf.Lerp(-1f, 1f, t % 1f)));
            }
        }
    }
}
