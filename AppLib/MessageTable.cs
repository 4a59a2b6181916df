namespace AppLib
{
    /// <summary>Keys of the device update messages, looked up in the chosen language.</summary>
    public static partial class MessageTable
    {
        public const string UpdateDevice_DoDelete = "UpdateDevice_DoDelete";
        public const string UpdateDevice_Delete_Success = "UpdateDevice_Delete_Success";
        public const string UpdateDevice_Delete_Unsuccess = "UpdateDevice_Delete_Unsuccess";
        public const string InsertDevice_Number = "InsertDevice_Number";
    }
}
