/*
 * Creates the 200 by 190 minimap panel 40 units right of and 10 units up from the parent's
 * lower-left corner and turns it into a MiniMap.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class MiniMapContainer : MonoBehaviour
    {
        private GameObject _miniMap;

        // Use this for initialization
        public void Start()
        {
            _miniMap = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect")) as GameObject;
            _miniMap.name = "MiniMap";
            _miniMap.transform.SetParent(transform, false);
            _miniMap.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 190);
            _miniMap.GetComponent<RectTransform>().anchoredPosition = new Vector2(40, 10);
            _miniMap.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            _miniMap.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            _miniMap.GetComponent<RectTransform>().pivot = new Vector2(0, 0);

            _miniMap.AddComponent<Image>();
            _miniMap.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/MiniMap");

            // MiniMap's Start reads the texture of this Image's sprite, so the Image and sprite
            // are set before it is added.
            _miniMap.AddComponent<MiniMap>();
        }
    }
}
