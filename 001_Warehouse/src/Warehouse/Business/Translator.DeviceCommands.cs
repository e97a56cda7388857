/*
 * Turns enum values from the data and device layers into display strings for reports and device
 * menus. GetReportFieldColumnName first consults the delegate table returned by
 * StringTranslatorTable, and only falls back to the raw enum member name when the field has no
 * entry there. GetCommandName and GetDevicesGroup are plain switches: each listed value selects a
 * key from StringTable.GetString2, and that key is resolved through GetString with a null second
 * argument. Values missing from a switch throw ArgumentOutOfRangeException instead of returning a
 * placeholder. The three methods share no state with each other and need no particular call order.
 */
using System;
using Warehouse.Data;

namespace Warehouse.Business
{
	public static partial class Translator
	{
		/// <summary>
		/// Returns the column heading for a report field. The lookup uses the DbField itself, but
		/// the fallback names the field by its StrongField read as a DataField. Two DbField values
		/// with the same StrongField and no table entry therefore get the same heading. For a
		/// numeric value that is not a defined DataField member, Enum.GetName returns null, so
		/// callers can receive null here.
		/// </summary>
		public static string GetReportFieldColumnName(DbField field)
		{
			// col starts as null only because TryGetValue overwrites it through its out parameter.
			// It is invoked only when the lookup succeeded.
			Func<string> col = null;
			// The table holds Func<string> rather than finished strings, so the heading is
			// produced each time col() runs, not when the table entry was built. A table entry
			// always takes precedence over the enum-name fallback.
			if (StringTranslatorTable().TryGetValue(field, out col))
				return col();
			else
				return Enum.GetName(typeof(DataField), field.StrongField);
		}

		/// <summary>
		/// Maps a device command to its display name. Each case returns GetString of a fixed
		/// StringTable.GetString2 key, so the text is whatever those two lookups give at call time;
		/// nothing is cached here. Adding a member to DeviceCommands needs a matching case here,
		/// because an unmatched value falls to the default branch and throws.
		/// </summary>
		public static string GetCommandName(DeviceCommands cmd)
		{
			switch (cmd)
			{
				// Unknown is treated as a real command with its own name rather than being sent to
				// the default branch. A command that has not been identified can still be shown
				// without an exception.
				case DeviceCommands.Unknown:
					return GetString(StringTable.GetString2(-1981857552), null);
				case DeviceCommands.Reset:
					return GetString(StringTable.GetString2(-1981857588), null);
				case DeviceCommands.HoldInPlace:
					return GetString(StringTable.GetString2(-1981857576), null);
				case DeviceCommands.ToggleDriveBase:
					return GetString(StringTable.GetString2(-1981857614), null);
				case DeviceCommands.RotateXPositive:
					return GetString(StringTable.GetString2(-1981857641), null);
				case DeviceCommands.RotateYPositive:
					return GetString(StringTable.GetString2(-1981857682), null);
				case DeviceCommands.RotateZPositive:
					return GetString(StringTable.GetString2(-1981857723), null);
				case DeviceCommands.IncreasePower:
					return GetString(StringTable.GetString2(-1981857754), null);
				case DeviceCommands.DecreasePower:
					return GetString(StringTable.GetString2(-1981857736), null);
				case DeviceCommands.RotateSlightlyLeft:
					return GetString(StringTable.GetString2(-1981857763), null);
				case DeviceCommands.RotateSlightlyRight:
					return GetString(StringTable.GetString2(-1981857292), null);
				case DeviceCommands.GrabSlightlyMore:
					return GetString(StringTable.GetString2(-1981857333), null);
				case DeviceCommands.GrabSlightlyLess:
					return GetString(StringTable.GetString2(-1981857374), null);
				case DeviceCommands.InPlaceLeft:
					return GetString(StringTable.GetString2(-1981857348), null);
				case DeviceCommands.InPlaceRight:
					return GetString(StringTable.GetString2(-1981857386), null);
				case DeviceCommands.GrabOn:
					return GetString(StringTable.GetString2(-1981857429), null);
				case DeviceCommands.GrabOff:
					return GetString(StringTable.GetString2(-1981857470), null);
				// The LED colour commands and the three LED state commands (off, flash, on) each
				// have their own case. A new colour member in DeviceCommands needs its own case
				// here, or this method throws for it.
				case DeviceCommands.LEDColorRed:
					return GetString(StringTable.GetString2(-1981857447), null);
				case DeviceCommands.LEDColorGreen:
					return GetString(StringTable.GetString2(-1981857478), null);
				case DeviceCommands.LEDColorBlue:
					return GetString(StringTable.GetString2(-1981857508), null);
				case DeviceCommands.LEDColorWhite:
					return GetString(StringTable.GetString2(-1981856015), null);
				case DeviceCommands.LEDColorYellow:
					return GetString(StringTable.GetString2(-1981856056), null);
				case DeviceCommands.LEDColorAqua:
					return GetString(StringTable.GetString2(-1981856081), null);
				case DeviceCommands.LEDColorBlack:
					return GetString(StringTable.GetString2(-1981856122), null);
				case DeviceCommands.LEDsOff:
					return GetString(StringTable.GetString2(-1981856154), null);
				case DeviceCommands.LEDsFlash:
					return GetString(StringTable.GetString2(-1981856143), null);
				case DeviceCommands.LEDsOn:
					return GetString(StringTable.GetString2(-1981856180), null);
				case DeviceCommands.DeviceName:
					return GetString(StringTable.GetString2(-1981856219), null);
				case DeviceCommands.GyroSample:
					return GetString(StringTable.GetString2(-1981856194), null);
				case DeviceCommands.GyroMinus:
					return GetString(StringTable.GetString2(-1981856247), null);
				case DeviceCommands.EmergencyStop:
					return GetString(StringTable.GetString2(-1981855774), null);
				// The query commands, including combined ones such as GetSettingsAndAxes, are
				// named independently. A combined command does not build its name from the names
				// of the commands it combines.
				case DeviceCommands.GetSettings:
					return GetString(StringTable.GetString2(-1981855746), null);
				case DeviceCommands.GetAxes:
					return GetString(StringTable.GetString2(-1981855796), null);
				case DeviceCommands.GetAxesNoBattery:
					return GetString(StringTable.GetString2(-1981855828), null);
				case DeviceCommands.GetAxesWithGrab:
					return GetString(StringTable.GetString2(-1981855871), null);
				case DeviceCommands.GetSettingsAndAxes:
					return GetString(StringTable.GetString2(-1981855900), null);
				case DeviceCommands.GetUltrasonic:
					return GetString(StringTable.GetString2(-1981855880), null);
				case DeviceCommands.GetLightSensor:
					return GetString(StringTable.GetString2(-1981855961), null);
				case DeviceCommands.CalibrateGyro:
					return GetString(StringTable.GetString2(-1981855999), null);
				case DeviceCommands.Build:
					return GetString(StringTable.GetString2(-1981856534), null);
				case DeviceCommands.Align:
					return GetString(StringTable.GetString2(-1981856550), null);
				case DeviceCommands.NewSessionId:
					return GetString(StringTable.GetString2(-1981856583), null);
				case DeviceCommands.GetUltrasonicAndAxes:
					return GetString(StringTable.GetString2(-1981856671), null);
				case DeviceCommands.GetLightsensorAndAxes:
					return GetString(StringTable.GetString2(-1981856691), null);
				// From here on, most commands come in X, Y and Z sets listed as separate cases.
				// The axis is part of the enum member rather than a parameter, so covering a new
				// per-axis operation takes one case per axis.
				case DeviceCommands.AlignX:
					return GetString(StringTable.GetString2(-1981856716), null);
				case DeviceCommands.AlignY:
					return GetString(StringTable.GetString2(-1981856760), null);
				case DeviceCommands.AlignZ:
					return GetString(StringTable.GetString2(-1981856287), null);
				case DeviceCommands.ZeroAll:
					return GetString(StringTable.GetString2(-1981856315), null);
				case DeviceCommands.ZeroX:
					return GetString(StringTable.GetString2(-1981856352), null);
				case DeviceCommands.ZeroY:
					return GetString(StringTable.GetString2(-1981856374), null);
				case DeviceCommands.ZeroZ:
					return GetString(StringTable.GetString2(-1981856397), null);
				case DeviceCommands.BuildX:
					return GetString(StringTable.GetString2(-1981856432), null);
				case DeviceCommands.BuildY:
					return GetString(StringTable.GetString2(-1981863785), null);
				case DeviceCommands.BuildZ:
					return GetString(StringTable.GetString2(-1981856479), null);
				case DeviceCommands.HoldX:
					return GetString(StringTable.GetString2(-1981856508), null);
				case DeviceCommands.HoldY:
					return GetString(StringTable.GetString2(-1981855002), null);
				case DeviceCommands.HoldZ:
					return GetString(StringTable.GetString2(-1981854978), null);
				case DeviceCommands.MoveX:
					return GetString(StringTable.GetString2(-1981855012), null);
				case DeviceCommands.MoveY:
					return GetString(StringTable.GetString2(-1981855050), null);
				case DeviceCommands.MoveZ:
					return GetString(StringTable.GetString2(-1981855090), null);
				case DeviceCommands.FullSpeedX:
					return GetString(StringTable.GetString2(-1981855075), null);
				case DeviceCommands.FullSpeedY:
					return GetString(StringTable.GetString2(-1981855127), null);
				case DeviceCommands.FullSpeedZ:
					return GetString(StringTable.GetString2(-1981855127), null);
				case DeviceCommands.HalfSpeedX:
					return GetString(StringTable.GetString2(-1981855163), null);
				case DeviceCommands.HalfSpeedY:
					return GetString(StringTable.GetString2(-1981855137), null);
				case DeviceCommands.HalfSpeedZ:
					return GetString(StringTable.GetString2(-1981855187), null);
				case DeviceCommands.QuarterSpeedX:
					return GetString(StringTable.GetString2(-1981855227), null);
				case DeviceCommands.QuarterSpeedY:
					return GetString(StringTable.GetString2(-1981854747), null);
				case DeviceCommands.QuarterSpeedZ:
					return GetString(StringTable.GetString2(-1981854725), null);
				case DeviceCommands.RotateSlightlyX:
					return GetString(StringTable.GetString2(-1981854761), null);
				case DeviceCommands.RotateSlightlyY:
					return GetString(StringTable.GetString2(-1981854814), null);
				case DeviceCommands.RotateSlightlyZ:
					return GetString(StringTable.GetString2(-1981854845), null);
				case DeviceCommands.MoveAndHoldX:
					return GetString(StringTable.GetString2(-1981854817), null);
				case DeviceCommands.MoveAndHoldY:
					return GetString(StringTable.GetString2(-1981854869), null);
				case DeviceCommands.MoveAndHoldZ:
					return GetString(StringTable.GetString2(-1981854911), null);
				case DeviceCommands.StopHoldingX:
					return GetString(StringTable.GetString2(-1981854888), null);
				case DeviceCommands.StopHoldingY:
					return GetString(StringTable.GetString2(-1981854925), null);
				case DeviceCommands.StopHoldingZ:
					return GetString(StringTable.GetString2(-1981854962), null);
				case DeviceCommands.GrabUntilClick:
					return GetString(StringTable.GetString2(-1981855512), null);
				case DeviceCommands.ReleaseUntilClick:
					return GetString(StringTable.GetString2(-1981855525), null);
				case DeviceCommands.BuildMaximumX:
					return GetString(StringTable.GetString2(-1981855601), null);
				case DeviceCommands.BuildMaximumY:
					return GetString(StringTable.GetString2(-1981855628), null);
				case DeviceCommands.BuildMaximumZ:
					return GetString(StringTable.GetString2(-1981855654), null);
				case DeviceCommands.BuildMinimumX:
					return GetString(StringTable.GetString2(-1981855693), null);
				case DeviceCommands.BuildMinimumY:
					return GetString(StringTable.GetString2(-1981855733), null);
				case DeviceCommands.BuildMinimumZ:
					return GetString(StringTable.GetString2(-1981855251), null);
				case DeviceCommands.BuildRangeX:
					return GetString(StringTable.GetString2(-1981855239), null);
				case DeviceCommands.BuildRangeY:
					return GetString(StringTable.GetString2(-1981855279), null);
				case DeviceCommands.BuildRangeZ:
					return GetString(StringTable.GetString2(-1981855320), null);
				// The All variants are separate commands with their own cases. They do not reuse
				// the per-axis names above.
				case DeviceCommands.BuildMaximumAll:
					return GetString(StringTable.GetString2(-1981855345), null);
				case DeviceCommands.BuildRangeAll:
					return GetString(StringTable.GetString2(-1981855332), null);
				case DeviceCommands.BuildMinimumAll:
					return GetString(StringTable.GetString2(-1981855369), null);
				// Increasing build and move requests are named per axis, in the same way as the
				// axis sets above.
				case DeviceCommands.X_Increasing_BuildRequest:
					return GetString(StringTable.GetString2(-1981855423), null);
				case DeviceCommands.Y_Increasing_BuildRequest:
					return GetString(StringTable.GetString2(-1981855408), null);
				case DeviceCommands.Z_Increasing_BuildRequest:
					return GetString(StringTable.GetString2(-1981855456), null);
				case DeviceCommands.X_Increasing_MoveRequest:
					return GetString(StringTable.GetString2(-1981855440), null);
				case DeviceCommands.Y_Increasing_MoveRequest:
					return GetString(StringTable.GetString2(-1981855473), null);
				case DeviceCommands.Z_Increasing_MoveRequest:
					return GetString(StringTable.GetString2(-1981853984), null);
				case DeviceCommands.ClearBuildX:
					return GetString(StringTable.GetString2(-1981854005), null);
				case DeviceCommands.ClearBuildY:
					return GetString(StringTable.GetString2(-1981854045), null);
				case DeviceCommands.ClearBuildZ:
					return GetString(StringTable.GetString2(-1981854067), null);
				case DeviceCommands.ToggleBuildX:
					return GetString(StringTable.GetString2(-1981854097), null);
				case DeviceCommands.ToggleBuildY:
					return GetString(StringTable.GetString2(-1981854131), null);
				case DeviceCommands.ToggleBuildZ:
					return GetString(StringTable.GetString2(-1981854163), null);
				case DeviceCommands.ToggleHoldX:
					return GetString(StringTable.GetString2(-1981854195), null);
				case DeviceCommands.ToggleHoldY:
					return GetString(StringTable.GetString2(-1981853718), null);
				case DeviceCommands.ToggleHoldZ:
					return GetString(StringTable.GetString2(-1981853751), null);
				case DeviceCommands.GripperToMaximum:
					return GetString(StringTable.GetString2(-1981853818), null);
				case DeviceCommands.GripperToMinimum:
					return GetString(StringTable.GetString2(-1981853825), null);
				case DeviceCommands.GripperToRange:
					return GetString(StringTable.GetString2(-1981853910), null);
				// The email commands go through the same GetString lookup as the movement
				// commands. All command names therefore come from one string source.
				case DeviceCommands.SetEmailData:
					return GetString(StringTable.GetString2(-1981854491), null);
				case DeviceCommands.EmailDataPacket:
					return GetString(StringTable.GetString2(-1981854499), null);
				case DeviceCommands.SendTestEmail:
					return GetString(StringTable.GetString2(-1981854569), null);
				// The build-wait commands have cases for X, Y, XY and All, with no Z-only case. A
				// Z-only member of DeviceCommands would fall to the default branch.
				case DeviceCommands.IncreaseBuildWaitX:
					return GetString(StringTable.GetString2(-1981854643), null);
				case DeviceCommands.IncreaseBuildWaitY:
					return GetString(StringTable.GetString2(-1981854662), null);
				case DeviceCommands.IncreaseBuildWaitXY:
					return GetString(StringTable.GetString2(-1981854237), null);
				case DeviceCommands.IncreaseBuildWaitAll:
					return GetString(StringTable.GetString2(-1981854268), null);
				case DeviceCommands.SetBuildWaitX:
					return GetString(StringTable.GetString2(-1981854299), null);
				case DeviceCommands.SetBuildWaitY:
					return GetString(StringTable.GetString2(-1981854287), null);
				case DeviceCommands.SetBuildWaitXY:
					return GetString(StringTable.GetString2(-1981854316), null);
				case DeviceCommands.SetBuildWaitAll:
					return GetString(StringTable.GetString2(-1981854355), null);
				case DeviceCommands.X_TurnOffPositionSensor:
					return GetString(StringTable.GetString2(-1981854340), null);
				case DeviceCommands.Y_TurnOffPositionSensor:
					return GetString(StringTable.GetString2(-1981854399), null);
				case DeviceCommands.Z_TurnOffPositionSensor:
					return GetString(StringTable.GetString2(-1981854383), null);
				case DeviceCommands.ZeroCenterPosX:
					return GetString(StringTable.GetString2(-1981854458), null);
				case DeviceCommands.ZeroCenterPosY:
					return GetString(StringTable.GetString2(-1981854435), null);
				case DeviceCommands.ZeroCenterPosZ:
					return GetString(StringTable.GetString2(-1981852941), null);
				case DeviceCommands.ZeroMinPosX:
					return GetString(StringTable.GetString2(-1981852991), null);
				// Any value without a case ends up here, including an integer cast to
				// DeviceCommands that matches no member. The three-argument constructor fills
				// ParamName, ActualValue (the cmd itself) and Message, so a caller can log which
				// command had no name.
				default:
					throw new ArgumentOutOfRangeException(StringTable.GetString2(-1981852962), cmd,
						StringTable.GetString2(-1981853021));
			}
		}

		/// <summary>
		/// Maps a device type to the heading of the group its commands are shown under. It uses the
		/// same GetString over StringTable.GetString2 pattern as GetCommandName.
		/// </summary>
		public static string GetDevicesGroup(DeviceType type)
		{
			switch (type)
			{
				// None still yields a label rather than throwing, so a device without a group can
				// be displayed.
				case DeviceType.None:
					return GetString(StringTable.GetString2(-1981915798), null);
				case DeviceType.Color:
					return GetString(StringTable.GetString2(-1981852996), null);
				case DeviceType.Common:
					return GetString(StringTable.GetString2(-1981853040), null);
				case DeviceType.Move:
					return GetString(StringTable.GetString2(-1981853079), null);
				case DeviceType.Power:
					return GetString(StringTable.GetString2(-1981853119), null);
				case DeviceType.MoveAndHold:
					return GetString(StringTable.GetString2(-1981853094), null);
				case DeviceType.Build:
					return GetString(StringTable.GetString2(-1981853134), null);
				case DeviceType.BuildLimits:
					return GetString(StringTable.GetString2(-1981853169), null);
				case DeviceType.Sensors:
					return GetString(StringTable.GetString2(-1981853160), null);
				case DeviceType.Simple:
					return GetString(StringTable.GetString2(-1981852677), null);
				case DeviceType.Speed:
					return GetString(StringTable.GetString2(-1981852706), null);
				default:
					// Unlike GetCommandName, this throw passes only a parameter name. The
					// exception does not carry the DeviceType value that had no case or any
					// message text.
					throw new ArgumentOutOfRangeException(StringTable.GetString2(-1981852757));
			}
		}
	}
}
