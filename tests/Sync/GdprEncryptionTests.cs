using System.Reflection;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Sync.Common.GDPR;
using Xunit;

namespace Tests.Sync
{
    /// <summary>
    /// The group's GDPR settings, as the sync service sends them, are joined by the app's DataEncryptionHelper: partner
    /// fields are stored encrypted (ClientEncryptionProvider) and read back plain.
    /// </summary>
    [Collection("Database")]
    public class GdprEncryptionTests
    {
        /// <summary>
        /// Only PartnerName and PartnerAddress are listed, so these are the fields that get
        /// encrypted.
        /// </summary>
        private const string Settings = "{\"FieldSettings\":[" +
            "{\"Field\":\"PartnerName\",\"Algorithm\":\"AES\",\"IV\":\"AAECAwQFBgcICQoLDA0ODw==\",\"Key\":\"ICEiIyQlJicoKSorLC0uLzAxMjM0NTY3ODk6Ozw9Pj8=\"}," +
            "{\"Field\":\"PartnerAddress\",\"Algorithm\":\"AES\",\"IV\":\"AAECAwQFBgcICQoLDA0ODw==\",\"Key\":\"ICEiIyQlJicoKSorLC0uLzAxMjM0NTY3ODk6Ozw9Pj8=\"}]}";

        private static void Call(string method, params object[] args)
        {
            // The helper is reached by reflection through the assembly's name; a missing type
            // throws here.
            Assembly.Load("005_LanviTia").GetType("Warehouse.Sync.DataEncryptionHelper", true)
                .GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void PartnerFieldsAreStoredEncryptedAndFoundByName()
        {
            Call("AttachHandlers", JsonConvert.DeserializeObject<GDPRSettingsDescription>(Settings));
            Partner stored;
            try
            {
                var partner = new Partner { Name = "Gdpr Client", Address = "Rustaveli 1" }.CommitChanges();
                Assert.Equal("Rustaveli 1", Partner.GetById(partner.Id).Address);
                // The lookup by name still finds the partner although its name is stored
                // encrypted.
                Assert.Equal(partner.Id, Partner.GetByName("Gdpr Client").Id);
                // With the handlers detached, reading the partner again returns the stored text.
                // The finally block detaches them a second time for the case where an assert fails
                // first.
                Call("DetachHandlers");
                stored = Partner.GetById(partner.Id);
            }
            finally
            {
                Call("DetachHandlers");
            }

            Assert.StartsWith("**", stored.Name);
            Assert.StartsWith("**", stored.Address);
        }
    }
}
