using System.Collections.Generic;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Backpack;
using Assets.Scripts.Configuration;
using Assets.Scripts.Economy;
using Assets.Scripts.Map;
using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Base of units and buildings: owner, selection, state and facing, the behaviour table, stats
    /// with backpack and buff bonuses, and voices. Everything a subclass sets up (Init, its
    /// behaviours and its UI actions) is built in Awake, so a freshly instantiated object is
    /// complete before any script or Start uses it.
    /// </summary>
    public abstract class Selectable : Placeable
    {
        // The eight facings clockwise from Up, and the grid step each one faces.
        private static readonly Enums.Directions[] Facings =
        {
            Enums.Directions.Up, Enums.Directions.UpRight, Enums.Directions.Right, Enums.Directions.DownRight,
            Enums.Directions.Down, Enums.Directions.DownLeft, Enums.Directions.Left, Enums.Directions.UpLeft
        };
        private static readonly Vector2[] FacingSteps =
        {
            new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(1, -1),
            new Vector2(0, -1), new Vector2(-1, -1), new Vector2(-1, 0), new Vector2(-1, 1)
        };

        public Player Player;

        public string Name;
        /// <summary>
        /// Sorts the selection, strongest first.
        /// </summary>
        public int Power;
        public bool HasRank;
        public bool CanBeSelected = true;
        public bool CanInteract;
        /// <summary>
        /// True while this object belongs to the subgroup picked with Tab (its portrait gets a green
        /// border).
        /// </summary>
        public bool SelectGroup;

        public float HitPoints;
        public float MaxHitPoints;
        public int DamageMin;
        public int DamageMax;
        public int Defense;
        /// <summary>
        /// Reach in tiles; 1 is melee.
        /// </summary>
        public int Range = 1;
        public int Sight = 4;
        public Enums.AttackType AttackType;

        public int BuildingTime;
        public int Gold;
        public int Wood;

        /// <summary>
        /// Set by the Captain's Init; every Selectable has its Backpack all the same.
        /// </summary>
        public bool HasBackpack;
        /// <summary>
        /// Created in Awake: every unit and building carries one, empty until it gets an item.
        /// </summary>
        public Assets.Scripts.Backpack.Backpack Backpack;

        /// <summary>
        /// Portrait for the UI panels: a UI Image, hidden until a portrait slot shows it.
        /// </summary>
        public GameObject Icon;
        /// <summary>
        /// Selection ring under the object, shown while it is selected.
        /// </summary>
        public GameObject Selector;

        public AudioSource AudioSource;
        public AudioClip AttackClip;
        public AudioClip ImpactClip;
        public AudioClip DieClip;
        public float AttackClipPitch = 1;
        public float ImpactClipPitch = 1;
        public float DieClipPitch = 1;
        public List<AudioClip> SelectClips = new List<AudioClip>();
        public List<AudioClip> CommandClips = new List<AudioClip>();

        public Enums.State State { get; private set; }

        public Enums.Directions Direction { get; private set; } = Enums.Directions.Down;

        private readonly Dictionary<Enums.Behavior, ABehavior> _behaviors = new Dictionary<Enums.Behavior, ABehavior>();
        private ABehavior _activeBehavior;
        private readonly List<Buff> _buffs = new List<Buff>();
        private bool _selected;
        private bool _interactive = true;
        private Dictionary<Enums.Directions, Sprite> _directionSprites;

        public InGameResources Price
        {
            get { return new InGameResources(Wood, Gold); }
        }

        public new void Awake()
        {
            // Every Init sets the icon's sprite, so the icon comes first.
            Icon = new GameObject("Icon");
            Icon.AddComponent<UnityEngine.UI.Image>();
            Icon.transform.SetParent(transform, false);
            Icon.SetActive(false);

            AudioSource = gameObject.AddComponent<AudioSource>();

            Init();
            // After Init, so the collider takes the Width and Height that Init chose.
            base.Awake();

            // An Init that sets only MaxHitPoints starts at full health; a value set before (Init,
            // prefab) or after (level scripts) Awake is kept.
            if (HitPoints <= 0)
            {
                HitPoints = MaxHitPoints;
            }

            Backpack = new Assets.Scripts.Backpack.Backpack(this);

            // After Init, which may replace the player (Ballista, Destroyer).
            AnimPlayer.SetGameObject(gameObject);
            ASpriteConfiguration sprites = SpriteManager.Instance.GetSprites(GetType());
            if (sprites != null)
            {
                foreach (var clip in sprites.GetAllClips().Values)
                {
                    AnimPlayer.AddClip(clip);
                }
                _directionSprites = sprites.GetAllDirections();
            }

            Selector = new GameObject("Selector");
            Selector.transform.SetParent(transform, false);
            Selector.AddComponent<SpriteRenderer>();
            Selector.AddComponent<Units.Select>().selectable = this;
            Selector.SetActive(false);

            // The bar floats at the top edge of the object.
            var healthBar = new GameObject("HealthBar");
            healthBar.transform.SetParent(transform, false);
            healthBar.transform.localPosition = new Vector3(0, Height / 2f, 0);
            healthBar.AddComponent<SpriteRenderer>();
            healthBar.AddComponent<Units.HealthBar>().selectable = this;

            DefineBehaviors();
            AddUIActions();
        }

        /// <summary>
        /// Ticks the active behaviour once a frame.
        /// </summary>
        public new void Update()
        {
            base.Update();
            UpdateActiveBehavior();
            // Re-applied every frame, so a Mark that shows the ring again when it ends leaves it
            // only on selected objects.
            Selector.SetActive(_selected);
        }

        public void OnDestroy()
        {
            // A portrait slot may have taken the icon out of this object's hierarchy.
            Destroy(Icon);
        }

        /// <summary>
        /// Sets the stats, the size and the icon sprite. Runs in Awake, before the collider, the
        /// behaviours and the UI actions are made.
        /// </summary>
        protected virtual void Init()
        {
        }

        protected virtual void DefineBehaviors()
        {
        }

        protected virtual void AddUIActions()
        {
        }

        public void AddUiAction<T>() where T : Actions.UiAction
        {
            gameObject.AddComponent<T>().SetParentGameObject(gameObject);
        }

        public virtual void Action(Node destination)
        {
        }

        public virtual void ActionInteractive(Objects.Interactive interactive)
        {
        }

        public Player GetPlayer()
        {
            return Player;
        }

        public void SetPlayer(Player player)
        {
            Player = player;
        }

        /// <summary>
        /// Returns false, and changes nothing, when the object cannot be selected.
        /// </summary>
        public bool Select()
        {
            if (!CanBeSelected)
            {
                return false;
            }

            _selected = true;
            Selector.SetActive(true);
            return true;
        }

        public void Deselect()
        {
            _selected = false;
            Selector.SetActive(false);
        }

        public bool IsInteractive()
        {
            return _interactive;
        }

        /// <summary>
        /// A non-interactive object (a unit inside a building) is hidden and cannot be selected.
        /// </summary>
        public void SetInteractive(bool interactive)
        {
            _interactive = interactive;
            SpriteRenderer.enabled = interactive;
        }

        /// <summary>
        /// Also moves the object to the given node, where it shows up again.
        /// </summary>
        public void SetInteractive(bool interactive, Node node)
        {
            SetInteractive(interactive);
            Map.Map.Instance.MoveObject(gameObject, Node, node);
            transform.position = node.Position;
        }

        public bool IsState(Enums.State state)
        {
            return State == state;
        }

        public void SetState(Enums.State state)
        {
            // Die is final: the coroutines that end an attack, a cast or a step by setting Idle or
            // Move must not bring a dying unit back.
            if (State == Enums.State.Die)
            {
                return;
            }

            State = state;
        }

        /// <summary>
        /// Faces the direction nearest to the vector, e.g. (0.7, -0.7) faces DownRight. A zero
        /// vector keeps the facing.
        /// </summary>
        public void SetDirectionFromVector(Vector2 vector)
        {
            Vector2 step = new Vector2(Mathf.Round(vector.x), Mathf.Round(vector.y));
            for (int i = 0; i < FacingSteps.Length; i++)
            {
                if (FacingSteps[i] == step)
                {
                    Direction = Facings[i];
                }
            }
        }

        /// <summary>
        /// Unit vector of the facing.
        /// </summary>
        public Vector2 GetDirectionVector()
        {
            return FacingSteps[GetFacingIndex()].normalized;
        }

        public void RotateRight()
        {
            Direction = Facings[(GetFacingIndex() + 1) % Facings.Length];
        }

        public void RotateLeft()
        {
            Direction = Facings[(GetFacingIndex() + Facings.Length - 1) % Facings.Length];
        }

        /// <summary>
        /// Shows the still sprite of the facing; left facings mirror the right ones. Types without a
        /// sprite configuration keep their sprite.
        /// </summary>
        public void SetDirectionSprite()
        {
            if (_directionSprites == null)
            {
                return;
            }

            SetScaleX(FacingSteps[GetFacingIndex()].x < 0 ? -1 : 1);
            SpriteRenderer.sprite = _directionSprites[Direction];
        }

        /// <summary>
        /// -1 mirrors the sprite, 1 restores it. Only the sprite flips, not the children (ring, health
        /// bar), and a corpse copies the flip.
        /// </summary>
        public void SetScaleX(int scaleX)
        {
            SpriteRenderer.flipX = scaleX == -1;
        }

        private int GetFacingIndex()
        {
            return System.Array.IndexOf(Facings, Direction);
        }

        /// <summary>
        /// Registers the behaviour for its kind; a later one for the same kind replaces it.
        /// </summary>
        public void AddBehavior(Enums.Behavior type, ABehavior behavior)
        {
            _behaviors[type] = behavior;
        }

        /// <summary>
        /// Null when no behaviour of that kind is registered.
        /// </summary>
        public ABehavior GetBehavior(Enums.Behavior type)
        {
            ABehavior behavior;
            _behaviors.TryGetValue(type, out behavior);
            return behavior;
        }

        /// <summary>
        /// Interrupts the active behaviour and starts the given one at once, so callers can set it up
        /// further right after this call.
        /// </summary>
        public void ActivateBehavior(ABehavior behavior)
        {
            DeactivateActiveBehavior();
            _activeBehavior = behavior;
            behavior.Activate();
        }

        /// <summary>
        /// Null when the object has nothing to do.
        /// </summary>
        public ABehavior GetActiveBehavior()
        {
            return _activeBehavior;
        }

        /// <summary>
        /// Only clears the slot; the behaviour's own Finish and Deactivate call this.
        /// </summary>
        public void ResetActiveBehavior()
        {
            _activeBehavior = null;
        }

        /// <summary>
        /// Interrupts the active behaviour, which clears the slot through ResetActiveBehavior.
        /// </summary>
        public void DeactivateActiveBehavior()
        {
            if (_activeBehavior != null)
            {
                _activeBehavior.Deactivate();
            }
        }

        public void UpdateActiveBehavior()
        {
            if (_activeBehavior != null)
            {
                _activeBehavior.Update();
            }
        }

        /// <summary>
        /// Adds the change and caps hit points at the maximum. Whatever brings them to 0 or below
        /// (a blow, a missile, a trap) kills.
        /// </summary>
        public void ChangeHp(int change)
        {
            HitPoints += change;
            if (HitPoints > GetMaxHitpoints())
            {
                HitPoints = GetMaxHitpoints();
            }

            if (HitPoints <= 0)
            {
                Die();
            }
        }

        /// <summary>
        /// Stops what the object does, enters the final Die state and plays the die sound. A second
        /// call does nothing more.
        /// </summary>
        public virtual void Die()
        {
            if (IsState(Enums.State.Die))
            {
                return;
            }

            DeactivateActiveBehavior();
            SetState(Enums.State.Die);

            if (DieClip != null)
            {
                AudioSource.clip = DieClip;
                AudioSource.pitch = DieClipPitch;
                AudioSource.Play();
            }
        }

        public float GetMaxHitpoints()
        {
            return MaxHitPoints + FoldChanges((item, change) => item.getHPChange(MaxHitPoints, change),
                (buff, change) => buff.getHPChange(MaxHitPoints, change));
        }

        /// <summary>
        /// A roll between DamageMin and DamageMax, both included, plus the bonus.
        /// </summary>
        public int GetDamage()
        {
            return UnityEngine.Random.Range(DamageMin, DamageMax + 1) + GetDamageChange();
        }

        public int GetDamageMin()
        {
            return DamageMin;
        }

        public int GetDamageMax()
        {
            return DamageMax;
        }

        /// <summary>
        /// Bonus of the backpack items and buffs, given the mean damage.
        /// </summary>
        public int GetDamageChange()
        {
            float damage = (DamageMin + DamageMax) / 2f;
            return FoldChanges((item, change) => item.getDamageChange(damage, change),
                (buff, change) => buff.getDamageChange(damage, change));
        }

        public int GetDefense()
        {
            return Defense + GetDefenseChange();
        }

        public int GetDefenseRaw()
        {
            return Defense;
        }

        public int GetDefenseChange()
        {
            return FoldChanges((item, change) => item.getDefenseChange(Defense, change),
                (buff, change) => buff.getDefenseChange(Defense, change));
        }

        public int GetSight()
        {
            return Sight;
        }

        /// <summary>
        /// Reach in world units. The attack checks compare distances with a strict less-than, so the
        /// extra half tile lets Range 1 reach diagonal neighbours (1.41) and every range include its
        /// last tile.
        /// </summary>
        public float GetRange()
        {
            return Range + 0.5f;
        }

        public int GetRangeRaw()
        {
            return Range;
        }

        /// <summary>
        /// Lower is a likelier target: the distance from the given position.
        /// </summary>
        public float GenerateThreatAgainst(Vector3 position)
        {
            return Vector3.Distance(transform.position, position);
        }

        /// <summary>
        /// Starts from no change and passes it through each backpack item, then each buff.
        /// </summary>
        private int FoldChanges(System.Func<BackpackItem, int, int> itemChange, System.Func<Buff, int, int> buffChange)
        {
            int change = 0;
            foreach (BackpackItem item in Backpack.Items)
            {
                change = itemChange(item, change);
            }

            // A buff that has destroyed itself no longer counts.
            _buffs.RemoveAll(b => b == null);
            foreach (Buff buff in _buffs)
            {
                change = buffChange(buff, change);
            }

            return change;
        }

        public void AddBuff(Buff buff)
        {
            _buffs.Add(buff);
        }

        /// <summary>
        /// Removes and destroys every buff with that name.
        /// </summary>
        public void RemoveBuff(string name)
        {
            foreach (Buff buff in _buffs.FindAll(b => b != null && b.GetName() == name))
            {
                _buffs.Remove(buff);
                Destroy(buff.gameObject);
            }
        }

        public void RemoveAllBuffs()
        {
            foreach (Buff buff in _buffs)
            {
                if (buff != null)
                {
                    Destroy(buff.gameObject);
                }
            }

            _buffs.Clear();
        }

        /// <summary>
        /// Plays one of SelectClips at random; silent without any.
        /// </summary>
        public void PlaySelectVoice()
        {
            PlayVoice(SelectClips);
        }

        /// <summary>
        /// Plays one of CommandClips at random; silent without any.
        /// </summary>
        public void PlayCommandVoice()
        {
            PlayVoice(CommandClips);
        }

        private void PlayVoice(List<AudioClip> clips)
        {
            if (clips.Count == 0)
            {
                return;
            }

            AudioSource.clip = clips[UnityEngine.Random.Range(0, clips.Count)];
            AudioSource.pitch = 1;
            AudioSource.Play();
        }
    }
}
