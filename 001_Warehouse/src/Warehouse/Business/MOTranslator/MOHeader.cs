namespace Warehouse.Business.MOTranslator
{
    /// <summary>
    /// The header of a GNU gettext .mo file: seven 32-bit values at the start of the file.
    /// (Revisoin and OrignalTableOffset keep the spelling the parser uses.)
    /// </summary>
    public class MOHeader
    {
        /// <summary>0x950412de when the file was written in the reader's byte order.</summary>
        public uint MagicNumber { get; set; }

        public uint Revisoin { get; set; }

        public uint NumberOfStrings { get; set; }

        /// <summary>Offset of the table of original strings.</summary>
        public uint OrignalTableOffset { get; set; }

        /// <summary>Offset of the table of translated strings.</summary>
        public uint TranslatedTableOffset { get; set; }

        public uint HashingTableSize { get; set; }

        public uint HashingTableOffset { get; set; }
    }
}
