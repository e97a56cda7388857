using Android.Widget;
using Warehouse.Business;
using Warehouse.Sync.Suggestion;

namespace LanviTia.Suggestion
{
	/// <summary>
	/// Android side of SeldaNex suggestions, installed as the shared controller by Configure.
	/// </summary>
	class EntityFromSeldaNexControllerAndroid : EntityFromSeldaNexControllerBase
	{
		public static void Configure()
		{
			EntityFromSeldaNex.Controller = new EntityFromSeldaNexControllerAndroid();
		}

		public override string GetAddDatabaseToSeldaNexMessage()
		{
			return Translator.GetString("To enable SeldaNex suggestions add your database to SeldaNex from the menu on the left.");
		}

		public override object GetSeldaNexImage()
		{
			return Resource.Drawable.notification;
		}

		/// <summary>
		/// Always declines importing items for an RS.GE waybill.
		/// </summary>
		public override bool AskImportItemsFromRsGe(string rsGeWaybillNumber)
		{
			return false;
		}

		public override void ShowAddDatabaseToSeldaNexDialog()
		{
			Controls.MessageError.ShowDialog(GetAddDatabaseToSeldaNexMessage());
		}

		public override void ShowPartnerNotFoundDialog()
		{
			// Goes through ApplicationDomain.Invoke, unlike ShowAddDatabaseToSeldaNexDialog,
			// which shows its dialog directly.
			ApplicationDomain.Invoke(() => Controls.MessageError.ShowDialog(Translator.GetString("The partner was not found!")));
		}
	}
}
