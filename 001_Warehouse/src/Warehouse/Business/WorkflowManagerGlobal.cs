namespace Warehouse.Business
{
	using System;

	/// <summary>
	/// Fallback manager with every base default and an empty localization code. Create returns it
	/// for unknown codes.
	/// </summary>
	public class WorkflowManagerGlobal : WorkflowManagerBase
	{
		public WorkflowManagerGlobal()
		{
		}

		/// <summary>
		/// Gets the localization code for workflow manager.
		/// </summary>
		/// <value>
		/// The localization code.
		/// </value>
		public override String LocalizationCode => String.Empty;

		/// <summary>
		/// Gets the localization name for workflow manager.
		/// </summary>
		/// <value>
		/// The localization name.
		/// </value>
		public override String LocalizationName => Translator.GetString("bg-nosupto", "Global (no fiscalization)");
	}
}
