/*
 * Draws a unit's health bar out of child sprite objects and animates changes in its hit points.
 * Start builds the background, a coloured fill, a loss overlay, a gain overlay and two borders
 * under this transform, then sizes them from the ratio of the selectable's HitPoints to
 * GetMaxHitpoints. Each Update recomputes that ratio and hides or shows the bar. It then turns any
 * new change in hit points into a pending count of bar steps in hitpointUnitChange, and shrinks
 * that count by two steps every 0.1 seconds, redrawing fill, right border and overlay each time. A
 * positive count shows a loss and a negative count shows a gain.
 */
using Assets.Scripts;
using Assets.Scripts.Animations;
using UnityEngine;
using Assets.Scripts.Actions.Cast;
using Assets.Scripts.Utils;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Units
{
    public class HealthBar : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before Start runs, because Start and every Update read its hit points
        /// and maximum.
        /// </summary>
        public Selectable selectable;

        // Health bar Parts
        private GameObject foreground;
        private GameObject leftBorder;
        private GameObject rightBorder;

        private GameObject negativeHPChange;
        private GameObject positiveHPChange;

        /// <summary>
        /// Accumulates frame time and is reset to zero each time it passes 0.1 seconds, which paces
        /// the shrinking of the pending change.
        /// </summary>
        private float changeTime;
        
        /// <summary>
        /// Hit points and maximum seen at the last recorded change. Start and
        /// _evaluateHitPointChange store them truncated to whole numbers.
        /// </summary>
        public float lastHitpoints;
        public float lastMaxHitPoints;
        /// <summary>
        /// Pending change in bar steps. Positive is a loss drawn by the loss overlay, negative is a
        /// gain drawn by the gain overlay. _updateHitPointChange moves it two steps toward zero per
        /// tick, and it adds up across changes that come before it has run out.
        /// </summary>
        private int hitpointUnitChange;

        /// <summary>
        /// One bar step as a fraction of full health: 1 / (32 - 4) = 1/28. The fill therefore moves
        /// in 28 steps, each one 1/32 of a unit wide.
        /// </summary>
        public float hitpointUnit;
        private float hp;
        /// <summary>
        /// Current health in whole steps, truncated. At half health, 0.5 / (1/28) = 14.
        /// </summary>
        private int hpUnits;
        
        /// <summary>
        /// Foreground sheet. _setSprite uses index 0 for high, 1 for middle and 2 for low health,
        /// and the loss overlay uses index 3, so the sheet needs at least four sprites.
        /// </summary>
        private Sprite[] hpSprites;

        public void Start()
        {
            transform.localScale = new Vector3(1, 1, 0);
            
            // The background sprite goes on this object's own SpriteRenderer, which must already
            // exist.
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/ui/hp-bg");
            
            foreground = new GameObject();
            var foregroundSpriteRenderer = foreground.AddComponent<SpriteRenderer>();
            
            foreground.name = "HP";
            // Passing false keeps the local position and scale set below relative to the bar, not
            // to world space.
            foreground.transform.SetParent(transform, false);

            hpSprites = Resources.LoadAll<Sprite>("Sprites/ui/hp-fg");
            
            foregroundSpriteRenderer.sprite = hpSprites[1];
            foregroundSpriteRenderer.sortingLayerName = "Health";
            foregroundSpriteRenderer.sortingOrder = 5;
            foreground.transform.localScale = new Vector3(1, 1, 0);
            // Positions are in 1/32 units. The fill starts at -14/32, one unit right of the left
            // border at -15/32.
            foreground.transform.localPosition = new Vector3(-14f / 32, 0, 0);
            
            negativeHPChange = new GameObject();
            negativeHPChange.name = "NegativeChange";
            negativeHPChange.transform.SetParent(transform, false);

            negativeHPChange.AddComponent<SpriteRenderer>();
            negativeHPChange.GetComponent<SpriteRenderer>().sprite = hpSprites[3];
            negativeHPChange.GetComponent<SpriteRenderer>().sortingLayerName = "Health";
            negativeHPChange.GetComponent<SpriteRenderer>().sortingOrder = 6;

            // A zero scale keeps the overlay invisible until a change is recorded.
            negativeHPChange.transform.localScale = new Vector3(0, 0, 0);
            negativeHPChange.transform.localPosition = new Vector3(-14f / 32, 0, 0);
            
            positiveHPChange = new GameObject();
            positiveHPChange.name = "PositiveChange";
            positiveHPChange.transform.SetParent(transform, false);

            positiveHPChange.AddComponent<SpriteRenderer>();
            positiveHPChange.GetComponent<SpriteRenderer>().sprite = hpSprites[1];
            positiveHPChange.GetComponent<SpriteRenderer>().sortingLayerName = "Health";
            positiveHPChange.GetComponent<SpriteRenderer>().sortingOrder = 6;

            positiveHPChange.transform.localScale = new Vector3(0, 0, 0);
            positiveHPChange.transform.localPosition = new Vector3(-14f / 32, 0, 0);

            var borders = Resources.LoadAll<Sprite>("Sprites/ui/hp");

            leftBorder = new GameObject();
            var leftBorderSpriteRenderer = leftBorder.AddComponent<SpriteRenderer>();
            
            leftBorder.name = "LeftBorder";
            leftBorder.transform.SetParent(transform, false);

            leftBorderSpriteRenderer.sprite = borders[0];
            leftBorderSpriteRenderer.drawMode = SpriteDrawMode.Simple;
            leftBorderSpriteRenderer.tileMode = SpriteTileMode.Continuous;
            leftBorderSpriteRenderer.sortingLayerName = "Health";
            leftBorderSpriteRenderer.sortingOrder = 10;
            

            leftBorder.transform.localScale = new Vector3(1f, 1, 0);
            leftBorder.transform.localPosition = new Vector3(-15f / 32, 0, 0);

            rightBorder = new GameObject();
            var rightBorderSpriteRenderer = rightBorder.AddComponent<SpriteRenderer>();
            
            rightBorder.name = "RightBorder";
            rightBorder.transform.SetParent(transform, false);

            rightBorderSpriteRenderer.sprite = borders[0];
            rightBorderSpriteRenderer.drawMode = SpriteDrawMode.Simple;
            rightBorderSpriteRenderer.tileMode = SpriteTileMode.Continuous;
            rightBorderSpriteRenderer.size = new Vector2(1f / 32, 3f / 32);
            rightBorderSpriteRenderer.sortingLayerName = "Health";
            rightBorderSpriteRenderer.sortingOrder = 10;

      

            rightBorder.transform.localScale = new Vector3(1, 1, 0);
            // Start overwrites this position a few lines down, from the current health.
            rightBorder.transform.localPosition = new Vector3(14f / 32, 0, 0);


            // Truncated, so the first Update compares whole numbers against the live float values.
            lastHitpoints = (int)selectable.HitPoints;
            lastMaxHitPoints = (int)selectable.GetMaxHitpoints();
            hitpointUnit = 1f / (32f - 4);

            hp = selectable.HitPoints / selectable.GetMaxHitpoints();
            hpUnits = (int) (hp / hitpointUnit);
            foreground.transform.localScale = new Vector3(hp, 1, 0);
            // With 14 steps of health the border sits at 14/32 - 13/32 = 1/32. At full health (28
            // steps) it sits at 15/32, mirroring the left border at -15/32.
            rightBorder.transform.localPosition = new Vector3(hpUnits / 32f - 13f / 32, 0, 0);
            _setSprite();
        }

        public void Update()
        {
            hp = selectable.HitPoints / selectable.GetMaxHitpoints();
            hpUnits = (int) (hp / hitpointUnit);
            
            _updateVisibility();
            
            // The new change is added to the pending count before the decay step, so a fresh hit
            // is drawn in the same frame.
            _evaluateHitPointChange();
            _updateHitPointChange();

            _setSprite();
        }

        private void _updateVisibility()
        {
            // Only the background, borders and fill are toggled; the overlays keep their current
            // scale.
            if (selectable.IsInteractive() && selectable.CanBeSelected)
            {
                GetComponent<SpriteRenderer>().enabled = true;
                leftBorder.GetComponent<SpriteRenderer>().enabled = true;
                rightBorder.GetComponent<SpriteRenderer>().enabled = true;
                foreground.GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                GetComponent<SpriteRenderer>().enabled = false;
                leftBorder.GetComponent<SpriteRenderer>().enabled = false;
                rightBorder.GetComponent<SpriteRenderer>().enabled = false;
                foreground.GetComponent<SpriteRenderer>().enabled = false;
            }
        } 
        
        private void _setSprite()
        {
            // For example, hp 0.5 is not below 0.33 but is below 0.66, so it gets sprite 1.
            // Exactly 0.66 or more gets sprite 0.
            if (hp < 0.33f)
            {
                foreground.GetComponent<SpriteRenderer>().sprite = hpSprites[2]; 
            }else if (hp < 0.66f)
            {
                foreground.GetComponent<SpriteRenderer>().sprite = hpSprites[1];
            }
            else
            {
                foreground.GetComponent<SpriteRenderer>().sprite = hpSprites[0];
            }
        }
        
        private void _evaluateHitPointChange()
        {
            // A change in the maximum alone also triggers this, because the old hit points are
            // rescaled against the new maximum.
            if (lastHitpoints != selectable.HitPoints || lastMaxHitPoints != selectable.GetMaxHitpoints())
            {
                lastMaxHitPoints = selectable.GetMaxHitpoints();
                // Old ratio minus new ratio, in truncated steps. From 100 of 100 down to 80: (1.0
                // - 0.8) / (1/28) = 5.6, which adds 5 steps of loss.
                hitpointUnitChange += (int) ((lastHitpoints / selectable.GetMaxHitpoints() - hp) / hitpointUnit);
                
                // When the total pending count is zero, for example a change under one step with
                // nothing pending, lastHitpoints is kept. The small difference is then measured
                // again next frame until it amounts to a whole step.
                if (hitpointUnitChange == 0)
                {
                    return;
                }

                lastHitpoints = (int) selectable.HitPoints;
                
                // The sign picks the overlay. Each recalculation also zeroes the other overlay.
                if (hitpointUnitChange > 0)
                {
                    _recalculateNegativeChange();
                }
                else if (hitpointUnitChange < 0)
                {
                    _recalculatePositiveChange();
                }
            }
        }
        
        private void _updateHitPointChange()
        {
            changeTime += Time.deltaTime;

            // Each tick moves the count two steps toward zero. A 5-step loss goes 5, 3, 1, 0,
            // since the clamp stops 1 - 2 from passing zero, and the clamp also caps the count at
            // 100 steps either way.
            if (changeTime > 0.1f)
            {
                if (hitpointUnitChange > 0)
                {
                    hitpointUnitChange -= 2;
                    hitpointUnitChange = Mathf.Clamp(hitpointUnitChange, 0, 100);
                    _recalculateNegativeChange();
                }
                else if (hitpointUnitChange < 0)
                {
                    hitpointUnitChange += 2;
                    hitpointUnitChange = Mathf.Clamp(hitpointUnitChange, -100, 0);
                    _recalculatePositiveChange();
                } 

                changeTime = 0;
            }
        }

        private void _recalculatePositiveChange()
        {
            _resetNegativeChange();
            // For a gain, the fill and right border are drawn at the old, lower health. At 14
            // steps with a pending -4, the fill is 10/28 and the border sits at (14 - 4)/32 -
            // 13/32. The gain overlay, 4/28 wide, sits at that same point.
            foreground.transform.localScale = new Vector3(hp + hitpointUnitChange * hitpointUnit, 1, 0);
            rightBorder.transform.localPosition = new Vector3(hpUnits / 32f + hitpointUnitChange / 32f - 13f / 32, 0, 0);
            positiveHPChange.transform.localScale = new Vector3(Mathf.Abs(hitpointUnitChange * hitpointUnit), 1, 0);
            positiveHPChange.transform.localPosition = new Vector3(hpUnits / 32f + hitpointUnitChange / 32f - 13f / 32, 0, 0);
        }
        
        private void _recalculateNegativeChange()
        {
            _resetPositiveChange();
            // For a loss, the fill and border show current health, and the loss overlay, as wide
            // as the pending steps, sits at the current end of the fill.
            foreground.transform.localScale = new Vector3(hp, 1, 0);
            rightBorder.transform.localPosition = new Vector3(hpUnits / 32f - 13f / 32, 0, 0);
            negativeHPChange.transform.localScale = new Vector3(hitpointUnitChange * hitpointUnit, 1, 0);
            negativeHPChange.transform.localPosition = new Vector3(hpUnits / 32f - 13f / 32, 0, 0);
        }

        private void _resetNegativeChange()
        {
            // Zero scale hides the overlay; its position is also returned to the bar's origin.
            negativeHPChange.transform.localScale = new Vector3(0, 0, 0);
            negativeHPChange.transform.localPosition = new Vector3(0, 0, 0);
        }
        
        private void _resetPositiveChange()
        {
            positiveHPChange.transform.localScale = new Vector3(0, 0, 0);
            positiveHPChange.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
}
