/*
 * Declares fixed text codes, one for each kind of tree item, whose values are spelled the same as
 * their constants' names, so the kinds are told apart by plain string comparison.
 */
namespace Ingress
{
    /// <summary>
    /// The designations the tree nodes carry (element 3 of a node's Tag) by which the rename
    /// check tells what kind of item a node is.
    /// </summary>
    internal static partial class clsVariable
    {
        /// <summary>
        /// Each value must stay distinct from the others, since two kinds sharing one string could
        /// no longer be told apart by the rename check.
        /// </summary>
        public const string sObjDesignation_CCTV = "sObjDesignation_CCTV";
        public const string sObjDesignation_Camera = "sObjDesignation_Camera";
        public const string sObjDesignation_Monitor = "sObjDesignation_Monitor";
        public const string sObjDesignation_DoorGroup = "sObjDesignation_DoorGroup";
        public const string sObjDesignation_Door = "sObjDesignation_Door";
        public const string sObjDesignation_Timezone = "sObjDesignation_Timezone";
        public const string sObjDesignation_Holiday = "sObjDesignation_Holiday";
        /// <summary>
        /// This value ends with the whole of sObjDesignation_DoorGroup's value, so a match on the
        /// end or on a contained part would confuse the two; only whole-string equality keeps them
        /// apart.
        /// </summary>
        public const string sObjDesignation_AccessRuleDoorGroup = "sObjDesignation_AccessRuleDoorGroup";
        public const string sObjDesignation_Zone = "sObjDesignation_Zone";
        public const string sObjDesignation_MulticardCombination = "sObjDesignation_MulticardCombination";
        public const string sObjDesignation_MulticardUserGroup = "sObjDesignation_MulticardUserGroup";
        public const string sObjDesignation_Camera_Group = "sObjDesignation_Camera_Group";
        public const string sObjDesignation_Visual_Map = "sObjDesignation_Visual_Map";
        public const string sObjDesignation_Device_Group = "sObjDesignation_Device_Group";
    }
}
