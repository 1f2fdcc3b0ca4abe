/*
 * A Placeable with no members of its own; it only adds a distinct type.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Backpack;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class PrisonWall : Placeable
    {
    }
}
