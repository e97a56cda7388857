/*
 * Verifies signed license files and decides which kinds of license the device holds. LicenseHelper
 * reads each license file, checks its RSA signature with a public key chosen by the file's first
 * byte, and unpacks the license from XML or JSON. It drops files that fail and deletes them from
 * disk. A license's challenge code is checked against an MD5 code built from this device's
 * hardware details, gathered from MediaDrm, telephony, Android ID and network interfaces.
 * LicenseExtensions adds date and type checks, plus database size limits for starter licenses. The
 * static Has* properties cache their answers until RefreshLicensingStatus clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Licensing;
using Android.Media;
using Android.Provider;
using Java.Util;
using ErrorHandling = Warehouse.Business.ErrorHandling;
using ErrorSeverity = Warehouse.Business.ErrorSeverity;
using RSAKeyInfo = Warehouse.Business.Licensing.RSAKeyInfo;

namespace LanviTia
{
	class LicenseHelper
	{
		/// <summary>
		/// Holds only licenses that passed signature and parsing checks; FileName and Serialized
		/// are filled in by the constructor.
		/// </summary>
		private readonly List<License> licenses = new List<License>();
		internal IList<License> Licenses { get => licenses; }

		/// <summary>
		/// Public keys indexed by the key id stored in byte 0 of a license file. Version selects
		/// XML (1) or JSON (2) decoding, and SignLength is how many signature bytes follow the id.
		/// A non-null ExpirationDate rejects licenses whose IssuedDate is later than it; null puts
		/// no limit on the issue date.
		/// </summary>
		static readonly Dictionary<int, RSAKeyInfo> pubKeys = new Dictionary<int, RSAKeyInfo>
		{
			{
				1, new RSAKeyInfo(1, 128, 1024, "<RSAKeyValue><Modulus>zVMGO9p57xYFWGk+i72d5AqufnC5DXUF8KCedsUtXVP0gVMP00gsUPuwQ7rNoLJS3i1EdMHTb8bWVWUnuKFX+6QVBa1Xp+EiNJYkMJ/xTgXeeVDzMvqU4KnoBqKhTAtqJFcykOqKBm/Ys/KQP8Zo3XLX8Y7vBgatlPLY4tSdVMU=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", new DateTime(2010, 7, 1))
			},
			{
				2, new RSAKeyInfo(1, 128, 1024, "<RSAKeyValue><Modulus>xdHbX2FJpQJNHGaekns1WnwWL/EkkkyoG6DfMpcVnYjAgJXrBTEtJRMsNitQjeBkz52V/fXU8bEcjbOK1s60wNef9T0NDYw5dwZ4ugN/J0qp6x4VW8qZGMU8DJB9kzwFDkcnMuXclBJbduWDu6ib5ntqdS+XmEvy2F16DW/zBmM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", new DateTime(2011, 7, 1))
			},
			{
				3, new RSAKeyInfo(1, 128, 1024, "<RSAKeyValue><Modulus>lrzd2qtAvErAoTxp/w4tCQX6S23Xn938xVCJ/vLvqxGTAZx/v6O2tk6KnookiZkAp/zVah1SRLiCr2s8PhZQTjH68GjuxKnLZbgQJgRHPGGDWj0f7TB598YlcjqIAsrzzQcZO+WF8YLCOtNYEhM+6QzBYlgU0QhydAJJNSrExn8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", new DateTime(2012, 7, 1))
			},
			{
				4, new RSAKeyInfo(1, 128, 1024, "<RSAKeyValue><Modulus>qvE37f1Lgn9lPkrDVzPHGty33W5zHkogrhHQqNDv9KUGwV14ee+26UCb9WGeD0qsXToseYa7q09tVcyJffaDJF3MwM0sg2V6vuUaklJ0H2eVzDJPfvVxEH/iQ0g/9g8nqjLspAoSBbSf+aCZK0Cvb53zHmm2xc8Sz3Ym6TJgYhs=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", new DateTime(2013, 7, 1))
			},
			{
				5, new RSAKeyInfo(1, 128, 1024, "<RSAKeyValue><Modulus>nGCAJIyoL6Xt0SFBcMVAuZUxtuXSx8i4+s64Ex2rQYONTKTljg9D1CrpsAmiTtcVvIn7ppWsQZYfdO/3gpazq3jEjjUSDL13jklxvh4EQZv1PGpjoQ4y/gNnezs0mx2w/Xa9Ddh3LKVK0AJAsNhAT5892PC6fuaxWgUFYSsanK0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", null)
			},
			{
				6, new RSAKeyInfo(2, 256, 2048, "<RSAKeyValue><Modulus>09MCovS/fgSZxzcETGKYxKCMqNuhk332Eh1SMDy6gPcHW9gojMQwJ2mzye2OnV/Y4ednqcBePMOCarCFDhBJh3v+NlaOLAhaMeWuSUf47Z5OLmFPfo2V5pj90D+44t+3TulxQv7Pqn5XpLgH9SBsMraPl+o3nibGhtggDDzxzhesDGssUzrUr0y6EWMrOx0RayGrHxB1G++h1Nvj+5JUedFB7FbhNK9oeQvtQM1agH6HYflvpmg9yOq2e7Zl9alPS+344Aqu9LqwU4rXmB1O5+v9TjySdMa0JFIjYW7aQOCSW4l8Czyl6eZvE4VkkdOA4YczL/w8QZeDHyH5IkttSw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", new DateTime(2018, 12, 31))
			}, {
				7, new RSAKeyInfo(2, 256, 2048, "<RSAKeyValue><Modulus>+Xm/3uxNKinLX63gSN7dy8W5RMZVJZWA0wpEjKAHEX/iMNddFeWNmRw1jqPZjUXZ9tDSVekXiKzK8AtUOkVwq1HZDVDJbw741TllEoGLEgMX/nBjeppMRyJuKFnHS9nX/1NgYmFqhndKk94NkBN08Ng8FBHEEjMIenKqos8YJanJN8dgtwSIhvss9eRQUfu/zxGdcGUSWVc+/aGkK+XClTsKH2YjbdJMKsV/2B7umPZ9D+i7rF1qm1klFBdqFoCy1cahZYYDkHRhrjwh5GiOHKYg/pV4PwVZTCGfWzWJiatDvbEwxtmG8gwZJA9jaKDJsSslwpx8L5iSDwXhJEblnw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", new DateTime(2020, 12, 31))
			}, {
				8, new RSAKeyInfo(2, 256, 2048, "<RSAKeyValue><Modulus>xZtrezXOZbnIdHSxnfqJ4/NwpRoXI4rkHoOc9iSfDppfNVlfNb1NsyykCGMe/bfqXsDnLDaIH6L5Dyp2VGxaGmEQrfID5Y2c+7XmlTprEXy9wdnzeAeKvMTEhyDctv0hZi95xYwKxwjui1x+a72kymTbWI1PM7/AXIo3udSF3Pcha/hcSU2CUFbxGWTdy6oqSp3crqxOQe/HykBHBZ1x59eePn5huwFuaQqII9GOKkbQ0D9jzKU2jwEeaSJez/hOBFc956gtnjbJq5VI1nkmOvahKnYtRLwDXbSB+BLMbPGLE2KN8Xb5FutJWVqin6m7Dj88dKFRarMdW7vNgb9HIw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", new DateTime(2022, 12, 31))
			}, {
				9, new RSAKeyInfo(2, 256, 2048, "<RSAKeyValue><Modulus>vDgV5KgzTWkxUistMFdlfZPHNyKEOl7tHLbLPHpCcezQTcx6Cx0w3qS7VZ5Axwic0nd2PuRkMlrdtbHqtrLdh2Qigl5gk5sUcrNPtgy3Fp9pRg9FLN8YeKnQDwdnPhMg2JA2jQfDd9QYS2+0gACniH5QPyhyzVxSfLYxJyaoODAsMWHAJtHkVX7Ci/le0duvwhpm4SGuMSMqlH3U6HVQwBdYFVEpwlbKRbKs0G7U0j4J4exumYo7uWfo0wy5tzDMI+fc58k4A8rV9dLgY6lVaxnRMwvx+5FMcd61TcmHtuJYQI1opkqpt7Ew71v42Shg8bgE4nmeSOCq7Ob0m7XZuw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", null)
			}
		};

		/// <summary>
		/// Each entry maps a file path to its raw bytes. Only InvalidLicenseException is caught per
		/// file, so one bad file does not stop the rest; any other exception from parsing
		/// propagates out of the constructor.
		/// </summary>
		internal LicenseHelper(Dictionary<string, byte[]> licFiles)
		{
			foreach (KeyValuePair<string, byte[]> kvp in licFiles)
				try
				{
					License lic = ParseLicenseFile(kvp.Value);
					lic.FileName = kvp.Key;
					lic.Serialized = kvp.Value;
					licenses.Add(lic);
				}
				catch (InvalidLicenseException ex)
				{
					// A rejected file is logged, reported as a tracking event, then deleted from
					// disk; a failed delete is ignored, so the file may be read and rejected again
					// next time.
					ErrorHandling.LogException(ex);
					BusinessDomain.FeedbackProvider.TrackEvent("License protection", $"Removing license. InvalidLicenseException: {ex}");
					try
					{
						File.Delete(kvp.Key);
					}
					catch (Exception)
					{ }
				}
		}

		/// <summary>
		/// File layout: one key-id byte, then SignLength signature bytes, then the gzipped license
		/// payload. For example, a 1000-byte file with a 256-byte signature has the signature in
		/// bytes 1 to 256 and a 743-byte payload in bytes 257 to 999.
		/// </summary>
		private static License ParseLicenseFile(byte[] licFile)
		{
			if (licFile == null)
				throw new ArgumentNullException(nameof(licFile));
			if (licFile.Length < 1)
				throw new InvalidLicenseException();
			int keyType = licFile[0];
			if (!pubKeys.ContainsKey(keyType))
				throw new InvalidLicenseException();
			RSAKeyInfo keyInfo = pubKeys[keyType];
			byte[] licDataBytes = new byte[licFile.Length - keyInfo.SignLength - 1];
			if (licFile.Length < keyInfo.SignLength + 1)
				throw new InvalidLicenseException();
			byte[] hash = new byte[keyInfo.SignLength];
			for (int i = 1; i < keyInfo.SignLength + 1; i++)
				hash[i - 1] = licFile[i];
			for (int i = keyInfo.SignLength + 1; i < licFile.Length; i++)
				licDataBytes[i - keyInfo.SignLength - 1] = licFile[i];
			// The signature is checked as SHA1 over the still-compressed payload, so decompression
			// only happens for data signed by the matching key.
			using (RSACryptoServiceProvider rsaCSP = new RSACryptoServiceProvider(keyInfo.KeySize))
			{
				rsaCSP.FromXmlString(keyInfo.XmlKey);
				if (!rsaCSP.VerifyData(licDataBytes, "SHA1", hash))
					throw new InvalidLicenseException();
			}
			License lic = null;
			// Any decompression or deserialization failure is rewrapped as InvalidLicenseException
			// so the constructor treats it like a bad signature. A key version other than 1 or 2
			// leaves lic null, which the check below also rejects.
			try
			{
				if (keyInfo.Version == 1)
				{
					XmlSerializer serializer = new XmlSerializer(typeof(License));
					// Version 1 payloads are UTF-16 text holding XML; version 2 payloads are UTF-8
					// JSON.
					using (StringReader sr = new StringReader($"{new UnicodeEncoding().GetString(DataHelper.GUnZip(licDataBytes))}"))
						lic = (License)serializer.Deserialize(sr);
				}
				else if (keyInfo.Version == 2)
				{
					lic = Newtonsoft.Json.JsonConvert.DeserializeObject<License>(Encoding.UTF8.GetString(DataHelper.GUnZip(licDataBytes)));
				}
			}
			catch (Exception ex)
			{
				throw new InvalidLicenseException(ex);
			}
			if (lic == null || !lic.IssuedDate.HasValue || (keyInfo.ExpirationDate.HasValue && lic.IssuedDate.Value > keyInfo.ExpirationDate.Value))
				throw new InvalidLicenseException();
			return lic;
		}

		/// <summary>
		/// Challenge types 0 and 1 both use the hardware activation code; any other type yields an
		/// empty string.
		/// </summary>
		internal static string GetActivationCode(int challengeCodeType)
		{
			switch (challengeCodeType)
			{
				case 0:
				case 1:
					return HardwareAC;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Returns the same hardware lines that feed the activation code, one per line, so the user
		/// can see what the code was derived from.
		/// </summary>
		internal static string GetActivationDescription(int challengeCodeType)
		{
			switch (challengeCodeType)
			{
				case 0:
				case 1:
					return String.Join("\n", HardwareInfo);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Tries license.lic, then license-1.lic up to license-99.lic, returning the first name not
		/// on disk. If every name exists, the loop stops after building license-99.lic and returns
		/// that name anyway.
		/// </summary>
		internal static string GetNewLicenseFileName()
		{
			string licFile;
			int licNum = 0;
			do
			{
				licFile = Path.Combine(StoragePaths.CommonAppDataFolder, $"license{(licNum == 0 ? String.Empty : "-" + licNum)}.lic");
				licNum++;
			}
			while (File.Exists(licFile) && licNum < 100);
			return licFile;
		}

		/// <summary>
		/// The first character of the code selects the scheme; only '1' is recognised, and a null
		/// or empty code is reported as an invalid type.
		/// </summary>
		internal static LicenseValidity CheckHardwareChallengeCode(string challenge)
		{
			if (String.IsNullOrEmpty(challenge))
				return LicenseValidity.InvalidChallengeCodeType;
			char challengeType = challenge[0];
			switch (challengeType)
			{
				case '1':
					return CheckHardwareChallengeCode1(challenge);
				default:
					return LicenseValidity.InvalidChallengeCodeType;
			}
		}

		/// <summary>
		/// The second character encodes the XOR modifier that was used when the code was made, so
		/// the code can be rebuilt from this device's hardware and compared. If the default
		/// hardware details do not match, the code is rebuilt once per non-empty MAC address.
		/// GetHardwareInfo only uses that MAC when no device id was found. Errors while listing
		/// interfaces count as a mismatch.
		/// </summary>
		private static LicenseValidity CheckHardwareChallengeCode1(string challenge)
		{
			int modifier = ("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ").IndexOf(challenge.Substring(1, 1), StringComparison.OrdinalIgnoreCase);
			if (challenge == GetHardwareChallengeCode(modifier, "1"))
				return LicenseValidity.Valid;
			try
			{
				if (NetworkInterface.GetAllNetworkInterfaces()
					.Select(i => i.GetPhysicalAddress().ToString())
					.Where(i => !String.IsNullOrWhiteSpace(i))
					.Any(i => challenge == GetHardwareChallengeCode(modifier, "1", GetHardwareInfo(i))))
					return LicenseValidity.Valid;
			}
			catch (Exception)
			{ }
			return LicenseValidity.ChallengeCodeMismatch;
		}

		/// <summary>
		/// DRM scheme identifiers, each built from two 64-bit halves, passed to MediaDrm when
		/// looking for a device id.
		/// </summary>
		static readonly UUID commonPsshUuid = new UUID(1186680826959645954L, -5988876978535335093L);
		static readonly UUID clearKeyUuid = new UUID(-2129748144642739255L, 8654423357094679310L);
		static readonly UUID wideVineUuid = new UUID(-1301668207276963122L, -6645017420763422227L);
		static readonly UUID playReadyUuid = new UUID(-7348484286925749626L, -6083546864340672619L);

		static string[] hardwareInfo;
		/// <summary>
		/// Collected lazily and reused; an empty array is treated as not yet collected and is
		/// gathered again.
		/// </summary>
		private static string[] HardwareInfo
		{
			get
			{
				if (hardwareInfo == null || hardwareInfo.Length == 0)
					hardwareInfo = GetHardwareInfo();
				return hardwareInfo;
			}
		}

		static string hardwareAC;
		/// <summary>
		/// Computed once per process with a random modifier, so the activation code shown can
		/// differ between runs even on the same hardware.
		/// </summary>
		private static string HardwareAC
		{
			get
			{
				if (String.IsNullOrEmpty(hardwareAC))
					hardwareAC = GetHardwareChallengeCode();
				return hardwareAC;
			}
		}

		/// <summary>
		/// Joins the hardware lines with '+', hashes them with MD5 and XORs every byte with the
		/// modifier. It formats the result with the 36-character alphabet and drops its first two
		/// characters. The result is the version, the alphabet character for the modifier, then the
		/// rest. For example, modifier 10 gives a code starting "1A". A negative modifier picks a
		/// random one from 0 to 34.
		/// </summary>
		private static string GetHardwareChallengeCode(int modifier = -1, string version = "1", string[] hwInfo = null)
		{
			string hdInfo = string.Join("+", hwInfo ?? HardwareInfo);
			byte[] hashBytes;
			using (MD5 hasher = new MD5CryptoServiceProvider())
				hashBytes = hasher.ComputeHash(Encoding.UTF8.GetBytes(hdInfo));
			if (modifier < 0)
			{
				Random random = new Random();
				modifier = (byte)random.Next(("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ").Length - 1);
			}
			for (int i = 0; i < hashBytes.Length; i++)
				hashBytes[i] ^= (byte)modifier;
			string hardwareAc = hashBytes.ToFormattedStringOld("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ");
			return $"{version}{"0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[modifier]}{hardwareAc.Substring(2)}";
		}

		/// <summary>
		/// Always starts with manufacturer and model. It then uses the first device id found,
		/// trying the four DRM schemes in order and then the telephony service. If no id is found,
		/// it adds the Android ID and a MAC address instead. The nic argument replaces that MAC
		/// lookup so callers can rebuild the code for a specific interface.
		/// </summary>
		private static string[] GetHardwareInfo(string nic = null)
		{
			List<String> lst = new List<string>();
			lst.Add("Manufacturer: " + global::Android.OS.Build.Manufacturer);
			lst.Add("Model: " + global::Android.OS.Build.Model);
			string deviceId;
			// The empty body is intended: each condition assigns deviceId, and evaluation stops at
			// the first scheme that returns one.
			if ((deviceId = TryGetMediaDrmDeviceId(wideVineUuid, null)) != null
				|| (deviceId = TryGetMediaDrmDeviceId(clearKeyUuid, "CK:")) != null
				|| (deviceId = TryGetMediaDrmDeviceId(playReadyUuid, "PR:")) != null
				|| (deviceId = TryGetMediaDrmDeviceId(commonPsshUuid, "CP:")) != null)
			{ }
			else
				try
				{
					var dp = ApplicationDomain.Instance;
					if (dp == null)
						ErrorHandling.LogError("ApplicationDomain.Instance is null", ErrorSeverity.Low);
					else
					{
						var manager = (global::Android.Telephony.TelephonyManager)dp.GetSystemService(global::Android.Content.Context.TelephonyService);
						if (manager == null)
							ErrorHandling.LogError("TelephonyManager is null", ErrorSeverity.Low);
						else
							deviceId = (int)global::Android.OS.Build.VERSION.SdkInt > 26 ? manager.Imei : manager.DeviceId;
					}
				}
				catch (Exception ex)
				{ ErrorHandling.LogException(ex, "Exception while getting device ID from TelephonyService", ErrorSeverity.Low); }
			if (deviceId != null)
				lst.Add("Device ID: " + deviceId);
			else
			{
				lst.Add("Android ID: " + Settings.Secure.AndroidId);
				if (nic == null)
					try
					{
						// Interfaces without a MAC address are dropped, then Wi-Fi is preferred
						// over Ethernet, then gigabit Ethernet, then whatever remains first.
						var nics = NetworkInterface.GetAllNetworkInterfaces()
							.Select(i => new ObjectsContainer<NetworkInterface, string>(i, i.GetPhysicalAddress().ToString())).Where(i => !String.IsNullOrWhiteSpace(i.Value2)).ToList();
						var nicContainer = nics.FirstOrDefault(i => i.Value1.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
							?? nics.FirstOrDefault(i => i.Value1.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
							?? nics.FirstOrDefault(i => i.Value1.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
							?? nics.FirstOrDefault();
						if (nicContainer != null)
							nic = nicContainer.Value2;
					}
					catch (Exception ex)
					{ ErrorHandling.LogException(ex, "Exception while getting NIC", ErrorSeverity.Low); }
				if (nic != null)
					lst.Add("NIC: " + nic);
			}
			return lst.ToArray();
		}
		// This trick is described here https://developer.android.com/training/articles/user-data-ids#device-build,
		// but they say it's not reliable.
		private static string TryGetMediaDrmDeviceId(UUID mediaDrmUuid, string idPrefix)
		{
			// Returns the prefix followed by a SHA-256 of the DRM unique-id property as
			// dash-separated hex pairs, or null if the scheme is unsupported or any step fails.
			string deviceId = null;
			MediaDrm mediaDrm = null;
			try
			{
				mediaDrm = new MediaDrm(mediaDrmUuid);
				var wideVineId = mediaDrm.GetPropertyByteArray(MediaDrm.PropertyDeviceUniqueId);
				var digest = Java.Security.MessageDigest.GetInstance("SHA-256");
				digest.Update(wideVineId);
				deviceId = idPrefix + BitConverter.ToString(digest.Digest());
			}
			catch (Exception ex)
			{ ErrorHandling.LogException(ex, "Exception while trying to get device ID from MediaDrm. Prefix " + idPrefix, ErrorSeverity.Low); }
			finally
			{
				// Close is used from SDK level 28 onward and Release on older levels; the null
				// check covers a constructor that threw.
				if ((int)global::Android.OS.Build.VERSION.SdkInt >= 28)
					mediaDrm?.Close();
				else
					mediaDrm?.Release();
			}
			return deviceId;
		}

		/// <summary>
		/// Cached after the first read; it builds a new LicenseHelper, so the first read also
		/// deletes any invalid license files. A match needs a type containing the required product
		/// marker but not "Starter", and a Valid result.
		/// </summary>
		public static bool HasLicense
		{
			get
			{
				if (!hasLicense.HasValue)
				{
					var lh = new LicenseHelper(BusinessDomain.GetLicenseData());
					hasLicense = lh.Licenses.Any(lic => !String.IsNullOrEmpty(lic.Type) && lic.Type.Contains("MineLor") && !lic.Type.Contains("Starter") && lic.GetLicenseValidity() == LicenseValidity.Valid);
				}
				return hasLicense.Value;
			}
		}

		private static bool? hasLicense = null;

		/// <summary>
		/// Same caching as HasLicense; counts any type that IsPro accepts and that is currently
		/// Valid.
		/// </summary>
		public static bool HasProLicense
		{
			get
			{
				if (!hasProLicense.HasValue)
				{
					var lh = new LicenseHelper(BusinessDomain.GetLicenseData());
					hasProLicense = lh.Licenses.Any(lic => lic.IsPro() && lic.GetLicenseValidity() == LicenseValidity.Valid);
				}
				return hasProLicense.Value;
			}
		}

		private static bool? hasProLicense = null;

		/// <summary>
		/// Same caching; IsValidStarter may run database count queries while this value is
		/// computed.
		/// </summary>
		public static bool HasStarterLicense
		{
			get
			{
				if (!hasStarterLicense.HasValue)
				{
					var lh = new LicenseHelper(BusinessDomain.GetLicenseData());
					hasStarterLicense = lh.Licenses.Any(lic => lic.IsValidStarter() && lic.GetLicenseValidity() == LicenseValidity.Valid);
				}
				return hasStarterLicense.Value;
			}
		}

		private static bool? hasStarterLicense = null;

		/// <summary>
		/// Clears the three cached answers so the next read reloads license files, then has the
		/// business layer reinitialise its license consumers.
		/// </summary>
		public static void RefreshLicensingStatus()
		{
			hasLicense = null;
			hasProLicense = null;
			hasStarterLicense = null;
			BusinessDomain.ReinitLicenseConsumers();
		}
	}

	static class LicenseExtensions
	{
		/// <summary>
		/// Database counts cached by IsValidStarter and reused by GetStarterWarning; they are kept
		/// per database name for up to six hours.
		/// </summary>
		static DateTime? lastStarterCheck = null;
		static string lastDatabaseName;
		static int lastLocationsCount, lastUsersCount, lastItemsCount;
		/// <summary>
		/// Checks run in a fixed order and the first failure wins. The order is: updates ended
		/// before this build's date, then not yet valid, then expired by current time or by build
		/// date, then an empty challenge code. Only after these is the hardware code compared.
		/// </summary>
		internal static LicenseValidity GetLicenseValidity(this License lic)
		{
			if (lic.UpdatesUntil.HasValue && lic.UpdatesUntil.Value < BusinessDomain.ApplicationVersionDate)
				return LicenseValidity.VersionMismatch;
			if (lic.ValidFrom.HasValue && lic.ValidFrom.Value > DateTime.UtcNow)
				return LicenseValidity.NotValidYet;
			if (lic.ValidUntil.HasValue && (lic.ValidUntil.Value < DateTime.UtcNow || lic.ValidUntil.Value < BusinessDomain.ApplicationVersionDate))
				return LicenseValidity.Expired;
			if (String.IsNullOrWhiteSpace(lic.ChallengeCode))
				return LicenseValidity.ChallengeCodeEmpty;
			switch (lic.ChallengeCodeType)
			{
				case 0:
				case 1:
					return LicenseHelper.CheckHardwareChallengeCode(lic.ChallengeCode);
				default:
					return LicenseValidity.InvalidChallengeCodeType;
			}
		}

		/// <summary>
		/// Only starter types on a connected database can qualify. Counts are re-queried when
		/// nothing is cached, when six hours have passed, or when the database name changed. The
		/// limits are at most 1 location, 5 users and 3000 items.
		/// </summary>
		public static bool IsValidStarter(this License lic)
		{
			if (!lic.IsStarter())
				return false;
			DataProvider lic_conn = BusinessDomain.DataAccessProvider;
			if (lic_conn == null || !lic_conn.IsDatabaseConnected)
				return false;
			if (!lastStarterCheck.HasValue || lastStarterCheck.Value.AddHours(6) < DateTime.Now || lastDatabaseName != lic_conn.Database)
			{
				// Rows with Deleted equal to -1 are excluded. User and item counts also skip ID 1,
				// and items with bit 1024 set in Type are excluded.
				lastLocationsCount = lic_conn.ExecuteScalar<int>("SELECT count(*) FROM objects WHERE Deleted <> -1");
				lastUsersCount = lic_conn.ExecuteScalar<int>("SELECT count(*) FROM users WHERE Deleted <> -1 AND ID <> 1");
				lastItemsCount = lic_conn.ExecuteScalar<int>("SELECT count(*) FROM goods WHERE Deleted <> -1 AND ID <> 1 AND (Type & @hidden = 0)", new DbParam("hidden", 1024));
				lastStarterCheck = DateTime.Now;
				lastDatabaseName = lic_conn.Database;
			}
			return lastLocationsCount <= 1 && lastUsersCount <= 5 && lastItemsCount <= 3000;
		}

		/// <summary>
		/// Calling IsValidStarter first refreshes the cached counts when needed; the message names
		/// the first limit exceeded, checked as locations, users, then items. For example, 7 users
		/// gives "there are 7 users ... delete 2". If the database is not connected, the counts are
		/// whatever was cached before.
		/// </summary>
		public static string GetStarterWarning(this License lic)
		{
			if (!lic.IsStarter() || lic.IsValidStarter())
				return null;
			if (lastLocationsCount > 1)
				return String.Format(Warehouse.Business.Translator.GetString("Starter licenses work only if there is up to 1 location in the database. In this database there are {0} locations. Please delete {1} of them and your license will start working."), lastLocationsCount, lastLocationsCount - 1);
			if (lastUsersCount > 5)
				return String.Format(Warehouse.Business.Translator.GetString("Starter licenses work only if there are up to 5 users in the database. In this database there are {0} users. Please delete {1} of them and your license will start working."), lastUsersCount, lastUsersCount - 5);
			if (lastItemsCount > 3000)
				return String.Format(Warehouse.Business.Translator.GetString("Starter licenses work only if there are up to 3000 items in the database. In this database there are {0} items. Please delete {1} of them and your license will start working."), lastItemsCount, lastItemsCount - 3000);
			return null;
		}

		public static bool IsStarter(this License lic)
		{
			return !String.IsNullOrEmpty(lic.Type) && lic.Type.Contains("Starter");
		}

		/// <summary>
		/// Any of the three markers is enough, so a type naming both Back Office and Front Office
		/// is treated as both basic and pro.
		/// </summary>
		public static bool IsBasic(this License lic)
		{
			return !string.IsNullOrEmpty(lic.Type) && (lic.Type.Contains("Basic") || lic.Type.Contains("Back Office") || lic.Type.Contains("Front Office"));
		}

		/// <summary>
		/// Matches any type containing "Pro", or one that contains both office markers.
		/// </summary>
		public static bool IsPro(this License lic)
		{
			return !string.IsNullOrEmpty(lic.Type) && (lic.Type.Contains("Pro") || (lic.Type.Contains("Back Office") && lic.Type.Contains("Front Office")));
		}
	}
}
