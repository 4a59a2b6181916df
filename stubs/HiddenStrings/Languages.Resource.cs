// Stand-in for the hidden-string class Languages.Resource: each message key is given by name, its
// placeholder is the name; nothing decoded.
namespace Languages
{
    public static class Resource
    {
        public const string Additionfinger = nameof(Additionfinger);
        public const string CardCountUpdated = nameof(CardCountUpdated);
        public const string CardNothingChange = nameof(CardNothingChange);
        public const string ErrorDeletingUsers = nameof(ErrorDeletingUsers);
        public const string FaceDataImport = nameof(FaceDataImport);
        public const string FaceExtraction = nameof(FaceExtraction);
        public const string FingerCountUpdated = nameof(FingerCountUpdated);
        public const string FingerFaceUp = nameof(FingerFaceUp);
        public const string NoDataImported = nameof(NoDataImported);
        public const string NumberUsersRemoved = nameof(NumberUsersRemoved);
        public const string OperationIsImpossible = nameof(OperationIsImpossible);
        public const string PersonelNothingChange = nameof(PersonelNothingChange);
        public const string PersonnCountUpdated = nameof(PersonnCountUpdated);
        public const string ReceivingData = nameof(ReceivingData);
        public const string SpecifyTemplate = nameof(SpecifyTemplate);
        public const string TemplateUpdated = nameof(TemplateUpdated);
        public const string UsersNotRegisteredDoYouWantToDeleteThem = nameof(UsersNotRegisteredDoYouWantToDeleteThem);
        public const string fingerprint = nameof(fingerprint);
        public const string person_not_updated = nameof(person_not_updated);
        public const string person_updated = nameof(person_updated);
    }
}
