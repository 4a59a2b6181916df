namespace Ingress.User
{
    /// <summary>
    /// State that winUploadUser's pieces read and write and that none of them declares.
    /// </summary>
    public partial class winUploadUser
    {
        // The kinds of data chosen on the export panel, and whether devices that are to be
        // activated take the upload too.
        private bool is_Fp, is_Face, is_Card, is_UserInfo, is_Photo, is_Access, is_ActNew;

        // Per run: users, cards, photos, fingers, faces and access sent (tg), succeeded (ts, tsg)
        // and users updated (tu).
        private int tgUsers, tgCard, tgPhotos, tgFingers, tgFaces, tgAccess;
        private int tsAccess, tsgCard, tsgPhotos, tsFingers, tsFaces, tuUsers;
        private int iFailedCount;

        // Outcome of the last card, fingerprint and face steps of one device.
        private bool bCardResult, bFpResult, bFaceResult;
        private bool hasPhoto;
        private bool populateFp, populateCard;
        private bool isWDMSConnected;

        // What was sent and what failed for the device in hand.
        private string sSuccessSummary = string.Empty;
        private string sFailedSummary = string.Empty;
    }
}
