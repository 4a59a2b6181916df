/*
 * Holds the string constants one panel uses: the field names its grid columns bind to, a
 * computed-column expression that reads the user ID as a number, and the texts it uses as keys and
 * log places. All of them are compile-time constants on a static class, and module names sit in a
 * nested class, so no instance and no order of initialisation is involved.
 */
namespace Ingress.Door.zone
{
    /// <summary>
    /// The texts pnlZone_FirstCardUnlock names: the grids' column names (as its markup binds them),
    /// the expression of the numeric user ID column, and the keys and places it logs under, each
    /// named by itself.
    /// </summary>
    public static class SourceFiles
    {
        /// <summary>
        /// Because these are const, each value is copied into every caller when that caller is
        /// compiled, so a changed value reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string lblTimezone = "lblTimezone";
        public const string grpZone_EnableFirstCardUnlock = "grpZone_EnableFirstCardUnlock";
        /// <summary>
        /// grcNo through grDoorName are field names that grid columns bind to, so each value must
        /// match a column of the bound data exactly. For example, grfullname must stay "Name" and
        /// must not be changed to its own name.
        /// </summary>
        public const string grcNo = "No";
        /// <summary>
        /// UserID and grcolItemID hold the same text but are separate constants, so changing one
        /// leaves the other as it was.
        /// </summary>
        public const string UserID = "UserID";
        public const string grfullname = "Name";
        public const string grgroupname = "Department";
        public const string grDeviceName = "DeviceName";
        public const string grDoorName = "DoorName";
        public const string btnAdd = "btnAdd";
        public const string btnRemove = "btnRemove";
        public const string grcolSelect = "Select";
        public const string grcolItemID = "UserID";
        /// <summary>
        /// From here on, each value spells its constant's own name, so renaming a constant keeps
        /// the old text until its string is edited too.
        /// </summary>
        public const string LoadDefault200 = "LoadDefault200";
        public const string LoadDefault = "LoadDefault";
        public const string grcolSelID = "grcolSelID";
        /// <summary>
        /// This data-column expression converts the text UserID to a 32-bit integer, so rows order
        /// by number: "10" follows "9" instead of falling between "1" and "2" as text. Every UserID
        /// must hold whole-number text for the conversion to succeed.
        /// </summary>
        public const string struUserID = "Convert(UserID, 'System.Int32')";
        public const string btnAdd_Click = "btnAdd_Click";
        /// <summary>
        /// Each _Detail key is a separate constant beside its base key, so a place and its detail
        /// are named by two distinct texts.
        /// </summary>
        public const string btnAdd_Click_Detail = "btnAdd_Click_Detail";
        public const string btnRemove_Click = "btnRemove_Click";
        public const string btnRemovePersonel_Click_Detail = "btnRemovePersonel_Click_Detail";
        public const string btnAddDoor_Click = "btnAddDoor_Click";
        public const string btnAddDoor_Click_Detail = "btnAddDoor_Click_Detail";
        public const string btnRemoveDoor_Click_Detail = "btnRemoveDoor_Click_Detail";
        public const string MsgSelectTimesetName = "MsgSelectTimesetName";
        public const string MsgConfirmRemoveAllUsers = "MsgConfirmRemoveAllUsers";
        public const string StoreFirstCardUnlock253 = "StoreFirstCardUnlock253";
        public const string StoreFirstCardUnlock = "StoreFirstCardUnlock";
        public const string StructZoneFirstCardUnlockTimeset_Update = "StructZoneFirstCardUnlockTimeset_Update";
        public const string StrTimesetName = "StrTimesetName";
        public const string WriteAuditTrail286 = "WriteAuditTrail286";
        public const string StructZoneFirstCardUnlock_Delete_256 = "StructZoneFirstCardUnlock_Delete_256";
        public const string deleteDoor = "deleteDoor";
        public const string StructZoneFirstCardUnlock_Insert_256 = "StructZoneFirstCardUnlock_Insert_256";
        public const string structFirstCardDoorID = "structFirstCardDoorID";
        public const string WriteAuditTrail258 = "WriteAuditTrail258";
        public const string structFirstCardUnlockUserID = "structFirstCardUnlockUserID";
        public const string WriteAuditTrail259 = "WriteAuditTrail259";
        public const string deleteUser2 = "deleteUser2";
        public const string WriteAuditTrail260 = "WriteAuditTrail260";
        public const string createUser2 = "createUser2";
        public const string SetViewFlag300 = "SetViewFlag300";
        public const string SetViewFlag300_Detail = "SetViewFlag300_Detail";
        public const string SetViewHeaderChecked332 = "SetViewHeaderChecked332";
        public const string SetViewHeaderChecked332_Detail = "SetViewHeaderChecked332_Detail";
        public const string SetViewChecked355 = "SetViewChecked355";
        public const string SetViewChecked355_Detail = "SetViewChecked355_Detail";
        public const string HeaderButton_Click389 = "HeaderButton_Click389";
        public const string HeaderButton_Click389_Detail = "HeaderButton_Click389_Detail";
        public const string KeyF11 = "KeyF11";
        public const string KeyF12 = "KeyF12";
        public const string KeyF9 = "KeyF9";
        public const string KeyF10 = "KeyF10";
        public const string grdUser_SelectedItemChanged400 = "grdUser_SelectedItemChanged400";
        public const string grdUser_SelectedItemChanged400_Detail = "grdUser_SelectedItemChanged400_Detail";
        public const string SetViewFlag1418 = "SetViewFlag1418";
        public const string SetViewFlag1418_Detail = "SetViewFlag1418_Detail";
        public const string SetViewHeaderChecked1451 = "SetViewHeaderChecked1451";
        public const string SetViewHeaderChecked1451_Detail = "SetViewHeaderChecked1451_Detail";
        public const string SetViewChecked1479 = "SetViewChecked1479";
        public const string SetViewChecked1479_Detail = "SetViewChecked1479_Detail";
        public const string HeaderButton_Click1513 = "HeaderButton_Click1513";
        public const string HeaderButton_Click1513_Detail = "HeaderButton_Click1513_Detail";
        public const string grdDoor_SelectedItemChanged541 = "grdDoor_SelectedItemChanged541";
        public const string grdDoor_SelectedItemChanged541_Detail = "grdDoor_SelectedItemChanged541_Detail";

        /// <summary>
        /// Module names sit in a nested static class, reached as SourceFiles.Modules.Add215 and so
        /// on, and their values also equal their names.
        /// </summary>
        public static class Modules
        {
            public const string Add215 = "Add215";
            public const string FirstCardUnlock256 = "FirstCardUnlock256";
            public const string Udid231 = "Udid231";
            public const string WriteAuditTrail257 = "WriteAuditTrail257";
        }
    }
}
