/*
 * A booster panel that adds nothing to the behaviour UIBase provides.
 */
using UnityEngine;

namespace Clicker
{
    public class UIBoosters : UIBase
    {
    }
}
