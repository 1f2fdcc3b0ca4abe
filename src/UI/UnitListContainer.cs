/*
 * Shows the current selection as a grid of portrait holders and flags the units that belong to the
 * active select group. Start builds a 6 by 2 grid of PortraitHolder components under this object.
 * Each Update reads the current group, all groups and the selected list from UIContainer, then
 * resets the group flags and clears and refills the grid in row-major order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class UnitListContainer : MonoBehaviour
    {

        private GameObject progress;
        private GameObject progressBar;
        private GameObject progressBackground;
        /// <summary>
        /// Indexed as [row, column] and filled once in Start; afterwards the holders are emptied
        /// and refilled each frame, never recreated.
        /// </summary>
        private PortraitHolder[,] portraits;
        private int portraitRows = 2;
        private int portraitColumns = 6;
        private int maxPortraits = 12;

        public void Start()
        {
            portraitColumns = Mathf.RoundToInt((this.GetComponent<RectTransform>().sizeDelta.x - 100) / 60f);
            portraitRows = maxPortraits / portraitColumns;
            // The grid ends up at 6 columns by 2 rows, matching maxPortraits of 12. The array size
            // and every loop bound read these two fields, so they must stay unchanged after
            // initPortraitHolders runs.
            portraitColumns = 6;
            portraitRows = 2;
            this.initPortraitHolders();
        }

        private void initProgressBar()
        {
            int offset = 150;

            this.progressBar = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
            this.progressBar.name = "ProgressBar";
            this.progressBar.transform.SetParent(this.transform, false);
            this.progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 20);
            this.progressBar.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, offset/2 + 10);
            this.progressBar.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
            this.progressBar.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
            this.progressBar.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);

            this.progressBackground = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIImage"));
            this.progressBackground.name = "ProgressBackground";
            this.progressBackground.transform.SetParent(this.progressBar.transform, false);
            this.progressBackground.GetComponent<Image>().sprite = Resources.Load <Sprite>("Sprites/ui/human/progressbar");
            this.progressBackground.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
            this.progressBackground.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
            this.progressBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(280, 20);
            this.progressBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            RectTransform parentRect = this.progressBackground.GetComponent<RectTransform>();
            this.progress = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIProgress"));
            this.progress.name = "Progress";
            this.progress.transform.SetParent(this.progressBackground.transform, false);
            this.progress.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
            this.progress.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
            this.progress.GetComponent<RectTransform>().sizeDelta = new Vector2(parentRect.rect.width-4, 16);
            this.progress.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 10);
            this.progress.GetComponent<Image>().color = new Color(0.1f, 0.5f, 0.1f, 1);
        }

        /// <summary>
        /// Each holder is anchored at this object's top-left corner, with its position computed as
        /// (column*60, -row*60) plus the (60,-100) grid offset, so cells sit 60 apart. Row 1,
        /// column 2 gives (120,-60)+(60,-100) = (180,-160). That position and this object are
        /// passed to PortraitHolder.Init, and the component is stored for later filling.
        /// </summary>
        private void initPortraitHolders()
        {
            this.portraits = new PortraitHolder[portraitRows, portraitColumns];
            Vector3 xyOffset = new Vector3(60, -100);  // offset for x and y of the portrait grid

            for (int row = 0; row < this.portraitRows; row++)
            {
                for (int column = 0; column < this.portraitColumns; column++)
                {
                    Vector3 holderPosition = new Vector3(column * 60, -row * 60, 0);

                    GameObject newPortraitHolder = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect"));
                    newPortraitHolder.name = "PortraitHolder";
                    newPortraitHolder.transform.SetParent(this.transform, false);
                    newPortraitHolder.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
                    newPortraitHolder.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
                    newPortraitHolder.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
                    newPortraitHolder.AddComponent<PortraitHolder>().Init(holderPosition + xyOffset, this.gameObject);

                    this.portraits[row, column] = newPortraitHolder.GetComponent<PortraitHolder>();
                }
            }
        }

        /// <summary>
        /// Clears every holder; the null check returns early when the grid has not been built yet.
        /// </summary>
        private void emptyPortraitHolders()
        {
            if (this.portraits == null)
            {
                return;
            }
            for (int row = 0; row < this.portraitRows; row++)
            {
                for (int column = 0; column < this.portraitColumns; column++)
                {
                    this.portraits[row, column].UnsetGameObject();
                }
            }
        }

        /// <summary>
        /// Empties the whole grid first so holders beyond the new count do not keep old units, then
        /// assigns units in row-major order and stops once the list runs out. With 8 units, row 0
        /// gets six and row 1 gets columns 0 and 1. An empty list leaves every holder cleared. Past
        /// 12 units the loops end and the rest get no holder.
        /// </summary>
        private void fillPortraitHolders(List<Selectable> gameObjects)
        {
            this.emptyPortraitHolders();
            if (gameObjects.Count > 0)
            {
                int i = 0;
                for (int row = 0; row < this.portraitRows; row++)
                {
                    for (int column = 0; column < this.portraitColumns; column++)
                    {
                        this.portraits[row, column].SetSelectable(gameObjects[i]);
                        i = i + 1;
                        if (i == gameObjects.Count)
                        {
                            return;
                        }
                    }
                }
            }
        }

        private void hideProgressBar()
        {
        }

        private void showProgressBar(SelectGroup selectGroup)
        {
        }

        /// <summary>
        /// Clears SelectGroup on every unit of every group, then sets it on the current group's
        /// units only when that group's type is not Type and more than one group exists. The
        /// clearing runs for each group before the skip check, so in the skipped cases every unit
        /// ends up unflagged.
        /// </summary>
        private void markSelectedGroup(Dictionary<string, SelectGroup> selectGroups, SelectGroup currentlySelectedGroup)
        {
            foreach (SelectGroup selectGroup in selectGroups.Values)
            {
                foreach (Selectable selectable in selectGroup.selectedUnits)
                {
                    selectable.SelectGroup = false;
                }
                if (currentlySelectedGroup.GetGroupType() == Enums.SelectGroupType.Type || selectGroups.Count == 1)
                {
                    continue;
                }
                if (selectGroup == currentlySelectedGroup)
                {
                    foreach (Selectable selectable in selectGroup.selectedUnits)
                    {
                        selectable.SelectGroup = true;
                    }
                }
            }
        }

        /// <summary>
        /// Everything is read fresh from UIContainer each frame and nothing is cached between
        /// frames; marking runs before the grid is refilled.
        /// </summary>
        public void Update()
        {
            this.hideProgressBar();
            SelectGroup currentlySelectedGroup = UIContainer.Instance.GetComponent<UIContainer>().GetCurrentlySelectedGroup();
            Dictionary<string, SelectGroup> selectGroups = UIContainer.Instance.GetComponent<UIContainer>().GetSelectGroups();
            this.markSelectedGroup(selectGroups, currentlySelectedGroup);
            List<Selectable> gameObjects = UIContainer.Instance.GetComponent<UIContainer>().GetSelected();
            this.fillPortraitHolders(gameObjects);
            this.showProgressBar(currentlySelectedGroup);
        }
    }
}
