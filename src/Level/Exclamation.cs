/*
 * An animated marker sprite on the UI sorting layer, advanced by an AnimationPlayer every frame.
 * Init must run before the first Update, because it creates the player and selects the clip named
 * after the ExclamationType; until then _animPlayer is null.
 */
using UnityEngine;
using Assets.Scripts.Animations;

namespace Assets.Scripts.Level {
	public class Exclamation : MonoBehaviour {
        private AnimationPlayer _animPlayer;
        private ExclamationType _type;

		public Exclamation () {

		}
		
		public void Update () {
            _animPlayer.Play(true);
		}

        public void Remove() {
            Destroy(this.gameObject);
        }

        public void Init(ExclamationType type, Clip clip) {
            SpriteRenderer sr = gameObject.AddComponent<SpriteRenderer>();
            sr.sortingLayerName = "UI";
            gameObject.name = type.ToString();
            _animPlayer = new AnimationPlayer(gameObject);
            _type = type;
            _animPlayer.AddClip(clip);
            _animPlayer.SetActiveClip(_type.ToString());
            GetComponent<SpriteRenderer>().sprite = clip.GetFrames()[0].GetSprite();
        }
	}
}
