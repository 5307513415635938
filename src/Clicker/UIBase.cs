using System;
using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// Base of every screen and popup: the object is active while the screen shows.
    /// </summary>
    public class UIBase : MonoBehaviour
    {
        public bool HideWithBackButton;

        public event Action onShow;
        public event Action onHide;

        public bool Active
        {
            get { return gameObject.activeSelf; }
        }

        protected virtual void Awake()
        {
        }

        public virtual void Init()
        {
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);

            if (onShow != null)
                onShow();
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);

            if (onHide != null)
                onHide();
        }

        /// <summary>
        /// Shows or hides only when the state changes.
        /// </summary>
        public void SetActive(bool active)
        {
            if (active == Active)
                return;

            if (active)
                Show();
            else
                Hide();
        }
    }
}
