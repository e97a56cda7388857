/// <summary>
/// Holds five string settings read from a device configuration XML document, and ParseXml is the
/// only code here that fills them. ParseXml parses the text with XDocument.Parse, so malformed XML
/// throws. It returns null unless a root DeviceConfig element has an InputNums child. Each direct
/// child of InputNums is matched by local name to one setter, for example Num0 to SetCode. Unknown
/// elements are skipped, a repeated name overwrites the earlier value, and an absent name leaves
/// its field null.
/// </summary>
internal sealed class AlternateDeviceProfile
{
	#region Свойства

	private string code;
	private string subtitle;
	private string footer;
	private string notes;
	private string remark;

	public string GetCode() { return code; }
	public void SetCode(string value) { code = value; }
	public string GetSubtitle() { return subtitle; }
	public void SetSubtitle(string value) { subtitle = value; }
	public string GetFooter() { return footer; }
	public void SetFooter(string value) { footer = value; }
	public string GetNotes() { return notes; }
	public void SetNotes(string value) { notes = value; }
	public string GetRemark() { return remark; }
	public void SetRemark(string value) { remark = value; }
	#endregion
	
	public static AlternateDeviceProfile ParseXml(string xml)
	{
		var inCongif = System.Xml.Linq.XDocument.Parse(xml);
		var connections = inCongif.Element("DeviceConfig")?.Element("InputNums");
		if (connections == null) return null;
		var connections0 = new AlternateDeviceProfile();
		foreach (var e in connections.Elements())
		{
			switch (e.Name.LocalName)
			{
				case "Num0":
					connections0.SetCode(e.Value);
					break;
				case "Model":
					connections0.SetSubtitle(e.Value);
					break;
				case "InternetAddressesSpike":
					connections0.SetFooter(e.Value);
					break;
				case "EthernetAddress":
					connections0.SetNotes(e.Value);
					break;
				case "WifiEssits":
					connections0.SetRemark(e.Value);
					break;
			}
		}
		return connections0;
	}
}
