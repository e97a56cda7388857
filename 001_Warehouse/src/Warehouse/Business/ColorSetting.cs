using System;
using Newtonsoft.Json;

namespace Warehouse.Business
{
    /// <summary>
    /// An RGB colour kept in settings and entities; stored in JSON as "red", "green" and "blue".
    /// </summary>
    [JsonConverter(typeof(ColorSettingJsonConverter))]
    public struct ColorSetting : IEquatable<ColorSetting>
    {
        /// <summary>
        /// Each channel is a byte, so every 0-255 component fits and no range check is needed.
        /// </summary>
        public ColorSetting(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        [JsonProperty("red")]
        public byte Red { get; set; }

        [JsonProperty("green")]
        public byte Green { get; set; }

        [JsonProperty("blue")]
        public byte Blue { get; set; }

        public bool Equals(ColorSetting other)
        {
            // Compares the same three channels the hash packs, so equal colours always hash alike.
            return Red == other.Red && Green == other.Green && Blue == other.Blue;
        }

        public override bool Equals(object obj)
        {
            return obj is ColorSetting other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Packs the three bytes into the low 24 bits, so two colours share a hash only when
            // they are equal; for example (1, 2, 3) gives 0x010203, which is 66051.
            return (Red << 16) | (Green << 8) | Blue;
        }

        public static bool operator ==(ColorSetting left, ColorSetting right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ColorSetting left, ColorSetting right)
        {
            return !left.Equals(right);
        }
    }
}
