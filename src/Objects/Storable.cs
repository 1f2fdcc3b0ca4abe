using System.Collections.Generic;
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    /// <summary>
    /// Interactive that holds prefabs to spawn around itself when opened.
    /// </summary>
    public abstract class Storable : Interactive
    {

        public List<GameObject> gameObjects;
        protected void placeObjects()
        {
           // Asks for one free node within distance 3 per stored object; fewer nodes come back
           // when there is less room, and the objects past them are not placed.
           var nodes = Map.Map.Instance.FindClosestFreeNodes(GetNode(), 3, gameObjects.Count);
           var index = 0;

            foreach (var gameObject in gameObjects)
            {
                // Each stored object takes the next node, so a prefab listed twice spawns on two.
                if (index < nodes.Count)
                {
                    var newObj = UnityEngine.Object.Instantiate(gameObject);
                    Map.Map.Instance.PlaceObject(newObj, nodes[index]);
                }
                index++;
            }
        }
    }
}
