/*
 * Puts the first sprite of the exclamation sheet on its Image and removes its own object on
 * Dismiss.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class MiniMapMarker : MonoBehaviour {
        // Use this for initialization
        public void Start()
        {
            GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Sprites/ui/exclamation")[0];
        }

        public void Dismiss()
        {
            Destroy(gameObject);
        }
    }
}
