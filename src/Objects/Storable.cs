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
           // Asks for one free node within distance 3 per stored object; a null entry means no
           // room.
           var nodes = Map.Map.Instance.FindClosestFreeNodes(GetNode(), 3, gameObjects.Count);

            foreach (var gameObject in gameObjects)
            {
                // IndexOf returns the first match, so the same prefab listed twice reuses one node
                // and spawns there twice.
                var index = gameObjects.IndexOf(gameObject);
                if (nodes[index] != null)
                {
                    var newObj = UnityEngine.Object.Instantiate(gameObject);
                    Map.Map.Instance.PlaceObject(newObj, nodes[index]);
                }
            }
        }
    }
}
