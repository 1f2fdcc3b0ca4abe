/*
 * Runs a scripted outdoor demo scene: a few frames in, it sets the active player's peasants
 * chopping or mining and sends every inactive player's units to attack-move toward a town hall.
 * Meanwhile each late update locks the camera and glides it between two points.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Enums;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using System.Collections.Generic;
using Assets.Scripts.Buildings.Human;
using UnityEngine;
namespace Assets.Scripts.Level
{
    public class LevelSampleOutside : MonoBehaviour
    {

        public Vector3 CameraStart = new Vector3(10, 10, -10);

        public Vector3 CameraEnd = new Vector3(50, 40, -10);
        Player _activePlayer;
        List<Player> _enemyPlayers = new List<Player>();
        private bool _executed;
        public void Start()
        {
            gameObject.AddComponent<Seeker>();
        }


        public void LateUpdate()
        {
            // Init runs once, on the first late update after frame 3; the flag stops it from
            // running again and adding the same enemies to the list twice.
            if (!_executed && Time.frameCount > 3)
            {
                Init();

                _executed = true;
            }
            var camera = Command.Instance.CameraControl;
            camera.Lock();
            // Time since the app started, divided by 30: at 15 seconds the camera sits halfway, at
            // (30, 25, -10). Lerp clamps at 1, so after 30 seconds it stays at CameraEnd.
            camera.transform.position = Vector3.Lerp(CameraStart, CameraEnd, Time.realtimeSinceStartup / 30);
        }

    
        public void Init()
        {
            _activePlayer = Command.Instance.ActivePlayer;
            var players = Command.Instance.Players;
            foreach (var player in players)
            {
                // Any player not marked active counts as an enemy.
                if (!player.Active)
                {
                    _enemyPlayers.Add(player);
                }
            }
          

                var units = _activePlayer.GetUnits();
                foreach (var unit in units)
                {
                    // Units are matched by exact GameObject name. Other names are left alone.
                    if (unit.name == "Peasant")
                    {
                        var chop = unit.GetBehavior(Behavior.Chop) as ChopBehavior;

                        unit.ActivateBehavior(chop);
                    }
                    if (unit.name == "Peasant-Mine")
                    {
                        var mine = unit.GetBehavior(Behavior.Mine) as MineBehavior;
                        // Every mining peasant gets the first Mine found in the scene.
                        mine.SetMine(FindObjectOfType<Mine>().GetComponent<Mine>());
                        unit.ActivateBehavior(mine);
                    }
                }

            foreach (var player in _enemyPlayers)
            {
                var enemyUnits = player.GetUnits();
                foreach (var unit in enemyUnits)
                {
                    var attackMove = unit.GetBehavior(Behavior.AttackMove) as AttackMoveBehavior;
                    // All enemy units head for the same node, that of the first TownHall found.
                    attackMove.SetDestinationNode(FindObjectOfType<TownHall>().Node);
                    unit.ActivateBehavior(attackMove);
                }
            }
        }

    }
}
