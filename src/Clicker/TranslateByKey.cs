/*
 * Waits frame by frame until the localiser exists, then sets the sibling Text component to the
 * string for the serialized key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class TranslateByKey : MonoBehaviour
    {
        [SerializeField]
        string key;

        IEnumerator Start()
        {
            while (Core.Localizator == null)
            {
                yield return null;
            }

            GetComponent<Text>().text = Core.Localizator.Get(key);
        }
    }
}
