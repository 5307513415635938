/*
 * Drives one row of a collection screen made of several slots, each with a button, icon,
 * connecting line and two text fields. Init fills the row with creature ids, SetEpochName fills it
 * with epoch name keys, and SetCircles turns it into a circles-only spacer. SetAvailable is
 * applied to a creature row afterwards to mask locked creatures. Each mode sets the slot buttons,
 * the two circle objects and the layout's preferred height and spacing itself, so the last mode
 * applied decides the look.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    [Serializable]
    public class CollectionSingleItem
    {
        public Button btn;
        public Image iconImage;
        public Image lineImage;
        public Text epochNameField;
        public Text creatureNameField;
    }
    public class CollectionListItem : MonoBehaviour
    {
        [SerializeField] CollectionSingleItem[] innerItems;
        [SerializeField] GameObject circle2;
        [SerializeField] GameObject circle4;

        [SerializeField] HorizontalLayoutGroup layout;
        [SerializeField] LayoutElement lElement;

        CreatureData creatureData;

        /// <summary>
        /// Slots beyond the list are hidden. For example, with 2 ids only slots 0 and 1 stay filled
        /// and every later slot's button is deactivated.
        /// </summary>
        public void Init(List<int> creatures)
        {
            for (int i = 0; i < innerItems.Length; i++)
            {
                if (i < creatures.Count)
                {
                    creatureData = Core.GameData.Creatures.Get(creatures[i]);
                    innerItems[i].iconImage.sprite = creatureData.CreatureSprite;
                    innerItems[i].creatureNameField.text = Core.Localizator.Get(creatureData.creatureName);

                    innerItems[i].btn.onClick.AddListener(() => { });
                }
                else
                {
                    innerItems[i].btn.gameObject.SetActive(false);
                }
            }

            lElement.preferredHeight = 300;
            // Exactly two entries get 220 units of spacing; any other count uses none.
            layout.spacing = creatures.Count == 2 ? 220 : 0;
        }

        public void InitEmpty()
        {
            foreach (var i in innerItems)
                i.btn.gameObject.SetActive(false);
        }

        /// <summary>
        /// available is indexed by slot and must not be longer than innerItems. Locked slots keep
        /// their icon object but show the question-mark sprite and hide the name. isLast hides the
        /// connecting line.
        /// </summary>
        public void SetAvailable(bool[] available, bool isLast)
        {
            for (int i = 0; i < available.Length; i++)
            {
                innerItems[i].iconImage.gameObject.SetActive(true);
                innerItems[i].epochNameField.gameObject.SetActive(false);
                innerItems[i].creatureNameField.gameObject.SetActive(available[i]);
                // A null overrideSprite lets the Image fall back to the creature sprite assigned
                // in Init.
                innerItems[i].iconImage.overrideSprite = available[i] ? null : Core.GameSettings.Icons.QuestionMark;
                innerItems[i].lineImage.gameObject.SetActive(!isLast);
            }

            circle2.SetActive(false);
            circle4.SetActive(false);
        }

        public void SetCircles(int circles)
        {
            for (int i = 0; i < innerItems.Length; i++)
                innerItems[i].btn.gameObject.SetActive(false);

            circle2.SetActive(circles == 2);
            circle4.SetActive(circles == 4);
            lElement.preferredHeight = 200;
        }

        /// <summary>
        /// Shows one slot per name and hides the rest. The counter c runs 0, 1, 2, and so on, so
        /// with 3 names slots 0 to 2 stay active.
        /// </summary>
        public void SetEpochName(string[] names)
        {
            int c = 0;
            foreach (var i in innerItems)
                i.btn.gameObject.SetActive(c++ < names.Length);

            for (int i = 0; i < names.Length; i++)
            {
                innerItems[i].iconImage.gameObject.SetActive(false);
                innerItems[i].epochNameField.gameObject.SetActive(true);
                innerItems[i].creatureNameField.gameObject.SetActive(false);
                innerItems[i].epochNameField.text = Core.Localizator.Get(names[i]);
            }

            circle2.SetActive(false);
            circle4.SetActive(false);
            lElement.preferredHeight = 200;
            layout.spacing = names.Length == 2 ? 220 : 0;
        }
    }
}
