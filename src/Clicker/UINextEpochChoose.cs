/*
 * Lets the player pick one of two epochs, each shown with its localized name and its first
 * creature's sprite. Show resets the choice and stores the callback, and the two buttons mark a
 * selection and enable OK. OK passes the zero-based index to the callback and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UINextEpochChoose : UIBase
    {
        [SerializeField]
        private Button firstBtn;
        [SerializeField]
        private Button secondBtn;
        [SerializeField]
        private Image firstChosen;
        [SerializeField]
        private Image secondChosen;
        [SerializeField]
        private Image firstIcon;
        [SerializeField]
        private Image secondIcon;
        [SerializeField]
        private Text epoch1Field;
        [SerializeField]
        private Text epoch2Field;
        [SerializeField]
        private Button okBtn;

        /// <summary>
        /// 0 means nothing chosen, 1 the first epoch and 2 the second. OK subtracts one before
        /// calling back.
        /// </summary>
        private int selection;

        private event EpochSelection onEpochSelected;

        protected override void Awake()
        {
            base.Awake();
            firstBtn.onClick.AddListener(onClickFirst);
            secondBtn.onClick.AddListener(onClickSecond);
            okBtn.onClick.AddListener(onClickOk);
        }

        private void onClickOk()
        {
            // OK does nothing until a choice is made.
            if (selection == 0)
                return;
            onEpochSelected(selection - 1);
            Hide();
        }

        private void onClickSecond()
        {
            selection = 2;
            firstChosen.gameObject.SetActive(false);
            secondChosen.gameObject.SetActive(true);
            okBtn.interactable = true;
        }

        private void onClickFirst()
        {
            selection = 1;
            firstChosen.gameObject.SetActive(true);
            secondChosen.gameObject.SetActive(false);
            okBtn.interactable = true;
        }

        public void Show(EpochSelection callback, EpochData e1, EpochData e2)
        {
            selection = 0;
            // Replaces any callback from an earlier Show.
            onEpochSelected = callback;
            bool firstLocked = Core.Player.IsEpochLocked(e1.id),
                 secondLocked = Core.Player.IsEpochLocked(e2.id);
            epoch1Field.text = Core.Localizator.Get(e1.epochName);
            epoch2Field.text = Core.Localizator.Get(e2.epochName);
            firstChosen.gameObject.SetActive(false);
            secondChosen.gameObject.SetActive(false);
            firstIcon.sprite = Core.GameData.Creatures.Get(e1.creatures[0]).CreatureSprite;
            secondIcon.sprite = Core.GameData.Creatures.Get(e2.creatures[0]).CreatureSprite;
            // A locked epoch is selectable only if the other one is locked too. If one is locked,
            // just that button is disabled; if both are locked or both are open, both stay
            // enabled.
            firstBtn.interactable = !firstLocked || secondLocked;
            secondBtn.interactable = !secondLocked || firstLocked;
            okBtn.interactable = false;
            Show();
        }
    }
}
