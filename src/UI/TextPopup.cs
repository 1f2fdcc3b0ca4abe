/*
 * Spawns floating text. CreateTextPopup builds a centred TextMesh child at the parent's origin,
 * places it in the "UI" sorting layer at order 1000 so it draws over other sprites, and attaches
 * TextPopup. That component raises the text 0.6 units over one second and then destroys it.
 * Because the movement uses Time.deltaTime, popups freeze while the time scale is zero.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public static class TextPopupManager
    {
        public static void CreateTextPopup(GameObject parent, string text, Color color)
        {
            GameObject popupText = new GameObject();
            popupText.name = "popupText";
            popupText.transform.SetParent(parent.transform, false);
            popupText.transform.localPosition = new Vector3(0, 0, 0);
            TextMesh textMesh = popupText.AddComponent<TextMesh>();
            textMesh.alignment = TextAlignment.Center;
            textMesh.fontSize = 30;
            textMesh.anchor = TextAnchor.MiddleCenter;
            textMesh.characterSize = 0.1f;
            textMesh.text = text;
            textMesh.color = color;

            popupText.GetComponent<Renderer>().sortingLayerName = "UI";
            popupText.GetComponent<Renderer>().sortingOrder = 1000;

            popupText.AddComponent<TextPopup>();
        }

        /// <summary>
        /// The same as the three-argument version, with white text.
        /// </summary>
        public static void CreateTextPopup(GameObject parent, string text)
        {
            CreateTextPopup(parent, text, Color.white);
        }
    }

    public class TextPopup : MonoBehaviour
    {
        private float _currentDuration = 0f;
        private float _duration = 1f;
        private Vector3 _endVector = new Vector3(0f, 0.6f, 0f);

        public void Awake()
        {

        }

        public void Update()
        {
            _currentDuration += Time.deltaTime;
            // After half a second the text is at y = 0.3. Lerp clamps the fraction at 1, so the
            // text never overshoots the end point.
            this.transform.localPosition = Vector3.Lerp(new Vector3(0f, 0f, 0f), this._endVector,
                this._currentDuration / this._duration);

            // The check is strictly greater than the duration, so the object lives through at
            // least one frame past one second before it is destroyed.
            if (_currentDuration > _duration)
            {
                Object.Destroy(this.gameObject);
            }
        }
    }
}
