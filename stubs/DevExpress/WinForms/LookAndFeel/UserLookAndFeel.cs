// Stand-in for DevExpress Windows Forms (DevExpress.LookAndFeel.UserLookAndFeel): keeps the skin name it is given.
namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public string SkinName { get; set; } = string.Empty;

        public void SetSkinStyle(string skinName)
        {
            SkinName = skinName;
        }
    }
}
