/*
 * Holds a public list of selected units and a group type fixed at construction; nothing here fills
 * or checks the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Enums;

namespace Assets.Scripts.UI
{
    public class SelectGroup
    {
        public List<Selectable> selectedUnits = new List<Selectable>();
        private SelectGroupType _type;

        public SelectGroup(SelectGroupType type)
        {
            this._type = type;
        }

        public SelectGroupType GetGroupType()
        {
            return this._type;
        }
    }
}
