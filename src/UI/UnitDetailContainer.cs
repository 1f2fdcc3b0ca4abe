/*
 * Builds and refreshes a detail panel for the first currently selected unit, with a health bar, a
 * name, a portrait and six attribute rows. Start creates one 400 by 220 container under this
 * object and builds every section inside it, the health bar first because its width is read from
 * that container. Update polls UIContainer for the selection each frame and rewrites the bar size
 * and every text from the first unit's stats. The section fields are set only in Start, so Update
 * relies on Start having run.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Scripts.Utils;

namespace Assets.Scripts.UI
{
    /* The whole code is just a hardcoded mess.
     * There must be a more generic way to create those UI elements.
     */
    public class UnitDetailContainer : MonoBehaviour
    {
        public Selectable selected;
        public GameObject centeringContainer;

        // section health bar
        public GameObject healthBarContainer;
        public GameObject healthBarBg;
        public GameObject healthBar;
        public GameObject healthBarText;

        // section unit name
        public GameObject unitNameText;

        // section attributes
        public GameObject defenseContainer;
        public GameObject defenseText;
        public GameObject damageContainer;
        public GameObject damageText;
        public GameObject attackContainer;
        public GameObject attackText;
        public GameObject rangeContainer;
        public GameObject rangeText;
        public GameObject sightContainer;
        public GameObject sightText;
        public GameObject speedContainer;
        public GameObject speedText;

        // section portrait
        public GameObject portraitImage;
        public GameObject portraitText;

        // current width of the health bar ui element
        private int _healthBarWidth;
        // current unit
        private Selectable _selectable;

        // copy of the currently selected units
        private List<Selectable> units = new List<Selectable>();

        public void Start()
        {
            // The UIRect prefab becomes the shared parent of every section; SetParent with false
            // keeps the prefab's local layout instead of preserving its world position.
            centeringContainer = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            centeringContainer.name = "UnitCenteringContainer";
            centeringContainer.transform.SetParent(this.transform, false);
            // With the min and max anchors equal, sizeDelta is the whole rect, so the container is
            // 400 by 220, which InitHealthBar reads back.
            centeringContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 220);
            centeringContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(60, 15);
            // Anchors and pivot at (0,0) make anchoredPosition (60,15) the offset of the
            // container's bottom-left corner from the parent's bottom-left corner.
            centeringContainer.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            centeringContainer.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            centeringContainer.GetComponent<RectTransform>().pivot = new Vector2(0, 0);

            // InitHealthBar derives the bar width from this container's rect, so it needs the size
            // set above; the other two init methods only use the container as a parent.
            this.InitHealthBar();
            this.InitAttributes();
            this.InitPortraitImage();
        }

        /// <summary>
        /// Creates an empty portrait Image and the unit name text, both parented to the centering
        /// container.
        /// </summary>
        public void InitPortraitImage()
        {
            this.portraitImage = UICommand.CreateUIRect(new Vector2(50, 50), new Vector2(50, 55));
            this.portraitImage.name = "PortraitContainer";
            this.portraitImage.transform.SetParent(this.centeringContainer.transform, false);
            // The Image starts with no sprite; Update copies the sprite from the selected unit's
            // Icon on each frame that has a living selection.
            this.portraitImage.AddComponent<Image>();

            this.unitNameText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            this.unitNameText.name = "PortraitText";
            this.unitNameText.transform.SetParent(this.centeringContainer.transform, false);
            // A bottom-left anchor and pivot put the name's bottom-left corner at (50,110) within
            // the container.
            this.unitNameText.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            this.unitNameText.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            this.unitNameText.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            this.unitNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 110);
            this.unitNameText.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 50);
            this.unitNameText.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
            this.unitNameText.GetComponent<Text>().resizeTextForBestFit = false;
            // "Captain" shows only until the first Update with a living selection writes the
            // unit's Name.
            this.unitNameText.GetComponent<Text>().text = "Captain";
            this.unitNameText.GetComponent<Text>().fontSize = 30;
        }

        /// <summary>
        /// Lays out six label and value rows in two columns of three. Attack, defense and damage
        /// use x 110 with y 40, 60 and 80; sight, speed and range use x 240 with the same y values.
        /// Each row gets a container and a UIText instance that _initAttributeContainer turns into
        /// the value text beside a new label. Update later writes only those value texts.
        /// </summary>
        public void InitAttributes()
        {
            Sprite[] attributes = Resources.LoadAll<Sprite>("Sprites/stats");

            this.defenseContainer = UICommand.CreateUIRect(new Vector2(125, 36), new Vector2(110, 60));
            this.defenseContainer.name = "DefenseContainer";
            this.defenseContainer.transform.SetParent(this.centeringContainer.transform, false);
            this.defenseText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            this._initAttributeContainer(this.defenseText, this.defenseContainer, "Armor:");

            this.damageContainer = UICommand.CreateUIRect(new Vector2(125, 36), new Vector2(110, 80));
            this.damageContainer.name = "DamageContainer";
            this.damageContainer.transform.SetParent(this.centeringContainer.transform, false);
            this.damageText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            this._initAttributeContainer(this.damageText, this.damageContainer, "Damage:");

            this.attackContainer = UICommand.CreateUIRect(new Vector2(125, 36), new Vector2(110, 40));
            this.attackContainer.name = "AttackContainer";
            this.attackContainer.transform.SetParent(this.centeringContainer.transform, false);
            this.attackText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            this._initAttributeContainer(this.attackText, this.attackContainer, "Attack:");

            this.sightContainer = UICommand.CreateUIRect(new Vector2(125, 36), new Vector2(240, 40));
            this.sightContainer.name = "SightContainer";
            this.sightContainer.transform.SetParent(this.centeringContainer.transform, false);
            this.sightText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            this._initAttributeContainer(this.sightText, this.sightContainer, "Sight:");

            this.speedContainer = UICommand.CreateUIRect(new Vector2(125, 36), new Vector2(240, 60));
            this.speedContainer.name = "SpeedContainer";
            this.speedContainer.transform.SetParent(this.centeringContainer.transform, false);
            this.speedText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            this._initAttributeContainer(this.speedText, this.speedContainer, "Speed:");

            this.rangeContainer = UICommand.CreateUIRect(new Vector2(125, 36), new Vector2(240, 80));
            this.rangeContainer.transform.SetParent(this.centeringContainer.transform, false);
            this.rangeContainer.name = "RangeContainer";
            this.rangeText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            this._initAttributeContainer(this.rangeText, this.rangeContainer, "Range:");
        }

        /// <summary>
        /// Fills one attribute container with a gold label on the left and the given value text on
        /// the right, both anchored and pivoted at the container's bottom-left. The label spans x 0
        /// to 65 and the value spans 65 to 125, so together they match the 125 by 36 size the
        /// containers are created with. The caller keeps the value object's reference for Update.
        /// The label is stored nowhere and can only be reached through the hierarchy.
        /// </summary>
        private void _initAttributeContainer(GameObject text, GameObject container, string labelText)
        {
            GameObject label = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            label.name = "Label";
            label.transform.SetParent(container.transform, false);
            label.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            label.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            label.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            label.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            label.GetComponent<RectTransform>().sizeDelta = new Vector2(65, 36);
            // Color32 takes 0 to 255 channels; this is an opaque yellow-gold that sets labels
            // apart from the values, whose color is left as the prefab gives it.
            label.GetComponent<Text>().color = new Color32(238, 193, 14, 255);
            label.GetComponent<Text>().text = labelText;
            label.GetComponent<Text>().resizeTextForBestFit = false;
            label.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;

            text.name = "Text";
            text.transform.SetParent(container.transform, false);
            text.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            text.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            text.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            text.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, 0); /* not correct and based on measeurments of above label width */
            text.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 36);
            text.GetComponent<Text>().resizeTextForBestFit = false;
            text.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        }

        /// <summary>
        /// Builds the health bar as a container holding a dark red background, a green bar of the
        /// same size on top of it, and a centered text. The width is the container width minus 100,
        /// which is 300 for the 400-wide container made in Start. Update changes only the green
        /// bar's width, which uncovers the red background behind it.
        /// </summary>
        public void InitHealthBar()
        {
            // The rect width reflects the sizeDelta of 400 set in Start, giving 300; the int cast
            // drops any fraction.
            this._healthBarWidth = (int)this.centeringContainer.GetComponent<RectTransform>().rect.width - 100;
            this.healthBarContainer = UICommand.CreateUIRect(new Vector2(this._healthBarWidth, 20), new Vector2(50, 10));
            this.healthBarContainer.name = "HealthBarContainer";
            this.healthBarContainer.transform.SetParent(this.centeringContainer.transform, false);

            this.healthBarBg = UICommand.CreateUIRect(new Vector2(this._healthBarWidth, 20));
            this.healthBarBg.name = "HealthBarDetailBackground";
            this.healthBarBg.transform.SetParent(this.healthBarContainer.transform, false);
            this.healthBarBg.AddComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/White");
            this.healthBarBg.GetComponent<Image>().color = new Color32(93, 11, 11, 255);

            // It is added after the background, so as the later sibling the green bar draws over
            // it; the background shows only where the bar is narrower.
            this.healthBar = UICommand.CreateUIRect(new Vector2(this._healthBarWidth, 20));
            this.healthBar.name = "HealthDetailBar";
            this.healthBar.transform.SetParent(this.healthBarContainer.transform, false);
            this.healthBar.AddComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/White");
            this.healthBar.GetComponent<Image>().color = new Color32(42, 93, 11, 255);

            this.healthBarText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            this.healthBarText.name = "HealthBarText";
            this.healthBarText.transform.SetParent(this.healthBarContainer.transform, false);
            this.healthBarText.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            this.healthBarText.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            this.healthBarText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            this.healthBarText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            this.healthBarText.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 20);
            // Best fit lets the "current/max" text shrink to stay within 80 by 20 when the numbers
            // get long.
            this.healthBarText.GetComponent<Text>().resizeTextForBestFit = true;
            this.healthBarText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        }

        /// <summary>
        /// Reads the selection each frame and shows only the first unit. If the selection is empty,
        /// or the first unit is null or in the Die state, it returns before touching any UI, so the
        /// panel keeps the last values it showed.
        /// </summary>
        public void Update()
        {
            units = UIContainer.Instance.GetComponent<UIContainer>().GetSelected();

            if (units.Count == 0)
            {
                return;
            }

            // Only element 0 is detailed here; UnitListContainer lays out the same GetSelected
            // list as portraits.
            this._selectable = units[0];

            if (this._selectable == null || this._selectable.IsState(Enums.State.Die))
            {
                return;
            }

            // The width is HitPoints divided by GetMaxHitpoints(), multiplied by _healthBarWidth;
            // with the 300 width, a quotient of 0.5 gives 150.
            float currentHealthBar = (this._selectable.HitPoints / this._selectable.GetMaxHitpoints()) * this._healthBarWidth;

            this.portraitImage.GetComponent<Image>().sprite = this._selectable.Icon.GetComponent<Image>().sprite;
            this.healthBar.GetComponent<RectTransform>().sizeDelta = new Vector2(currentHealthBar, 20);
            // The text reads current over max, for example "55/110".
            this.healthBarText.GetComponent<Text>().text = this._selectable.HitPoints + "/" + this._selectable.GetMaxHitpoints();

            this.damageText.GetComponent<Text>().text = this._selectable.GetDamageMin() + "-" + this._selectable.GetDamageMax();
            // A positive change appends a green "+n" and a negative one appends a red "-n" through
            // Unity rich-text color tags, while zero appends nothing. Mathf.Abs strips the sign
            // because the sign is written literally, so -3 shows as " -3" and not " --3".
            int damageChange = this._selectable.GetDamageChange();
            if (damageChange > 0)
            {
                this.damageText.GetComponent<Text>().text += "<color=green> +" + Mathf.Abs(damageChange) + "</color>";
            }
            if (damageChange < 0)
            {
                this.damageText.GetComponent<Text>().text += "<color=red> -" + Mathf.Abs(damageChange) + "</color>";
            }

            // Any attack type other than Melee is shown as "Piercing".
            if (this._selectable.AttackType == Enums.AttackType.Melee)
            {
                this.attackText.GetComponent<Text>().text = "Melee";
            }
            else
            {
                this.attackText.GetComponent<Text>().text = "Piercing";
            }

            this.sightText.GetComponent<Text>().text = this._selectable.GetSight().ToString();
            this.rangeText.GetComponent<Text>().text = this._selectable.GetRangeRaw().ToString();
            // Speed is the fixed text "Fast" for every unit.
            this.speedText.GetComponent<Text>().text = "Fast";
            this.defenseText.GetComponent<Text>().text = this._selectable.GetDefenseRaw().ToString();

            // This follows the same suffix rule as damage: raw defense 2 with a change of +1 shows
            // "2" followed by a green " +1".
            int defenseChange = this._selectable.GetDefenseChange();
            if (defenseChange > 0)
            {
                this.defenseText.GetComponent<Text>().text += "<color=green> +" + Mathf.Abs(defenseChange) + "</color>";
            }
            if (defenseChange < 0)
            {
                this.defenseText.GetComponent<Text>().text += "<color=red> -" + Mathf.Abs(defenseChange) + "</color>";
            }

            this.unitNameText.GetComponent<Text>().text = this._selectable.Name;
        }
    }
}
