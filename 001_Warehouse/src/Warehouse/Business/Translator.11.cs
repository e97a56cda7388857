/*
 * Supplies translated caption texts through parameterless methods of a private nested class inside
 * the static Translator. Each method passes an integer key to StringTable.GetString2 and hands the
 * resulting string to Translator.GetString, almost always with null as the second argument. The
 * TaxCaptionSet methods read UseSalesTaxInsteadOfVAT and VATIncluded from the static
 * Translator.configuration on every call and pick one of up to four keys from them. The methods
 * store nothing between calls, so they can be called in any order, and each result reflects the
 * configuration at the moment of the call.
 */
namespace Warehouse.Business
{


	public static partial class Translator
	{

		private sealed partial class LocalizedStrings
		{
			/// <summary>
			/// Every LocalizedText method follows this pattern: one key, one lookup per call,
			/// nothing cached, so the result depends only on what the two lookups give back at call
			/// time.
			/// </summary>
			internal string LocalizedText001()
			{
				// Null goes in as the second argument here and in every method except
				// LocalizedText038, LocalizedText039 and LocalizedText119, which pass a second
				// key-derived string instead.
				return Translator.GetString(StringTable.GetString2(-1981858126), null);
			}

			internal string LocalizedText002()
			{
				return Translator.GetString(StringTable.GetString2(-1981815278), null);
			}

			internal string LocalizedText003()
			{
				return Translator.GetString(StringTable.GetString2(-1981858157), null);
			}





			internal string LocalizedText008()
			{
				return Translator.GetString(StringTable.GetString2(-1981916244), null);
			}

			internal string LocalizedText009()
			{
				return Translator.GetString(StringTable.GetString2(-1981816575), null);
			}


			internal string LocalizedText0112()
			{
				return Translator.GetString(StringTable.GetString2(-1981858273), null);
			}


			internal string LocalizedText0132()
			{
				return Translator.GetString(StringTable.GetString2(-1981857814), null);
			}

			internal string LocalizedText0142()
			{
				return Translator.GetString(StringTable.GetString2(-1981857841), null);
			}

			internal string LocalizedText015()
			{
				return Translator.GetString(StringTable.GetString2(-1981857829), null);
			}

			internal string LocalizedText0162()
			{
				return Translator.GetString(StringTable.GetString2(-1981857879), null);
			}

			internal string LocalizedText017()
			{
				return Translator.GetString(StringTable.GetString2(-1981816558), null);
			}

			internal string LocalizedText0182()
			{
				return Translator.GetString(StringTable.GetString2(-1981857919), null);
			}

			internal string LocalizedText019()
			{
				return Translator.GetString(StringTable.GetString2(-1981857945), null);
			}

			internal string LocalizedText0202()
			{
				return Translator.GetString(StringTable.GetString2(-1981857923), null);
			}

			internal string LocalizedText0212()
			{
				return Translator.GetString(StringTable.GetString2(-1981857963), null);
			}

			/// <summary>
			/// Uses the same key as LocalizedText091 and LocalizedText1022, so the three return the
			/// same text; changing the key in one leaves the other two as they are.
			/// </summary>
			internal string LocalizedText022()
			{
				return Translator.GetString(StringTable.GetString2(-1981934832), null);
			}

			internal string LocalizedText023()
			{
				return Translator.GetString(StringTable.GetString2(-1981858014), null);
			}

			internal string LocalizedText024()
			{
				return Translator.GetString(StringTable.GetString2(-1981815059), null);
			}

			internal string LocalizedText025()
			{
				return Translator.GetString(StringTable.GetString2(-1981857989), null);
			}

			internal string LocalizedText026()
			{
				return Translator.GetString(StringTable.GetString2(-1981858029), null);
			}


			internal string LocalizedText0282()
			{
				return Translator.GetString(StringTable.GetString2(-1981858619), null);
			}

			/// <summary>
			/// LocalizedText093 repeats this key, and LocalizedText092 to LocalizedText095 repeat,
			/// in the same order, the keys of LocalizedText082, LocalizedText0292, LocalizedText030
			/// and LocalizedText0312.
			/// </summary>
			internal string LocalizedText0292()
			{
				return Translator.GetString(StringTable.GetString2(-1981916979), null);
			}

			internal string LocalizedText030()
			{
				return Translator.GetString(StringTable.GetString2(-1981916967), null);
			}

			internal string LocalizedText0312()
			{
				return Translator.GetString(StringTable.GetString2(-1981917005), null);
			}

			internal string LocalizedText032()
			{
				return Translator.GetString(StringTable.GetString2(-1981917043), null);
			}

			/// <summary>
			/// The key -1981858629 used here also appears as the second argument of
			/// LocalizedText038 and LocalizedText039, so editing it here does not alter those two
			/// calls.
			/// </summary>
			internal string LocalizedText0332()
			{
				return Translator.GetString(StringTable.GetString2(-1981820916), null);
			}

			/// <summary>
			/// Same key as LocalizedText1112; the two return equal text.
			/// </summary>
			internal string LocalizedText034()
			{
				return Translator.GetString(StringTable.GetString2(-1981858601), null);
			}

			/// <summary>
			/// Same key as LocalizedText048 and LocalizedText1163, so all three give the same text.
			/// </summary>
			internal string LocalizedText035()
			{
				return Translator.GetString(StringTable.GetString2(-1981915676), null);
			}

			internal string LocalizedText036()
			{
				return Translator.GetString(StringTable.GetString2(-1981861530), null);
			}

			/// <summary>
			/// Same key as LocalizedText118.
			/// </summary>
			internal string LocalizedText0372()
			{
				return Translator.GetString(StringTable.GetString2(-1981858653), null);
			}

			/// <summary>
			/// One of only three methods that pass a second string, built from key -1981820916, the
			/// same key LocalizedText0332 looks up on its own.
			/// </summary>
			internal string LocalizedText038()
			{
				return Translator.GetString(StringTable.GetString2(-1981858629), StringTable.GetString2(-1981820916));
			}

			/// <summary>
			/// Body is identical to LocalizedText038, so both always return the same text; keep
			/// them in step if they are meant to stay equal.
			/// </summary>
			internal string LocalizedText039()
			{
				return Translator.GetString(StringTable.GetString2(-1981858629), StringTable.GetString2(-1981820916));
			}

			internal string LocalizedText040()
			{
				return Translator.GetString(StringTable.GetString2(-1981858678), null);
			}

			/// <summary>
			/// Same key as LocalizedText055.
			/// </summary>
			internal string LocalizedText041()
			{
				return Translator.GetString(StringTable.GetString2(-1981906913), null);
			}

			internal string LocalizedText042()
			{
				return Translator.GetString(StringTable.GetString2(-1981858714), null);
			}

			internal string LocalizedText043()
			{
				return Translator.GetString(StringTable.GetString2(-1981858699), null);
			}

			/// <summary>
			/// Same key as LocalizedText072 and LocalizedText1143.
			/// </summary>
			internal string LocalizedText044()
			{
				return Translator.GetString(StringTable.GetString2(-1981916940), null);
			}

			/// <summary>
			/// Tests UseSalesTaxInsteadOfVAT first, then VATIncluded in either branch, which gives
			/// four distinct keys. Example: sales tax off and VAT included gives -1981858727; sales
			/// tax on and VAT not included gives -1981858753.
			/// </summary>
			internal string TaxCaptionSet1()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					if (!Translator.configuration.VATIncluded)
					{
						// Reached only when both flags are false.
						return Translator.GetString(StringTable.GetString2(-1981858742), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981858727), null);
				}
				else
				{
					// VATIncluded is still consulted under sales tax, so the included flag splits
					// this branch into two keys as well.
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981858753), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981858802), null);
				}
			}

			/// <summary>
			/// Same key as LocalizedText075.
			/// </summary>
			internal string LocalizedText046()
			{
				return Translator.GetString(StringTable.GetString2(-1981858332), null);
			}

			internal string LocalizedText047()
			{
				return Translator.GetString(StringTable.GetString2(-1981858319), null);
			}

			/// <summary>
			/// Repeats the key of LocalizedText035.
			/// </summary>
			internal string LocalizedText048()
			{
				return Translator.GetString(StringTable.GetString2(-1981915676), null);
			}

			internal string LocalizedText049()
			{
				return Translator.GetString(StringTable.GetString2(-1981907318), null);
			}

			internal string LocalizedText050()
			{
				return Translator.GetString(StringTable.GetString2(-1981858364), null);
			}

			internal string LocalizedText0512()
			{
				return Translator.GetString(StringTable.GetString2(-1981858351), null);
			}

			internal string LocalizedText052()
			{
				return Translator.GetString(StringTable.GetString2(-1981858377), null);
			}

			internal string LocalizedText053()
			{
				return Translator.GetString(StringTable.GetString2(-1981858426), null);
			}

			internal string LocalizedText0542()
			{
				return Translator.GetString(StringTable.GetString2(-1981859990), null);
			}

			/// <summary>
			/// Repeats the key of LocalizedText041.
			/// </summary>
			internal string LocalizedText055()
			{
				return Translator.GetString(StringTable.GetString2(-1981906913), null);
			}

			internal string LocalizedText0562()
			{
				return Translator.GetString(StringTable.GetString2(-1981858410), null);
			}

			internal string LocalizedText057()
			{
				return Translator.GetString(StringTable.GetString2(-1981826646), null);
			}

			internal string LocalizedText058()
			{
				return Translator.GetString(StringTable.GetString2(-1981819044), null);
			}

			internal string LocalizedText0592()
			{
				return Translator.GetString(StringTable.GetString2(-1981860126), null);
			}

			internal string LocalizedText0602()
			{
				return Translator.GetString(StringTable.GetString2(-1981858459), null);
			}

			internal string LocalizedText0612()
			{
				return Translator.GetString(StringTable.GetString2(-1981858489), null);
			}

			internal string LocalizedText0622()
			{
				return Translator.GetString(StringTable.GetString2(-1981858467), null);
			}

			internal string LocalizedText0632()
			{
				return Translator.GetString(StringTable.GetString2(-1981858508), null);
			}

			internal string LocalizedText064()
			{
				return Translator.GetString(StringTable.GetString2(-1981907297), null);
			}

			internal string LocalizedText0652()
			{
				return Translator.GetString(StringTable.GetString2(-1981858545), null);
			}

			/// <summary>
			/// Same key as LocalizedText124.
			/// </summary>
			internal string LocalizedText066()
			{
				return Translator.GetString(StringTable.GetString2(-1981819012), null);
			}

			/// <summary>
			/// Same two-flag choice as TaxCaptionSet1 but with its own keys. Example: both flags
			/// false gives -1981858534; both true gives -1981873455.
			/// </summary>
			internal string TaxCaptionSet2()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981858534), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873430), null);
				}
				else
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981873471), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873455), null);
				}
			}

			/// <summary>
			/// Two-flag choice with its own four keys. Example: sales tax off and VAT included
			/// gives -1981873531; sales tax on and VAT not included gives -1981873511.
			/// </summary>
			internal string TaxCaptionSet3()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981873496), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873531), null);
				}
				else
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981873511), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873546), null);
				}
			}

			/// <summary>
			/// Only UseSalesTaxInsteadOfVAT is read, so flipping VATIncluded never changes this
			/// result: off gives -1981873590, on gives -1981873570.
			/// </summary>
			internal string TaxCaptionSet4()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					return Translator.GetString(StringTable.GetString2(-1981873590), null);
				}
				return Translator.GetString(StringTable.GetString2(-1981873570), null);
			}

			/// <summary>
			/// Two-flag choice. Example: both flags false gives -1981917070; sales tax on with VAT
			/// included gives -1981873659.
			/// </summary>
			internal string TaxCaptionSet5()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981917070), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873630), null);
				}
				else
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981873601), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873659), null);
				}
			}

			/// <summary>
			/// Uses the same four keys in the same arrangement as TaxCaptionSet1, so both return
			/// the same text for every flag combination; a change to one does not carry over to the
			/// other.
			/// </summary>
			internal string TaxCaptionSet6()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981858742), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981858727), null);
				}
				else
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981858753), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981858802), null);
				}
			}

			/// <summary>
			/// Repeats the key of LocalizedText044.
			/// </summary>
			internal string LocalizedText072()
			{
				return Translator.GetString(StringTable.GetString2(-1981916940), null);
			}

			/// <summary>
			/// Two-flag choice. Example: sales tax off and VAT included gives -1981873173; sales
			/// tax on and VAT not included gives -1981873205.
			/// </summary>
			internal string TaxCaptionSet7()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981873646), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873173), null);
				}
				else
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981873205), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873244), null);
				}
			}

			/// <summary>
			/// Two-flag choice. Example: both flags false gives -1981873276; both true gives
			/// -1981873315.
			/// </summary>
			internal string TaxCaptionSet8()
			{
				if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981873276), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873254), null);
				}
				else
				{
					if (!Translator.configuration.VATIncluded)
					{
						return Translator.GetString(StringTable.GetString2(-1981873337), null);
					}
					return Translator.GetString(StringTable.GetString2(-1981873315), null);
				}
			}

			/// <summary>
			/// Repeats the key of LocalizedText046.
			/// </summary>
			internal string LocalizedText075()
			{
				return Translator.GetString(StringTable.GetString2(-1981858332), null);
			}

			internal string LocalizedText076()
			{
				return Translator.GetString(StringTable.GetString2(-1981873350), null);
			}


			internal string LocalizedText078()
			{
				return Translator.GetString(StringTable.GetString2(-1981873930), null);
			}

			internal string LocalizedText0792()
			{
				return Translator.GetString(StringTable.GetString2(-1981873962), null);
			}

			internal string LocalizedText0802()
			{
				return Translator.GetString(StringTable.GetString2(-1981874006), null);
			}

			internal string LocalizedText0812()
			{
				return Translator.GetString(StringTable.GetString2(-1981873992), null);
			}

			/// <summary>
			/// Same key as LocalizedText092.
			/// </summary>
			internal string LocalizedText082()
			{
				return Translator.GetString(StringTable.GetString2(-1981916985), null);
			}


			internal string LocalizedText0842()
			{
				return Translator.GetString(StringTable.GetString2(-1981934914), null);
			}

			internal string LocalizedText085()
			{
				return Translator.GetString(StringTable.GetString2(-1981916202), null);
			}

			internal string LocalizedText0862()
			{
				return Translator.GetString(StringTable.GetString2(-1981874030), null);
			}

			internal string LocalizedText087()
			{
				return Translator.GetString(StringTable.GetString2(-1981874077), null);
			}

			internal string LocalizedText088()
			{
				return Translator.GetString(StringTable.GetString2(-1981815402), null);
			}

			internal string LocalizedText089()
			{
				return Translator.GetString(StringTable.GetString2(-1981874057), null);
			}


			/// <summary>
			/// Repeats the key of LocalizedText022.
			/// </summary>
			internal string LocalizedText091()
			{
				return Translator.GetString(StringTable.GetString2(-1981934832), null);
			}

			/// <summary>
			/// This method and the three after it mirror LocalizedText082, LocalizedText0292,
			/// LocalizedText030 and LocalizedText0312 key for key.
			/// </summary>
			internal string LocalizedText092()
			{
				return Translator.GetString(StringTable.GetString2(-1981916985), null);
			}

			internal string LocalizedText093()
			{
				return Translator.GetString(StringTable.GetString2(-1981916979), null);
			}

			internal string LocalizedText094()
			{
				return Translator.GetString(StringTable.GetString2(-1981916967), null);
			}

			internal string LocalizedText095()
			{
				return Translator.GetString(StringTable.GetString2(-1981917005), null);
			}



			internal string LocalizedText0982()
			{
				return Translator.GetString(StringTable.GetString2(-1981915575), null);
			}

			internal string LocalizedText099()
			{
				return Translator.GetString(StringTable.GetString2(-1981874122), null);
			}

			internal string LocalizedText100()
			{
				return Translator.GetString(StringTable.GetString2(-1981874163), null);
			}

			internal string LocalizedText1013()
			{
				return Translator.GetString(StringTable.GetString2(-1981873690), null);
			}

			/// <summary>
			/// Third method with key -1981934832, after LocalizedText022 and LocalizedText091.
			/// </summary>
			internal string LocalizedText1022()
			{
				return Translator.GetString(StringTable.GetString2(-1981934832), null);
			}

			internal string LocalizedText1033()
			{
				return Translator.GetString(StringTable.GetString2(-1981935103), null);
			}


			internal string LocalizedText1053()
			{
				return Translator.GetString(StringTable.GetString2(-1981936311), null);
			}

			internal string LocalizedText1063()
			{
				return Translator.GetString(StringTable.GetString2(-1981873680), null);
			}

			internal string LocalizedText107()
			{
				return Translator.GetString(StringTable.GetString2(-1981817914), null);
			}

			internal string LocalizedText1082()
			{
				return Translator.GetString(StringTable.GetString2(-1981817945), null);
			}

			internal string LocalizedText109()
			{
				return Translator.GetString(StringTable.GetString2(-1981873728), null);
			}

			internal string LocalizedText1102()
			{
				return Translator.GetString(StringTable.GetString2(-1981873701), null);
			}

			/// <summary>
			/// Repeats the key of LocalizedText034.
			/// </summary>
			internal string LocalizedText1112()
			{
				return Translator.GetString(StringTable.GetString2(-1981858601), null);
			}

			internal string LocalizedText112()
			{
				return Translator.GetString(StringTable.GetString2(-1981873751), null);
			}

			internal string LocalizedText113()
			{
				return Translator.GetString(StringTable.GetString2(-1981859972), null);
			}

			/// <summary>
			/// Third method with key -1981916940, after LocalizedText044 and LocalizedText072.
			/// </summary>
			internal string LocalizedText1143()
			{
				return Translator.GetString(StringTable.GetString2(-1981916940), null);
			}

			internal string LocalizedText115()
			{
				return Translator.GetString(StringTable.GetString2(-1981873788), null);
			}

			/// <summary>
			/// Third method with key -1981915676, after LocalizedText035 and LocalizedText048.
			/// </summary>
			internal string LocalizedText1163()
			{
				return Translator.GetString(StringTable.GetString2(-1981915676), null);
			}

			internal string LocalizedText117()
			{
				return Translator.GetString(StringTable.GetString2(-1981859807), null);
			}

			/// <summary>
			/// Repeats the key of LocalizedText0372.
			/// </summary>
			internal string LocalizedText118()
			{
				return Translator.GetString(StringTable.GetString2(-1981858653), null);
			}

			/// <summary>
			/// Shares its first key with LocalizedText038 and LocalizedText039 but builds its
			/// second string from -1981863785, so its result can differ from theirs.
			/// </summary>
			internal string LocalizedText119()
			{
				return Translator.GetString(StringTable.GetString2(-1981858629), StringTable.GetString2(-1981863785));
			}


			internal string LocalizedText1212()
			{
				return Translator.GetString(StringTable.GetString2(-1981873783), null);
			}

			internal string LocalizedText122()
			{
				return Translator.GetString(StringTable.GetString2(-1981873817), null);
			}

			internal string LocalizedText1232()
			{
				return Translator.GetString(StringTable.GetString2(-1981873807), null);
			}

			/// <summary>
			/// Repeats the key of LocalizedText066.
			/// </summary>
			internal string LocalizedText124()
			{
				return Translator.GetString(StringTable.GetString2(-1981819012), null);
			}

			internal string LocalizedText125()
			{
				return Translator.GetString(StringTable.GetString2(-1981827737), null);
			}

			internal string LocalizedText126()
			{
				return Translator.GetString(StringTable.GetString2(-1981861446), null);
			}

			internal string LocalizedText127()
			{
				return Translator.GetString(StringTable.GetString2(-1981873842), null);
			}

			internal string LocalizedText128()
			{
				return Translator.GetString(StringTable.GetString2(-1981873832), null);
			}
		}
	}
}
