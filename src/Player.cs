/*
 * Holds one side's units, buildings and current selection, and turns selection boxes and clicks
 * into orders. Removing a unit or building also drops it from the selection, and unit changes are
 * announced through the UnitAdded and UnitRemoved delegates. Select picks units inside a box and
 * falls back to one building, while SetSelected replaces the selection wholesale. SetAction and
 * SetInteractiveAction pass orders to whatever is selected. Because of ExecuteInEditMode, Start
 * and Update also run in the editor.
 */
using System.Collections.Generic;
using Assets.Scripts.AI;
using Assets.Scripts.Buildings;
using Assets.Scripts.Economy;
using Assets.Scripts.Map;
using Assets.Scripts.Objects;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts
{
    [ExecuteInEditMode]
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// Cap used by AddToSelected and SelectUnits.
        /// </summary>
        private const int UnitSelectionLimit = 12;

        public ResourcesAndPopulationManager RpManager { get; internal set; }

        public string PlayerName;

        public bool Active;
        public Bot Bot;

        public Enums.Race Race;

        public Color color;

        private readonly List<Unit> _units = new List<Unit>();

        private readonly List<Building> _buildings = new List<Building>();

        private List<Selectable> _selected = new List<Selectable>();

        public int InitialGoldAmount;
        public int InitialWoodAmount;

        protected UnitAdded UnitAddedDelegates;
        protected UnitRemoved UnitRemovedDelegates;
        protected BuildingAdded BuildingAddedDelegates;
        protected BuildingRemoved BuildingRemovedDelegates;

        private int _buildingSelectionLimit = 1;

        // Use this for initialization
        public void Start()
        {
            // A player not controlled by a person gets a Bot component, in play mode only: Start
            // also runs in the editor, where a Bot added is saved with the scene and doubled on play.
            if (!Active && Application.isPlaying)
            {
                Bot = gameObject.AddComponent<Bot>();
            }
            // Resources start from the inspector values. RpManager stays null until Start has run.
            RpManager = new ResourcesAndPopulationManager(this, InitialGoldAmount, InitialWoodAmount);
        }

        // Update is called once per frame
        public void Update()
        {
        }

        public void AddUnitAddedDelegate(UnitAdded subscriber)
        {
            // Multicast: a subscriber added twice is called twice, and each removal takes out one
            // copy.
            UnitAddedDelegates += subscriber;
        }

        public void RemoveUnitAddedDelegate(UnitAdded subscriber)
        {
            UnitAddedDelegates -= subscriber;
        }

        public void AddUnitRemovedDelegate(UnitRemoved subscriber)
        {
            UnitRemovedDelegates += subscriber;   
        }
        
        public void RemoveUnitRemovedDelegate(UnitRemoved subscriber)
        {
            UnitRemovedDelegates -= subscriber;   
        }

        /// <summary>
        /// Subscribers run after the unit is in the list, so GetUnits already includes it.
        /// </summary>
        public void AddUnit(Unit unit)
        {
            _units.Add(unit);
            if (UnitAddedDelegates != null)
            {
                UnitAddedDelegates(unit);
            }
        }

        

        public void RemoveUnit(Unit unit)
        {
            // Dropped from the selection first, so SetAction and SetInteractiveAction no longer
            // reach it.
            RemoveFromSelected(unit);
            _units.Remove(unit);
            if (UnitRemovedDelegates != null)
            {
                UnitRemovedDelegates(unit);
            }
        }

        public void AddBuilding(Building building)
        {
            _buildings.Add(building);
        }

        public void RemoveBuilding(Building building)
        {
            RemoveFromSelected(building);
            _buildings.Remove(building);
        }

        /// <summary>
        /// Returns the live list, not a copy; changing it changes the player's records.
        /// </summary>
        public List<Unit> GetUnits()
        {
            return _units;
        }

        public List<Building> GetBuildings()
        {
            return _buildings;
        }

        public List<Selectable> GetSelected() {
            return _selected;
        }

        public void RemoveFromSelected(Selectable selectable)
        {
            _selected.Remove(selectable);
        }

        public void AddToSelected(Selectable selectable)
        {
            // Additions past 12 are ignored without notice.
            if (_selected.Count < UnitSelectionLimit)
            {
                _selected.Add(selectable);
            }
        }

        /**
         * Overrides the currently selected units.
         * If length of selected is 0 it won't override.
         *
         * */
        public void SetSelected(List<Selectable> selected)
        {
            // An empty list keeps the current selection instead of clearing it.
            if (selected.Count == 0)
            {
                return;
            }
            // Calls Deselect on every owned unit and building before the new ones are marked.
            Deselect();
            _selected = new List<Selectable>(selected);

            foreach (Selectable selectable in selected)
            {
                selectable.Select();
            }
            // Strongest first: powers 3, 7 and 5 become 7, 5, 3. Only the copy is sorted; the
            // caller's list keeps its order.
            _selected.Sort((a, b) => b.Power.CompareTo(a.Power));
        }

        public List<Selectable> Select(Bounds bounds)
        {
            /******************
             * PRIORITY TABLE *
             * 
             * Buildings follow last, armored follow first
             * Non-movable follow moving units
             */
            
            List<Selectable> selected = SelectUnits(bounds);
            if (selected.Count == 0)
            {
                selected = SelectBuildings(bounds);
            }

            // Replaces the list without calling Deselect on objects selected before.
            return _selected = selected;
        }

        public void Deselect()
        {
            _units.ForEach(selectable => selectable.Deselect());
            _buildings.ForEach(selectable => selectable.Deselect());
            _selected.Clear();
        }

        public List<Selectable> SelectUnits(Bounds bounds)
        {
            List<Selectable> selectableUnits = new List<Selectable>();
            
            foreach (Unit unit in _units)
            {
                if (unit.IsInteractive() == false)
                {
                    continue;
                }

                if (bounds.Intersects(unit.BoxCollider.bounds) == false)
                {
                    continue;
                }

                // Only units whose Select returns true are kept, and the check below stops the
                // loop once 12 are kept.
                if (unit.Select())
                {
                    selectableUnits.Add(unit);
                }

                if (selectableUnits.Count >= UnitSelectionLimit)
                    break;
            }

            selectableUnits.Sort((a, b) => b.Power.CompareTo(a.Power));
            return selectableUnits;
        }

        /// <summary>
        /// Same interactivity and box filter as SelectUnits, but nothing is selected and the result
        /// is neither capped nor sorted.
        /// </summary>
        public List<Selectable> GetUnitsInBounds(Bounds bounds)
        {
            List<Selectable> selectableUnits = new List<Selectable>();

            foreach (Unit unit in _units)
            {
                if (unit.IsInteractive() == false)
                {
                    continue;
                }

                if (bounds.Intersects(unit.BoxCollider.bounds) == false)
                {
                    continue;
                }

                selectableUnits.Add(unit);
            }
            return selectableUnits;
        }

        private List<Selectable> SelectBuildings(Bounds bounds)
        {
            List<Selectable> selectableBuildings = new List<Selectable>();
            

            foreach (Building building in _buildings)
            {
                if (building.IsInteractive() == false)
                {
                    continue;
                }

                if (bounds.Intersects(building.BoxCollider.bounds) == false)
                {
                    continue;
                }

                if (building.Select())
                {
                    selectableBuildings.Add(building);
                }
                // Leaves after the first interactive building in the box, whether or not Select
                // succeeded, so at most one building is returned.
                break;
            }
            return selectableBuildings;
        }

        public void SetAction(Node clickedNode)
        {
            if (_selected.Count == 0)
            {
                return;
            }
            foreach (Selectable selectable in _selected)
            {
                // Every selected object receives the same node; each one's Action decides what to
                // do with it.
                selectable.Action(clickedNode);
            }
        }

        public void SetInteractiveAction(Interactive interactive)
        {
            if (_selected.Count == 0)
            {
                return;
            }
            foreach (Selectable selectable in _selected)
            {
                // Objects whose CanInteract is false are skipped.
                if (selectable.CanInteract)
                    selectable.ActionInteractive(interactive);
            }
        }

        /// <summary>
        /// Callback signatures used by the Add and Remove delegate methods above.
        /// </summary>
        public delegate void UnitAdded(Unit unit);

        public delegate void UnitRemoved(Unit unit);

        public delegate void BuildingAdded(Building building);

        public delegate void BuildingRemoved(Building building);
    }
}
