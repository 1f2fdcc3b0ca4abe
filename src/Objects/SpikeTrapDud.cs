/*
 * Shows a spot light over a dummy trap that fades in and out. Awake creates a child on the
 * Buildings layer, two units back on z, with a spot light whose angle and intensity start at zero.
 * ShowMark and HideMark only flip a flag. Update moves the angle toward 40° at 40° per second and
 * the intensity toward 3 at 3 per second, or back down again.
 */
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class SpikeTrapDud : Decoration
    {
        private GameObject _mark;
        Light _light;

        private bool _lighted;

        public void Awake()
        {
            base.Awake();
            _mark = new GameObject();
            _mark.transform.SetParent(transform, false);
            _mark.transform.localPosition=new Vector3(0, 0, -2);
            _mark.layer = LayerMask.NameToLayer("Buildings");
            _light = _mark.AddComponent<Light>();
            _light.intensity = 0;
            _light.spotAngle = 0;
            _light.type = LightType.Spot;
            _light.range = 5;
            _light.color = Color.white;
            _light.renderMode = LightRenderMode.ForcePixel;
            HideMark();
        }

        public void Update()
        {
            if (_lighted)
            {
                if (_light.spotAngle < 40)
                    _light.spotAngle += 40f * Time.deltaTime;
                if (_light.intensity < 3f)
                {
                    _light.intensity += 3f * Time.deltaTime;
                    // Only intensity is clamped. The angle can pass 40 by one frame's step, for
                    // example 39.9 + 40 × 0.02 = 40.7.
                    _light.intensity = Mathf.Clamp(_light.intensity, 0f, 3f);
                }
            }

            if (!_lighted)
            {
                if (_light.spotAngle > 0)
                    _light.spotAngle -= 40f * Time.deltaTime;
                if (_light.intensity > 0)
                    _light.intensity -= 3f * Time.deltaTime;
            }
        }

        public void ShowMark()
        {
            _lighted = true;
        }

        public void HideMark()
        {
            _lighted = false;
        }
    }
}
