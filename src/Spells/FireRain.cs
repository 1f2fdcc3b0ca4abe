using Assets.Scripts.Units;
using Assets.Scripts.Units.Missile;
using UnityEngine;

namespace Assets.Scripts.Spells
{
    /// <summary>
    /// The Necromancer's fire rain. While its owner fights (in the Attack state with a target),
    /// every few seconds it drops fire drops on and around the target; each hurts what it lands
    /// on.
    /// </summary>
    public class FireRain : MonoBehaviour
    {
        private const float Interval = 3f;
        private const int Drops = 3;

        private Unit _caster;
        private GameObject _fireDropPrefab;
        private float _time;

        public void Awake()
        {
            _caster = GetComponent<Unit>();
            _fireDropPrefab = Resources.Load<GameObject>("Prefabs/Missiles/FireDrop");
        }

        public void Update()
        {
            if (!_caster.IsState(Enums.State.Attack) || _caster.AttackTarget == null)
            {
                return;
            }

            _time += Time.deltaTime;
            if (_time < Interval)
            {
                return;
            }

            _time = 0;

            for (int i = 0; i < Drops; i++)
            {
                // The first drop falls on the target, the others on a random cell next to it.
                Vector3 offset = i == 0 ? Vector3.zero : new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), 0);
                // A drop lands 1 right and 2 below where it starts (FireDrop.Fire).
                Vector3 start = _caster.AttackTarget.transform.position + offset + new Vector3(-1.0f, 2.0f, 0);

                GameObject fireDrop = Instantiate(_fireDropPrefab, start, Quaternion.identity);
                fireDrop.GetComponent<FireDrop>().Fire();
            }
        }
    }
}
