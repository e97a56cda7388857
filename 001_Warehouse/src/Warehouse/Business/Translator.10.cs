/*
 * Supplies localized display strings through parameterless internal methods, for use within
 * Translator. Each method maps a fixed integer key through StringTable.GetString2 and hands the
 * result to Translator.GetString, so every call goes through the translation lookup again. Ten
 * methods first read Translator.configuration.UseSalesTaxInsteadOfVAT and choose one of two keys
 * from it, and all others use a single key. Nothing is stored between calls, so a configuration
 * change shows on the next call. Many keys recur in several methods, which then return the same
 * text, so editing one key leaves its twins unchanged.
 */
using Android.Content;

namespace Warehouse.Business
{
	public static partial class Translator
	{
		private sealed partial class LocalizedStrings
		{

			/// <summary>
			/// The flag picks the key: false reads -1981860863 and true reads -1981860845.
			/// SalesTaxOrVatLabel044 and SalesTaxOrVatText085 use the same pair, so changing the
			/// keys here does not change what those two return.
			/// </summary>
			internal string SalesTaxOrVatLabel001()
			{
				// The test is negated, so the first return is the branch taken when
				// UseSalesTaxInsteadOfVAT is false, and the return after the if is the branch
				// taken when it is true.
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					// StringTable.GetString2 resolves the integer key first, and its result is
					// what Translator.GetString receives; every method in this class passes null
					// as the second argument.
					return Translator.GetString(StringTable.GetString2(-1981860863), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860845), null);
			}

			/// <summary>
			/// Same pattern with its own key pair: false gives -1981860379 and true gives
			/// -1981860362. SalesTaxOrVatLabel045 and SalesTaxOrVatLabel086 repeat this pair.
			/// </summary>
			internal string SalesTaxOrVatText002()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860379), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860362), null);
			}

			/// <summary>
			/// Key -1981860409 is also read by LocalizedLabel046 and LocalizedLabel0872, so these
			/// three methods return the same translated text.
			/// </summary>
			internal string LocalizedLabel003()
			{
				return Translator.GetString(StringTable.GetString2(-1981860409), null);
			}

			internal string LocalizedText004()
			{
				return Translator.GetString(StringTable.GetString2(-1981860395), null);
			}

			internal string LocalizedText005()
			{
				return Translator.GetString(StringTable.GetString2(-1981827960), null);
			}

			/// <summary>
			/// Key -1981860446 appears only here, while the three methods just above have
			/// counterparts reading the same keys in the run that starts at SalesTaxOrVatLabel044.
			/// </summary>
			internal string LocalizedText006()
			{
				return Translator.GetString(StringTable.GetString2(-1981860446), null);
			}

			/// <summary>
			/// Key -1981860171 is the most repeated in the class: LocalizedLabel0502,
			/// LocalizedLabel091 and LocalizedLabel110 read it too.
			/// </summary>
			internal string LocalizedText007()
			{
				return Translator.GetString(StringTable.GetString2(-1981860171), null);
			}

			internal string LocalizedLabel008()
			{
				return Translator.GetString(StringTable.GetString2(-1981860418), null);
			}

			internal string LocalizedLabel009()
			{
				return Translator.GetString(StringTable.GetString2(-1981860470), null);
			}

			internal string LocalizedText010()
			{
				return Translator.GetString(StringTable.GetString2(-1981907318), null);
			}

			internal string LocalizedLabel0112()
			{
				return Translator.GetString(StringTable.GetString2(-1981860453), null);
			}

			internal string LocalizedText012()
			{
				return Translator.GetString(StringTable.GetString2(-1981860498), null);
			}

			/// <summary>
			/// Key -1981860496 differs by two from the -1981860498 of LocalizedText012; they are
			/// separate keys, and this one is read by no other method here.
			/// </summary>
			internal string LocalizedLabel013()
			{
				return Translator.GetString(StringTable.GetString2(-1981860496), null);
			}

			internal string LocalizedText014()
			{
				return Translator.GetString(StringTable.GetString2(-1981860544), null);
			}

			internal string LocalizedLabel015()
			{
				return Translator.GetString(StringTable.GetString2(-1981860525), null);
			}

			internal string LocalizedText016()
			{
				return Translator.GetString(StringTable.GetString2(-1981860554), null);
			}

			internal string LocalizedLabel017()
			{
				return Translator.GetString(StringTable.GetString2(-1981860606), null);
			}

			/// <summary>
			/// From here through LocalizedText027, each key is used by only one method in this
			/// class.
			/// </summary>
			internal string LocalizedLabel018()
			{
				return Translator.GetString(StringTable.GetString2(-1981860577), null);
			}

			internal string LocalizedLabel019()
			{
				return Translator.GetString(StringTable.GetString2(-1981816537), null);
			}

			internal string LocalizedLabel0202()
			{
				return Translator.GetString(StringTable.GetString2(-1981859081), null);
			}

			internal string LocalizedText021()
			{
				return Translator.GetString(StringTable.GetString2(-1981859122), null);
			}

			internal string LocalizedLabel022()
			{
				return Translator.GetString(StringTable.GetString2(-1981816525), null);
			}

			internal string LocalizedLabel0232()
			{
				return Translator.GetString(StringTable.GetString2(-1981859112), null);
			}

			internal string LocalizedLabel024()
			{
				return Translator.GetString(StringTable.GetString2(-1981859151), null);
			}

			internal string LocalizedLabel025()
			{
				return Translator.GetString(StringTable.GetString2(-1981859190), null);
			}

			internal string LocalizedLabel0262()
			{
				return Translator.GetString(StringTable.GetString2(-1981859230), null);
			}

			internal string LocalizedText027()
			{
				return Translator.GetString(StringTable.GetString2(-1981859206), null);
			}

			/// <summary>
			/// From LocalizedLabel028 to LocalizedLabel0422, each method reads the same key or key
			/// pair as exactly one method in the LocalizedLabel069 to LocalizedText083 range, in
			/// the same order.
			/// </summary>
			internal string LocalizedLabel028()
			{
				return Translator.GetString(StringTable.GetString2(-1981860087), null);
			}

			internal string LocalizedLabel0292()
			{
				return Translator.GetString(StringTable.GetString2(-1981860634), null);
			}

			internal string LocalizedLabel030()
			{
				return Translator.GetString(StringTable.GetString2(-1981840835), null);
			}

			internal string LocalizedText031()
			{
				return Translator.GetString(StringTable.GetString2(-1981860613), null);
			}

			internal string LocalizedLabel0322()
			{
				return Translator.GetString(StringTable.GetString2(-1981840894), null);
			}

			internal string LocalizedLabel033()
			{
				return Translator.GetString(StringTable.GetString2(-1981860664), null);
			}

			internal string LocalizedLabel0342()
			{
				return Translator.GetString(StringTable.GetString2(-1981860702), null);
			}

			internal string LocalizedLabel0352()
			{
				return Translator.GetString(StringTable.GetString2(-1981860682), null);
			}

			internal string LocalizedLabel036()
			{
				return Translator.GetString(StringTable.GetString2(-1981860734), null);
			}

			internal string LocalizedText037()
			{
				return Translator.GetString(StringTable.GetString2(-1981860728), null);
			}

			/// <summary>
			/// Third flag-driven pair: false reads -1981860709 and true reads -1981860758.
			/// SalesTaxOrVatLabel079 is identical.
			/// </summary>
			internal string SalesTaxOrVatLabel038()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860709), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860758), null);
			}

			internal string LocalizedLabel0392()
			{
				return Translator.GetString(StringTable.GetString2(-1981860743), null);
			}

			internal string LocalizedLabel0402()
			{
				return Translator.GetString(StringTable.GetString2(-1981860785), null);
			}

			internal string LocalizedLabel0412()
			{
				return Translator.GetString(StringTable.GetString2(-1981860780), null);
			}

			internal string LocalizedLabel0422()
			{
				return Translator.GetString(StringTable.GetString2(-1981860774), null);
			}

			/// <summary>
			/// Fourth pair: -1981860817 when the flag is false and -1981860816 when it is true. The
			/// two keys differ by one, and SalesTaxOrVatLabel084 repeats them.
			/// </summary>
			internal string SalesTaxOrVatLabel043()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860817), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860816), null);
			}

			/// <summary>
			/// A second run of methods begins here and largely repeats the first run's keys,
			/// starting with the same pair as SalesTaxOrVatLabel001. A key changed in one run stays
			/// unchanged in the other.
			/// </summary>
			internal string SalesTaxOrVatLabel044()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860863), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860845), null);
			}

			internal string SalesTaxOrVatLabel045()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860379), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860362), null);
			}

			internal string LocalizedLabel046()
			{
				return Translator.GetString(StringTable.GetString2(-1981860409), null);
			}

			internal string LocalizedLabel047()
			{
				return Translator.GetString(StringTable.GetString2(-1981860395), null);
			}

			internal string LocalizedLabel048()
			{
				return Translator.GetString(StringTable.GetString2(-1981827960), null);
			}

			/// <summary>
			/// Key -1981859238 is unique to this method; at the matching place the first run reads
			/// -1981860446 and the third run reads -1981859064.
			/// </summary>
			internal string LocalizedLabel049()
			{
				return Translator.GetString(StringTable.GetString2(-1981859238), null);
			}

			internal string LocalizedLabel0502()
			{
				return Translator.GetString(StringTable.GetString2(-1981860171), null);
			}

			internal string LocalizedText051()
			{
				return Translator.GetString(StringTable.GetString2(-1981860418), null);
			}

			internal string LocalizedLabel052()
			{
				return Translator.GetString(StringTable.GetString2(-1981860470), null);
			}

			internal string LocalizedLabel0532()
			{
				return Translator.GetString(StringTable.GetString2(-1981907318), null);
			}

			internal string LocalizedLabel054()
			{
				return Translator.GetString(StringTable.GetString2(-1981860453), null);
			}

			internal string LocalizedLabel0552()
			{
				return Translator.GetString(StringTable.GetString2(-1981860498), null);
			}

			internal string LocalizedLabel056()
			{
				return Translator.GetString(StringTable.GetString2(-1981860544), null);
			}

			internal string LocalizedLabel057()
			{
				return Translator.GetString(StringTable.GetString2(-1981860525), null);
			}

			internal string LocalizedLabel058()
			{
				return Translator.GetString(StringTable.GetString2(-1981860606), null);
			}

			/// <summary>
			/// LocalizedLabel059 through LocalizedLabel0682 read ten keys used nowhere else in this
			/// class. They take the place of the ten unique keys from LocalizedLabel018 to
			/// LocalizedText027 in the first run.
			/// </summary>
			internal string LocalizedLabel059()
			{
				return Translator.GetString(StringTable.GetString2(-1981859279), null);
			}

			internal string LocalizedLabel060()
			{
				return Translator.GetString(StringTable.GetString2(-1981859308), null);
			}

			internal string LocalizedLabel061()
			{
				return Translator.GetString(StringTable.GetString2(-1981858837), null);
			}

			internal string LocalizedLabel062()
			{
				return Translator.GetString(StringTable.GetString2(-1981858867), null);
			}

			internal string LocalizedLabel0632()
			{
				return Translator.GetString(StringTable.GetString2(-1981858910), null);
			}

			internal string LocalizedLabel064()
			{
				return Translator.GetString(StringTable.GetString2(-1981858885), null);
			}

			internal string LocalizedLabel0652()
			{
				return Translator.GetString(StringTable.GetString2(-1981858913), null);
			}

			internal string LocalizedLabel066()
			{
				return Translator.GetString(StringTable.GetString2(-1981858956), null);
			}

			internal string LocalizedLabel0672()
			{
				return Translator.GetString(StringTable.GetString2(-1981859000), null);
			}

			internal string LocalizedLabel0682()
			{
				return Translator.GetString(StringTable.GetString2(-1981859028), null);
			}

			internal string LocalizedLabel069()
			{
				return Translator.GetString(StringTable.GetString2(-1981860087), null);
			}

			internal string LocalizedLabel0702()
			{
				return Translator.GetString(StringTable.GetString2(-1981860634), null);
			}

			internal string LocalizedLabel071()
			{
				return Translator.GetString(StringTable.GetString2(-1981840835), null);
			}

			internal string LocalizedLabel0722()
			{
				return Translator.GetString(StringTable.GetString2(-1981860613), null);
			}

			internal string LocalizedLabel073()
			{
				return Translator.GetString(StringTable.GetString2(-1981840894), null);
			}

			internal string LocalizedLabel074()
			{
				return Translator.GetString(StringTable.GetString2(-1981860664), null);
			}

			internal string LocalizedLabel075()
			{
				return Translator.GetString(StringTable.GetString2(-1981860702), null);
			}

			internal string LocalizedLabel076()
			{
				return Translator.GetString(StringTable.GetString2(-1981860682), null);
			}

			internal string LocalizedText077()
			{
				return Translator.GetString(StringTable.GetString2(-1981860734), null);
			}

			internal string LocalizedLabel078()
			{
				return Translator.GetString(StringTable.GetString2(-1981860728), null);
			}

			internal string SalesTaxOrVatLabel079()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860709), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860758), null);
			}

			internal string LocalizedText080()
			{
				return Translator.GetString(StringTable.GetString2(-1981860743), null);
			}

			internal string LocalizedText081()
			{
				return Translator.GetString(StringTable.GetString2(-1981860785), null);
			}

			internal string LocalizedLabel082()
			{
				return Translator.GetString(StringTable.GetString2(-1981860780), null);
			}

			internal string LocalizedText083()
			{
				return Translator.GetString(StringTable.GetString2(-1981860774), null);
			}

			internal string SalesTaxOrVatLabel084()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860817), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860816), null);
			}

			/// <summary>
			/// A third run begins with the same key pair as SalesTaxOrVatLabel001 and
			/// SalesTaxOrVatLabel044. It then reuses first-run keys in the same order through
			/// LocalizedLabel098, with LocalizedText090 as its one new key.
			/// </summary>
			internal string SalesTaxOrVatText085()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860863), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860845), null);
			}

			internal string SalesTaxOrVatLabel086()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860379), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860362), null);
			}

			internal string LocalizedLabel0872()
			{
				return Translator.GetString(StringTable.GetString2(-1981860409), null);
			}

			internal string LocalizedLabel0882()
			{
				return Translator.GetString(StringTable.GetString2(-1981860395), null);
			}

			internal string LocalizedLabel089()
			{
				return Translator.GetString(StringTable.GetString2(-1981827960), null);
			}

			/// <summary>
			/// Key -1981859064 is the only key from SalesTaxOrVatText085 up to LocalizedLabel098
			/// that the first run does not also read.
			/// </summary>
			internal string LocalizedText090()
			{
				return Translator.GetString(StringTable.GetString2(-1981859064), null);
			}

			internal string LocalizedLabel091()
			{
				return Translator.GetString(StringTable.GetString2(-1981860171), null);
			}

			internal string LocalizedLabel0922()
			{
				return Translator.GetString(StringTable.GetString2(-1981860418), null);
			}

			internal string LocalizedLabel093()
			{
				return Translator.GetString(StringTable.GetString2(-1981860470), null);
			}

			internal string LocalizedLabel0942()
			{
				return Translator.GetString(StringTable.GetString2(-1981907318), null);
			}

			internal string LocalizedLabel095()
			{
				return Translator.GetString(StringTable.GetString2(-1981860453), null);
			}

			internal string LocalizedText096()
			{
				return Translator.GetString(StringTable.GetString2(-1981860498), null);
			}

			internal string LocalizedText097()
			{
				return Translator.GetString(StringTable.GetString2(-1981860544), null);
			}

			/// <summary>
			/// Suffix numbers do not identify keys: LocalizedText097 reads -1981860544 and
			/// LocalizedLabel097 reads -1981860525, so a caller must choose by the full name.
			/// </summary>
			internal string LocalizedLabel097()
			{
				return Translator.GetString(StringTable.GetString2(-1981860525), null);
			}

			internal string LocalizedLabel098()
			{
				return Translator.GetString(StringTable.GetString2(-1981860606), null);
			}

			/// <summary>
			/// From here the earlier pattern ends, and LocalizedLabel099 through LocalizedText105
			/// each use a key found nowhere else in the class.
			/// </summary>
			internal string LocalizedLabel099()
			{
				return Translator.GetString(StringTable.GetString2(-1981859605), null);
			}

			internal string LocalizedLabel100()
			{
				return Translator.GetString(StringTable.GetString2(-1981859638), null);
			}

			internal string LocalizedLabel1012()
			{
				return Translator.GetString(StringTable.GetString2(-1981859667), null);
			}

			internal string LocalizedLabel102()
			{
				return Translator.GetString(StringTable.GetString2(-1981859701), null);
			}

			internal string LocalizedText104()
			{
				return Translator.GetString(StringTable.GetString2(-1981859732), null);
			}

			internal string LocalizedText105()
			{
				return Translator.GetString(StringTable.GetString2(-1981859775), null);
			}

			/// <summary>
			/// Key -1981859807 is read again by LocalizedText120. Every key from here to
			/// LocalizedLabel1172, except those of LocalizedLabel1072, LocalizedLabel110 and
			/// LocalizedLabel111, recurs once in the LocalizedText120 to LocalizedLabel1302 block,
			/// in the same order.
			/// </summary>
			internal string LocalizedText106()
			{
				return Translator.GetString(StringTable.GetString2(-1981859807), null);
			}

			internal string LocalizedLabel106()
			{
				return Translator.GetString(StringTable.GetString2(-1981859790), null);
			}

			internal string LocalizedLabel1072()
			{
				return Translator.GetString(StringTable.GetString2(-1981859838), null);
			}

			internal string LocalizedLabel1082()
			{
				return Translator.GetString(StringTable.GetString2(-1981859822), null);
			}

			internal string LocalizedLabel1092()
			{
				return Translator.GetString(StringTable.GetString2(-1981859345), null);
			}

			/// <summary>
			/// This is the fourth method to read -1981860171, after LocalizedText007,
			/// LocalizedLabel0502 and LocalizedLabel091, so all four return the same text.
			/// </summary>
			internal string LocalizedLabel110()
			{
				return Translator.GetString(StringTable.GetString2(-1981860171), null);
			}

			internal string LocalizedLabel111()
			{
				return Translator.GetString(StringTable.GetString2(-1981859330), null);
			}

			internal string LocalizedLabel1122()
			{
				return Translator.GetString(StringTable.GetString2(-1981859381), null);
			}

			internal string LocalizedLabel113()
			{
				return Translator.GetString(StringTable.GetString2(-1981859417), null);
			}

			internal string LocalizedLabel114()
			{
				return Translator.GetString(StringTable.GetString2(-1981815257), null);
			}

			internal string LocalizedLabel1152()
			{
				return Translator.GetString(StringTable.GetString2(-1981859406), null);
			}

			internal string LocalizedLabel1162()
			{
				return Translator.GetString(StringTable.GetString2(-1981859444), null);
			}

			internal string LocalizedLabel1172()
			{
				return Translator.GetString(StringTable.GetString2(-1981815242), null);
			}


			internal string LocalizedText120()
			{
				return Translator.GetString(StringTable.GetString2(-1981859807), null);
			}

			internal string LocalizedText121()
			{
				return Translator.GetString(StringTable.GetString2(-1981859790), null);
			}

			/// <summary>
			/// Key -1981815214 appears only here; in the matching slot of the earlier block,
			/// LocalizedLabel1072 reads -1981859838.
			/// </summary>
			internal string LocalizedLabel1212()
			{
				return Translator.GetString(StringTable.GetString2(-1981815214), null);
			}

			internal string LocalizedText123()
			{
				return Translator.GetString(StringTable.GetString2(-1981859822), null);
			}

			internal string LocalizedLabel1232()
			{
				return Translator.GetString(StringTable.GetString2(-1981859345), null);
			}

			/// <summary>
			/// Key -1981859467 appears only here, at the place where the earlier block has
			/// LocalizedLabel110 and LocalizedLabel111.
			/// </summary>
			internal string LocalizedLabel124()
			{
				return Translator.GetString(StringTable.GetString2(-1981859467), null);
			}

			internal string LocalizedLabel1252()
			{
				return Translator.GetString(StringTable.GetString2(-1981859381), null);
			}

			internal string LocalizedLabel126()
			{
				return Translator.GetString(StringTable.GetString2(-1981859417), null);
			}

			internal string LocalizedLabel1272()
			{
				return Translator.GetString(StringTable.GetString2(-1981815257), null);
			}

			internal string LocalizedLabel128()
			{
				return Translator.GetString(StringTable.GetString2(-1981859406), null);
			}

			internal string LocalizedText130()
			{
				return Translator.GetString(StringTable.GetString2(-1981859444), null);
			}

			internal string LocalizedLabel1302()
			{
				return Translator.GetString(StringTable.GetString2(-1981815242), null);
			}

			/// <summary>
			/// LocalizedLabel1312 through LocalizedLabel138 each read a key used by no other method
			/// in this class, so each is the only source of its text here.
			/// </summary>
			internal string LocalizedLabel1312()
			{
				return Translator.GetString(StringTable.GetString2(-1981859431), null);
			}

			internal string LocalizedText133()
			{
				return Translator.GetString(StringTable.GetString2(-1981859507), null);
			}

			/// <summary>
			/// This method shares the suffix 133 with LocalizedText133 but reads a different key,
			/// -1981859548.
			/// </summary>
			internal string LocalizedLabel133()
			{
				return Translator.GetString(StringTable.GetString2(-1981859548), null);
			}

			internal string LocalizedLabel1342()
			{
				return Translator.GetString(StringTable.GetString2(-1981815289), null);
			}

			internal string LocalizedLabel135()
			{
				return Translator.GetString(StringTable.GetString2(-1981859526), null);
			}

			internal string LocalizedLabel1362()
			{
				return Translator.GetString(StringTable.GetString2(-1981859555), null);
			}

			internal string LocalizedLabel137()
			{
				return Translator.GetString(StringTable.GetString2(-1981858062), null);
			}

			/// <summary>
			/// Like every method here, this one takes no arguments and builds its result from a
			/// single fixed key, so it returns whatever Translator.GetString yields for that key at
			/// call time.
			/// </summary>
			internal string LocalizedLabel138()
			{
				return Translator.GetString(StringTable.GetString2(-1981858096), null);
			}
		}
	}
}
