using System.Collections.Generic;
using System.Data;

namespace Ingress.User
{
    /// <summary>
    /// State that ImportFromDevice's pieces read and write and that none of them declares.
    /// </summary>
    public partial class ImportFromDevice
    {
        // Status log: paragraphs written so far, the key held over the grid, the chosen department.
        private int stepCount;
        private string pressedKey = "";
        private int departmentNo;
        // User IDs checked in the grid, and the IDs the import link is allowed for.
        private List<string> checkedUserIDs = new List<string>();
        private List<string> newUserIDs = new List<string>();
        // Set when the load timer elapses; set when every device has been read.
        private bool timerElapsed;
        private bool isDeviceRead;
        private bool hasInvalidUserId;

        private DataTable dtStatus;
        private DataTable dtUnregisteredUsers = new DataTable();
        private DataTable ZKEMsignattureColorCodes = new DataTable();
        private DataTable dtApiUsers = new DataTable();
        private DataTable dtLoadedUsers = new DataTable();

        // Progress and result counters of the import runs.
        private int progressIndex;
        private int rejectedCount, successCount, failureCount, cardUpdatedCount, photoUpdatedCount, photoFailedCount;
        private int importedPalmCount, failedPalmCount, miscCount1, miscCount2;
        private int updatedPersonCount, notUpdatedPersonCount, updatedFingerCount, updatedCardCount, updatedFaceCount, updatedPhotoCount;
        private int updatedFingerTemplateCount, updatedFaceTemplateCount, specifiedTemplateCount, additionalFingerCount;
        private int fingerprintSuccessCount, fingerprintFailCount, facePhotoSuccessCount, facePhotoFailCount;
        private int faceSuccessCount, faceFailCount, fpSuccessCount, fpFailCount;
    }
}
