/*
 * Hides the nearest UIBase on this object or its parents whenever the Button on this object is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class CloseButton : MonoBehaviour
    {
        UIBase parentPanle;

        private void Awake()
        {
            parentPanle = GetComponentInParent<UIBase>();

            GetComponent<Button>().onClick.AddListener(() =>
            {
                parentPanle.Hide();
            });
        }
    }
}
