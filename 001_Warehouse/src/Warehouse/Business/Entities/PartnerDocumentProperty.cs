/*
 * Models a partner's identity document on top of the generic property storage, with Type kept in
 * IntValue, Number in StringValue and ExpirationDate in DateValue. The constructor sets the
 * document TypeId. GetAllTypes supplies rows of id, locale key and translated text for a lookup
 * list, so the numbers shown to the user match the stored enum values.
 */
using System;
using System.Text;

namespace Warehouse.Business.Entities
{
    public class PartnerDocumentProperty : PartnerProperty
    {
        public enum DocumentType
        {
            IDCard,
            DriverLicense,
            Passport,
            VoterNumber,
            BirthCertificate,

            /// <summary>
            /// The national identity card: the same stored value as IDCard.
            /// </summary>
            NationalID = IDCard
        }

        public static Guid StaticTypeId = new Guid("50616E6E-6572-4162-6972-746864617903");

        public PartnerDocumentProperty()
            : base()
        {
            TypeId = StaticTypeId;
        }

        public DocumentType Type
        {
            // An unset IntValue reads as 0, so a new document reports IDCard, which NationalID
            // shares.
            get => (DocumentType)(IntValue ?? 0);
            // The enum is stored as a long, so Passport is written as 2.
            set => IntValue = (long)value;
        }

        public string Number
        {
            get => StringValue;
            set => StringValue = value;
        }

        public DateTime? ExpirationDate
        {
            get => DateValue;
            set => DateValue = value;
        }

        /// <summary>
        /// Get the enum values as tuples for display in lookup combo box.
        /// </summary>
        /// <returns></returns>
        public static Tuple<int, string, string>[] GetAllTypes()
        {
            // Each row pairs the enum value as an int with its locale key and that key's
            // translated text for the combo box.
            return new []
            {
                new Tuple<int, string, string>((int)DocumentType.IDCard, LocaleKey.EnumDocumentType_IDCard, Translator.GetString(LocaleKey.EnumDocumentType_IDCard)),
                new Tuple<int, string, string>((int)DocumentType.DriverLicense, LocaleKey.EnumDocumentType_DriverLicense, Translator.GetString(LocaleKey.EnumDocumentType_DriverLicense)),
                new Tuple<int, string, string>((int)DocumentType.Passport, LocaleKey.EnumDocumentType_Passport, Translator.GetString(LocaleKey.EnumDocumentType_Passport)),
                new Tuple<int, string, string>((int)DocumentType.VoterNumber, LocaleKey.EnumDocumentType_VoterNumber, Translator.GetString(LocaleKey.EnumDocumentType_VoterNumber)),
            };
        }
    }
}
