/*
 * A camera-attached controller that reads mouse and keyboard input each frame and turns it into
 * game commands. Update runs the Escape pause toggle, potion-button hover and use, the cursor look
 * and control groups every frame. It stops before any world input when the pointer is over UI.
 * Otherwise it updates the hovered and clicked map nodes, sends right-clicks to the selected
 * action group and handles drag-box selection. While IsBlocking is false it also handles camera
 * follow and Tab cycling. It also keeps the global unit and building lists, mirroring each change
 * into the owning Player, and builds per-type subgroups from the active player's selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Buildings;
using Assets.Scripts.Enums;
using Assets.Scripts.Environment;
using Assets.Scripts.Map;
using Assets.Scripts.Objects;
using Assets.Scripts.UI;
using Assets.Scripts.Units;
using UnityEngine;
using UnityEngine.EventSystems;
using Building = Assets.Scripts.Buildings.Building;

namespace Assets.Scripts
{
    public class Command : MonoBehaviour
    {
        public GameState GameState;
		public CursorState CursorState;
		/// <summary>
		/// Set in Awake only while still null, so the first Command to wake stays the shared
		/// instance.
		/// </summary>
		public static Command Instance;
		public bool Dragging;
		public Camera Camera;
		public CameraControl CameraControl;
		
		/// <summary>
		/// Index into the key list of _selectGroups. SwitchSelectGroups advances and wraps it, and
		/// GetCurrentlySelectedGroup resets it to 0 when it is out of range.
		/// </summary>
		private int _selectGroupKey;
		/// <summary>
		/// A smoothed frame time: each Update moves it 10% toward Time.deltaTime.
		/// </summary>
		private float _deltaTime;
        /// <summary>
        /// Replaced by CreateSelectGroups on every call, so it only reflects the selection as of
        /// the last rebuild.
        /// </summary>
        private Dictionary<string, SelectGroup> _selectGroups = new Dictionary<string, SelectGroup>(); 
        /// <summary>
        /// Control groups keyed by the digit keys 1 to 9; each value is a copy of the selection
        /// when the group was stored.
        /// </summary>
        private Dictionary<KeyCode, List<Selectable>> _groups = new Dictionary<KeyCode, List<Selectable>>();

        /// <summary>
        /// Filled in Awake with five states; SetCursorState indexes it directly, so a state without
        /// an entry throws KeyNotFoundException.
        /// </summary>
        private Dictionary<CursorState, Texture2D> cursorSprites = new Dictionary<CursorState, Texture2D>();

		private Vector2 _selectStartPos;
		/// <summary>
		/// Written both by SetNodes, as the world point at z 0, and by PerformSelect while a drag
		/// is held.
		/// </summary>
		private Vector2 _selectEndPos;
		private SelectionSquare _selectionSquare;
		private List<Unit> _units;
        private List<Building> _buildings;

        /// <summary>
        /// While true, UpdateCursorState forces the red cursor and skips all hover handling.
        /// </summary>
        public bool AttackAction;
        public Node HoveredNode;
        public Node ClickedNode;
        /// <summary>
        /// The last non-null node clicked with either button; unlike ClickedNode it keeps its value
        /// across frames.
        /// </summary>
        public Node PreviouslyClickedNode;
        /// <summary>
        /// When true, Update stops right after PerformAction, so selection, camera follow and Tab
        /// cycling are skipped that frame.
        /// </summary>
        public bool IsBlocking;
        public FogMap FogMap;
        public Player ActivePlayer;
        public List<Player> Players;

		public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            GameState = GameState.None;
            // Camera must be fetched before InitSelectionSquare, which parents the square to
            // Camera.transform.
            Camera = GetComponent<Camera>();
            CameraControl = Camera.GetComponent<CameraControl>();
            InitPlayers();
            InitSelectionSquare();
            InitFogMap();
            _units = new List<Unit>();
            _buildings = new List<Building>();
            cursorSprites.Add(CursorState.Green, Resources.Load<Texture2D>("Sprites/ui/cursor-green"));
            cursorSprites.Add(CursorState.Red, Resources.Load<Texture2D>("Sprites/ui/cursor-sword"));
            cursorSprites.Add(CursorState.Yellow, Resources.Load<Texture2D>("Sprites/ui/cursor-info"));
            cursorSprites.Add(CursorState.Impossible, Resources.Load<Texture2D>("Sprites/ui/cursor-impossible"));
            cursorSprites.Add(CursorState.Default, Resources.Load<Texture2D>("Sprites/ui/cursor-default"));
            // A zero hotspot puts the click point at the texture's top-left corner.
            Cursor.SetCursor(cursorSprites[CursorState.Default], new Vector2(0f, 0f), CursorMode.Auto);
        }

        public void Victory()
        {
            CameraControl.GetComponent<AudioControl>().Victory();
	        EndScreen.Instance.Victory();
        }

        public void Defeat()
        {
            CameraControl.GetComponent<AudioControl>().Defeat();
            EndScreen.Instance.Defeat();
        }

        private void InitFogMap()
        {
            GameObject fogMapObject = new GameObject();
            FogMap = fogMapObject.AddComponent<FogMap>();
        }

        public void SetCursorState(CursorState state)
        {
            // Returning early on an unchanged state means the per-frame calls from
            // UpdateCursorState only reach Cursor.SetCursor when the state changes.
            if (state == CursorState) return;
            CursorState = state;
            Cursor.SetCursor(cursorSprites[state], new Vector2(0f, 0f), CursorMode.Auto);
        }
        private void InitPlayers()
	    {
	        // Players are found by the "Player" tag; if several are flagged Active, the last one
	        // found becomes ActivePlayer.
	        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
	        foreach (GameObject player in players)
	        {
	            Players.Add(player.GetComponent<Player>());
	            if (player.GetComponent<Player>().Active)
	            {
	                ActivePlayer = player.GetComponent<Player>();
	            }
	        }
	    }

        /// <summary>
        /// Builds the drag-selection box as a half-transparent blue sprite on the "Selector"
        /// sorting layer. PerformSelect later drives its size and position through SelectionBounds.
        /// </summary>
        private void InitSelectionSquare()
		{
			GameObject selectionSquare = new GameObject("_selectionSquare");
			selectionSquare.transform.parent = Camera.transform;
			selectionSquare.AddComponent<SpriteRenderer>();
			selectionSquare.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/White");
			selectionSquare.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 1f, 0.5f);
			selectionSquare.GetComponent<SpriteRenderer>().sortingLayerName = "Selector";
			_selectionSquare = selectionSquare.AddComponent<SelectionSquare>();
		}

        /// <summary>
        /// Keeps the global list and the owner's list in step; a unit with no player is kept only
        /// in the global list.
        /// </summary>
        public void AddUnit(Unit unit)
        {
            _units.Add(unit);
            if (unit.GetPlayer() != null)
            {
                unit.GetPlayer().AddUnit(unit);
            }
        }

        public void RemoveUnit(Unit unit)
        {
            _units.Remove(unit);
            if (unit.GetPlayer() != null)
            {
                unit.GetPlayer().RemoveUnit(unit);
            }
        }

        public void AddBuilding(Building building)
        {
            _buildings.Add(building);
            if (building.GetPlayer() != null)
            {
                building.GetPlayer().AddBuilding(building);
            }
        }

        /// <summary>
        /// Removes the building from both the global list and its owner's list, mirroring
        /// AddBuilding.
        /// </summary>
        public void RemoveBuilding(Building building)
        {
            _buildings.Remove(building);
            if (building.GetPlayer() != null)
            {
                building.GetPlayer().RemoveBuilding(building);
            }
        }

	    /// <summary>
	    /// Returns the live list rather than a copy, so a caller's changes alter the registry
	    /// itself.
	    /// </summary>
	    public List<Building> GetBuildings()
	    {
	        return _buildings;
	    }
		public List<Unit> GetUnits()
		{
			return _units;
		}

        public List<Selectable> GetSelected()
        {
            return ActivePlayer.GetSelected();
        }

		/// <summary>
		/// The hovered node follows the mouse every frame. ClickedNode is non-null only on the
		/// frame a left or right button goes down, and null on all other frames.
		/// </summary>
		private void SetNodes()
		{
			_selectEndPos = Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			HoveredNode = Map.Map.Instance.GetNodeFromVector(_selectEndPos);
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                ClickedNode = HoveredNode;
                if (ClickedNode != null && !ClickedNode.Equals(PreviouslyClickedNode))
                {
                    PreviouslyClickedNode = ClickedNode;
                }
            }
            else
            {
                ClickedNode = null;
            }
		}

        /// <summary>
        /// Raycasts the UI event system at the mouse. A hit on any object with a UIContainer counts
        /// as over UI and clears both nodes so no world action uses them.
        /// </summary>
        private bool IsControlOverUi()
        {
            var pointer = new PointerEventData(EventSystem.current)
            {
                position = Input.mousePosition
            };
            var raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, raycastResults);
            // During a drag this always reports false, so a selection box dragged across UI keeps
            // updating and can be released there.
            if (Dragging)
            {
                return false;
            }
            foreach (RaycastResult result in raycastResults)
            {
                if (result.gameObject.GetComponent<UIContainer>() != null)
                {
                    ClickedNode = null;
                    HoveredNode = null;
                    return true;

                }
            }
            return false;
        }

        void OnApplicationFocus(bool hasFocus) {
            // Pauses when the window loses focus in a build, but not in the editor.
            if(hasFocus == false && !Application.isEditor) {
                PauseScreen.Instance.Pause();
            }
        }

        public void Update()
        {

            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // A time scale of 0 is taken to mean the game is already paused, so Escape toggles
                // between the two states.
                if (Time.timeScale == 0)
                {
                    PauseScreen.Instance.UnPause();
                    
                    
                }
                else
                {
                    PauseScreen.Instance.Pause();
                }
            }

            // The previous frame's hovered button is un-hovered first and re-hovered below only if
            // the ray still hits it, so hover lasts only while the cursor stays on the button.
            if (_hoveredButton != null)
            {
                _hoveredButton.EndHover();
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.collider.GetComponent<PotionButton>() != null)
                {
                    _hoveredButton = hit.collider.GetComponent<PotionButton>();
                    _hoveredButton.Hover();
                    // A release of either button over the button uses it and drops the reference,
                    // so no EndHover is sent for it next frame.
                    if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                    {
                        _hoveredButton.Use();
                        _hoveredButton = null;
                    }
                }
            }
            
            UpdateCursorState();
            ManageGroups();
            // Exponential smoothing: for example a stored 0.020 and a 0.030 frame give 0.020 +
            // 0.010 × 0.1 = 0.021.
            _deltaTime += (Time.deltaTime - _deltaTime) * 0.1f;

            
            

            // Cursor, potion buttons and control groups are handled above this check, so they
            // still work over UI; only the world input below is blocked.
            if (IsControlOverUi())
            {
                return;
            }

            SetNodes();
            PerformAction();
            if (IsBlocking)
            {
                return;
            }
            PerformSelect();
            
            FollowSelectionWithCamera();
            SwitchSelectGroups();
            
		}

        private PotionButton _hoveredButton;
        private Interactive _hoveredInteractive;
        private Pickable _hoveredPickable;
        /// <summary>
        /// Clears the previous frame's hover targets, then walks the raycast hits in order. For
        /// each hit it checks an enemy or own Selectable first (red or green cursor), then an
        /// Interactive that can be interacted with, then a Pickable (both yellow). The first match
        /// ends the search, and no match falls through to the default cursor.
        /// </summary>
        private void UpdateCursorState()
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

            if (_hoveredPickable != null)
            {
                _hoveredPickable.ExitHover();
                _hoveredPickable = null;
            }

            if (_hoveredInteractive != null)
            {
                _hoveredInteractive.ExitHover();
                _hoveredInteractive = null;
            }

            if (AttackAction)
            {
                SetCursorState(CursorState.Red);
                return;
            }
            if (hits.Length > 0)
            {
                for(int i = 0; i < hits.Length; i++) {
                    RaycastHit2D hit = hits[i];
                    Selectable selectable = hit.collider.gameObject.GetComponent<Selectable>();

                    if(selectable != null) {
                        // Any Selectable owned by a player other than ActivePlayer gets the red
                        // cursor, including units with no player.
                        SetCursorState(selectable.Player != ActivePlayer? CursorState.Red: CursorState.Green);
                        return;
                    }

                    var interactive = hit.collider.gameObject.GetComponent<Interactive>();
                    
                    if(interactive != null && interactive.CanBeInteracted()) {
                        SetCursorState(CursorState.Yellow);
                        interactive.EnterHover();
                        if (_hoveredInteractive != null && _hoveredInteractive != interactive)
                        {
                            _hoveredInteractive.ExitHover();
                        }
                        _hoveredInteractive = interactive;
                        return;
                    }

                    var pickable = hit.collider.gameObject.GetComponent<Pickable>();
                    if (pickable != null)
                    {
                        SetCursorState(CursorState.Yellow);
                        pickable.EnterHover();
                        if (_hoveredPickable != null && _hoveredPickable != pickable)
                        {
                            _hoveredPickable.ExitHover();
                        }
                        _hoveredPickable = pickable;
                        return;
                    }
                }
                
            }
            else
            {
                if (_hoveredInteractive != null)
                {
                    _hoveredInteractive.ExitHover();
                    _hoveredInteractive = null;
                }
                
            }
            SetCursorState(CursorState.Default);
        }

        private void ManageGroups()
        {
            KeyCode[] keyCodes = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9 };
            foreach (KeyCode keyCode in keyCodes)
            {
                // Only LeftControl is checked. Ctrl plus a digit press stores a copy of the
                // current selection under that digit, replacing any earlier group, and the break
                // stores at most one group per frame.
                if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(keyCode))
                {
                    if (_groups.ContainsKey(keyCode))
                    {
                        _groups.Remove(keyCode);
                    }
                    _groups.Add(keyCode, new List<Selectable>(ActivePlayer.GetSelected()));
                    break;
                }

                // Releasing a digit without Ctrl recalls its stored group.
                if (!Input.GetKey(KeyCode.LeftControl) && Input.GetKeyUp(keyCode))
                {
                    if (_groups.ContainsKey(keyCode))
                    {
                        // Drops destroyed members first; Unity's overloaded == treats destroyed
                        // objects as null.
                        _groups[keyCode].RemoveAll(selectable => selectable == null);
                        ActivePlayer.SetSelected(_groups[keyCode]);
                        var firstSelected = GetFirstSelectedInCurrentGroup();
                        if (firstSelected != null)
                        {
                            firstSelected.PlaySelectVoice();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Press records the start point, holding updates the box, and release replaces the
        /// selection with whatever lies in the box. Example: start (0,0) and current (2,-1) give a
        /// center of (1,-0.5) and a size of (2,1). Each side is at least 0.1, so a click without
        /// movement still yields a small box around the point.
        /// </summary>
        private void PerformSelect()
        {
            Vector3 mousePosition = Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                Input.mousePosition.y, 1f));
            
            if (Input.GetMouseButtonDown(0))
            {
                Dragging = true;
                _selectStartPos = mousePosition;
            }
            else if (Input.GetMouseButton(0) && Dragging)
            {
                _selectEndPos = mousePosition;
                _selectionSquare.SelectionBounds = new Bounds(
                (_selectEndPos - _selectStartPos) * .5f + _selectStartPos,
                new Vector2(
                Mathf.Max(Mathf.Abs(_selectEndPos.x - _selectStartPos.x), 0.1f),
                Mathf.Max(Mathf.Abs(_selectEndPos.y - _selectStartPos.y), 0.1f)));
            }
            else if (Input.GetMouseButtonUp(0) && Dragging)
            {
                // The old selection is cleared before Select, so a drag always replaces the
                // selection instead of adding to it.
                ActivePlayer.Deselect();
                ActivePlayer.Select(_selectionSquare.SelectionBounds);
                // An empty Bounds resets the box so it stops showing after the release.
                _selectionSquare.SelectionBounds = new Bounds();
                Dragging = false;
                Selectable firstSelected = GetFirstSelectedInCurrentGroup();
                if (firstSelected != null)
                {
                    firstSelected.PlaySelectVoice();
                }
            }
        }

        /// <summary>
        /// Acts only on the frame the right button goes down, and never while a drag is in
        /// progress. It needs a non-empty selection and a selected action group, then passes the
        /// target node and the raw hits to that group and plays the first subgroup member's command
        /// voice.
        /// </summary>
        private void PerformAction()
        {
            Vector3 mousePosition = Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                Input.mousePosition.y, 1f));
            if (!Input.GetMouseButtonDown(1) || Dragging)
            {
                return;
            }
            // The node lookup uses z 0, matching SetNodes, rather than the z of 1 used for the
            // screen conversion above.
            Node targetNode = Assets.Scripts.Map.Map.Instance.GetNodeFromVector(new Vector3(mousePosition.x, mousePosition.y, 0));
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);
            if (ActivePlayer.GetSelected().Count > 0)
            {
                var actionGroup = ActionContainer.Instance.GetSelectedActionGroup();
                if (actionGroup == null)
                {
                    return;
                }
                actionGroup.Action(targetNode, hits);
                GetFirstSelectedInCurrentGroup().PlayCommandVoice();



            }
        }

        /// <summary>
        /// Places a Marker of the given color at the mouse position, flattened to z 0.
        /// </summary>
        public void CreateMarker(Color color)
        {
            Vector3 mousePosition = Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                Input.mousePosition.y, 1f));
            var go = new GameObject {name = "Marker"};
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Marker>().Mark(new Vector3(mousePosition.x, mousePosition.y, 0f), color);
        }

        public void CreateMark(GameObject markGameObject, Relationship relationship)
        {
            var go = new GameObject {name = "Mark"};
            go.AddComponent<Assets.Scripts.Units.Mark>().Init(markGameObject, relationship);
        }

        public Relationship EvaluateRelationship(Selectable owner, Selectable target)
        {
            // Sharing a player means Ally and anything else means Enemy; there is no neutral
            // result, and two ownerless selectables count as allies.
            return owner.GetPlayer() == target.GetPlayer() ? Relationship.Ally : Relationship.Enemy;
        }

        /// <summary>
        /// On Space, the camera follows the first member of the current subgroup; it does nothing
        /// when the selection forms no subgroup.
        /// </summary>
        private void FollowSelectionWithCamera()
        {
            if (!Input.GetKeyDown("space"))
            {
                return;
            }
            var group = GetCurrentlySelectedGroup();
            if (group == null)
            {
                return;
            }
            CameraControl.SetFollowingObject(group.selectedUnits[0].gameObject);
        }
        
	    /// <summary>
	    /// Tab advances the subgroup index and wraps it to 0 past the last key. With three
	    /// subgroups the presses cycle 0, 1, 2, 0. It uses the keys from the last
	    /// CreateSelectGroups call.
	    /// </summary>
	    private void SwitchSelectGroups()
        {
            List<string> groupKeys = _selectGroups.Keys.ToList();
	        if (Input.GetKeyDown(KeyCode.Tab))
            {
                _selectGroupKey++;
            }

            if (_selectGroupKey >= groupKeys.Count)
            {
                _selectGroupKey = 0;
            }
            if (_selectGroupKey < 0)
            {
                _selectGroupKey = groupKeys.Count;
            }

            if (groupKeys.Count == 0)
            {
                _selectGroupKey = 0;
            }
        }

        /// <summary>
        /// Rebuilds the field from scratch. Selectables are grouped by the concrete class name of
        /// their Unit component, or failing that their Building component, so two units of the same
        /// class share one subgroup. A selectable with neither component is skipped.
        /// </summary>
        private Dictionary<string, SelectGroup> CreateSelectGroups(System.Collections.Generic.IEnumerable<Selectable> selected)
        {
            _selectGroups = new Dictionary<string, SelectGroup>();
            foreach (var unit in selected)
            {
                string selectableName;
                var component = unit.GetComponent<Unit>();
                if (component != null)
                {
                    selectableName = component.GetType().Name;
                }
                else
                {
                    var building = unit.GetComponent<Building>();
                    if (building == null)
                    {
                        continue;
                    }
                    selectableName = building.GetType().Name;
                }
                if (!_selectGroups.ContainsKey(selectableName))
                {
                    _selectGroups.Add(selectableName, new SelectGroup(SelectGroupType.Subgroup));
                }
                _selectGroups[selectableName].selectedUnits.Add(unit);
            }
            return _selectGroups;
        }

        public Dictionary<string, SelectGroup> GetSelectGroups()
        {
            return _selectGroups;
        }

        /// <summary>
        /// Rebuilds the subgroups from the live selection on every call. It resets the index to 0
        /// if the selection changed size, and returns null when nothing could be grouped.
        /// </summary>
        public SelectGroup GetCurrentlySelectedGroup()
        {
            List<Selectable> selected = GetSelected();
            Dictionary<string, SelectGroup> groups = CreateSelectGroups(selected);
            if (groups.Count <= 0)
            {
                return null;
            }
            List<string> groupKeys = groups.Keys.ToList();
            if (_selectGroupKey >= groupKeys.Count || _selectGroupKey < 0)
            {
                _selectGroupKey = 0;
            }
            return groups[groupKeys[_selectGroupKey]];
        }

        /// <summary>
        /// A subgroup is only created when a member is added to it, so index 0 always exists
        /// whenever a group is returned.
        /// </summary>
        public Selectable GetFirstSelectedInCurrentGroup()
        {
            var group = GetCurrentlySelectedGroup();
            return group != null
                ? group.selectedUnits[0]
                : null;
        }
	}
}
