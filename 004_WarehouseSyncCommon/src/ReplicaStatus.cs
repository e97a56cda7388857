/*
 * Flag set for replica state; values are powers of two and combine with bitwise OR.
 */
namespace Warehouse.Sync.Common
{
	using System;

	[Flags]
	public enum ReplicaStatus : int
	{
		/// <summary>
		/// Zero means no flag is set, so test for it by equality, since HasFlag with zero is always
		/// true.
		/// </summary>
		NeverSynced             = 0x00,
		Active                  = 0x01,
		DisableSynchronization  = 0x02
	}
}
