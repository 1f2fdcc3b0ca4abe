/*
 * Drives a door that can be opened through interaction and that also shoots magic bolts. Awake
 * loads a nine-frame "fire" clip, the sounds and the bolt prefab. Fire plays the attack sound,
 * starts that clip and stores the target. When the clip reaches index 4, Update spawns one
 * MagicBolt below the door, subscribes MissileHit for the impact sound and launches the bolt at
 * the target's node. Opening swaps the sprite, stops blocking, disables the collider and refreshes
 * the pathfinding graph over the collider's old bounds.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Map;
using Assets.Scripts.Objects.Missile;
using Assets.Scripts.Units;
using Pathfinding;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class MagicDoors : Interactive
    {
        /// <summary>
        /// When false, interacting still runs both hook sets but leaves the door shut.
        /// </summary>
        public bool CanOpen = true;

        public GameObject MissilePrefab;
        private bool _opened;
        private AudioClip _attackClip;
        private AudioClip _openClip;
        private AudioClip _impactClip;
        private Selectable FireOn = null;

        /// <summary>
        /// Reset by Fire and set once the bolt is spawned, so one Fire call launches one bolt even
        /// though index 4 stays active for several frames.
        /// </summary>
        private bool Fired = false;

        public void Awake()
        {
            base.Awake();

            var frames = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/door_horizontal_closed");
            var fire = new Clip("fire");
            fire.CreateFrame(frames[0], 0.08f);
            fire.CreateFrame(frames[1], 0.08f);
            fire.CreateFrame(frames[2], 0.08f);
            fire.CreateFrame(frames[3], 0.08f);
            // Index 4 is held longest, at 0.20 s, and it is the frame Update waits for before
            // releasing the bolt.
            fire.CreateFrame(frames[4], 0.20f);
            fire.CreateFrame(frames[3], 0.08f);
            fire.CreateFrame(frames[2], 0.08f);
            fire.CreateFrame(frames[1], 0.08f);
            fire.CreateFrame(frames[0], 0.08f);
            AnimPlayer.AddClip(fire);

            audioSource.clip = Resources.Load<AudioClip>("Sound/environment/wooden-door-open");
            MissilePrefab = Resources.Load<GameObject>("Prefabs/Decorations/Missiles/MagicBolt");
            _openClip = Resources.Load<AudioClip>("Sound/environment/wooden-door-open");
            _attackClip = Resources.Load<AudioClip>("Sound/necromancer/necromancer-attack");
            _impactClip = Resources.Load<AudioClip>("Sound/necromancer/necromancer-impact");
        }

        public override void Interact(Unit unit)
        {
            BeforeInteracted(unit);
            if (CanOpen)
                Open();
            Interacted(unit);
        }

        private void Open()
        {
            // Opening happens only once; later interactions only rerun the hooks.
            if (_opened)
                return;
            _opened = true;

            audioSource.Play();

            var sprites = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/wooden_door");
            GetComponent<SpriteRenderer>().sprite = sprites[1];
            Blocking = false;

            // The update region is taken from the collider before it is disabled. The graph is
            // then refreshed there so paths can pass through the open door.
            var guo = new GraphUpdateObject(GetComponent<BoxCollider2D>().bounds);
            GetComponent<BoxCollider2D>().enabled = false;
            AstarPath.active.UpdateGraphs(guo);
            audioSource.clip = _openClip;
            audioSource.Play();
        }

        public void MissileHit(GameObject target)
        {
            audioSource.clip = _impactClip;
            audioSource.Play();
        }

        public virtual void Fire(Node node,Selectable target)
        {
            audioSource.clip = _attackClip;
            audioSource.Play();
            AnimPlayer.SetActiveClip("fire");
            FireOn = target;
            Fired = false;
        }

        public void Update()
        {
            // FireOn must already have been set by Fire when the clip reaches index 4, because its
            // Node is read here.
            if ((AnimPlayer.activeClip != null)&& (Fired == false) && (AnimPlayer.index == 4))
            {
                // The bolt spawns 0.7 units below the door's position.
                var pos =  transform.position+0.7f*new Vector3(0, -1, 0);
                var firingBolt = Instantiate(MissilePrefab, pos, Quaternion.identity);
                firingBolt.GetComponent<MagicBolt>().AddMissileHitDelegate(MissileHit);
                firingBolt.GetComponent<MagicBolt>().FireOn(FireOn.Node, gameObject, FireOn);
                Fired = true;
            }
            AnimPlayer.Play(false);
        }
    }
}
