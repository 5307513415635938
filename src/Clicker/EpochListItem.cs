/*
 * Holds the button, the images and the epoch for one epoch entry; EpochsList assigns and toggles
 * all of them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class EpochListItem : MonoBehaviour
    {
        [SerializeField] public Button btn;
        [SerializeField] public Image epochIconImage;
        [SerializeField] public Image alertImage;
        [SerializeField] public Image arrowImage;

        public EpochData epoch { get; set; }
    }
}
