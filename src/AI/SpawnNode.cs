/*
 * Spawns groups of units for a player near a map node. Start loads three unit prefabs, and Update
 * adds elapsed time to a timer exposed by GetTimeSinceLastSpawn. SpawnGroup resets that timer and
 * creates _attackGroupStrength randomly chosen units, each given the player and placed near _node,
 * then returns them as an AttackGroup. SetPlayer and SetNode supply the values SpawnGroup reads.
 */
using System.Collections.Generic;
using Assets.Scripts.Environment;
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI
{
    public class SpawnNode : MonoBehaviour
    {
        //Where the unit will be spawned.
        private Node _node;

        //Whoes units will be spawned.
        private Player _player;
        /// <summary>
        /// The number of units per spawned group; it starts at 2 and is changed by
        /// SetGroupStrength.
        /// </summary>
        private int _attackGroupStrength = 2;
        /// <summary>
        /// Seconds since the last SpawnGroup call, or since the component started if none has run
        /// yet.
        /// </summary>
        private float _timeSinceLastSpawn;
        private List<GameObject> _unitTemplates = new List<GameObject>();

        public void Start()
        {
            _initUnitTemplates();
        }

        private void _initUnitTemplates()
        {
            _unitTemplates.Add(Resources.Load<GameObject>("Prefabs/Units/Chaos/Hunter"));
            _unitTemplates.Add(Resources.Load<GameObject>("Prefabs/Units/Chaos/Lancer"));
            _unitTemplates.Add(Resources.Load<GameObject>("Prefabs/Units/Chaos/Necromancer"));
        }

        public void SetPlayer(Player player)
        {
            _player = player;
        }

        public void SetNode(Node node)
        {
            _node = node;
        }

        public float GetTimeSinceLastSpawn()
        {
            return _timeSinceLastSpawn;
        }

        public void Update()
        {
            _timeSinceLastSpawn += Time.deltaTime;
        }

        public void SetGroupStrength(int level)
        {
            _attackGroupStrength = level;
        }

        public AttackGroup SpawnGroup()
        {
            AttackGroup attackGroup = new AttackGroup(_player, new List<Unit>());

            _timeSinceLastSpawn = 0;

            for (int i = 0; i < _attackGroupStrength; ++i)
            {
                // The integer Random.Range excludes its upper bound, so with three templates the
                // index is 0, 1 or 2.
                GameObject template = _unitTemplates[UnityEngine.Random.Range(0, _unitTemplates.Count)];
                GameObject unit = Instantiate(template);

                unit.GetComponent<Unit>().SetPlayer(_player);
                // set checktime
                unit.GetComponent<Unit>().CheckTime = 2.0f;
                // Each unit is placed on a free node found near _node, with the group strength
                // passed as the second search argument.
                Map.Map.Instance.PlaceObject(unit, Map.Map.Instance.FindClosestFreeNode(_node, _attackGroupStrength));

                
                attackGroup.AddUnit(unit.GetComponent<Unit>());
            }

            return attackGroup;

        }

    }
}
