/*
 * Supplies localized label text for Translator. Each parameterless method of the nested
 * LocalizedStrings class passes a fixed integer key to StringTable.GetString2, hands the string it
 * gets back to Translator.GetString with a null second argument, and returns that result
 * unchanged. Nothing is stored here, so each call repeats both lookups and no call order is
 * needed. Only the TaxAware methods branch: they read
 * Translator.configuration.UseSalesTaxInsteadOfVAT on every call and pick one of two keys. Many
 * keys recur in several methods, so different methods often make the identical call.
 */
namespace Warehouse.Business
{
	public static partial class Translator
	{
		private sealed partial class LocalizedStrings
		{
			/// <summary>
			/// Key -1981840835 is also used by LocalizedLabel0462, so the two methods make the
			/// identical call. Changing the key here does not change the other method, so each has
			/// to be edited if both should change.
			/// </summary>
			internal string LocalizedLabel001()
			{
				return Translator.GetString(StringTable.GetString2(-1981840835), null);
			}

			internal string LocalizedLabel002()
			{
				return Translator.GetString(StringTable.GetString2(-1981868283), null);
			}

			/// <summary>
			/// Key -1981840894 appears in no other method of this class, so this is the only route
			/// here to that entry.
			/// </summary>
			internal string LocalizedLabel0032()
			{
				return Translator.GetString(StringTable.GetString2(-1981840894), null);
			}

			internal string LocalizedLabel004()
			{
				return Translator.GetString(StringTable.GetString2(-1981868270), null);
			}

			internal string LocalizedLabel005()
			{
				return Translator.GetString(StringTable.GetString2(-1981860702), null);
			}

			internal string LocalizedLabel006()
			{
				return Translator.GetString(StringTable.GetString2(-1981868820), null);
			}

			internal string LocalizedLabel007()
			{
				return Translator.GetString(StringTable.GetString2(-1981860734), null);
			}

			internal string LocalizedLabel0082()
			{
				return Translator.GetString(StringTable.GetString2(-1981860728), null);
			}

			/// <summary>
			/// When UseSalesTaxInsteadOfVAT is false the first key is used, and when it is true the
			/// second is used. For example, with the setting true the call becomes
			/// GetString2(-1981868841). TaxAwareLabel054 and TaxAwareLabel099 repeat this key pair
			/// in the same false-then-true order, so swapping the keys here leaves those two with
			/// the old order.
			/// </summary>
			internal string TaxAwareLabel009()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981868808), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981868841), null);
			}

			internal string LocalizedLabel010()
			{
				return Translator.GetString(StringTable.GetString2(-1981860743), null);
			}

			internal string LocalizedLabel011()
			{
				return Translator.GetString(StringTable.GetString2(-1981860785), null);
			}

			internal string LocalizedLabel012()
			{
				return Translator.GetString(StringTable.GetString2(-1981860780), null);
			}


			/// <summary>
			/// Same branching as TaxAwareLabel009 but with its own key pair. TaxAwareLabel059 and
			/// TaxAwareLabel104 use this exact pair in the same order.
			/// </summary>
			internal string TaxAwareLabel014()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981868890), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981868873), null);
			}

			/// <summary>
			/// The false branch passes -1981860863 and the true branch passes -1981860845. The same
			/// pair recurs in TaxAwareLabel060 and TaxAwareLabel105.
			/// </summary>
			internal string TaxAwareLabel015()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860863), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860845), null);
			}

			/// <summary>
			/// Uses the pair -1981860379 / -1981860362, shared with TaxAwareLabel061 and
			/// TaxAwareLabel106. The flag is read on every call and nothing is cached, so after the
			/// setting changes, only text a caller has already stored still shows the old key's
			/// result.
			/// </summary>
			internal string TaxAwareLabel016()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860379), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860362), null);
			}

			/// <summary>
			/// Shares key -1981871984 with LocalizedLabel0622 and LocalizedLabel107.
			/// </summary>
			internal string LocalizedLabel0172()
			{
				return Translator.GetString(StringTable.GetString2(-1981871984), null);
			}

			internal string LocalizedLabel0182()
			{
				return Translator.GetString(StringTable.GetString2(-1981860395), null);
			}

			internal string LocalizedLabel0192()
			{
				return Translator.GetString(StringTable.GetString2(-1981827960), null);
			}

			internal string LocalizedLabel020()
			{
				return Translator.GetString(StringTable.GetString2(-1981860446), null);
			}

			internal string LocalizedLabel021()
			{
				return Translator.GetString(StringTable.GetString2(-1981860171), null);
			}


			/// <summary>
			/// Key -1981860470 recurs in LocalizedLabel068 and LocalizedLabel1132. Likewise,
			/// LocalizedLabel0242 below shares -1981907318 with LocalizedLabel0692 and
			/// LocalizedLabel1142.
			/// </summary>
			internal string LocalizedLabel023()
			{
				return Translator.GetString(StringTable.GetString2(-1981860470), null);
			}

			internal string LocalizedLabel0242()
			{
				return Translator.GetString(StringTable.GetString2(-1981907318), null);
			}


			internal string LocalizedLabel026()
			{
				return Translator.GetString(StringTable.GetString2(-1981868908), null);
			}

			internal string LocalizedLabel027()
			{
				return Translator.GetString(StringTable.GetString2(-1981860498), null);
			}

			internal string LocalizedLabel0282()
			{
				return Translator.GetString(StringTable.GetString2(-1981868933), null);
			}

			internal string LocalizedLabel029()
			{
				return Translator.GetString(StringTable.GetString2(-1981860496), null);
			}


			/// <summary>
			/// Key -1981868971 also appears in LocalizedLabel0762 and LocalizedLabel121.
			/// LocalizedLabel032 below shares -1981871414 with LocalizedLabel077 and
			/// LocalizedLabel122.
			/// </summary>
			internal string LocalizedLabel031()
			{
				return Translator.GetString(StringTable.GetString2(-1981868971), null);
			}

			internal string LocalizedLabel032()
			{
				return Translator.GetString(StringTable.GetString2(-1981871414), null);
			}

			internal string LocalizedLabel0332()
			{
				return Translator.GetString(StringTable.GetString2(-1981860606), null);
			}

			/// <summary>
			/// This method and the nine after it, through LocalizedLabel043, use keys found nowhere
			/// else in this class. Editing any of them affects only that one method.
			/// </summary>
			internal string LocalizedLabel034()
			{
				return Translator.GetString(StringTable.GetString2(-1981869016), null);
			}

			internal string LocalizedLabel035()
			{
				return Translator.GetString(StringTable.GetString2(-1981869056), null);
			}

			internal string LocalizedLabel0362()
			{
				return Translator.GetString(StringTable.GetString2(-1981869028), null);
			}

			internal string LocalizedLabel037()
			{
				return Translator.GetString(StringTable.GetString2(-1981868557), null);
			}

			internal string LocalizedLabel038()
			{
				return Translator.GetString(StringTable.GetString2(-1981868595), null);
			}

			internal string LocalizedLabel039()
			{
				return Translator.GetString(StringTable.GetString2(-1981868581), null);
			}

			internal string LocalizedLabel040()
			{
				return Translator.GetString(StringTable.GetString2(-1981868620), null);
			}

			internal string LocalizedLabel041()
			{
				return Translator.GetString(StringTable.GetString2(-1981868659), null);
			}

			internal string LocalizedLabel042()
			{
				return Translator.GetString(StringTable.GetString2(-1981868699), null);
			}

			internal string LocalizedLabel043()
			{
				return Translator.GetString(StringTable.GetString2(-1981868675), null);
			}

			/// <summary>
			/// Key -1981868205 is shared with LocalizedLabel0892, and LocalizedLabel045 below
			/// shares -1981868256 with LocalizedLabel090.
			/// </summary>
			internal string LocalizedLabel044()
			{
				return Translator.GetString(StringTable.GetString2(-1981868205), null);
			}

			internal string LocalizedLabel045()
			{
				return Translator.GetString(StringTable.GetString2(-1981868256), null);
			}

			/// <summary>
			/// Starts a run that reuses the keys of LocalizedLabel001 onward: 0462 matches 001,
			/// 0472 matches 002, 0492 matches 004, and so on. Some earlier methods, such as
			/// LocalizedLabel0032 and LocalizedLabel011, have no counterpart in this run.
			/// </summary>
			internal string LocalizedLabel0462()
			{
				return Translator.GetString(StringTable.GetString2(-1981840835), null);
			}

			internal string LocalizedLabel0472()
			{
				return Translator.GetString(StringTable.GetString2(-1981868283), null);
			}


			internal string LocalizedLabel0492()
			{
				return Translator.GetString(StringTable.GetString2(-1981868270), null);
			}

			internal string LocalizedLabel050()
			{
				return Translator.GetString(StringTable.GetString2(-1981860702), null);
			}

			internal string LocalizedLabel051()
			{
				return Translator.GetString(StringTable.GetString2(-1981868820), null);
			}

			internal string LocalizedLabel0522()
			{
				return Translator.GetString(StringTable.GetString2(-1981860734), null);
			}

			internal string LocalizedLabel053()
			{
				return Translator.GetString(StringTable.GetString2(-1981860728), null);
			}

			/// <summary>
			/// Same flag, same key pair and same order as TaxAwareLabel009, so for any setting the
			/// two make the identical call.
			/// </summary>
			internal string TaxAwareLabel054()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981868808), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981868841), null);
			}

			internal string LocalizedLabel055()
			{
				return Translator.GetString(StringTable.GetString2(-1981860743), null);
			}


			internal string LocalizedLabel0572()
			{
				return Translator.GetString(StringTable.GetString2(-1981860780), null);
			}


			/// <summary>
			/// Second copy of the TaxAwareLabel014 pair. The one after it repeats
			/// TaxAwareLabel015's pair, and TaxAwareLabel061 repeats TaxAwareLabel016's.
			/// </summary>
			internal string TaxAwareLabel059()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981868890), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981868873), null);
			}

			internal string TaxAwareLabel060()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860863), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860845), null);
			}

			internal string TaxAwareLabel061()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860379), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860362), null);
			}

			internal string LocalizedLabel0622()
			{
				return Translator.GetString(StringTable.GetString2(-1981871984), null);
			}

			internal string LocalizedLabel063()
			{
				return Translator.GetString(StringTable.GetString2(-1981860395), null);
			}


			/// <summary>
			/// Key -1981868707 occurs only here. The next method, LocalizedLabel067, uses
			/// -1981868872, which LocalizedLabel112 repeats.
			/// </summary>
			internal string LocalizedLabel065()
			{
				return Translator.GetString(StringTable.GetString2(-1981868707), null);
			}


			internal string LocalizedLabel067()
			{
				return Translator.GetString(StringTable.GetString2(-1981868872), null);
			}

			internal string LocalizedLabel068()
			{
				return Translator.GetString(StringTable.GetString2(-1981860470), null);
			}

			internal string LocalizedLabel0692()
			{
				return Translator.GetString(StringTable.GetString2(-1981907318), null);
			}

			/// <summary>
			/// Shares key -1981860453 with LocalizedLabel115. LocalizedLabel0712 below uses
			/// -1981868748, which no other method uses.
			/// </summary>
			internal string LocalizedLabel070()
			{
				return Translator.GetString(StringTable.GetString2(-1981860453), null);
			}

			internal string LocalizedLabel0712()
			{
				return Translator.GetString(StringTable.GetString2(-1981868748), null);
			}

			internal string LocalizedLabel072()
			{
				return Translator.GetString(StringTable.GetString2(-1981860498), null);
			}

			internal string LocalizedLabel0732()
			{
				return Translator.GetString(StringTable.GetString2(-1981868933), null);
			}

			internal string LocalizedLabel0742()
			{
				return Translator.GetString(StringTable.GetString2(-1981860496), null);
			}

			/// <summary>
			/// Key -1981860544 is shared with LocalizedLabel120 and with no earlier method.
			/// </summary>
			internal string LocalizedLabel0752()
			{
				return Translator.GetString(StringTable.GetString2(-1981860544), null);
			}

			internal string LocalizedLabel0762()
			{
				return Translator.GetString(StringTable.GetString2(-1981868971), null);
			}

			internal string LocalizedLabel077()
			{
				return Translator.GetString(StringTable.GetString2(-1981871414), null);
			}

			internal string LocalizedLabel0782()
			{
				return Translator.GetString(StringTable.GetString2(-1981860606), null);
			}

			/// <summary>
			/// LocalizedLabel079 through LocalizedLabel088 each use a key that occurs only once in
			/// this class.
			/// </summary>
			internal string LocalizedLabel079()
			{
				return Translator.GetString(StringTable.GetString2(-1981868788), null);
			}

			internal string LocalizedLabel080()
			{
				return Translator.GetString(StringTable.GetString2(-1981867281), null);
			}

			internal string LocalizedLabel081()
			{
				return Translator.GetString(StringTable.GetString2(-1981867322), null);
			}


			internal string LocalizedLabel083()
			{
				return Translator.GetString(StringTable.GetString2(-1981867331), null);
			}

			internal string LocalizedLabel084()
			{
				return Translator.GetString(StringTable.GetString2(-1981867370), null);
			}

			internal string LocalizedLabel085()
			{
				return Translator.GetString(StringTable.GetString2(-1981867414), null);
			}

			internal string LocalizedLabel086()
			{
				return Translator.GetString(StringTable.GetString2(-1981867441), null);
			}

			internal string LocalizedLabel087()
			{
				return Translator.GetString(StringTable.GetString2(-1981867485), null);
			}

			internal string LocalizedLabel088()
			{
				return Translator.GetString(StringTable.GetString2(-1981867513), null);
			}

			/// <summary>
			/// LocalizedLabel0892 and LocalizedLabel090 close this run by repeating the keys of
			/// LocalizedLabel044 and LocalizedLabel045.
			/// </summary>
			internal string LocalizedLabel0892()
			{
				return Translator.GetString(StringTable.GetString2(-1981868205), null);
			}

			internal string LocalizedLabel090()
			{
				return Translator.GetString(StringTable.GetString2(-1981868256), null);
			}


			/// <summary>
			/// Begins a third run that reuses earlier keys. This method matches LocalizedLabel002
			/// and LocalizedLabel0472, and no method in this run carries LocalizedLabel001's key.
			/// </summary>
			internal string LocalizedLabel092()
			{
				return Translator.GetString(StringTable.GetString2(-1981868283), null);
			}


			internal string LocalizedLabel094()
			{
				return Translator.GetString(StringTable.GetString2(-1981868270), null);
			}

			internal string LocalizedLabel0952()
			{
				return Translator.GetString(StringTable.GetString2(-1981860702), null);
			}

			internal string LocalizedLabel096()
			{
				return Translator.GetString(StringTable.GetString2(-1981868820), null);
			}


			internal string LocalizedLabel0982()
			{
				return Translator.GetString(StringTable.GetString2(-1981860728), null);
			}

			/// <summary>
			/// Third copy of the TaxAwareLabel009 pair. All three read the same flag, so for a
			/// given setting they pick the same key.
			/// </summary>
			internal string TaxAwareLabel099()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981868808), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981868841), null);
			}

			internal string LocalizedLabel1002()
			{
				return Translator.GetString(StringTable.GetString2(-1981860743), null);
			}

			internal string LocalizedLabel101()
			{
				return Translator.GetString(StringTable.GetString2(-1981860785), null);
			}


			/// <summary>
			/// Key -1981860774 occurs only here, while the methods around it reuse keys from the
			/// earlier runs.
			/// </summary>
			internal string LocalizedLabel103()
			{
				return Translator.GetString(StringTable.GetString2(-1981860774), null);
			}

			/// <summary>
			/// These three TaxAware methods repeat, in order, the pairs of TaxAwareLabel014,
			/// TaxAwareLabel015 and TaxAwareLabel016.
			/// </summary>
			internal string TaxAwareLabel104()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981868890), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981868873), null);
			}

			internal string TaxAwareLabel105()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860863), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860845), null);
			}

			internal string TaxAwareLabel106()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981860379), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981860362), null);
			}

			internal string LocalizedLabel107()
			{
				return Translator.GetString(StringTable.GetString2(-1981871984), null);
			}

			internal string LocalizedLabel108()
			{
				return Translator.GetString(StringTable.GetString2(-1981860395), null);
			}

			internal string LocalizedLabel109()
			{
				return Translator.GetString(StringTable.GetString2(-1981827960), null);
			}

			/// <summary>
			/// Key -1981867037 is unique to this method, and so is -1981867066 in
			/// LocalizedLabel116. The methods between these two reuse earlier keys.
			/// </summary>
			internal string LocalizedLabel1102()
			{
				return Translator.GetString(StringTable.GetString2(-1981867037), null);
			}


			internal string LocalizedLabel112()
			{
				return Translator.GetString(StringTable.GetString2(-1981868872), null);
			}

			internal string LocalizedLabel1132()
			{
				return Translator.GetString(StringTable.GetString2(-1981860470), null);
			}

			internal string LocalizedLabel1142()
			{
				return Translator.GetString(StringTable.GetString2(-1981907318), null);
			}

			internal string LocalizedLabel115()
			{
				return Translator.GetString(StringTable.GetString2(-1981860453), null);
			}

			internal string LocalizedLabel116()
			{
				return Translator.GetString(StringTable.GetString2(-1981867066), null);
			}

			internal string LocalizedLabel117()
			{
				return Translator.GetString(StringTable.GetString2(-1981860498), null);
			}

			internal string LocalizedLabel118()
			{
				return Translator.GetString(StringTable.GetString2(-1981868933), null);
			}

			internal string LocalizedLabel119()
			{
				return Translator.GetString(StringTable.GetString2(-1981860496), null);
			}

			internal string LocalizedLabel120()
			{
				return Translator.GetString(StringTable.GetString2(-1981860544), null);
			}

			internal string LocalizedLabel121()
			{
				return Translator.GetString(StringTable.GetString2(-1981868971), null);
			}

			internal string LocalizedLabel122()
			{
				return Translator.GetString(StringTable.GetString2(-1981871414), null);
			}

			internal string LocalizedLabel123()
			{
				return Translator.GetString(StringTable.GetString2(-1981860606), null);
			}

			/// <summary>
			/// From here to the end of the class, each method passes a key that no other method
			/// uses.
			/// </summary>
			internal string LocalizedLabel1242()
			{
				return Translator.GetString(StringTable.GetString2(-1981867046), null);
			}

			internal string LocalizedLabel125()
			{
				return Translator.GetString(StringTable.GetString2(-1981867079), null);
			}


			internal string LocalizedLabel127()
			{
				return Translator.GetString(StringTable.GetString2(-1981867142), null);
			}


			internal string LocalizedLabel129()
			{
				return Translator.GetString(StringTable.GetString2(-1981867216), null);
			}

			internal string LocalizedLabel130()
			{
				return Translator.GetString(StringTable.GetString2(-1981873701), null);
			}

			internal string LocalizedLabel131()
			{
				return Translator.GetString(StringTable.GetString2(-1981858601), null);
			}

			internal string LocalizedLabel132()
			{
				return Translator.GetString(StringTable.GetString2(-1981871389), null);
			}

			internal string LocalizedLabel1332()
			{
				return Translator.GetString(StringTable.GetString2(-1981859972), null);
			}

			internal string LocalizedLabel134()
			{
				return Translator.GetString(StringTable.GetString2(-1981916940), null);
			}

			internal string LocalizedLabel1352()
			{
				return Translator.GetString(StringTable.GetString2(-1981873788), null);
			}

			internal string LocalizedLabel136()
			{
				return Translator.GetString(StringTable.GetString2(-1981915676), null);
			}

			/// <summary>
			/// Like every label here, it takes no arguments and uses no instance data, so calling
			/// it needs no prior setup within this class.
			/// </summary>
			internal string LocalizedLabel1372()
			{
				return Translator.GetString(StringTable.GetString2(-1981859807), null);
			}
		}
	}
}
