/*
 * Parses a binary MO translation stream into a dictionary that maps original strings to translated
 * ones. The constructor reads a fixed header, then two tables of length/offset pairs, then seeks
 * to each string and decodes it as UTF-8; the result is exposed through Dictionary.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;

namespace Warehouse.Business.MOTranslator
{
	public class MOParser
	{
		private readonly MOHeader header = new MOHeader();
		private readonly Dictionary<string, string> dictionary = new Dictionary<string, string>();

		public MOParser(Stream input)
		{
			var entryTable = new List<IndexEntry>();
			// Disposing the BinaryReader also closes the input stream, so the caller gives up the
			// stream, which must be seekable.
			using (BinaryReader reader = new BinaryReader(input))
			{
				header.MagicNumber = reader.ReadUInt32();
				header.Revisoin = reader.ReadUInt32();
				header.NumberOfStrings = reader.ReadUInt32();
				header.OrignalTableOffset = reader.ReadUInt32();
				header.TranslatedTableOffset = reader.ReadUInt32();
				header.HashingTableSize = reader.ReadUInt32();
				header.HashingTableOffset = reader.ReadUInt32();

				// Any other value leaves the dictionary empty.
				if (header.MagicNumber != 0x950412de) return;

				// Each entry is 8 bytes, length then offset: with 2 strings and a table offset of
				// 28, entries are read at 28 and 36.
				input.Seek(this.header.OrignalTableOffset, SeekOrigin.Begin);
				for (int i = 0; i < this.header.NumberOfStrings; i++)
				{
					entryTable.Add(new IndexEntry
					{
						OriginalLength = reader.ReadUInt32(),
						OriginalOffset = reader.ReadUInt32()
					});
				}

				input.Seek(this.header.TranslatedTableOffset, SeekOrigin.Begin);
				for (int i = 0; i < this.header.NumberOfStrings; i++)
				{
					entryTable[i].TranslatedLength = reader.ReadUInt32();
					entryTable[i].TranslatedOffset = reader.ReadUInt32();
				}
				Encoding utf8 = Encoding.UTF8;
				foreach (var entry in entryTable)
				{
					input.Seek(entry.OriginalOffset, SeekOrigin.Begin);
					entry.OriginalString = utf8.GetString(reader.ReadBytes((int)entry.OriginalLength));
				}
				foreach (var entry in entryTable)
				{
					input.Seek(entry.TranslatedOffset, SeekOrigin.Begin);
					entry.TranslatedString = utf8.GetString(reader.ReadBytes((int)entry.TranslatedLength));
				}
			}
			foreach (var entry in entryTable)
			{
				// A repeated original string makes Add throw.
				this.dictionary.Add(entry.OriginalString, entry.TranslatedString);
			}
			entryTable.Clear();
		}

		public IDictionary<string, string> Dictionary
		{
			get { return this.dictionary; }
		}
	}
}
