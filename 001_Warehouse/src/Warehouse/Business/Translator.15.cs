/*
 * Supplies part of a nested string-lookup class inside the static Translator: each parameterless
 * method passes a fixed integer key through StringTable.GetString2 and hands the result to
 * GetString, returning whatever GetString produces. Nothing is cached or stored here, so every
 * call repeats both lookups. Six methods choose between two keys by reading
 * configuration.UseSalesTaxInsteadOfVAT on each call. One method passes a second looked-up string
 * to GetString instead of null. Two small helpers at the end read or rebuild a string pair.
 */
using System.Collections.Generic;

namespace Warehouse.Business
{
	public static partial class Translator
	{
		private sealed partial class LocalizedStrings
		{
			/// <summary>
			/// Uses the same key as LocalizedText1062, so both pass identical arguments to
			/// GetString; changing the key in one method leaves the other as it is.
			/// </summary>
			internal string LocalizedText0012()
			{
				// The second argument is null here and in every method of this class shown here
				// except LocalizedText1072.
				return GetString(StringTable.GetString2(-1981870453), null);
			}

			/// <summary>
			/// Methods of this form have no branches and no state, so the result depends only on
			/// the fixed key and on what StringTable.GetString2 and GetString return at call time.
			/// </summary>
			internal string LocalizedText0022()
			{
				return GetString(StringTable.GetString2(-1981870493), null);
			}

			internal string LocalizedText0032()
			{
				return GetString(StringTable.GetString2(-1981870478), null);
			}

			/// <summary>
			/// Uses the same key as LocalizedText033, so both methods give the same result for the
			/// same state of the lookups.
			/// </summary>
			internal string LocalizedText0042()
			{
				return GetString(StringTable.GetString2(-1981871465), null);
			}

			internal string LocalizedText0052()
			{
				return GetString(StringTable.GetString2(-1981873783), null);
			}


			internal string LocalizedText0072()
			{
				return GetString(StringTable.GetString2(-1981873807), null);
			}



			internal string LocalizedText0102()
			{
				return GetString(StringTable.GetString2(-1981867836), null);
			}

			internal string LocalizedText011()
			{
				return GetString(StringTable.GetString2(-1981867816), null);
			}

			internal string LocalizedText0122()
			{
				return GetString(StringTable.GetString2(-1981867855), null);
			}

			internal string LocalizedText013()
			{
				return GetString(StringTable.GetString2(-1981867891), null);
			}




			internal string LocalizedText0172()
			{
				return GetString(StringTable.GetString2(-1981867970), null);
			}

			internal string LocalizedText018()
			{
				return GetString(StringTable.GetString2(-1981868001), null);
			}


			internal string LocalizedText020()
			{
				return GetString(StringTable.GetString2(-1981867567), null);
			}




			internal string LocalizedText0242()
			{
				return GetString(StringTable.GetString2(-1981867691), null);
			}

			internal string LocalizedText0252()
			{
				return GetString(StringTable.GetString2(-1981867723), null);
			}

			/// <summary>
			/// Picks its key by the tax setting: when UseSalesTaxInsteadOfVAT is false the first
			/// key is used, and when it is true the second one is.
			/// </summary>
			internal string TaxAwareText026()
			{
				// The flag is read on every call and nothing is remembered, so toggling the
				// configuration changes the very next result without any reset.
				if (!configuration.UseSalesTaxInsteadOfVAT)
				{
					return GetString(StringTable.GetString2(-1981867755), null);
				}
				return GetString(StringTable.GetString2(-1981866249), null);
			}

			/// <summary>
			/// Follows the same two-way choice as TaxAwareText026, with its own pair of keys.
			/// </summary>
			internal string TaxAwareText027()
			{
				if (!configuration.UseSalesTaxInsteadOfVAT)
				{
					return GetString(StringTable.GetString2(-1981866295), null);
				}
				return GetString(StringTable.GetString2(-1981866278), null);
			}

			internal string LocalizedText028()
			{
				return GetString(StringTable.GetString2(-1981866325), null);
			}

			internal string LocalizedText029()
			{
				return GetString(StringTable.GetString2(-1981866367), null);
			}

			internal string LocalizedText0302()
			{
				return GetString(StringTable.GetString2(-1981866394), null);
			}


			internal string LocalizedText0322()
			{
				return GetString(StringTable.GetString2(-1981866412), null);
			}

			/// <summary>
			/// Repeats the key of LocalizedText0042.
			/// </summary>
			internal string LocalizedText033()
			{
				return GetString(StringTable.GetString2(-1981871465), null);
			}

			internal string LocalizedText0342()
			{
				return GetString(StringTable.GetString2(-1981866452), null);
			}

			internal string LocalizedText0352()
			{
				return GetString(StringTable.GetString2(-1981830475), null);
			}

			internal string LocalizedText0362()
			{
				return GetString(StringTable.GetString2(-1981906913), null);
			}




			/// <summary>
			/// Shares its key with LocalizedText054.
			/// </summary>
			internal string LocalizedText0402()
			{
				return GetString(StringTable.GetString2(-1981859807), null);
			}




			internal string LocalizedText0442()
			{
				return GetString(StringTable.GetString2(-1981866476), null);
			}

			/// <summary>
			/// Shares its key with LocalizedText1113.
			/// </summary>
			internal string LocalizedText045()
			{
				return GetString(StringTable.GetString2(-1981860171), null);
			}








			internal string LocalizedText0532()
			{
				return GetString(StringTable.GetString2(-1981866094), null);
			}

			/// <summary>
			/// Same key as LocalizedText0402, so the two methods stay in step only while both keys
			/// are kept equal.
			/// </summary>
			internal string LocalizedText054()
			{
				return GetString(StringTable.GetString2(-1981859807), null);
			}

			internal string LocalizedText0552()
			{
				return GetString(StringTable.GetString2(-1981866130), null);
			}

			internal string LocalizedText056()
			{
				return GetString(StringTable.GetString2(-1981815214), null);
			}

			internal string LocalizedText0572()
			{
				return GetString(StringTable.GetString2(-1981866489), null);
			}


			internal string LocalizedText059()
			{
				return GetString(StringTable.GetString2(-1981866114), null);
			}

			internal string LocalizedText060()
			{
				return GetString(StringTable.GetString2(-1981866154), null);
			}

			internal string LocalizedText061()
			{
				return GetString(StringTable.GetString2(-1981866000), null);
			}

			internal string LocalizedText062()
			{
				return GetString(StringTable.GetString2(-1981866037), null);
			}

			internal string LocalizedText063()
			{
				return GetString(StringTable.GetString2(-1981866022), null);
			}


			internal string LocalizedText065()
			{
				return GetString(StringTable.GetString2(-1981866111), null);
			}


			internal string LocalizedText067()
			{
				return GetString(StringTable.GetString2(-1981866206), null);
			}

			internal string LocalizedText068()
			{
				return GetString(StringTable.GetString2(-1981866183), null);
			}

			internal string LocalizedText069()
			{
				return GetString(StringTable.GetString2(-1981866209), null);
			}

			internal string LocalizedText070()
			{
				return GetString(StringTable.GetString2(-1981866774), null);
			}

			internal string LocalizedText071()
			{
				return GetString(StringTable.GetString2(-1981866803), null);
			}


			internal string LocalizedText073()
			{
				return GetString(StringTable.GetString2(-1981866880), null);
			}

			internal string LocalizedText074()
			{
				return GetString(StringTable.GetString2(-1981866910), null);
			}

			internal string LocalizedText0752()
			{
				return GetString(StringTable.GetString2(-1981866941), null);
			}


			internal string LocalizedText0772()
			{
				return GetString(StringTable.GetString2(-1981866952), null);
			}

			internal string LocalizedText0782()
			{
				return GetString(StringTable.GetString2(-1981866981), null);
			}

			internal string LocalizedText079()
			{
				return GetString(StringTable.GetString2(-1981866510), null);
			}



			internal string LocalizedText0822()
			{
				return GetString(StringTable.GetString2(-1981866601), null);
			}

			internal string LocalizedText0832()
			{
				return GetString(StringTable.GetString2(-1981866643), null);
			}

			internal string LocalizedText084()
			{
				return GetString(StringTable.GetString2(-1981866677), null);
			}


			internal string LocalizedText086()
			{
				return GetString(StringTable.GetString2(-1981866743), null);
			}

			internal string LocalizedText0872()
			{
				return GetString(StringTable.GetString2(-1981848845), null);
			}



			internal string LocalizedText0902()
			{
				return GetString(StringTable.GetString2(-1981848934), null);
			}

			internal string LocalizedText0912()
			{
				return GetString(StringTable.GetString2(-1981848974), null);
			}


			internal string LocalizedText0932()
			{
				return GetString(StringTable.GetString2(-1981849015), null);
			}

			/// <summary>
			/// Like the other tax-aware methods, it makes exactly one GetString call per
			/// invocation, through whichever branch the flag selects.
			/// </summary>
			internal string TaxAwareText094()
			{
				if (!configuration.UseSalesTaxInsteadOfVAT)
				{
					return GetString(StringTable.GetString2(-1981870998), null);
				}
				return GetString(StringTable.GetString2(-1981871034), null);
			}

			/// <summary>
			/// A false flag takes the first return and a true flag the second. The two keys differ,
			/// so the result can change when the setting does.
			/// </summary>
			internal string TaxAwareText095()
			{
				if (!configuration.UseSalesTaxInsteadOfVAT)
				{
					return GetString(StringTable.GetString2(-1981849056), null);
				}
				return GetString(StringTable.GetString2(-1981849029), null);
			}

			/// <summary>
			/// Same pattern again: the flag alone decides which of two keys reaches GetString.
			/// </summary>
			internal string TaxAwareText096()
			{
				if (!configuration.UseSalesTaxInsteadOfVAT)
				{
					return GetString(StringTable.GetString2(-1981849066), null);
				}
				return GetString(StringTable.GetString2(-1981848607), null);
			}

			internal string TaxAwareText097()
			{
				if (!configuration.UseSalesTaxInsteadOfVAT)
				{
					return GetString(StringTable.GetString2(-1981848580), null);
				}
				return GetString(StringTable.GetString2(-1981848622), null);
			}

			internal string LocalizedText098()
			{
				return GetString(StringTable.GetString2(-1981848664), null);
			}

			internal string LocalizedText0992()
			{
				return GetString(StringTable.GetString2(-1981848698), null);
			}

			/// <summary>
			/// This key is also looked up as the second argument in LocalizedText1072.
			/// </summary>
			internal string LocalizedText1002()
			{
				return GetString(StringTable.GetString2(-1981821999), null);
			}

			internal string LocalizedText1012()
			{
				return GetString(StringTable.GetString2(-1981848685), null);
			}


			internal string LocalizedText103()
			{
				return GetString(StringTable.GetString2(-1981827960), null);
			}



			/// <summary>
			/// Repeats the key of LocalizedText0012.
			/// </summary>
			internal string LocalizedText1062()
			{
				return GetString(StringTable.GetString2(-1981870453), null);
			}

			/// <summary>
			/// The only method shown that passes a non-null second argument to GetString.
			/// </summary>
			internal string LocalizedText1072()
			{
				// The second argument is looked up with the key that LocalizedText1002 passes
				// first. Changing that key in one place does not update the other.
				return GetString(StringTable.GetString2(-1981848766), StringTable.GetString2(-1981821999));
			}



			internal string LocalizedText1103()
			{
				return GetString(StringTable.GetString2(-1981848791), null);
			}

			/// <summary>
			/// Repeats the key of LocalizedText045.
			/// </summary>
			internal string LocalizedText1113()
			{
				return GetString(StringTable.GetString2(-1981860171), null);
			}


			internal string LocalizedText114()
			{
				return GetString(StringTable.GetString2(-1981849346), null);
			}


			internal string LocalizedText1152()
			{
				return GetString(StringTable.GetString2(-1981860409), null);
			}

			internal string LocalizedText116()
			{
				return GetString(StringTable.GetString2(-1981915676), null);
			}

			internal string LocalizedText1172()
			{
				return GetString(StringTable.GetString2(-1981849391), null);
			}

			/// <summary>
			/// Returns only the Value part and ignores the Key. For a default pair, Value is null,
			/// so null is returned.
			/// </summary>
			internal string GetPairValue(KeyValuePair<string, string> pair)
			{
				return pair.Value;
			}

			/// <summary>
			/// KeyValuePair is a struct, so the result is a separate pair that holds the same key
			/// and value string references.
			/// </summary>
			internal KeyValuePair<string, string> ClonePair(KeyValuePair<string, string> pair)
			{
				// Because strings are immutable, the new pair behaves exactly like the input
				// wherever it is used.
				return new KeyValuePair<string, string>(pair.Key, pair.Value);
			}
		}
	}
}
