/*
 * Wanders a sprite around. Whenever no coroutine is active, Update either turns it to a random
 * angle and slides it forward until a short raycast hits something, or idles for 1.5 seconds. The
 * shared _coroutineRunning flag keeps these two coroutines from overlapping, and the run clip
 * built in Awake is selected while the mouse moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Animations;

namespace Assets.Scripts.Environment {
  public class Mouse : MonoBehaviour {
    private bool _coroutineRunning = false;
    private AnimationPlayer animPlayer;

    public void Awake() {
      animPlayer = new AnimationPlayer ();
      animPlayer.SetGameObject (gameObject);
      Sprite[] spriteSheet = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/mouse");
      Clip run = new Assets.Scripts.Animations.Clip ("run");
      run.CreateFrame(spriteSheet[0], 0.04f);
      run.CreateFrame(spriteSheet[1], 0.04f);
      run.CreateFrame(spriteSheet[2], 0.04f);
      animPlayer.AddClip (run);
    }

    public void Update() {
      if (animPlayer.activeClip != null) {
        animPlayer.Play (true);
      }
      if (!_coroutineRunning) {
        // Integer Random.Range excludes the upper bound, so it returns 1, 2 or 3: the mouse moves
        // two times in three and waits otherwise.
        if (Random.Range (1, 4) <= 2) {
          // The integer range gives 0 to 359 degrees about the z axis, and transform.up after this
          // turn becomes the travel direction.
          transform.Rotate (Vector3.forward, (float)Random.Range (0, 360));
          StartCoroutine (SmoothMovement (transform.up));
        } else {
          StartCoroutine (Wait ());
        }
      }
    }

    protected IEnumerator Wait() {
      float _time = 0.0f;
      _coroutineRunning = true;
      while (_time < 1.5f) {
        _time += Time.deltaTime;
        yield return null;
      }
      _coroutineRunning = false;
    }
    
    protected IEnumerator SmoothMovement (Vector3 direction) {
      animPlayer.SetActiveClip ("run");
      Vector2 dir = new Vector2(direction.x, direction.y);
      Rigidbody2D Rb2D = GetComponent<Rigidbody2D>();
      _coroutineRunning = true;
      // Casts 0.2 units ahead against layer mask 1536 each frame and stops on the first hit, so a
      // mouse already facing something in that mask does not move at all.
      while (Physics2D.Raycast(transform.position, dir, 0.2f, 1536) == false) {
        Vector2 moveTowards = Rb2D.position + new Vector2(direction.x, direction.y);
        // Steps at most 2 units per second toward a point one unit ahead. The target moves with
        // the body, so it is never reached and only the raycast ends the loop.
        Vector3 newPosition = Vector3.MoveTowards(Rb2D.position, moveTowards, 2f * Time.deltaTime);
        Rb2D.MovePosition(new Vector2(newPosition.x, newPosition.y));
        yield return null;
      }
      animPlayer.ResetActiveClip ();
      _coroutineRunning = false;
    }
  }
}
