/*
 * Moves its UI element upward at 40 units per second, independent of frame rate, through the
 * RectTransform cached in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Briefing
{
    public class BriefingText : MonoBehaviour
    {
        private RectTransform _rt;

        public void Start()
        {
            this._rt = gameObject.GetComponent<RectTransform>();
        }

        public void Update()
        {
            var position = _rt.position;
            this._rt.position = new Vector3(position.x, position.y + Time.deltaTime * 40, position.z);
        }
    }
}
