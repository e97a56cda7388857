/// <summary>
/// Holds five string settings read from a device configuration XML document, and ParseXml is the
/// only code here that fills them. ParseXml parses the text with XDocument.Parse, so malformed XML
/// throws. It returns null unless a root DeviceConfig element has a Connection child. Each direct
/// child of Connection is matched by local name to one setter, for example Mac to SetTitle. Unknown
/// elements are skipped, a repeated name overwrites the earlier value, and an absent name leaves
/// its field null.
/// </summary>
internal sealed class DeviceProfile
{
	#region Свойства

	private string title;
	private string subtitle;
	private string footer;
	private string notes;
	private string remark;

	public string GetTitle() { return title; }
	public void SetTitle(string value) { title = value; }
	public string GetSubtitle() { return subtitle; }
	public void SetSubtitle(string value) { subtitle = value; }
	public string GetFooter() { return footer; }
	public void SetFooter(string value) { footer = value; }
	public string GetNotes() { return notes; }
	public void SetNotes(string value) { notes = value; }
	public string GetRemark() { return remark; }
	public void SetRemark(string value) { remark = value; }
	#endregion
	
	public static DeviceProfile ParseXml(string xml)
	{
		var inCongif = System.Xml.Linq.XDocument.Parse(xml);
		var connections = inCongif.Element("DeviceConfig")?.Element("Connection");
		if (connections == null) return null;
		var connections0 = new DeviceProfile();
		foreach (var e in connections.Elements())
		{
			switch (e.Name.LocalName)
			{
				case "Mac":
					connections0.SetTitle(e.Value);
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
