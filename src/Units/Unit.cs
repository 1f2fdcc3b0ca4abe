/*
 * An abstract combat unit that registers with Command on Start and unregisters on destroy, attacks
 * or casts on a target, can be stunned and leaves a corpse. Attack and Cast start only from Idle
 * with no coroutine running. They face the target, switch state and animation, and start a
 * coroutine that holds that state for AttackTime seconds of unstunned time, then returns to Idle.
 * Update drives everything else: the stun countdown, an idle target search through AttackResolver
 * a little over once a second, damage on animation frame 4 of an attack, and a corpse on frame 4
 * of dying.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.AI.Resolver;
using Assets.Scripts.Buildings;
using Assets.Scripts.Map;
using Assets.Scripts.Objects;
using Assets.Scripts.Actions.Unit;
using Assets.Scripts.Spells;
using Assets.Scripts.Spells.Buffs;
using UnityEngine;

namespace Assets.Scripts.Units {
	public abstract class Unit : MovingObject {
		//The building the unit is in
		public Building InBuilding;
		/// <summary>
		/// Target of the current attack or cast; the argument-free DoDamage hits it.
		/// </summary>
		public Selectable AttackTarget;
		public GameObject CorpsePrefab;

		/// <summary>
		/// Seconds of unstunned time an attack or cast coroutine keeps the unit in Attack or Cast
		/// state before it returns to Idle.
		/// </summary>
		protected float AttackTime = 1.2f;
		/// <summary>
		/// Cleared when an attack starts and set once damage is dealt, so the impact frame hits
		/// only once even if the animation stays on that frame for several Updates.
		/// </summary>
		protected bool AttackPerformed = false;
		/// <summary>
		/// Once set, later death frames no longer spawn a corpse.
		/// </summary>
		private bool _corpseGenerated = false;
		public AudioSource ImpactAudioSource;
		public AudioSource BackpackAudioSource;

		/// <summary>
		/// Update adds frame time to StunTime while the unit is stunned and calls UnStun once it
		/// reaches StunDuration.
		/// </summary>
		protected float StunTime;
		protected float StunDuration;
		/// <summary>
		/// Gathers idle time; the auto-target check runs once it passes 1 second and then resets it
		/// to 0.
		/// </summary>
		public float CheckTime;

		/// <summary>
		/// Runs base.Start first, then registers with Command and adds the two audio sources and
		/// the AttackResolver that Update asks for targets.
		/// </summary>
		public void Start() {
			base.Start();
			this.CanInteract = true;
			Command.Instance.AddUnit(this);

			// Fully 3D source with linear falloff out to 18 units and no Doppler; it plays impact
			// sounds.
			ImpactAudioSource = gameObject.AddComponent<AudioSource>();
			ImpactAudioSource.spatialBlend = 1f;
			ImpactAudioSource.spread = 180f;
			ImpactAudioSource.maxDistance = 18f;
			ImpactAudioSource.rolloffMode = AudioRolloffMode.Linear;
			ImpactAudioSource.dopplerLevel = 0f;

			// Set up like the impact source, but audible out to 25 units.
			BackpackAudioSource = gameObject.AddComponent<AudioSource>();
			BackpackAudioSource.spatialBlend = 1f;
			BackpackAudioSource.spread = 180f;
			BackpackAudioSource.maxDistance = 25f;
			BackpackAudioSource.rolloffMode = AudioRolloffMode.Linear;
			BackpackAudioSource.dopplerLevel = 0f;

			// Update fetches this component on every idle check, so it has to exist before the
			// first check.
			gameObject.AddComponent<AttackResolver>();
		}

		/// <summary>
		/// Update and AttackedBy look up the Attack entry by key and cast it to AttackBehavior, so
		/// that registration must stay.
		/// </summary>
		protected override void DefineBehaviors() {
			base.DefineBehaviors();
			AddBehavior(Enums.Behavior.Interact, new InteractBehavior(gameObject));
			AddBehavior(Enums.Behavior.Attack, new AttackBehavior(gameObject));
			AddBehavior(Enums.Behavior.AttackMove, new AttackMoveBehavior(gameObject));
			AddBehavior(Enums.Behavior.Guard, new GuardBehavior(gameObject));
		}

		/// <summary>
		/// The three left-facing directions reuse the right-facing clips with the sprite mirrored;
		/// for example, DownLeft plays attackDownRight with SetScaleX(-1).
		/// </summary>
		protected void setAttackAnimation() {
			switch (Direction) {
				case Enums.Directions.Up :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("attackUp");
					break;
				case Enums.Directions.UpRight :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("attackUpRight");

					break;
				case Enums.Directions.Right :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("attackRight");

					break;
				case Enums.Directions.DownRight :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("attackDownRight");

					break;
				case Enums.Directions.Down :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("attackDown");

					break;
				case Enums.Directions.DownLeft :
					this.SetScaleX(-1);
					this.AnimPlayer.SetActiveClip("attackDownRight");

					break;
				case Enums.Directions.Left :
					this.SetScaleX(-1);
					this.AnimPlayer.SetActiveClip("attackRight");

					break;
				case Enums.Directions.UpLeft :
					this.SetScaleX(-1);
					this.AnimPlayer.SetActiveClip("attackUpRight");

					break;
			}
		}

		/// <summary>
		/// Same direction-to-clip mapping as setAttackAnimation, using the cast clips.
		/// </summary>
		protected void setCastAnimation() {
			switch (Direction) {
				case Enums.Directions.Up :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("castUp");
					break;
				case Enums.Directions.UpRight :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("castUpRight");

					break;
				case Enums.Directions.Right :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("castRight");

					break;
				case Enums.Directions.DownRight :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("castDownRight");

					break;
				case Enums.Directions.Down :
					this.SetScaleX(1);
					this.AnimPlayer.SetActiveClip("castDown");

					break;
				case Enums.Directions.DownLeft :
					this.SetScaleX(-1);
					this.AnimPlayer.SetActiveClip("castDownRight");

					break;
				case Enums.Directions.Left :
					this.SetScaleX(-1);
					this.AnimPlayer.SetActiveClip("castRight");

					break;
				case Enums.Directions.UpLeft :
					this.SetScaleX(-1);
					this.AnimPlayer.SetActiveClip("castUpRight");

					break;
			}
		}

		protected override void AddUIActions() {
			base.AddUIActions();
			this.AddUiAction<MoveAction>();
			this.AddUiAction<AttackAction>();
			this.AddUiAction<HoldAction>();
			this.AddUiAction<GuardAction>();
		}

		public void EnterBuilding(Building building) {
			this.InBuilding = building;
			this.SetInteractive(false);
		}

		/// <summary>
		/// Interactivity comes back first. If a building was set, the unit is placed on the closest
		/// free node found from the building's node with the argument 4, and then InBuilding is
		/// cleared.
		/// </summary>
		public void LeaveBuilding() {
			this.SetInteractive(true);
			if (InBuilding != null) {
				var freeNode = Map.Map.Instance.FindClosestFreeNode(InBuilding.GetNode(), 4);
				this.SetInteractive(true, freeNode);
			}
			InBuilding = null;
		}

		/// <summary>
		/// Generic interaction and node commands do nothing at this level.
		/// </summary>
		public override void ActionInteractive(Interactive interactive) {}

		public override void Action(Node destination) {}

		/// <summary>
		/// Returns false with no side effects unless the unit is Idle and no coroutine is running.
		/// Otherwise it plays the attack sound, faces the target, enters Attack state and starts
		/// PerformAttack; that state is what lets Update deal the damage.
		/// </summary>
		public virtual bool Attack(GameObject attackGameObject) {
			if (!this.IsState(Enums.State.Idle)) {
				return false;
			}

			if (CoroutineRunning) {
				return false;
			}

			if (AttackClip != null) {
				AudioSource.clip = AttackClip;
				AudioSource.pitch = AttackClipPitch;
				AudioSource.Play();
			}

			// Each axis of the unit offset is rounded and the result renormalized, which snaps the
			// facing to one of eight directions. For example, an offset of (3, 1) normalizes to
			// about (0.95, 0.32), rounds to (1, 0) and faces Right.
			Vector2 dir = attackGameObject.transform.position - transform.position;
			dir.Normalize();
			this.SetDirectionFromVector(new Vector2(Mathf.Round(dir.x), Mathf.Round(dir.y)).normalized);
			AttackTarget = attackGameObject.GetComponent<Selectable>();
			// Reset so that this attack deals its damage once on its impact frame.
			AttackPerformed = false;
			SetState(Enums.State.Attack);

			setAttackAnimation();

			StartCoroutine(PerformAttack(AttackTarget));
			return true;
		}

		/// <summary>
		/// Same gating and facing as Attack, including the attack sound, but it enters Cast state
		/// and runs PerformCast.
		/// </summary>
		public virtual bool Cast(GameObject castOnGameObject, Spell spell) {
			if (!this.IsState(Enums.State.Idle)) {
				return false;
			}

			if (CoroutineRunning) {
				return false;
			}

			if (AttackClip != null) {
				AudioSource.clip = AttackClip;
				AudioSource.pitch = AttackClipPitch;
				AudioSource.Play();
			}

			Vector2 dir = castOnGameObject.transform.position - transform.position;
			dir.Normalize();
			this.SetDirectionFromVector(new Vector2(Mathf.Round(dir.x), Mathf.Round(dir.y)).normalized);
			AttackTarget = castOnGameObject.GetComponent<Selectable>();
			SetState(Enums.State.Cast);

			setCastAnimation();

			// The spell takes effect at once, before the cast animation plays out, instead of on
			// an animation frame.
			spell.Cast(this.gameObject, castOnGameObject);

			StartCoroutine(this.PerformCast(AttackTarget));
			return true;
		}

		/// <summary>
		/// While stunned, only the stun timer advances and base.Update is skipped.
		/// </summary>
		public void Update() {
			//If we are stunned, we are stunned, and cannot do anything!
			if (this.IsState(Enums.State.Stunned)) {
				StunTime += Time.deltaTime;
				if (StunTime >= StunDuration) {
					UnStun();
				}

				return;
			}

			base.Update();

			//If we are idle we should try do check closest target once in a while
			if (this.IsState(Enums.State.Idle)) {
				CheckTime += Time.deltaTime;
				if (CheckTime > 1) {
					CheckTime = 0;

					//Are we doing something already?
					if (GetActiveBehavior() != null) {
						// An active behavior means the unit already has orders, so it is not
						// retargeted.
						return;
					}

					//Find a target
					Selectable target = GetComponent<AttackResolver>().findBestTarget();

					if (target != null) {
						var attackBehavior = GetBehavior(Enums.Behavior.Attack) as AttackBehavior;
						attackBehavior.setTarget(target.gameObject, false);
						ActivateBehavior(attackBehavior);
					} else {
						//Rotate randomly
						//Meh rotate clock wise
						var rand = UnityEngine.Random.Range(1, 15);
						if (rand == 1) {
							RotateRight();
						}

						//Meh rotate counter clock wise
						if (rand == 2) {
							RotateLeft();
						}

						//let hero be looking in the direction he was walking in
						SetDirectionSprite();
					}
				}
			}

			//Attack runs from 4-18, the 4th is the "click",
			if (this.IsState(Enums.State.Attack) && AnimPlayer.index == 4 && AttackPerformed == false) {
				if (ImpactClip != null) {
					ImpactAudioSource.clip = ImpactClip;
					ImpactAudioSource.pitch = ImpactClipPitch;
					ImpactAudioSource.Play();
				}

				DoDamage();
				AttackPerformed = true;
			}

			// Past this point only a dying unit on animation index 4 that has not yet left a
			// corpse continues.
			if (!this.IsState(Enums.State.Die) || AnimPlayer.index != 4 || _corpseGenerated) {
				return;
			}

			//Generate a corpse, be default as after each unit on his last frame of dieing animation
			if (CorpsePrefab != null) {
				// The corpse becomes a decoration on the unit's current node and is mirrored to
				// match the sprite's flipX.
				var corpse = Instantiate(CorpsePrefab);
				this.GetNode().AddDecoration(corpse);
				corpse.GetComponent<Human.Corpse>().SetScaleX(GetComponent<SpriteRenderer>().flipX);
			}

			// Set even without a prefab, so later frames stop at the check above.
			_corpseGenerated = true;
		}

		/// <summary>
		/// Deals raw GetDamage to the given target, without the defense reduction CalculateDamage
		/// applies. It plays the impact source with whatever clip it last held, lets a Unit target
		/// react through AttackedBy before the damage, and calls Die once hit points reach zero or
		/// below.
		/// </summary>
		public void DoDamage(Selectable target) {
			if (target == null) {
				return;
			}

			ImpactAudioSource.Play();
			(target as Unit)?.AttackedBy(this);
			target.ChangeHp(-GetDamage());

			if (target.HitPoints <= 0.0f) {
				target.Die();
			}
		}

		/// <summary>
		/// The form Update calls on the impact frame; it uses defense-reduced damage against
		/// AttackTarget.
		/// </summary>
		public void DoDamage() {
			if (AttackTarget == null) {
				return;
			}

			(AttackTarget as Unit)?.AttackedBy(this);
			AttackTarget.ChangeHp(-CalculateDamage(AttackTarget));

			if (AttackTarget.HitPoints <= 0.0f) {
				AttackTarget.Die();
			}
		}

		/// <summary>
		/// Each defense point cuts damage by 10 percent and the result is rounded up. For example,
		/// damage 12 against defense 3 gives ceil(12 × 0.7) = ceil(8.4) = 9.
		/// </summary>
		public int CalculateDamage(Selectable attackTarget) {
			//10% defense per point == ~ attackuers dmg
			return (int) Mathf.Ceil(GetDamage()*(1 - 0.1f*attackTarget.GetDefense()));
		}

		/// <summary>
		/// Counterattacks only when the unit is Idle and has no active behavior, so existing
		/// actions and orders are not interrupted.
		/// </summary>
		public void AttackedBy(Selectable attackedBy) {
			//If not Idle, we are doing something else
			if (!this.IsState(Enums.State.Idle)) {
				return;
			}

			//And if we already have actions lined up after this
			if (GetActiveBehavior() != null) {
				return;
			}

			AttackBehavior attackBehavior = GetBehavior(Enums.Behavior.Attack) as AttackBehavior;
			attackBehavior.setTarget(attackedBy.gameObject);
			ActivateBehavior(attackBehavior);
		}

		/// <summary>
		/// Restarts the timer with the new duration even if the unit is already stunned, attaches a
		/// StunBuff on a fresh GameObject and enters Stunned state for Update to count down.
		/// </summary>
		public void Stun(float duration) {
			StunDuration = duration;
			StunTime = 0;

			var stunBuffObject = new GameObject();
			var stunBuff = stunBuffObject.AddComponent<StunBuff>();
			stunBuff.Init(this.gameObject);

			AddBuff(stunBuff);

			SetState(Enums.State.Stunned);
		}

		public void UnStun() {
			StunDuration = 0f;
			StunTime = 0f;
			SetState(Enums.State.Idle);
		}

		// Wait a couple of frames to let the unit cast
		protected IEnumerator PerformCast(Selectable attackedSelectable) {
			// The flag blocks new attacks and casts until the loop ends. Time only advances on
			// unstunned frames, and each of those frames forces the state back to Cast; with
			// AttackTime 1.2 and a 0.4-second stun, Idle comes after about 1.6 seconds.
			CoroutineRunning = true;

			var time = 0f;
			while (time < AttackTime) {
				if (!this.IsState(Enums.State.Stunned)) {
					this.SetState(Enums.State.Cast);
					time += Time.deltaTime;
				}

				yield return null;
			}

			SetState(Enums.State.Idle);
			CoroutineRunning = false;
		}

		// Wait a couple of frames to let the unit attack
		protected IEnumerator PerformAttack(Selectable attackedSelectable) {
			// Same loop as PerformCast for attacks; re-asserting Attack each unstunned frame keeps
			// Update watching for the impact frame.
			CoroutineRunning = true;

			var time = 0f;
			while (time < AttackTime) {
				if (!this.IsState(Enums.State.Stunned)) {
					this.SetState(Enums.State.Attack);
					time += Time.deltaTime;
				}

				yield return null;
			}

			// Back in Idle, the idle target check and new Attack or Cast calls can proceed again.
			SetState(Enums.State.Idle);
			CoroutineRunning = false;
		}

		public void OnDestroy(){
			base.OnDestroy();
			// Pairs the AddUnit call made in Start.
			Command.Instance.RemoveUnit(this);
		}
	}
}
