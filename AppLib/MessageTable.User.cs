namespace AppLib
{
    /// <summary>Keys of the messages the user module's device screens look up.</summary>
    public static partial class MessageTable
    {
        public const string SQLFunction_NotExecute = "SQLFunction_NotExecute";
        public const string Process_Handler_Error = "Process_Handler_Error";
        public const string UpdateDevice_Delete_Complete = "UpdateDevice_Delete_Complete";
        public const string UpdateDevice_Only_Complete = "UpdateDevice_Only_Complete";
        public const string UpdateDevice_Operate_Complete = "UpdateDevice_Operate_Complete";
    }
}
