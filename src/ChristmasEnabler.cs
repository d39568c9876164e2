/*
 * Deactivates its own GameObject at start unless the build settings mark a winter edition.
 */
using UnityEngine;


    public class ChristmasEnabler : MonoBehaviour
    {

        void Start()
        {
            if (!GameUtils.buildSettings.winterEdition)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
