/*
 * Module-level attribute carrying a single integer, allowed at most once per module and not
 * inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class DriverCodeAttribute : Attribute
{
	public readonly int TargetValue;

	public DriverCodeAttribute(int targetValue)
	{
		TargetValue = targetValue;
	}
}
