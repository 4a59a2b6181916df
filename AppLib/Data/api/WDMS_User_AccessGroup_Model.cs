namespace AppLib.Data.api
{
    public class WDMS_User_AccessGroup_Model
    {
        public string AccessGroup_Id { get; set; }
        public string UserId { get; set; }
    }
}
