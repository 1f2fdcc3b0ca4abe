using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.AI.Resolver
{
    public class AttackResolver : MonoBehaviour
    {
        private Selectable _attacked;
        private Selectable selectable;
        List<Selectable> enemiesAround = new List<Selectable>();

        /// <summary>
        /// Picks a random enemy within 6 units, leaning toward low threat. A cutoff is drawn
        /// uniformly between 0 and the highest threat, and walking from the highest threat down,
        /// the first enemy at or below it is returned. Returns null when there are no enemies.
        /// </summary>
        public Selectable findBestTarget()
        {
            GetInRadius(6.0f);
            if (enemiesAround.Count > 0)
            {
                SortByThreat();                

                                
                float max = UnityEngine.Random.Range(0.0f, enemiesAround[enemiesAround.Count-1].GenerateThreatAgainst(transform.position));

                foreach (Selectable selectable in Enumerable.Reverse(enemiesAround))
                {
                    if (selectable.GenerateThreatAgainst(transform.position) <= max)
                    {
                        return selectable;
                    }
                }

                // Reached when no enemy's threat falls at or below the cutoff; the lowest-threat
                // enemy is returned.
                return enemiesAround[0];   
            }
            else
            {   
                return null;
            }

        }

        public void SortByThreat()
        {
            // Ascending order, so the last entry holds the highest threat.
            enemiesAround.Sort((a, b) => a.GenerateThreatAgainst(transform.position).CompareTo(b.GenerateThreatAgainst(transform.position)));
        }

        private void GetInRadius(float radius)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radius);
            enemiesAround.Clear();

            for (int i = 0; i < colliders.Length; ++i)
            {              
                selectable = colliders[i].gameObject.GetComponent<Selectable>();

                // Units of any other player count as enemies, including the unit's own collider
                // checked against itself.
                if (selectable != null 
                    && selectable.GetPlayer() != GetComponent<Selectable>().GetPlayer())
                {
                    enemiesAround.Add(selectable);
                }
               
            }

           
        }

    }
}
