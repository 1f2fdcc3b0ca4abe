/*
 * Times the build of a potion for a room and exposes it through a child PotionButton. Start finds
 * the room by the name in Room, creates the button and subscribes PotionUse to it. Update counts
 * time only while the button is not ready and the room's owner is the active player. Past
 * BuildTime it makes the button ready. A use forwards PotionType to this generator's subscribers
 * and restarts the timer.
 */
using UnityEngine;

namespace Assets.Scripts.Environment {
  public class PotionGenerator : MonoBehaviour {
    public string Room;
    public Room RoomObject; 
    public delegate void PotionUsed(PotionType type);
    public PotionType PotionType;
    public float BuildTime = 30.0f;
    private float _currentTime = 0.0f;
    private Player _player;
    private PotionButton Button;
    protected PotionUsed PotionUsedDelegates;

    public void Start() {
      // Room must name an existing object that has a Room component. Update relies on RoomObject
      // and Button being set here.
      RoomObject = GameObject.Find (this.Room).GetComponent<Room>();
      _createButton ();
    }

    public void Update() {
      if (!Button.IsReady && RoomObject.GetOwner() == Command.Instance.ActivePlayer) {
        _currentTime += Time.deltaTime;

        // With the default BuildTime of 30, the potion appears on the first frame after 30 seconds
        // of owned time. Time spent unowned is not counted, but the total so far is kept.
        if (_currentTime > BuildTime) {
          CreatePotion ();
        }
      }
    }

    public void CreatePotion() {
      Button.Ready ();
      GetComponent<ParticleSystem> ().Emit (200);
      _currentTime = 0.0f;
    }

    private void _createButton() {
      GameObject button = new GameObject ();
      // Passing false keeps the local transform, so the next line places the button one unit above
      // the generator.
      button.transform.SetParent (transform, false);
      button.transform.localPosition = new Vector3 (0,1,0);
      Button = button.AddComponent <PotionButton> ();
      // Any PotionType other than Rage shows the healing art.
      if (PotionType == PotionType.Rage)
        Button.SetType ("rage");
      else
        Button.SetType ("healing");
      Button.AddPotionUsedDelegate (new PotionButton.PotionUsed (PotionUse));
    }

    /* 
     * Send a call via delegate to any 
     * subscribers.
     */
    public void PotionUse() {
      if (PotionUsedDelegates != null) {
        PotionUsedDelegates (PotionType);
      }
      _currentTime = 0.0f;
    }

    public void AddPotionUsedDelegate(PotionUsed subscriber) {
      PotionUsedDelegates += subscriber; 
    }

    public void SetPlayer(Player player) {
      _player = player;
    }

    public void ResetPlayer() {
      _player = null;
    }
  }
}
