/*
 * Gathers the wizard's department-step keys in one place as constants. Each value is spelled
 * exactly like its constant's name, so callers compare node kinds and fetch texts by constant
 * instead of retyping literals.
 */
namespace Ingress.Wizard
{
    /// <summary>
    /// The department step's names: the kinds its tree nodes carry (element 3 of a node's Tag)
    /// and the keys of its texts in the language file; each its own name.
    /// </summary>
    internal static class PublicVariable
    {
        /// <summary>
        /// Values are matched as text, so changing one, even its case or its leading underscore,
        /// changes what it matches. Renaming a constant keeps the old value unless the value is
        /// edited too.
        /// </summary>
        public const string _ConfirmCopyAll = "_ConfirmCopyAll";
        public const string _ConfirmRemove = "_ConfirmRemove";
        public const string _ConfirmSaveChanges = "_ConfirmSaveChanges";
        /// <summary>
        /// _DEPARTMENT and _USER are in capitals while the menu and message keys are mixed case;
        /// each key is compared exactly as written.
        /// </summary>
        public const string _DEPARTMENT = "_DEPARTMENT";
        public const string _DepartmentAddMenu = "_DepartmentAddMenu";
        public const string _DepartmentDeleteMenu = "_DepartmentDeleteMenu";
        public const string _DepartmentEditMenu = "_DepartmentEditMenu";
        public const string _DepartmentGroupHeader = "_DepartmentGroupHeader";
        public const string _DepartmentModifyMenu = "_DepartmentModifyMenu";
        public const string _DepartmentParent = "_DepartmentParent";
        public const string _DepartmentRemoveMenu = "_DepartmentRemoveMenu";
        public const string _G = "_G";
        public const string _ManagementServerRoot = "_ManagementServerRoot";
        public const string _NewDepartmentText = "_NewDepartmentText";
        public const string _TP = "_TP";
        public const string _TPDESCRIPTION = "_TPDESCRIPTION";
        public const string _USER = "_USER";
        public const string _UserAssigned = "_UserAssigned";
        public const string _UserCreateLog = "_UserCreateLog";
        public const string _UserFullName = "_UserFullName";
        public const string _UserListGroupHeader = "_UserListGroupHeader";
        public const string _UserListInstruction = "_UserListInstruction";
        public const string _UserName = "_UserName";
    }
}
