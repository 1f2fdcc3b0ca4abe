/*
 * Builds the bottom HUD at startup and switches its unit area from the current selection each
 * frame. Awake copies the same UIRect prefab for every panel, sizes and anchors each copy under
 * this object, and attaches the matching container component. The minimap, backpack and action bar
 * are built first because the unit bars, resource bar and backdrop size themselves from those
 * three widths. Update asks Command for the selection and shows the detail bar for one unit, the
 * list bar for several, and neither for none. HideAll and EnableAll turn the panels and this
 * behaviour off and on together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.UI;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class UIContainer : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null until this component wakes; if more than one instance wakes,
        /// the last one wins.
        /// </summary>
        public static UIContainer Instance;

        /// <summary>
        /// Panel roots created in Awake; HideAll, EnableAll and Update use them without null
        /// checks, so none of those may run before Awake.
        /// </summary>
        private GameObject miniMap;
        private GameObject backpack;
        private GameObject actionBar;
        private GameObject unitListBar;
        private GameObject unitDetailBar;
        private GameObject messageBar;

        private GameObject progress;
        private GameObject progressBar;
        private GameObject progressBackground;

        private IconHolder[,] portraits;
        private IconHolder[,] actions;

        /// <summary>
        /// Shared backdrop behind the unit bars; Update never hides it, so it stays visible when
        /// nothing is selected.
        /// </summary>
        private GameObject unitBackground;


        void Awake()
        {
            Instance = this;

            // Alpha 0 makes this Image invisible, but it still gives the container a Graphic over
            // its rect that Unity's UI raycasts can hit.
            gameObject.AddComponent<global::UnityEngine.UI.Image>().color = new UnityEngine.Color(0, 0, 0, 0);

            //Create UIActions
            initActions();

            //Create UIMap
            initMiniMap();

            //Create UIBackPack
            initBackPack();

            //Create UnitList
            initUnitListBar();

            //Create UnitDetail
            initUnitDetailBar();

            // Like the two unit bars built just before it, the resource bar reads the minimap,
            // backpack and action bar widths, so those three must already exist or this throws on
            // a null panel.
            initResourceBar();

            initMessageBar();

            // Every panel is a copy of this one prefab; if it cannot be loaded, Resources.Load
            // returns null and Instantiate throws, which stops Awake.
            unitBackground = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            unitBackground.name = "UnitBackground";
            unitBackground.transform.SetParent(transform, false);

            // Same geometry as the unit bars, so the backdrop covers exactly their area.
            float minimapAndBackpackWidth = miniMap.GetComponent<RectTransform>().rect.width + backpack.GetComponent<RectTransform>().rect.width;
            // Example: if the minimap, backpack and action bar measure 280, 103 and 360 wide on a
            // 1920-wide screen, minimapAndBackpackWidth is 383 and this width is 1920 - 743 =
            // 1177. It is computed once, so later Screen.width changes are not picked up.
            float unitDetailBarWidth = Screen.width - (minimapAndBackpackWidth + actionBar.GetComponent<RectTransform>().rect.width);
            // Each SetAsFirstSibling moves a panel to index 0, and this is the last such call, so
            // the order ends as backdrop, message bar, detail bar, list bar, then the action bar,
            // minimap, backpack and resource bar. Later siblings draw on top, so the fixed panels
            // cover the unit bars' overlapping edges.
            unitBackground.GetComponent<Transform>().SetAsFirstSibling();
            // Adding 80 to the width and subtracting 40 from x widens the box by 40 on each side.
            // With the numbers above, it spans x 343 to 1600, while the backpack ends at 383 and
            // the action bar starts at 1560.
            unitBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(unitDetailBarWidth + 80, 220);
            unitBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(minimapAndBackpackWidth - 40, 0);
            // With anchor and pivot both at the bottom-left corner, anchoredPosition is the offset
            // of the box's bottom-left from the parent's bottom-left.
            unitBackground.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            unitBackground.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            unitBackground.GetComponent<RectTransform>().pivot = new Vector2(0, 0);


            unitBackground.AddComponent<UnityEngine.UI.Image>();
            // If the sprite path is missing, Load returns null and the Image draws a plain
            // rectangle in its color.
            unitBackground.GetComponent<UnityEngine.UI.Image>().sprite = UnityEngine.Resources.Load<Sprite>("Sprites/ui/unit");
        }


        /// <summary>
        /// The message bar is not touched here, so messages stay visible. Update stops until
        /// EnableAll, so a selection does not bring a unit bar back.
        /// </summary>
        public void HideAll()
        {
            enabled = false;
            miniMap.SetActive(false);
            backpack.SetActive(false);
            actionBar.SetActive(false);
            unitListBar.SetActive(false);
            unitDetailBar.SetActive(false);
            unitBackground.SetActive(false);
        }

        /// <summary>
        /// Reverses HideAll. Both unit bars come on here, and the next Update turns off whichever
        /// one the selection does not call for.
        /// </summary>
        public void EnableAll()
        {
            enabled = true;
            unitBackground.SetActive(true);
            miniMap.SetActive(true);
            backpack.SetActive(true);
            actionBar.SetActive(true);
            unitListBar.SetActive(true);
            unitDetailBar.SetActive(true);
        }

        /// <summary>
        /// Placed horizontally like the unit bars, but anchored at the parent's top-left with a
        /// bottom-left pivot, so its bottom edge sits on the parent's top edge and the box extends
        /// upward. No field keeps it, so HideAll and EnableAll leave it as it is.
        /// </summary>
        private void initResourceBar()
        {
            GameObject loadedPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/UI/UIRect"));
            loadedPrefab.transform.SetParent(transform, false);
            loadedPrefab.name = "ResourceContainer";

            float minimapAndBackpackWidth = miniMap.GetComponent<RectTransform>().rect.width + backpack.GetComponent<RectTransform>().rect.width;
            float unitDetailBarWidth = Screen.width - (minimapAndBackpackWidth + actionBar.GetComponent<RectTransform>().rect.width);
            loadedPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(unitDetailBarWidth + 80, 220);
            loadedPrefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(minimapAndBackpackWidth - 40, 0);
            loadedPrefab.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            loadedPrefab.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            loadedPrefab.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            loadedPrefab.AddComponent<ResourceContainer>();
        }
        /// <summary>
        /// Anchors at x 0.5 and a centre pivot place the middle of the 600 by 70 box 280 units
        /// above the parent's bottom, so it spans 245 to 315 vertically, above the 220- and
        /// 250-tall panels.
        /// </summary>
        private void initMessageBar()
        {
            messageBar = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            messageBar.name = "MessageContainer";
            messageBar.transform.SetParent(transform, false);
            messageBar.GetComponent<Transform>().SetAsFirstSibling();
            messageBar.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 70);
            messageBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 280);
            messageBar.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
            messageBar.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
            messageBar.GetComponent<RectTransform>().pivot = new Vector2(0.5f, .5f);
            messageBar.AddComponent<MessageContainer>();
        }

        /// <summary>
        /// Shares the list bar's rect; after each Update at most one of the two is active.
        /// </summary>
        private void initUnitDetailBar()
        {
            unitDetailBar = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            unitDetailBar.name = "UnitDetailContainer";
            unitDetailBar.transform.SetParent(transform, false);
            unitDetailBar.GetComponent<Transform>().SetAsFirstSibling();

            float minimapAndBackpackWidth = miniMap.GetComponent<RectTransform>().rect.width + backpack.GetComponent<RectTransform>().rect.width;
            float unitDetailBarWidth = Screen.width - (minimapAndBackpackWidth + actionBar.GetComponent<RectTransform>().rect.width);
            unitDetailBar.GetComponent<RectTransform>().sizeDelta = new Vector2(unitDetailBarWidth + 80, 220);
            unitDetailBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(minimapAndBackpackWidth - 40, 0);
            unitDetailBar.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            unitDetailBar.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            unitDetailBar.GetComponent<RectTransform>().pivot = new Vector2(0, 0);

            unitDetailBar.AddComponent<UnitDetailContainer>();
        }

        private void initUnitListBar()
        {
            unitListBar = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            unitListBar.name = "UnitsListContainer";
            unitListBar.transform.SetParent(transform, false);
            unitListBar.GetComponent<Transform>().SetAsFirstSibling();

            float minimapAndBackpackWidth = miniMap.GetComponent<RectTransform>().rect.width + backpack.GetComponent<RectTransform>().rect.width;
            float unitDetailBarWidth = Screen.width - (minimapAndBackpackWidth + actionBar.GetComponent<RectTransform>().rect.width);

            unitListBar.GetComponent<RectTransform>().sizeDelta = new Vector2(unitDetailBarWidth + 80, 220);
            unitListBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(minimapAndBackpackWidth - 40, 0);
            unitListBar.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            unitListBar.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            unitListBar.GetComponent<RectTransform>().pivot = new Vector2(0, 0);

            unitListBar.AddComponent<UnitListContainer>();
        }

        /// <summary>
        /// Anchored at the bottom-right corner with a bottom-left pivot, so the x offset of -360,
        /// equal to its width, puts its right edge on the parent's right edge. At 250 tall it rises
        /// 30 above the 220-tall panels.
        /// </summary>
        private void initActions()
        {
            actionBar = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            actionBar.name = "ActionsContainer";
            actionBar.transform.SetParent(transform, false);
            actionBar.GetComponent<RectTransform>().sizeDelta = new Vector2(360, 250);
            actionBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(-360, 0);
            actionBar.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
            actionBar.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
            actionBar.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            actionBar.AddComponent<ActionContainer>();

            actionBar.AddComponent<UnityEngine.UI.Image>();
            actionBar.GetComponent<UnityEngine.UI.Image>().sprite = UnityEngine.Resources.Load<Sprite>("Sprites/ui/actions");

            actionBar.transform.SetParent(transform, true);
        }

        /// <summary>
        /// Fixed 280 by 220 panel at the bottom-left corner; its width feeds the unit bar layout.
        /// </summary>
        private void initMiniMap()
        {
            miniMap = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            miniMap.name = "MapContainer";
            miniMap.transform.SetParent(transform, false);
            miniMap.GetComponent<RectTransform>().sizeDelta = new Vector2(280, 220);
            miniMap.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            miniMap.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            miniMap.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            miniMap.GetComponent<RectTransform>().pivot = new Vector2(0, 0);

            
            miniMap.AddComponent<global::UnityEngine.UI.Image>();
            miniMap.GetComponent<UnityEngine.UI.Image>().sprite = UnityEngine.Resources.Load<Sprite>("Sprites/ui/map");

            miniMap.AddComponent<MiniMapContainer>();
        }

        /// <summary>
        /// Starts at x 280, where the minimap's 280 width ends, so the two sit side by side.
        /// </summary>
        private void initBackPack()
        {
            backpack = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            backpack.name = "BackPackContainer";
            backpack.transform.SetParent(transform, false);
            backpack.GetComponent<RectTransform>().sizeDelta = new Vector2(103, 220);
            backpack.GetComponent<RectTransform>().anchoredPosition = new Vector2(280, 0);
            backpack.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            backpack.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            backpack.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            backpack.AddComponent<BackpackContainer>();

            backpack.AddComponent<UnityEngine.UI.Image>();
            backpack.GetComponent<UnityEngine.UI.Image>().sprite = UnityEngine.Resources.Load<Sprite>("Sprites/ui/backpack");
        }

        /// <summary>
        /// These three pass straight through to Command.Instance on every call; nothing is cached
        /// here.
        /// </summary>
        public SelectGroup GetCurrentlySelectedGroup()
        {
            return Command.Instance.GetCurrentlySelectedGroup();
        }

        public List<Selectable> GetSelected()
        {
            return Command.Instance.GetSelected();
        }

        public Dictionary<String, SelectGroup> GetSelectGroups()
        {
            return Command.Instance.GetSelectGroups();
        }


        /// <summary>
        /// Runs every frame while enabled. The selection count picks the panel: 1 shows the detail
        /// bar, 2 or more the list bar, and 0 hides both. The bar that is shown is refreshed right
        /// after activation, so it reflects this frame's selection.
        /// </summary>
        void Update()
        {
            List<Selectable> list = Command.Instance.GetSelected();
            if (list.Count == 1)
            {
                activateUnitDetail();
                unitDetailBar.GetComponent<UnitDetailContainer>().Update();
            }
            else if (list.Count >= 2)
            {
                activateUnitList();
                unitListBar.GetComponent<UnitListContainer>().Update();
            }
            else
            {
                deactivateUnitArea();
            }
        }

        /// <summary>
        /// Each of these three helpers sets both bars, so whichever bar was shown before is
        /// switched off without any stored state.
        /// </summary>
        private void deactivateUnitArea()
        {
            unitListBar.gameObject.SetActive(false);
            unitDetailBar.gameObject.SetActive(false);
        }

        private void activateUnitList()
        {
            unitListBar.gameObject.SetActive(true);
            unitDetailBar.gameObject.SetActive(false);
        }

        private void activateUnitDetail()
        {
            unitListBar.gameObject.SetActive(false);
            unitDetailBar.gameObject.SetActive(true);
        }
    }
}
