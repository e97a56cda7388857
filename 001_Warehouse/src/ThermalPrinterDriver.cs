/// <summary>
/// Generic thermal printer driver for any connector type with a parameterless constructor; it sends
/// character sizing and QR code output as raw byte commands through SendMessage.
/// </summary>
internal class ThermalPrinterDriver<T> : DeviceDriverForTelverio<T> where T:Warehouse.Business.Devices.DeviceConnector, new()
{
	protected override void SetCharacterSize(int widthMultiplier, int heightMultiplier)
	{
		// Both multipliers are clamped to 1..8. Width-1 goes in the high nibble and height-1 in
		// the low nibble, so width 2 and height 3 give 0x12.
		if(widthMultiplier>8){widthMultiplier=8;};if(widthMultiplier<1){widthMultiplier=1;};
		if(heightMultiplier>8){heightMultiplier=8;};if(heightMultiplier<1){heightMultiplier=1;};
		byte arg;
		arg = (byte)(((widthMultiplier-1)&0x0f)<<4);
		arg |= (byte)((heightMultiplier-1)&0x0f);
		SendMessage(new byte[] { 0x1D, 0x21, arg });
	}
	
	public override void PrintQRCode(string Code)
	{
		SendMessage(new byte[]{0x1B,0x40,0x0A});
		SetAlignment(currentAlignment);
		SendMessage(new byte[]{0x1D,0x28,0x6B,0x30,0x67,0x07});
		SendMessage(new byte[]{0x1D,0x28,0x6B,0x30,0x69,(byte)'I'});
		// The length counts the zero byte sent after the text and is split low byte first, so 300
		// characters give 301, l1 0x2D, l2 0x01.
		int inCodeLength = Code.Length+1;
		byte l1 = (byte)(inCodeLength);
		byte l2 = (byte)(inCodeLength>>8);
		SendMessage(new byte[]{0x1D,0x28,0x6B,0x30,0x80,l1,l2});
		SendMessage(System.Text.Encoding.ASCII.GetBytes(Code));
		SendMessage(new byte[]{0});
		SendMessage(new byte[]{0x1D,0x28,0x6B,0x30,0x81});
		SendMessage(new byte[]{0x1B,0x4A,200});
	}
}
