/*
 * Provisioning contract: check whether sync setup is in place, provision with an offset, step and
 * replica id, convert to big ids, or deprovision, reporting progress as doubles.
 */
namespace Warehouse.Sync.Common
{
	using System;
	using Warehouse.Data.SQL;
	
	public interface ISyncProvisioner
	{
		bool CheckProvisioned(bool shouldUseBigIds, Action onReprovision, Action<double> progress = null);

		void Provision(Int32 offset, Int32 step, Boolean useBigIds, Action<Double> progress, Guid replicaId);
		void ConvertToBigIds(Action<Double> progress, DataProvider dProvider);

		void Deprovision(Action<double> progress = null);
	}
}
