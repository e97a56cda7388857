/*
 * A named command whose Execute takes parameters by name, reports progress through a callback and
 * returns a string.
 */
namespace Warehouse.Sync.Common
{
	using System;
	using System.Collections.Generic;

	public interface ISyncCommandHandler
	{
		string                 CommandName { get; }
		string                 Execute(Dictionary<string, object> pars, Action<double> progressHandler);
	}
}
