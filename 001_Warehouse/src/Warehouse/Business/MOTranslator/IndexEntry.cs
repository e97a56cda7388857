/*
 * One string pair: MOParser fills the offsets and lengths first, then the decoded strings.
 */
namespace Warehouse.Business.MOTranslator
{
	public class IndexEntry
	{
		public uint OriginalOffset;
		public uint OriginalLength;
		public uint TranslatedOffset;
		public uint TranslatedLength;
		public string OriginalString;
		public string TranslatedString;
	}
}
