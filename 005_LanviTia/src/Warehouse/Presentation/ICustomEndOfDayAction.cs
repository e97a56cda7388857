/*
 * Mono.Addins extension contract for end-of-day actions: each gives order, type, availability
 * flags and labels, and runs for one location while reporting progress through a callback.
 */
using System;
using Mono.Addins;

namespace Warehouse.Presentation
{
	[TypeExtensionPoint("/Warehouse/Presentation/CustomEndOfDayAction")]
	public interface ICustomEndOfDayAction
	{
		int Order { get; }
		int Type { get; }
		bool Available { get; }
		bool AvailableForOperatorReport { get; }
		bool AvailableForManagerReport { get; }
		string ActionLabel { get; }
		string ProgressMessage { get; }

		void Run(long locationId, Action<double> onProgress);
	}
}
