using System.Text;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Text preparation for device commands.
    /// </summary>
    public static class DeviceTextExtensions
    {
        /// <summary>
        /// Removes the control characters (below 0x20 and DEL), which the device protocols use for
        /// framing and field separation, from a text that is sent as data.
        /// </summary>
        public static string FilterControlCharacters(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text ?? string.Empty;

            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
                if (c >= 0x20 && c != 0x7F)
                    sb.Append(c);

            return sb.ToString();
        }
    }
}
