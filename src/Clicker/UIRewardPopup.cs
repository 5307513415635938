/*
 * Declares a popup with no behaviour beyond what UIBase provides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIRewardPopup : UIBase
    {
    }
}
