using System.IO;
using System.Windows;

namespace Ingress
{
    /// <summary>
    /// The import's state: the folders it unpacks the TCMS file into and reads from, the run's
    /// flags and the progress helpers.
    /// </summary>
    public partial class wTCMSMigrationWizard
    {
        // The folder the TCMS file is unpacked into (removed again on close), and the folder of
        // its db.xml that the data is read from.
        private readonly string sExtractFolder = Path.Combine(Path.GetTempPath(), "TCMSMigration");
        private string sSourceFolder = string.Empty;

        // Whether the import runs (closing is refused meanwhile) and whether it succeeded.
        private bool bMigrating;
        private bool bMigrationSucceeded;

        // The key last pressed in the user grid ("Space", "Insert", ...; empty once released).
        private string sLastKey = string.Empty;

        // The source's company details and settings as the import reads them.
        private string sEncodingType = string.Empty;
        private string CCCcxDMYJW = string.Empty;
        private string WxxcZ1qRWG = string.Empty;

        // Whether the source's check was made, and its answer.
        private bool bAllUsersSelected;
        private int iSelectedUserCount;

        /// <summary>The names under which a user's own settings are kept (clsFuncs.UpdateUserSettings).</summary>
        private static class SettingName
        {
            public const string USE_START_DATE = "USE_START_DATE";
            public const string USE_END_DATE = "USE_END_DATE";
            public const string DATE_OF_BIRTH = "DATE_OF_BIRTH";
            public const string USER_IMAGE = "USER_IMAGE";
            public const string USING_IMAGE = "USING_IMAGE";
        }

        /// <summary>The department the imported users without one are put under.</summary>
        private static class wTCMSSetting
        {
            public const string DefaultDepartmentName = "DefaultDepartmentName";
        }

        /// <summary>The data is read from the folder of the unpacked file's db.xml.</summary>
        private void SetSourceFile()
        {
            Src_Dirtectory = sSourceFolder + "\\";
        }

        private void SetProgressMaximum(int maximum)
        {
            prgMigrate.Maximum = maximum;
        }

        /// <summary>A pause between the import's steps in which the window draws itself.</summary>
        private void Delay()
        {
            DoEvents();
        }
    }
}
