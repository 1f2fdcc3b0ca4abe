using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Animations
{
    /// <summary>
    /// Plays named clips frame by frame on the SpriteRenderer of its GameObject, moving on by
    /// Time.deltaTime and at most one frame per call, so callers that wait for a frame index (the
    /// hit on frame 4, a corpse, a missile) never miss it. activeClip is null when nothing plays.
    /// </summary>
    public class AnimationPlayer
    {
        public Clip activeClip;

        /// <summary>
        /// Index of the frame on screen within activeClip.
        /// </summary>
        public int index;

        /// <summary>
        /// When set, a clip that ends stays on its last frame (and index) instead of going back to
        /// its first.
        /// </summary>
        public bool remainOnFinishingSprite;

        private readonly Dictionary<string, Clip> _clips = new Dictionary<string, Clip>();
        private GameObject _gameObject;
        private float _time;
        private Clip _endedClip;

        public AnimationPlayer()
        {
        }

        public AnimationPlayer(GameObject gameObject)
        {
            _gameObject = gameObject;
        }

        public void SetGameObject(GameObject gameObject)
        {
            _gameObject = gameObject;
        }

        /// <summary>
        /// Makes the clip available by its name; it does not start it.
        /// </summary>
        public void AddClip(Clip clip)
        {
            _clips[clip.GetName()] = clip;
        }

        /// <summary>
        /// Starts the named clip from its first frame, unless it is already the active clip: callers
        /// set their clip every frame.
        /// </summary>
        public void SetActiveClip(string name)
        {
            if (activeClip != null && activeClip.GetName() == name)
            {
                return;
            }

            Clip clip;
            _clips.TryGetValue(name, out clip);
            activeClip = clip;
            index = 0;
            _time = 0f;
            _endedClip = null;
        }

        /// <summary>
        /// Plays the active clip through once; on the frame it ends, activeClip is null, and the next
        /// Play() starts it again unless it remains on its finishing sprite. So a clip played only
        /// with Play() repeats, while its callers still see each pass end (Marker, Hand).
        /// </summary>
        public void Play()
        {
            if (activeClip == null && _endedClip != null && !remainOnFinishingSprite)
            {
                activeClip = _endedClip;
                index = 0;
                _time = 0f;
            }

            Clip playing = activeClip;
            Play(false);
            _endedClip = activeClip == null ? playing : null;
        }

        /// <summary>
        /// With loop, the clip starts over after its last frame and stays active; without, it ends
        /// there and activeClip becomes null. Does nothing without an active clip.
        /// </summary>
        public void Play(bool loop)
        {
            if (activeClip == null)
            {
                return;
            }

            List<Frame> frames = activeClip.GetFrames();
            if (index < frames.Count && _time >= frames[index].GetDuration())
            {
                _time = 0f;
                index++;
            }

            if (index >= frames.Count)
            {
                if (!loop)
                {
                    _finish(frames);
                    return;
                }

                index = 0;
            }

            _show(frames[index]);
            _time += Time.deltaTime;
        }

        /// <summary>
        /// Stops at once; the sprite on screen stays.
        /// </summary>
        public void ResetActiveClip()
        {
            activeClip = null;
            index = 0;
            _time = 0f;
            _endedClip = null;
        }

        /// <summary>
        /// Lets the active clip run on to the end of its pass without starting it again, then rests on
        /// its first frame. MovingObject calls it every frame in idle-like states, so a unit that
        /// stops mid-stride finishes the stride instead of freezing on a mid-stride frame.
        /// </summary>
        public void ResetActiveClipGracefully()
        {
            Play(false);
            _endedClip = null;
        }

        private void _finish(List<Frame> frames)
        {
            index = remainOnFinishingSprite ? frames.Count - 1 : 0;
            _show(frames[index]);
            activeClip = null;
            _time = 0f;
        }

        private void _show(Frame frame)
        {
            _gameObject.GetComponent<SpriteRenderer>().sprite = frame.GetSprite();
        }
    }
}
