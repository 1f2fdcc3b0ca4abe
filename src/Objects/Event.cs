/*
 * An invisible decoration that passes every 2D trigger entry to the subscribed handlers.
 */
namespace Assets.Scripts.Objects
{
    using UnityEngine;


    public class Event : Decoration 
    {
        public delegate void EnterSubscriber(Collider2D collider);
        protected EnterSubscriber enterSubscribers;

        public new void Start()
        {
            base.Start();
            GetComponent<SpriteRenderer>().enabled = false;
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // With no subscribers the delegate is null, so entries are ignored.
            if (enterSubscribers != null)
            {
                enterSubscribers(collider);
            }
        }

        public void addEnterSubscriber(EnterSubscriber subscriber)
        {
            // Adding the same handler twice makes it run twice for each entry.
            enterSubscribers += subscriber;
        }
    }
}
