#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Warehouse.Business;
using Warehouse.Data;

#endregion

namespace Warehouse.Sync.Common.GDPR
{
	/// <summary>
	/// Encrypts and decrypts the configured personal-data fields as they are serialized to or read
	/// from the database. Stored ciphertext is "**" followed by Base64, and that prefix is how
	/// values are told apart from plain text.
	/// </summary>
	public class ClientEncryptionProvider
	{
		#region Variables & Constructors

		/// <summary>
		/// One instance is shared by every provider and thread. It must only be touched inside
		/// lock(_aes), because the IV and Key are set on it just before each transform is created.
		/// </summary>
		private static readonly AesCryptoServiceProvider _aes = new AesCryptoServiceProvider();

		
		private static readonly HashSet<DataField> _encryptedDataFieldsForPartner = new HashSet<DataField>
		{
			DataField.PartnerName,
			DataField.PartnerName2,
			DataField.PartnerLiablePerson,
			DataField.PartnerLiablePerson2,
			DataField.PartnerBankAccount,
			DataField.PartnerTaxNumber,
			DataField.PartnerAddress,
			DataField.PartnerAddress2,
			DataField.PartnerCity,
			DataField.PartnerCity2,
			DataField.PartnerEmail,
			DataField.PartnerPhone,
			DataField.PartnerPhone2,
			DataField.PartnerNote1,
			DataField.PartnerNote2,
			DataField.OperationPartnerName,
			DataField.OperationPartnerName2,
			DataField.OperationPartnerLiablePerson,
			DataField.OperationPartnerLiablePerson2,
			DataField.OperationPartnerBankAccount,
			DataField.OperationPartnerTaxNumber,
			DataField.OperationPartnerAddress,
			DataField.OperationPartnerAddress2,
			DataField.OperationPartnerCity,
			DataField.OperationPartnerCity2,
			DataField.OperationPartnerEmail,
			DataField.OperationPartnerPhone,
			DataField.OperationPartnerPhone2,
			DataField.OperationPartnerNote1,
			DataField.OperationPartnerNote2,
			DataField.OperationCompanyName,
			DataField.OperationCompanyName2,
			DataField.OperationCompanyLiablePerson,
			DataField.OperationCompanyLiablePerson2,
			DataField.OperationCompanyBankAccount,
			DataField.OperationCompanyTaxNumber,
			DataField.OperationCompanyAddress,
			DataField.OperationCompanyAddress2,
			DataField.OperationCompanyCity,
			DataField.OperationCompanyCity2,
			DataField.OperationCompanyEmail,
			DataField.OperationCompanyPhone,
			DataField.OperationCompanyPhone2,
			DataField.OperationCompanyNote1,
			DataField.OperationCompanyNote2,
			DataField.CompanyName,
			DataField.CompanyName2,
			DataField.CompanyLiablePerson,
			DataField.CompanyLiablePerson2,
			DataField.CompanyBankAccount,
			DataField.CompanyTaxNumber,
			DataField.CompanyAddress,
			DataField.CompanyAddress2,
			DataField.CompanyCity,
			DataField.CompanyCity2,
			DataField.CompanyEmail,
			DataField.CompanyPhone,
			DataField.CompanyPhone2,
			DataField.CompanyNote1,
			DataField.CompanyNote2
		};

		private static readonly HashSet<DataField> _encryptedDataFieldsForPartnerProperty = new HashSet<DataField>
		{
			DataField.PartnerCardNumber
		};

		private static readonly HashSet<DataField> _encryptedDataFieldsForUser = new HashSet<DataField>
		{
			DataField.UserName,
			DataField.UserName2,
			DataField.OperationUserName,
			DataField.OperationUserName2,
			DataField.OperationOperatorName,
			DataField.OperationOperatorName2
		};

		private static readonly HashSet<DataField> _encryptedDataFieldsForUserProperty = new HashSet<DataField>
		{
			DataField.UserCardNumber
		};

		/// <summary>
		/// The union of all four sets without the name fields, so it holds card numbers, addresses,
		/// contacts, bank, tax and note fields.
		/// </summary>
		private static readonly HashSet<DataField> _allSensitiveInformation = new HashSet<DataField>(
			_encryptedDataFieldsForPartner.Union(_encryptedDataFieldsForPartnerProperty)
				.Union(_encryptedDataFieldsForUser)
				.Union(_encryptedDataFieldsForUserProperty)
				.Except(
					new[]
				{
					DataField.PartnerName, DataField.PartnerName2, DataField.OperationPartnerName, DataField.OperationPartnerName2,
					DataField.OperationCompanyName, DataField.OperationCompanyName2, DataField.CompanyName, DataField.CompanyName2,
					DataField.UserName, DataField.UserName2, DataField.OperationUserName, DataField.OperationUserName2,
					DataField.OperationOperatorName, DataField.OperationOperatorName2
				}));


		/// <summary>
		/// These return the live static sets. A caller that changes one changes it for every
		/// instance, including the filtering done in the constructor.
		/// </summary>
		public static HashSet<DataField> PartnerEncryptedColumns => _encryptedDataFieldsForPartner;

		public static HashSet<DataField> PartnerPropertyEncryptedColumns =>
			_encryptedDataFieldsForPartnerProperty;

		public static HashSet<DataField> UserEncryptedColumns => _encryptedDataFieldsForUser;

		public static HashSet<DataField> UserPropertyEncryptedColumns =>
			_encryptedDataFieldsForUserProperty;

		public static HashSet<DataField> AllSensitiveInformationColumns => _allSensitiveInformation;

		public ClientEncryptionProvider(IEnumerable<FieldSettingsDescription> fieldSettings)
		{
			// A setting for PartnerName, PartnerLiablePerson, PartnerBankAccount,
			// PartnerTaxNumber, PartnerAddress, PartnerCity, PartnerEmail, PartnerPhone,
			// PartnerNote1 or UserName is expanded by Replicate over its sibling fields. Any other
			// setting passes through unchanged. ToDictionary throws if two of the resulting
			// settings share a Field.
			_genericFieldSettings = fieldSettings
				.SelectMany(
					setting =>
						(setting.Field.StrongField == DataField.PartnerName)
						? setting.Replicate(
							new[]
							{
								DataField.PartnerName2,
								DataField.OperationPartnerName,
								DataField.OperationPartnerName2,
								DataField.OperationCompanyName,
								DataField.OperationCompanyName2,
								DataField.CompanyName,
								DataField.CompanyName2
							})
					: (setting.Field.StrongField == DataField.PartnerLiablePerson)
						? setting.Replicate(
							new[]
							{
								DataField.PartnerLiablePerson2,
								DataField.OperationPartnerLiablePerson,
								DataField.OperationPartnerLiablePerson2,
								DataField.OperationCompanyLiablePerson,
								DataField.OperationCompanyLiablePerson2,
								DataField.CompanyLiablePerson,
								DataField.CompanyLiablePerson2
							})
					: (setting.Field.StrongField == DataField.PartnerBankAccount)
						? setting.Replicate(
							new[]
							{
								DataField.OperationPartnerBankAccount,
								DataField.OperationCompanyBankAccount,
								DataField.CompanyBankAccount
							})
					: (setting.Field.StrongField == DataField.PartnerTaxNumber)
						? setting.Replicate(
							new[]
							{
								DataField.OperationPartnerTaxNumber,
								DataField.OperationCompanyTaxNumber,
								DataField.CompanyTaxNumber
							})
					: (setting.Field.StrongField == DataField.PartnerAddress)
						? setting.Replicate(
							new[]
							{
								DataField.PartnerAddress2,
								DataField.OperationPartnerAddress,
								DataField.OperationPartnerAddress2,
								DataField.OperationCompanyAddress,
								DataField.OperationCompanyAddress2,
								DataField.CompanyAddress,
								DataField.CompanyAddress2
							})
					: (setting.Field.StrongField == DataField.PartnerCity)
						? setting.Replicate(
							new[]
							{
								DataField.PartnerCity2,
								DataField.OperationPartnerCity,
								DataField.OperationPartnerCity2,
								DataField.OperationCompanyCity,
								DataField.OperationCompanyCity2,
								DataField.CompanyCity,
								DataField.CompanyCity2
							})
					: (setting.Field.StrongField == DataField.PartnerEmail)
						? setting.Replicate(
							new[]
							{
								DataField.OperationPartnerEmail,
								DataField.OperationCompanyEmail,
								DataField.CompanyEmail
							})
					: (setting.Field.StrongField == DataField.PartnerPhone)
						? setting.Replicate(
							new[]
							{
								DataField.PartnerPhone2,
								DataField.OperationPartnerPhone,
								DataField.OperationPartnerPhone2,
								DataField.OperationCompanyPhone,
								DataField.OperationCompanyPhone2,
								DataField.CompanyPhone,
								DataField.CompanyPhone2
							})
					: (setting.Field.StrongField == DataField.PartnerNote1)
						? setting.Replicate(
							new[]
							{
								DataField.PartnerNote2,
								DataField.OperationPartnerNote1,
								DataField.OperationPartnerNote2,
								DataField.OperationCompanyNote1,
								DataField.OperationCompanyNote2,
								DataField.CompanyNote1,
								DataField.CompanyNote2
							})
					: (setting.Field.StrongField == DataField.UserName)
						? setting.Replicate(
							new[]
							{
								DataField.UserName2,
								DataField.OperationUserName,
								DataField.OperationUserName2,
								DataField.OperationOperatorName,
								DataField.OperationOperatorName2
							})
					: new[] {setting})
				.ToDictionary(setting => setting.Field, setting => setting);
			// These per-entity maps are subsets of the generic map, selected by StrongField
			// membership in the matching static set.
			_partnerFieldSettings = _genericFieldSettings.Where(
					pair => _encryptedDataFieldsForPartner.Contains(
						pair.Key.StrongField))
				.ToDictionary(
					pair => pair.Key, pair => pair.Value);
			_partnerPropertyFieldSettings = _genericFieldSettings
				.Where(
					pair => _encryptedDataFieldsForPartnerProperty.Contains(
						pair.Key.StrongField))
				.ToDictionary(
					pair => pair.Key, pair => pair.Value);
			_userFieldSettings = _genericFieldSettings.Where(
					pair => _encryptedDataFieldsForUser.Contains(
						pair.Key.StrongField))
				.ToDictionary(
					pair => pair.Key, pair => pair.Value);
			_userPropertyFieldSettings = _genericFieldSettings
				.Where(
					pair => _encryptedDataFieldsForUserProperty.Contains(
						pair.Key.StrongField))
				.ToDictionary(
					pair => pair.Key, pair => pair.Value);
		}
		#endregion

		private readonly Dictionary<DbField, FieldSettingsDescription> _genericFieldSettings;
		private readonly Dictionary<DbField, FieldSettingsDescription> _partnerFieldSettings;
		private readonly Dictionary<DbField, FieldSettingsDescription> _partnerPropertyFieldSettings;
		private readonly Dictionary<DbField, FieldSettingsDescription> _userFieldSettings;
		private readonly Dictionary<DbField, FieldSettingsDescription> _userPropertyFieldSettings;

		public bool HasSettings => _genericFieldSettings.Count > 0;
		public bool HasPartnerSettings => _partnerFieldSettings.Count > 0;

		public bool HasPartnerPropertySettings => _partnerPropertyFieldSettings.Count > 0;

		public bool HasUserSettings => _userFieldSettings.Count > 0;

		public bool HasUserPropertySettings => _userPropertyFieldSettings.Count > 0;

		public void OnGenericPropertyDeserialized(DbFieldEventArgs eventArgs) =>
			OnPropertyDecrypted(_genericFieldSettings, eventArgs);

		public void OnGenericPropertySerialized(DbFieldEventArgs eventArgs) =>
			OnPropertyEncrypted(_genericFieldSettings, eventArgs);

		/// <summary>
		/// Any field with a setting is reported as modified, whatever its value.
		/// </summary>
		public void OnGenericPropertyCheckingIsModified(DbFieldEventArgs eventArgs) =>
			eventArgs.Value = _genericFieldSettings.ContainsKey(eventArgs.Field);

		public void PartnerOnPropertyDeserialized(DbFieldEventArgs eventArgs) =>
			OnPropertyDecrypted(_partnerFieldSettings, eventArgs);

		public void PartnerOnPropertySerialized(DbFieldEventArgs eventArgs) =>
			OnPropertyEncrypted(_partnerFieldSettings, eventArgs);

		public void PartnerPropertyOnPropertyDeserialized(DbFieldEventArgs eventArgs) =>
			OnPropertyDecrypted(_partnerPropertyFieldSettings, eventArgs);

		public void PartnerPropertyOnPropertySerialized(DbFieldEventArgs eventArgs) =>
			OnPropertyEncrypted(_partnerPropertyFieldSettings, eventArgs);

		public void UserOnPropertyDeserialized(DbFieldEventArgs eventArgs) =>
			OnPropertyDecrypted(_userFieldSettings, eventArgs);

		public void UserOnPropertySerialized(DbFieldEventArgs eventArgs) =>
			OnPropertyEncrypted(_userFieldSettings, eventArgs);

		public void UserPropertyOnPropertyDeserialized(DbFieldEventArgs eventArgs) =>
			OnPropertyDecrypted(_userPropertyFieldSettings, eventArgs);

		public void UserPropertyOnPropertySerialized(DbFieldEventArgs eventArgs) =>
			OnPropertyEncrypted(_userPropertyFieldSettings, eventArgs);

		private static void OnPropertyDecrypted(
			Dictionary<DbField, FieldSettingsDescription> settings,
			DbFieldEventArgs eventArgs)
		{
			FieldSettingsDescription setting;
			// Null values and fields without a setting are left untouched. Any other value is read
			// through ToString, so the result is always a string.
			if(settings.TryGetValue(eventArgs.Field, out setting)
				&& (eventArgs.Value != null))
				eventArgs.Value = DecryptString(
					setting,
					eventArgs.Value.ToString());
		}

		private static void OnPropertyEncrypted(
			Dictionary<DbField, FieldSettingsDescription> settings,
			DbFieldEventArgs eventArgs)
		{
			FieldSettingsDescription setting;
			if(settings.TryGetValue(eventArgs.Field, out setting)
				&& (eventArgs.Value != null))
				eventArgs.Value = EncryptString(
					setting,
					eventArgs.Value.ToString(),
					eventArgs.MaxLength);
		}

		private static string EncryptString(
			FieldSettingsDescription setting,
			string value,
			int? maxLength)
		{
			// Empty and whitespace-only values are stored as they are, never encrypted.
			if(string.IsNullOrWhiteSpace(value)) return value;
			// A value that already carries the "**" prefix followed by valid Base64 is treated as
			// encrypted and returned as is, so it is never encrypted twice. Plain text of that
			// shape is also left unencrypted.
			if(value.StartsWith("**")
				&& Str.IsBase64(value.Substring(2))) return value;
			try
			{
				string encrypted;
				while(true)
				{
					ICryptoTransform encryptor;
					byte[] encryptedBytes;
					switch(setting.Algorithm)
					{
						case "AES":
							// The key and IV are set and the encryptor is created under one lock.
							// Without it, another thread could swap the key between these steps.
							// The encryption itself runs outside the lock on the transform created
							// here.
							lock(_aes)
							{
								_aes.IV = setting.IV;
								_aes.Key = setting.Key;
								encryptor = _aes.CreateEncryptor();
							}

							encryptedBytes = Encryption.EncryptArray(
								Encoding.UTF8.GetBytes(value), encryptor);
							encrypted = "**" + Convert.ToBase64String(encryptedBytes);
							// If the column limit would be exceeded, one character is dropped from
							// the plain text and encryption is retried. Example: 32 cipher bytes
							// give 44 Base64 characters plus the 2-character prefix, which is 46
							// and too long for a 40-character column. Once the text is empty the
							// loop stops, and that ciphertext is returned even if it is still
							// longer than maxLength.
							if(maxLength != null
								&& ((encrypted.Length > maxLength.Value)
									&& (value.Length > 0)))
							{
								value = value.Substring(0, value.Length - 1);
								continue;
							}

							break;
						// An algorithm other than "AES" leaves the value unencrypted.
						default:
							return value;
					}

					break;
				}

				return encrypted;
			}
			catch(Exception)
			{
				throw;
			}
		}

		private static string DecryptString(FieldSettingsDescription setting, string value)
		{
			if(string.IsNullOrWhiteSpace(value)) return value;
			// Only values marked with "**" followed by valid Base64 are decrypted. Any other
			// stored text is returned as it is.
			if(!(value.StartsWith("**")
				&& Str.IsBase64(value.Substring(2)))) return value;
			try
			{
				ICryptoTransform decryptor;
				byte[] decryptedBytes;
				switch(setting.Algorithm)
				{
					case "AES":
						lock(_aes)
						{
							_aes.IV = setting.IV;
							_aes.Key = setting.Key;
							decryptor = _aes.CreateDecryptor();
						}

						// The Base64 part starts after the 2-character prefix.
						decryptedBytes = Encryption.DecryptArray(
							Convert.FromBase64String(value.Substring(2)), decryptor, false);
						return Encoding.UTF8.GetString(decryptedBytes);
					default:
						return value;
				}
			}
			catch(Exception)
			{
				// Any decryption failure, such as a wrong key or corrupt data, returns the stored
				// text unchanged instead of throwing.
				return value;
			}
		}
	}
}
