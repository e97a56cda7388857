namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Texts of enum values that are shown translated: each is the English text passed to
    /// Translator.GetString and also the key kept with the value.
    /// </summary>
    public static class LocaleKey
    {
        public const string EnumDocumentType_IDCard = "ID card";
        public const string EnumDocumentType_DriverLicense = "Driver license";
        public const string EnumDocumentType_Passport = "Passport";
        public const string EnumDocumentType_VoterNumber = "Voter number";
        public const string EnumGender_Male = "Male";
        public const string EnumGender_Female = "Female";
    }
}
