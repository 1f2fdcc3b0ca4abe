/*
 * A sword projectile that plays a short animation while it flies, instead of showing one still
 * sprite. Awake builds one three-frame clip for each drawn direction, and Update advances the
 * active clip every frame. setSprite, called from Missile.FireOn, selects the clip and the
 * horizontal flip.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Map;
using UnityEngine;

namespace Assets.Scripts.Units.Missile
{
    public class Sword : Missile
    {
        private AnimationPlayer animPlayer;

        public void Awake()
        {
            base.Awake();
            // 12.5 units per second. This replaces the Missile default that base.Awake wrote.
            MoveTime = 0.08f;
            inverseMoveTime = 1 / MoveTime;

            animPlayer = new AnimationPlayer(gameObject);

            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/missiles/sword");

            // The clip for direction i (0 up to 4 down) uses sprites i, i + 5 and i + 10. For
            // example, right uses 2, 7 and 12, so the sheet needs at least 15 sprites. The first
            // two frames last 0.08 s each, and the last one holds for 3 s.
            Clip upClip = new Clip("up");
            upClip.CreateFrame(sprites[0], 0.08f);
            upClip.CreateFrame(sprites[5], 0.08f);
            upClip.CreateFrame(sprites[10], 3f);
            animPlayer.AddClip(upClip);

            upClip = new Clip("up-right");
            upClip.CreateFrame(sprites[1], 0.08f);
            upClip.CreateFrame(sprites[6], 0.08f);
            upClip.CreateFrame(sprites[11], 3f);
            animPlayer.AddClip(upClip);

            upClip = new Clip("right");
            upClip.CreateFrame(sprites[2], 0.08f);
            upClip.CreateFrame(sprites[7], 0.08f);
            upClip.CreateFrame(sprites[12], 3f);
            animPlayer.AddClip(upClip);

            upClip = new Clip("down-right");
            upClip.CreateFrame(sprites[3], 0.08f);
            upClip.CreateFrame(sprites[8], 0.08f);
            upClip.CreateFrame(sprites[13], 3f);
            animPlayer.AddClip(upClip);

            upClip = new Clip("down");
            upClip.CreateFrame(sprites[4], 0.08f);
            upClip.CreateFrame(sprites[9], 0.08f);
            upClip.CreateFrame(sprites[14], 3f);
            animPlayer.AddClip(upClip);
        }

        public void Update()
        {
            // This runs every frame and advances whichever clip setSprite activated.
            animPlayer.Play(true);

        }

        public override void setSprite(Vector2 direction)
        {
            Sprite[] catSprites = Resources.LoadAll<Sprite>("Sprites/missiles/sword");
            // Left-facing cases reuse the right-facing clip, mirrored. The straight-up case leaves
            // flipX as it is, and a zero direction activates no clip.
            if (direction.y == 1 && direction.x == 0)
            {
                animPlayer.SetActiveClip("up");
            }

            if (direction.y == 1 && direction.x == 1)
            {
                animPlayer.SetActiveClip("up-right");
                setScaleX(1);
            }

            if (direction.y == 0 && direction.x == 1)
            {
                animPlayer.SetActiveClip("right");
                setScaleX(1);
            }

            if (direction.y == -1 && direction.x == 1)
            {
                animPlayer.SetActiveClip("down-right");
                setScaleX(1);
            }

            if (direction.y == 0 && direction.x == -1)
            {
                animPlayer.SetActiveClip("right");
                setScaleX(-1);
            }

            if (direction.y == 1 && direction.x == -1)
            {
                animPlayer.SetActiveClip("up-right");
                setScaleX(-1);
            }

            if (direction.y == -1 && direction.x == -1)
            {
                animPlayer.SetActiveClip("down-right");
                setScaleX(-1);
            }

            if (direction.y == -1 && direction.x == 0)
            {
                animPlayer.SetActiveClip("down");
                setScaleX(1);
            }
        }
    }
}
