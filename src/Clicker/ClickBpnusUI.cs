using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// Floating text over a tapped creature: each Show places a copy of the label at the creature's
    /// screen point; it rises for a second and is removed.
    /// </summary>
    public class ClickBpnusUI : MonoBehaviour
    {
        private const float lifeTime = 1f;

        [SerializeField] private Text labelTemplate;

        private static ClickBpnusUI instance;
        private readonly List<Text> labels = new List<Text>();
        private readonly List<float> ages = new List<float>();

        private void Awake()
        {
            instance = this;
            labelTemplate.gameObject.SetActive(false);
        }

        /// <summary>
        /// A big label (a bonus) is drawn one and a half times larger.
        /// </summary>
        public static void Show(string text, bool big, Vector3 worldPosition)
        {
            if (instance == null)
                return;

            Vector3 viewport = Camera.main.WorldToViewportPoint(worldPosition);
            var label = Instantiate(instance.labelTemplate, instance.transform);
            var rect = label.transform as RectTransform;
            rect.anchoredPosition = new Vector2((viewport.x - 0.5f) * Screen.width, (viewport.y - 0.5f) * Screen.height);
            rect.localScale = Vector3.one * (big ? 1.5f : 1f);
            label.text = "+" + text;
            label.gameObject.SetActive(true);

            instance.labels.Add(label);
            instance.ages.Add(0);
        }

        private void Update()
        {
            for (int i = labels.Count - 1; i >= 0; i--)
            {
                ages[i] += Time.deltaTime;
                var rect = labels[i].transform as RectTransform;
                rect.anchoredPosition += new Vector2(0, 100f * Time.deltaTime);

                if (ages[i] >= lifeTime)
                {
                    Destroy(labels[i].gameObject);
                    labels.RemoveAt(i);
                    ages.RemoveAt(i);
                }
            }
        }
    }
}
