/*
 * Bundles the GDPR options: the per-field encryption settings, plus flags for forgetting partners
 * and users and for logging when partner information is displayed or exported. It only stores
 * values, and every flag starts false.
 */
using System.Collections.Generic;

namespace Warehouse.Sync.Common.GDPR
{
	public class GDPRSettingsDescription
	{
		private List<FieldSettingsDescription> fieldSettings;
		private bool allowPartnerForget;
		private bool logPartnerInformationDisplayed;
		private bool logPartnerInformationExported;
		private bool allowUserForget;
		
		public GDPRSettingsDescription()
		{
		}

		/// <summary>
		/// The constructor does not create this list, so it stays null until assigned.
		/// </summary>
		public List<FieldSettingsDescription> FieldSettings
		{
			get { return fieldSettings; }
			set { fieldSettings = value; }
		}
		
		public bool AllowPartnerForget
		{
			get { return allowPartnerForget; }
			set { allowPartnerForget = value; }
		}
		
		public bool LogPartnerInformationDisplayed
		{
			get { return logPartnerInformationDisplayed; }
			set { logPartnerInformationDisplayed = value; }
		}
		
		public bool LogPartnerInformationExported
		{
			get { return logPartnerInformationExported; }
			set { logPartnerInformationExported = value; }
		}
		
		public bool AllowUserForget
		{
			get { return allowUserForget; }
			set { allowUserForget = value; }
		}
	}
}
