/*
 * Rewrites the text of an object's string properties, and of the strings and objects reached
 * through its collection properties, by replacing each character with a mapped string. The mapping
 * is chosen by the current culture's two-letter language name. TransliterateProperties builds the
 * pre-replacement table and the character map into static fields, walks the object through the
 * reflective Transliterate(object), and then sets both fields back to null. The string and char
 * overloads therefore only have tables while that call is running. Each string passes through
 * whole-sequence pre-replacements, then a per-character lookup that carries the original casing
 * over, then language-specific fixes in ApplyCultureRules.
 */
namespace Warehouse.Business
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System;

    public static class Transliterator
    {
        /// <summary>
        /// Maps a one-character string, looked up after lowercasing, to its replacement text. It is
        /// read by Transliterate(char) and holds a value only during TransliterateProperties.
        /// </summary>
        static IDictionary<string, string> characterMap;
        /// <summary>
        /// Multi-character rules applied to the whole string before per-character mapping. Like
        /// characterMap, it is assigned only for the duration of TransliterateProperties.
        /// </summary>
        static IDictionary<string, string> preReplacements;

        /// <summary>
        /// Both tables must be assigned before the walk starts, because the string and char
        /// overloads use them without a null check. They are rebuilt on every call, so a change of
        /// CultureInfo.CurrentCulture between calls changes the output of the next call. A null obj
        /// still builds and clears the tables but changes nothing.
        /// </summary>
        public static void TransliterateProperties(object obj)
        {
            preReplacements = GetPreReplacements();
            characterMap = GetCharacterMap();

            Transliterate(obj);

            preReplacements = null;
            characterMap = null;
        }

        /// <summary>
        /// Reads the properties returned by GetType().GetProperties() and writes transliterated
        /// text back wherever a setter or a writable list allows it.
        /// </summary>
        static void Transliterate(object obj)
        {
            // Null property values and null collection elements end the recursion here.
            if (obj == null)
                return;

            // Only the properties of collection elements are visited. An element that is itself a
            // string is transliterated in place when the collection is a writable list, and is
            // skipped otherwise. There is no guard against cycles, so an object
            // reachable from itself recurses until the stack overflows.
            foreach (var property in obj.GetType().GetProperties())
            {
                if (!property.CanRead)
                    continue;

                var value = property.GetValue(obj, null);

                // A string property is replaced only when it has a setter; a string property
                // without one keeps its text.
                if (value is string)
                {
                    if (property.CanWrite)
                        property.SetValue(obj, Transliterate((string)value), null);
                }
                else
                {
                    // A value that is neither a string nor an IEnumerable, such as a plain nested
                    // object, is not visited.
                    var collection = value as IEnumerable;
                    if (collection != null)
                    {
                        var list = collection as IList;
                        // Arrays report IsReadOnly as false, so a string[] property takes this
                        // branch and has each element overwritten through the indexer.
                        if (list != null && !list.IsReadOnly)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i] is string)
                                    list[i] = Transliterate((string)list[i]);
                                else
                                    Transliterate(list[i]);
                            }
                        }
                        else
                        {
                            foreach (var element in collection)
                                if (!(element is string))
                                    Transliterate(element);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces the transliterated form of one string. It depends on preReplacements and
        /// characterMap having been set by TransliterateProperties.
        /// </summary>
        static string Transliterate(string str)
        {
            // A null argument gives an empty result instead of throwing.
            str = str ?? string.Empty;

            // Decides whether the whole string counts as upper case; characters that are not
            // letters are ignored. For example, "ABC 12" gives true, "Abc" gives false, and "" or
            // "123" give true because they contain no letters.
            bool isUpper = str.All(x => !Char.IsLetter(x) || Char.IsUpper(x));
            var builder = new StringBuilder(str);

            // Pre-replacements run on the whole text first, so a multi-character sequence is
            // matched before the per-character loop splits it. Their output then goes through the
            // character map as well.
            foreach (var rule in preReplacements)
                builder.Replace(rule.Key, rule.Value);

            // The pre-replaced text is kept as a snapshot so the same builder can be emptied and
            // reused for the output.
            var temp = builder.ToString();
            builder.Clear();

            
            foreach (char c in temp)
            {
                // Casing is taken from the character before mapping, because the lookup below uses
                // the lowercased character.
                bool charIsUpper = Char.IsUpper(c);
                // Char.ToLower uses the current culture. A character with no entry in the map
                // comes back unchanged as a one-character string.
                string s = Transliterate(Char.ToLower(c));

                if (charIsUpper)
                {
                    // For an upper-case character only the first mapped character is always
                    // capitalised. If a character maps to "xy", an all-caps input gives "XY" and
                    // mixed-case input gives "Xy". A mapping to an empty string drops the
                    // character.
                    if (s.Length > 0)
                        builder.Append(Char.ToUpper(s[0]));
                    if (s.Length > 1)
                    {
                        if (isUpper)
                            builder.Append(s.Substring(1).ToUpper());
                        else
                            CollectionHelpers.AppendFrom(builder, s, 1);
                    }
                }
                else
                    builder.Append(s);
            }
            
            // Culture fixes run on the already mapped and re-cased text, so they see the output
            // letters rather than the input ones.
            ApplyCultureRules(builder);
            return builder.ToString();
        }

        /// <summary>
        /// Applies a language-specific adjustment to the finished text in place, chosen from
        /// CultureInfo.CurrentCulture at the time of the call.
        /// </summary>
        static void ApplyCultureRules(StringBuilder builder)
        {
            // Empty output is returned as it is, since neither rule has anything to change.
            if (builder.Length == 0)
                return;

            var language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // For this language the first character of the result is forced to upper case,
            // whatever case the input had.
            if (language == StringTable.GetString2(-1981831769))
            {
                if (builder.Length > 0)
                    builder[0] = char.ToUpper(builder[0]);
            }
            else if (language == StringTable.GetString2(-1981831692))
            {
                // For this language two substitutions run in order over the whole result. The
                // second one sees the output of the first.
                builder.Replace(StringTable.GetString2(-1982029133), StringTable.GetString2(-1982029127));
                builder.Replace(StringTable.GetString2(-1982029184), StringTable.GetString2(-1982029167));
            }
        }

        /// <summary>
        /// Looks up a single character in characterMap and returns the character itself when there
        /// is no entry.
        /// </summary>
        static string Transliterate(char c)
        {
            // The key is built with the invariant culture so that it has the same one-character
            // form as the map keys.
            var key = c.ToString(CultureInfo.InvariantCulture);
            return characterMap.ContainsKey(key) ? characterMap[key] : key;
        }

        static IDictionary<string, string> GetPreReplacements()
        {
            // Holds one rule. Any rule added here is applied to every string before the character
            // map.
            return new Dictionary<string, string>
            {
                { StringTable.GetString2(-1982029214), StringTable.GetString2(-1982029193) }
            };
        }

        static IDictionary<string, string> GetCharacterMap()
        {
            // Two culture flags, both computed from CultureInfo.CurrentCulture, choose alternative
            // outputs for some entries below.
            bool isBelarusSpecific = CultureInfo.CurrentCulture.TwoLetterISOLanguageName == StringTable.GetString2(-1981831748);
            bool isBG = CultureInfo.CurrentCulture.TwoLetterISOLanguageName == StringTable.GetString2(-1981831805);

            // The map is rebuilt on each call to TransliterateProperties. Keys must be distinct,
            // because the collection initializer calls Add, which throws on a duplicate key. Only
            // keys of one character can ever match, since lookups are done per character. Where
            // both flags decide an entry, isBelarusSpecific is checked first, and isBG only
            // applies when it is false. Many entries share the same output string.
            return new Dictionary<string, string>
            {
                { StringTable.GetString2(-1981909801), StringTable.GetString2(-1982029186) },
                { StringTable.GetString2(-1982029242), StringTable.GetString2(-1982029235) },
                { StringTable.GetString2(-1982029227), StringTable.GetString2(-1982029220) },
                { StringTable.GetString2(-1982029276), isBG ? StringTable.GetString2(-1981896023) : StringTable.GetString2(-1982029269) },
                { StringTable.GetString2(-1982029261), StringTable.GetString2(-1982029269) },
                { StringTable.GetString2(-1982029254), StringTable.GetString2(-1982029311) },
                { StringTable.GetString2(-1982029303), StringTable.GetString2(-1982029296) },
                { StringTable.GetString2(-1982029288), StringTable.GetString2(-1982028817) },
                { StringTable.GetString2(-1982028809), StringTable.GetString2(-1982028802) },
                { StringTable.GetString2(-1982028859), StringTable.GetString2(-1982028852) },
                { StringTable.GetString2(-1982028845), StringTable.GetString2(-1982028838) },
                { StringTable.GetString2(-1981909824), isBG ? StringTable.GetString2(-1982028894) : StringTable.GetString2(-1981908704) },
                { StringTable.GetString2(-1982028886), StringTable.GetString2(-1982028879) },
                { StringTable.GetString2(-1982028872), isBelarusSpecific ? StringTable.GetString2(-1982028913) : StringTable.GetString2(-1981908704) },
                { StringTable.GetString2(-1982028905), StringTable.GetString2(-1982028898) },
                { StringTable.GetString2(-1982028954), StringTable.GetString2(-1982028947) },
                { StringTable.GetString2(-1982028939), StringTable.GetString2(-1982028932) },
                { StringTable.GetString2(-1982028988), StringTable.GetString2(-1982028981) },
                { StringTable.GetString2(-1982028973), StringTable.GetString2(-1982028966) },
                { StringTable.GetString2(-1982029022), StringTable.GetString2(-1982029015) },
                { StringTable.GetString2(-1982029007), StringTable.GetString2(-1981896063) },
                { StringTable.GetString2(-1982029000), StringTable.GetString2(-1981934732) },
                { StringTable.GetString2(-1982029041), StringTable.GetString2(-1981906485) },
                { StringTable.GetString2(-1982029034), StringTable.GetString2(-1982029027) },
                { StringTable.GetString2(-1982029595), StringTable.GetString2(-1982029588) },
                { StringTable.GetString2(-1982029580), isBG ? StringTable.GetString2(-1982029573) : StringTable.GetString2(-1981896023) },
                { StringTable.GetString2(-1982029630), isBelarusSpecific ? StringTable.GetString2(-1981896007) : StringTable.GetString2(-1982029623) },
                { StringTable.GetString2(-1982029616), isBelarusSpecific ? StringTable.GetString2(-1982029650) : StringTable.GetString2(-1982029657) },
                { StringTable.GetString2(-1982029643), isBelarusSpecific ? StringTable.GetString2(-1982029693) : StringTable.GetString2(-1982029636) },
                { StringTable.GetString2(-1982029686), isBelarusSpecific ? StringTable.GetString2(-1982029715) : isBG ? StringTable.GetString2(-1982029721) : StringTable.GetString2(-1982029679) },
                { StringTable.GetString2(-1982029708), isBelarusSpecific ? StringTable.GetString2(-1982029701) : StringTable.GetString2(-1982029186) },
                { StringTable.GetString2(-1982029758), StringTable.GetString2(-1982029751) },
                { StringTable.GetString2(-1981908647), isBelarusSpecific ? StringTable.GetString2(-1982029744) : StringTable.GetString2(-1982028894) },
                { StringTable.GetString2(-1982029785), isBelarusSpecific ? StringTable.GetString2(-1982029771) : StringTable.GetString2(-1982029778) },
                { StringTable.GetString2(-1982029763), StringTable.GetString2(-1982029820) },
                { StringTable.GetString2(-1982029812), isBelarusSpecific ? StringTable.GetString2(-1982029798) : StringTable.GetString2(-1982029805) },
                { StringTable.GetString2(-1982029342), StringTable.GetString2(-1982029186) },
                { StringTable.GetString2(-1982029335), StringTable.GetString2(-1982029235) },
                { StringTable.GetString2(-1982029328), StringTable.GetString2(-1982029269) },
                { StringTable.GetString2(-1982029369), StringTable.GetString2(-1982029311) },
                { StringTable.GetString2(-1982029362), StringTable.GetString2(-1982029296) },
                { StringTable.GetString2(-1982029355), StringTable.GetString2(-1982029220) },
                { StringTable.GetString2(-1982029348), StringTable.GetString2(-1982028838) },
                { StringTable.GetString2(-1982029405), StringTable.GetString2(-1981906485) },
                { StringTable.GetString2(-1982029398), StringTable.GetString2(-1981908704) },
                { StringTable.GetString2(-1982029391), StringTable.GetString2(-1982029384) },
                { StringTable.GetString2(-1982029425), StringTable.GetString2(-1982028947) },
                { StringTable.GetString2(-1982029418), StringTable.GetString2(-1982028932) },
                { StringTable.GetString2(-1982029411), StringTable.GetString2(-1982028981) },
                { StringTable.GetString2(-1982029468), StringTable.GetString2(-1982028966) },
                { StringTable.GetString2(-1982029461), StringTable.GetString2(-1982029454) },
                { StringTable.GetString2(-1982029447), StringTable.GetString2(-1982029504) },
                { StringTable.GetString2(-1982029481), StringTable.GetString2(-1981896063) },
                { StringTable.GetString2(-1982029474), StringTable.GetString2(-1981934732) },
                { StringTable.GetString2(-1982029531), StringTable.GetString2(-1982029524) },
                { StringTable.GetString2(-1982029517), StringTable.GetString2(-1982029027) },
                { StringTable.GetString2(-1982029510), StringTable.GetString2(-1982029015) },
                { StringTable.GetString2(-1982029567), StringTable.GetString2(-1982028898) },
                { StringTable.GetString2(-1982029560), StringTable.GetString2(-1982029537) },
                { StringTable.GetString2(-1982028058), StringTable.GetString2(-1982028051) },
                { StringTable.GetString2(-1982028044), StringTable.GetString2(-1982029636) },
                { StringTable.GetString2(-1982028037), StringTable.GetString2(-1982029657) },
                { StringTable.GetString2(-1982028094), StringTable.GetString2(-1982029623) },
                { StringTable.GetString2(-1982028087), StringTable.GetString2(-1982028080) },
                { StringTable.GetString2(-1982028121), StringTable.GetString2(-1982028114) },
                { StringTable.GetString2(-1982028108), StringTable.GetString2(-1982028101) },
                { StringTable.GetString2(-1982028159), StringTable.GetString2(-1982029573) },
                { StringTable.GetString2(-1982028152), StringTable.GetString2(-1982028913) },
                { StringTable.GetString2(-1982028129), StringTable.GetString2(-1981896023) },
                { StringTable.GetString2(-1982028186), StringTable.GetString2(-1982029186) },
                { StringTable.GetString2(-1982028179), StringTable.GetString2(-1982029235) },
                { StringTable.GetString2(-1982028172), StringTable.GetString2(-1982029269) },
                { StringTable.GetString2(-1982028165), StringTable.GetString2(-1982029311) },
                { StringTable.GetString2(-1982028222), StringTable.GetString2(-1982029296) },
                { StringTable.GetString2(-1982028215), StringTable.GetString2(-1982028838) },
                { StringTable.GetString2(-1982028208), StringTable.GetString2(-1982028249) },
                { StringTable.GetString2(-1982028242), StringTable.GetString2(-1982028817) },
                { StringTable.GetString2(-1982028235), StringTable.GetString2(-1982029524) },
                { StringTable.GetString2(-1982028228), StringTable.GetString2(-1982028852) },
                { StringTable.GetString2(-1982028285), StringTable.GetString2(-1981908704) },
                { StringTable.GetString2(-1982028278), StringTable.GetString2(-1982028947) },
                { StringTable.GetString2(-1982028271), StringTable.GetString2(-1981832484) },
                { StringTable.GetString2(-1982028264), StringTable.GetString2(-1982027793) },
                { StringTable.GetString2(-1982027785), StringTable.GetString2(-1982028898) },
                { StringTable.GetString2(-1982027778), StringTable.GetString2(-1981896023) },
                { StringTable.GetString2(-1982027835), StringTable.GetString2(-1982028913) },
                { StringTable.GetString2(-1982027828), StringTable.GetString2(-1982027821) },
                { StringTable.GetString2(-1982027814), StringTable.GetString2(-1982029650) },
                { StringTable.GetString2(-1982027871), StringTable.GetString2(-1982028932) },
                { StringTable.GetString2(-1982027864), StringTable.GetString2(-1982028894) },
                { StringTable.GetString2(-1982027841), StringTable.GetString2(-1982028981) },
                { StringTable.GetString2(-1982027898), StringTable.GetString2(-1982029693) },
                { StringTable.GetString2(-1982027891), StringTable.GetString2(-1982028966) },
                { StringTable.GetString2(-1982027884), StringTable.GetString2(-1982029650) },
                { StringTable.GetString2(-1982027877), StringTable.GetString2(-1982029015) },
                { StringTable.GetString2(-1982027934), StringTable.GetString2(-1982027927) },
                { StringTable.GetString2(-1982027920), StringTable.GetString2(-1982027961) },
                { StringTable.GetString2(-1982027954), StringTable.GetString2(-1981934732) },
                { StringTable.GetString2(-1982027947), StringTable.GetString2(-1982029220) },
                { StringTable.GetString2(-1982027940), StringTable.GetString2(-1981906485) },
                { StringTable.GetString2(-1982027997), StringTable.GetString2(-1981896063) },
                { StringTable.GetString2(-1982027990), StringTable.GetString2(-1982027983) },
                { StringTable.GetString2(-1982027976), StringTable.GetString2(-1981896015) },
                { StringTable.GetString2(-1982028017), StringTable.GetString2(-1982029454) },
                { StringTable.GetString2(-1982028010), StringTable.GetString2(-1982029384) },
                { StringTable.GetString2(-1982028003), StringTable.GetString2(-1982028572) },
                { StringTable.GetString2(-1982028564), StringTable.GetString2(-1982029588) },
                { StringTable.GetString2(-1982028557), StringTable.GetString2(-1982028550) }
            };
        }
    }
}
