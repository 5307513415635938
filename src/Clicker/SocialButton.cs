/*
 * Opens a serialized link on click, notifies onClicked, and grants a hard money bonus through
 * Core.WaitBefore. The button shows only for the listed languages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class SocialButton : MonoBehaviour
    {
        public System.Action onClicked;
        [SerializeField]
        private string link;
        [SerializeField]
        private int hardMoneyBonus;
        [SerializeField]
        private List<Localization.PseudoLanguage> langs;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => {
                Application.OpenURL(link);
                Core.WaitBefore(1, () => {
                    // Each click grants the bonus again, and nothing here limits it to once.
                    Core.Player.AddMoney(MoneyType.Hard, hardMoneyBonus);
                });
                if (onClicked != null)
                    onClicked();
            });
        }

        private void OnEnable()
        {
            if (Core.Localizator == null)
                return;            
            // Hides itself when the current language is not in langs. The check is skipped while
            // no localizator exists.
            gameObject.SetActive(langs.Contains(Core.Localizator.CurrentLang));
        }
    }
}
