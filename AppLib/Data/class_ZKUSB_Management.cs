namespace AppLib.Data
{
    /// <summary>
    /// Reads the files that a terminal writes to a USB disk (its users, templates, photos and
    /// attendance logs). The attendance log import reads the log files itself and keeps one of
    /// these for the disk it works on.
    /// </summary>
    public class class_ZKUSB_Management
    {
    }
}
