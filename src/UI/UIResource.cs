/*
 * Builds one resource readout under a given parent and refreshes its text on request. The
 * constructor copies the UIRect prefab, shifts it by slot, and adds a text prefab plus an icon
 * picked by type. The class is not a MonoBehaviour, so Unity never calls Update and the owner must
 * call it.
 */
using Assets.Scripts.Supplies;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class UIResource
    {
        private EResourceType _resourceType;
        protected GameObject _UIresourceParent;
        protected GameObject _resourceIcon;
        protected GameObject _resourceText;
        protected Player _player;

        /// <summary>
        /// Takes the type second and delegates to the other constructor, then sets the type again.
        /// </summary>
        public UIResource(Player player, EResourceType type, GameObject UIParent, int position) : this(player, UIParent, position, type)
        {
            _resourceType = type;
        }

        public UIResource(Player player, GameObject UIParent, int position, EResourceType type)
        {
            _player = player;
            _resourceType = type;
            _UIresourceParent = UIParent;
            GameObject loadedPrefab;
            loadedPrefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/UIRect") as GameObject);
            loadedPrefab.transform.SetParent(_UIresourceParent.transform, false);
            RectTransform prefabsRect = loadedPrefab.GetComponent<RectTransform>();
            // Moves left by 100 per slot plus a first 100: slot 0 shifts by -100 and slot 2 by
            // -300, always 5 down. The shift is added to the world position after parenting.
            prefabsRect.position += new Vector3(-100 * position - 100, -5f, 0);

            _resourceText = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/UIText") as GameObject);
            _resourceText.transform.SetParent(loadedPrefab.transform, false);

            // Only GOLD, WOOD and POPULATION get an icon; any other type leaves _resourceIcon
            // null.
            if (type == EResourceType.GOLD)
            {
                _resourceIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Resources/UIIconGold") as GameObject);
                _resourceIcon.transform.SetParent(loadedPrefab.transform, false);
            }
            else if (type == EResourceType.WOOD)
            {
                _resourceIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Resources/UIIconWood") as GameObject);
                _resourceIcon.transform.SetParent(loadedPrefab.transform, false);
            }
            else if (type == EResourceType.POPULATION)
            {
                _resourceIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Resources/UIIconPopulation") as GameObject);
                _resourceIcon.transform.SetParent(loadedPrefab.transform, false);
            }
        }

        public virtual void Update()
        {
            // Appending string.Empty turns the stat into its string form.
            _resourceText.GetComponent<Text>().text = _player.RpManager.GetResourceStat(_resourceType) + string.Empty;
        }
    }
}
