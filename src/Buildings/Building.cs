/*
 * Base for structures that are polled into existence. A caller keeps invoking CreateBuilding,
 * which places the object and starts the Build coroutine once; Build steps through the
 * construction sprites and raises hit points until it shows the final sprite. CreateUnit uses the
 * same polling pattern with the Train coroutine and reports each finished unit once. Subclasses
 * supply size, sprites, UI actions and behaviors, and Start registers the building with Command.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Buildings
{
    public abstract class Building : Selectable
    {
        /// <summary>
        /// Shown when Build ends; _sprites holds the construction stages in display order.
        /// </summary>
        private Sprite _finalSprite;
        private List<Sprite> _sprites = new List<Sprite>();

        /// <summary>
        /// Training state shared by CreateUnit and Train: in progress while time runs, then
        /// completed until CreateUnit returns true and clears both.
        /// </summary>
        public bool _unitInProgress = false;
        public bool _unitCompleted = false;
        public float _unitProgress = 0.0f;
        /// <summary>
        /// Build state; once _buildCompleted is set, CreateBuilding never starts construction
        /// again.
        /// </summary>
        private bool _buildInProgress = false;
        private bool _buildCompleted = false;

        public Vector3 Destination;

        protected Building()
        {
        }

        public void Start()
        {
            // Selectable's setup runs first, then the building-specific sight, registration with
            // Command and subclass behaviors.
            base.Start();
            this.Sight = 8;
            Command.Instance.AddBuilding(this);

            this.DefineBehaviors();
        }

        /// <summary>
        /// A building at 0 HP leaves the map at once: destroyed, its cells are free.
        /// </summary>
        public override void Die()
        {
            base.Die();
            Destroy(gameObject);
        }

        /// <summary>
        /// Removes the building from Command and its player, matching the AddBuilding call in Start.
        /// </summary>
        public void OnDestroy()
        {
            base.OnDestroy();
            Command.Instance.RemoveBuilding(this);
        }

        protected void AddSprite(Sprite sprite, int spriteOrder)
        {
            // Puts the sprite at a given stage index; List.Insert throws if spriteOrder is greater
            // than the current count.
            this._sprites.Insert(spriteOrder, sprite);
        }

        protected void AddSprite(Sprite sprite)
        {
            this._sprites.Add(sprite);
        }

        protected void SetFinalSprite(Sprite sprite)
        {
            this._finalSprite = sprite;
        }

        public bool CreateBuilding()
        {
            // Polling method: the first call places the object and starts Build, and later calls
            // only report progress, so it returns true on every call after construction ends.
            if (!this._buildInProgress && !this._buildCompleted)
            {
                this.PlaceObject();
                StartCoroutine(Build());
            }

            if (this._buildCompleted)
            {
                return true;
            }
            return false;
        }

        public bool CreateUnit(GameObject unitTemplate)
        {
            // The first call starts Train with the template's BuildingTime. Train sets
            // _unitInProgress before its first yield, so a repeat call in the same frame does not
            // start a second unit.
            if (!this._unitInProgress && !this._unitCompleted)
            {
                StartCoroutine(Train(unitTemplate.GetComponent<Selectable>().BuildingTime));
            }
            if (this._unitCompleted)
            {
                // Completion is reported once; clearing both flags lets the next call start
                // another unit.
                this._unitCompleted = false;
                this._unitInProgress = false;
                return true;
            }
            return false;
        }

        protected IEnumerator Train(float buildingTime)
        {
            float time = 0.0f;
            this._unitInProgress = true;
            this._unitCompleted = false;
            while (time < buildingTime)
            {
                // Fraction from 0 up to just under 1; for example, 1.5 s into a 6 s unit gives
                // 0.25. It is not set to 1 when training ends.
                this._unitProgress = time / buildingTime;
                time += Time.deltaTime;
                yield return null;
            }
            this._unitCompleted = true;
            this._unitInProgress = false;
        }

        protected IEnumerator Build()
        {
            float time = 0.0f;
            this._buildCompleted = false;
            this._buildInProgress = true;
            // Awake gave the new building full hit points; construction raises them from none.
            this.HitPoints = 0;

            var renderer = this.GetComponent<SpriteRenderer>();
            while (time < BuildingTime)
            {
                time += Time.deltaTime;
                // Splits BuildingTime into equal whole-second slots, one per sprite; with 10 and
                // two sprites the slot is 5, so time 4.9 gives 4/5 = 0 and time 5.2 gives 1. At
                // time 10 the index reaches 2 and the check below skips it.
                int activeSprite = (int)time / (BuildingTime / this._sprites.Count);
                if (activeSprite < this._sprites.Count)
                {
                    renderer.sprite = this._sprites[activeSprite];
                }

                // Each frame adds the max-per-second share times the frame time, so HP climbs from
                // 0 toward its maximum over BuildingTime seconds.
                this.HitPoints += this.GetMaxHitpoints() / BuildingTime * Time.deltaTime;

                yield return null;
            }

            renderer.sprite = this._finalSprite;
            this._buildInProgress = false;
            this._buildCompleted = true;
        }
    }
}
