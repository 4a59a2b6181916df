namespace Ingress.Languages
{
    /// <summary>
    /// Language keys of the messages ImportFromDevice shows after an import (looked up through
    /// clsFuncs.PopulateMultilangual).
    /// </summary>
    public static class Resource
    {
        public const string Additionfinger = "Additionfinger";
        public const string CardCountUpdated = "CardCountUpdated";
        public const string CardNothingChange = "CardNothingChange";
        public const string ErrorDeletingUsers = "ErrorDeletingUsers";
        public const string FaceDataImport = "FaceDataImport";
        public const string FaceExtraction = "FaceExtraction";
        public const string FingerCountUpdated = "FingerCountUpdated";
        public const string FingerFaceUp = "FingerFaceUp";
        public const string NoDataImported = "NoDataImported";
        public const string NumberUsersRemoved = "NumberUsersRemoved";
        public const string OperationIsImpossible = "OperationIsImpossible";
        public const string PersonelNothingChange = "PersonelNothingChange";
        public const string PersonnCountUpdated = "PersonnCountUpdated";
        public const string ReceivingData = "ReceivingData";
        public const string SpecifyTemplate = "SpecifyTemplate";
        public const string TemplateUpdated = "TemplateUpdated";
        public const string UsersNotRegisteredDoYouWantToDeleteThem = "UsersNotRegisteredDoYouWantToDeleteThem";
        public const string fingerprint = "fingerprint";
        public const string person_not_updated = "person_not_updated";
        public const string person_updated = "person_updated";
    }
}
