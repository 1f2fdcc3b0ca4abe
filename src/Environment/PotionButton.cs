/*
 * Provides a potion icon that stays hidden until Ready is called and hides again when Use consumes
 * it while ready. Awake builds the components: 3D audio, a collider, a sprite renderer and an
 * outline. SetType then adds and selects the animated "button" clip that Update plays each frame.
 * Use notifies subscribers registered through AddPotionUsedDelegate before it plays the used
 * sound, and Hover and EndHover show or erase the outline.
 */
using UnityEngine;
using Assets.Scripts.Animations;

namespace Assets.Scripts.Environment {
  public class PotionButton : MonoBehaviour {
    private SpriteRenderer _sr;
    private BoxCollider2D _bx2D;
    public bool IsReady = false;
    public delegate void PotionUsed();
    protected PotionUsed PotionUsedDelegates;
    private AudioSource _audioSource;
    private AudioClip _created;
    private AudioClip _used;
    private AnimationPlayer _animPlayer;
    public string Type;

    public void Awake() {
      gameObject.name = "PotionButton";
      _audioSource = gameObject.AddComponent<AudioSource>();
      // Full spatial blend with linear rolloff fades the sound to silence 18 units from the
      // listener, with no doppler pitch shift.
      _audioSource.spatialBlend = 1.0f;
      _audioSource.spread = 180f;
      _audioSource.maxDistance = 18f;
      _audioSource.rolloffMode = AudioRolloffMode.Linear;
      _audioSource.dopplerLevel = 0;
      _used = Resources.Load<AudioClip>("Sound/environment/potion_use");
      _created = Resources.Load<AudioClip>("Sound/environment/potion_created");

      _bx2D = gameObject.AddComponent<BoxCollider2D>();

      Sprite[] spriteSheet = Resources.LoadAll<Sprite>("Sprites/ui/potion-buttons");
      _sr = gameObject.AddComponent<SpriteRenderer>();
      _sr.sortingLayerName = "Health";
      _sr.enabled = false;
      _animPlayer = new AnimationPlayer(gameObject);
      // Index 4 is the first healing frame in SetType, which replaces this sprite with index 0 for
      // any other type.
      _sr.sprite = spriteSheet[4];
      gameObject.AddComponent<Outline>();
      // Starts with the outline erased. This depends on the Outline component added just above.
      EndHover ();
    }

    public void SetType(string type) {
      Sprite[] spriteSheet = Resources.LoadAll<Sprite>("Sprites/ui/potion-buttons");
      
      Clip idle = new Assets.Scripts.Animations.Clip ("button");
      // Any type other than "healing", including null or a misspelling, gets frames 0 to 3.
      if (type == "healing") {
        idle.CreateFrame (spriteSheet [4], 0.1f);
        idle.CreateFrame (spriteSheet [5], 0.1f);
        idle.CreateFrame (spriteSheet [6], 0.1f);
        idle.CreateFrame (spriteSheet [7], 0.1f);
      } else {
        _sr.sprite = spriteSheet [0];
        idle.CreateFrame (spriteSheet [0], 0.1f);
        idle.CreateFrame (spriteSheet [1], 0.1f);
        idle.CreateFrame (spriteSheet [2], 0.1f);
        idle.CreateFrame (spriteSheet [3], 0.1f);
      }
      _animPlayer.AddClip (idle);
      _animPlayer.SetActiveClip ("button");
    }

    public void Update() {
      _animPlayer.Play (true);
    }

    public void Hover() {
      this.GetComponent<Outline>().eraseRenderer = false;
      this.GetComponent<Outline> ().color = 1;
    }

    public void EndHover() {
      this.GetComponent<Outline> ().eraseRenderer = true;
      this.GetComponent<Outline> ().color = 1;
    }

    public void Use() {
      if (IsReady) {
        // Checks for null because no subscriber may have been added, and invoking a null delegate
        // throws.
        if (PotionUsedDelegates != null) {
          PotionUsedDelegates();
        }

        _audioSource.clip = _used;
        _audioSource.Play ();
        // Clearing IsReady turns a second Use into a no-op until Ready runs again.
        IsReady = false;
        _sr.enabled = false;
      }
    }

    public void Ready() {
      _audioSource.clip = _created;
      _audioSource.Play ();
      IsReady = true;
      _sr.enabled = true;
    }

    public void AddPotionUsedDelegate(PotionUsed subscriber) {
      PotionUsedDelegates += subscriber; 
    }
  }
}
