/*
 * Keeps X509 certificates as files in StoragePaths.CertificatesFolder. GetAll loads every *.crt
 * file it can read, Save writes the certificate back to a file, and Delete removes that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Android.Business.Entities
{
	public class X509PersistableCert : X509CertificateDescription
	{
		private string filePath;
		private readonly X509Certificate2 certificate;

		public X509PersistableCert(X509Certificate2 certificate2) : base(certificate2)
		{
			this.certificate = certificate2;
		}

		public X509Certificate2 Certificate
		{
			get
			{
				return this.certificate;
			}
		}

		public static List<X509PersistableCert> GetAll()
		{
			List<X509PersistableCert> list = new List<X509PersistableCert>();
			if (Directory.Exists(StoragePaths.CertificatesFolder))
			{
				foreach (string text in Directory.GetFiles(StoragePaths.CertificatesFolder, "*.crt"))
				{
					try
					{
						// The file is loaded with an empty password, matching how Save exports it.
						// Any file that fails to load is skipped without notice.
						X509PersistableCert x509PersistableCert = new X509PersistableCert(new X509Certificate2(File.ReadAllBytes(text), ""));
						// Remembering the source path makes a later Save overwrite the same file.
						x509PersistableCert.filePath = text;
						list.Add(x509PersistableCert);
					}
					catch (Exception)
					{
					}
				}
			}
			return list;
		}

		public void Save()
		{
			if (string.IsNullOrWhiteSpace(this.filePath))
			{
				// A certificate not loaded from disk is named after its thumbprint, and that path
				// is kept for later Save and Delete calls.
				this.filePath = Path.Combine(StoragePaths.CertificatesFolder, this.Thumbprint + ".crt");
			}
			if (!Directory.Exists(StoragePaths.CertificatesFolder))
			{
				Directory.CreateDirectory(StoragePaths.CertificatesFolder);
			}
			// The content is a PFX export with an empty password, even though the file name ends
			// in .crt.
			File.WriteAllBytes(this.filePath, this.Certificate.Export(X509ContentType.Pfx, ""));
		}

		public void Delete()
		{
			if (!string.IsNullOrWhiteSpace(this.filePath) && File.Exists(this.filePath))
			{
				try
				{
					// Delete errors are ignored, and filePath keeps its value afterward.
					File.Delete(this.filePath);
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
