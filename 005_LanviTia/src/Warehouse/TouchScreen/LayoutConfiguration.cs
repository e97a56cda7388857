/*
 * Exposes the registered LayoutConfiguration add-in and a finish-sale check that combines a
 * workstation setting, a saved user and the user's permission.
 */
using Android.Content;

using Warehouse.Business;
using Warehouse.Business.Entities;

using AndroidApp = Android.App.Application;


namespace Warehouse.TouchScreen
{
	internal class LayoutConfiguration : LayoutConfigurationBase, IConfigurationAddin
	{
		/// <summary>
		/// The &amp;&amp; chain evaluates left to right and stops at the first false, so a
		/// workstation set to false skips both user checks.
		/// </summary>
		public static bool AllowFinishSale => Addin.AllowWorkstationToFinishSale && BusinessDomain.LoggedInUser.IsSaved && AllowUserToFinishSale;
		public static LayoutConfiguration Addin => (LayoutConfiguration)BusinessDomain.AppConfiguration.Addins[typeof(LayoutConfiguration)];
	}
}
