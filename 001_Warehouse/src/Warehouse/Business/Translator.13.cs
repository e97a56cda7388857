/*
 * Supplies part of the nested LocalizedStrings class with parameterless accessors. Each accessor
 * passes a fixed integer to StringTable.GetString2 and hands the resulting key to
 * Translator.GetString with a null second argument. Nothing is cached, so every call repeats both
 * steps and returns whatever the lookup gives at that moment. A handful of accessors read the
 * shared Translator.configuration object and pick one of two or four keys from its
 * UseSalesTaxInsteadOfVAT and VATIncluded flags. Their result therefore follows the current
 * settings, and that configuration has to be in place before they are called.
 */
using Android.Content;
using System.Text;

namespace Warehouse.Business
{
    public static partial class Translator
    {
        [System.Serializable]
        private sealed partial class LocalizedStrings
        {
            /// <summary>
            /// Every one-line accessor follows this pattern: the integer literal picks the entry in
            /// StringTable, and the only difference between accessors is that literal. Changing a
            /// literal changes which text the accessor returns, so a maintainer should edit the
            /// integer rather than the method name.
            /// </summary>
            internal string LocalizedText01() => Translator.GetString(StringTable.GetString2(-1981916202), null);
            internal string LocalizedText02() => Translator.GetString(StringTable.GetString2(-1981874030), null);
            internal string LocalizedText03() => Translator.GetString(StringTable.GetString2(-1981874077), null);
            internal string LocalizedText04() => Translator.GetString(StringTable.GetString2(-1981815402), null);
            internal string LocalizedText05() => Translator.GetString(StringTable.GetString2(-1981874057), null);
            internal string LocalizedText06() => Translator.GetString(StringTable.GetString2(-1981869321), null);
            /// <summary>
            /// This passes the same integer as LocalizedText22 further down. Both accessors
            /// therefore request the same key, and editing one literal without the other makes them
            /// diverge.
            /// </summary>
            internal string LocalizedText07() => Translator.GetString(StringTable.GetString2(-1981934832), null);
            internal string LocalizedText08() => Translator.GetString(StringTable.GetString2(-1981916985), null);
            internal string LocalizedText09() => Translator.GetString(StringTable.GetString2(-1981872114), null);
            internal string LocalizedText10() => Translator.GetString(StringTable.GetString2(-1981872102), null);
            internal string LocalizedText11() => Translator.GetString(StringTable.GetString2(-1981871628), null);
            internal string LocalizedText12() => Translator.GetString(StringTable.GetString2(-1981915550), null);
            internal string LocalizedText13() => Translator.GetString(StringTable.GetString2(-1981869376), null);
            internal string LocalizedText14() => Translator.GetString(StringTable.GetString2(-1981915575), null);
            internal string LocalizedText15() => Translator.GetString(StringTable.GetString2(-1981869404), null);
            internal string LocalizedText16() => Translator.GetString(StringTable.GetString2(-1981869381), null);
            internal string LocalizedText17() => Translator.GetString(StringTable.GetString2(-1981869420), null);
            internal string LocalizedText18() => Translator.GetString(StringTable.GetString2(-1981869458), null);
            internal string LocalizedText19() => Translator.GetString(StringTable.GetString2(-1981869503), null);
            internal string LocalizedText20() => Translator.GetString(StringTable.GetString2(-1981869529), null);
            internal string LocalizedText21() => Translator.GetString(StringTable.GetString2(-1981869515), null);
            /// <summary>
            /// The literal matches LocalizedText07, so the two methods resolve through an identical
            /// StringTable entry.
            /// </summary>
            internal string LocalizedText22() => Translator.GetString(StringTable.GetString2(-1981934832), null);
            internal string LocalizedText23() => Translator.GetString(StringTable.GetString2(-1981935103), null);
            internal string LocalizedText24() => Translator.GetString(StringTable.GetString2(-1981936274), null);
            internal string LocalizedText25() => Translator.GetString(StringTable.GetString2(-1981869567), null);
            internal string LocalizedText26() => Translator.GetString(StringTable.GetString2(-1981936311), null);
            internal string LocalizedText27() => Translator.GetString(StringTable.GetString2(-1981869538), null);
            internal string LocalizedText28() => Translator.GetString(StringTable.GetString2(-1981817914), null);
            internal string LocalizedText29() => Translator.GetString(StringTable.GetString2(-1981817945), null);
            /// <summary>
            /// LocalizedText1032 near the end of the class uses this same integer, so both request
            /// one shared key.
            /// </summary>
            internal string LocalizedText30() => Translator.GetString(StringTable.GetString2(-1981871984), null);
            internal string LocalizedText31() => Translator.GetString(StringTable.GetString2(-1981869074), null);
            internal string LocalizedText32() => Translator.GetString(StringTable.GetString2(-1981830475), null);
            internal string LocalizedText33() => Translator.GetString(StringTable.GetString2(-1981871281), null);

            /// <summary>
            /// This chooses among four keys from two flags, one for each combination of the two
            /// flags. For example, with UseSalesTaxInsteadOfVAT false and VATIncluded true, the
            /// outer test passes, the inner test fails, and the method returns the lookup for
            /// -1981869097. With both flags true, it skips the outer block and the second test
            /// fails, so it falls through to -1981869128.
            /// </summary>
            internal string TaxLabelByRegimeAndInclusion()
            {
                // A false UseSalesTaxInsteadOfVAT selects the first pair of keys. A true value
                // skips this block and moves on to the second pair.
                if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
                {
                    // VATIncluded splits each pair. When it is false, this branch returns before
                    // the included-case key is reached.
                    if (!Translator.configuration.VATIncluded)
                    {
                        return Translator.GetString(StringTable.GetString2(-1981869062), null);
                    }
                    return Translator.GetString(StringTable.GetString2(-1981869097), null);
                }
                // VATIncluded is checked again under the sales-tax setting, so that flag still
                // picks between two keys even when UseSalesTaxInsteadOfVAT is true.
                if (!Translator.configuration.VATIncluded)
                {
                    return Translator.GetString(StringTable.GetString2(-1981869141), null);
                }
                return Translator.GetString(StringTable.GetString2(-1981869128), null);
            }

            /// <summary>
            /// The plain accessors resume here and follow the same single-lookup pattern as the
            /// block above the first tax method.
            /// </summary>
            internal string LocalizedText34() => Translator.GetString(StringTable.GetString2(-1981870665), null);
            internal string LocalizedText35() => Translator.GetString(StringTable.GetString2(-1981869156), null);
            internal string LocalizedText36() => Translator.GetString(StringTable.GetString2(-1981869204), null);
            internal string LocalizedText37() => Translator.GetString(StringTable.GetString2(-1981871042), null);
            internal string LocalizedText38() => Translator.GetString(StringTable.GetString2(-1981871893), null);
            internal string LocalizedText39() => Translator.GetString(StringTable.GetString2(-1981869188), null);

            /// <summary>
            /// This uses the same two-flag decision table as TaxLabelByRegimeAndInclusion, but
            /// draws on its own four keys. With UseSalesTaxInsteadOfVAT true and VATIncluded false,
            /// for instance, the flow skips the first block, enters the second test and returns the
            /// lookup for -1981869250.
            /// </summary>
            internal string TaxAmountLabelByRegimeAndInclusion()
            {
                // The flag is read afresh on every call. Changing the configuration between two
                // calls can therefore change the result without any reset of this class.
                if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
                {
                    // This is the not-included case under the first setting. The order of the
                    // tests does not matter for correctness, since each combination reaches
                    // exactly one return.
                    if (!Translator.configuration.VATIncluded)
                    {
                        return Translator.GetString(StringTable.GetString2(-1981869227), null);
                    }
                    return Translator.GetString(StringTable.GetString2(-1981869274), null);
                }
                if (!Translator.configuration.VATIncluded)
                {
                    return Translator.GetString(StringTable.GetString2(-1981869250), null);
                }
                return Translator.GetString(StringTable.GetString2(-1981869297), null);
            }

            /// <summary>
            /// These accessors are independent of configuration: their output depends only on the
            /// fixed integer and on what Translator.GetString returns for the key.
            /// </summary>
            internal string LocalizedText40() => Translator.GetString(StringTable.GetString2(-1981870709), null);
            internal string LocalizedText41() => Translator.GetString(StringTable.GetString2(-1981869849), null);
            internal string LocalizedText42() => Translator.GetString(StringTable.GetString2(-1981869835), null);
            internal string LocalizedText43() => Translator.GetString(StringTable.GetString2(-1981869869), null);
            internal string LocalizedText44() => Translator.GetString(StringTable.GetString2(-1981869908), null);
            internal string LocalizedText45() => Translator.GetString(StringTable.GetString2(-1981869949), null);
            internal string LocalizedText46() => Translator.GetString(StringTable.GetString2(-1981869981), null);
            internal string LocalizedText47() => Translator.GetString(StringTable.GetString2(-1981869959), null);
            internal string LocalizedText48() => Translator.GetString(StringTable.GetString2(-1981870008), null);
            internal string LocalizedText49() => Translator.GetString(StringTable.GetString2(-1981870048), null);
            internal string LocalizedText50() => Translator.GetString(StringTable.GetString2(-1981870075), null);
            internal string LocalizedText51() => Translator.GetString(StringTable.GetString2(-1981870056), null);
            internal string LocalizedText52() => Translator.GetString(StringTable.GetString2(-1981870833), null);
            internal string LocalizedText53() => Translator.GetString(StringTable.GetString2(-1981869583), null);
            internal string LocalizedText54() => Translator.GetString(StringTable.GetString2(-1981869611), null);
            internal string LocalizedText55() => Translator.GetString(StringTable.GetString2(-1981869643), null);
            internal string LocalizedText56() => Translator.GetString(StringTable.GetString2(-1981869682), null);
            internal string LocalizedText57() => Translator.GetString(StringTable.GetString2(-1981869726), null);
            internal string LocalizedText58() => Translator.GetString(StringTable.GetString2(-1981869703), null);
            internal string LocalizedText59() => Translator.GetString(StringTable.GetString2(-1981869741), null);
            internal string LocalizedText60() => Translator.GetString(StringTable.GetString2(-1981869780), null);
            internal string LocalizedText61() => Translator.GetString(StringTable.GetString2(-1981869768), null);
            /// <summary>
            /// LocalizedText62 and LocalizedText63 pass an identical integer, so both ask for the
            /// same entry.
            /// </summary>
            internal string LocalizedText62() => Translator.GetString(StringTable.GetString2(-1981869805), null);
            internal string LocalizedText63() => Translator.GetString(StringTable.GetString2(-1981869805), null);
            internal string LocalizedText64() => Translator.GetString(StringTable.GetString2(-1981868307), null);
            internal string LocalizedText65() => Translator.GetString(StringTable.GetString2(-1981868339), null);
            internal string LocalizedText66() => Translator.GetString(StringTable.GetString2(-1981868372), null);
            internal string LocalizedText67() => Translator.GetString(StringTable.GetString2(-1981868406), null);
            internal string LocalizedText68() => Translator.GetString(StringTable.GetString2(-1981868442), null);
            internal string LocalizedText69() => Translator.GetString(StringTable.GetString2(-1981868431), null);
            /// <summary>
            /// LocalizedText70 and LocalizedText71 share one integer and resolve the same key.
            /// </summary>
            internal string LocalizedText70() => Translator.GetString(StringTable.GetString2(-1981868469), null);
            internal string LocalizedText71() => Translator.GetString(StringTable.GetString2(-1981868469), null);
            internal string LocalizedText72() => Translator.GetString(StringTable.GetString2(-1981868508), null);
            internal string LocalizedText73() => Translator.GetString(StringTable.GetString2(-1981868494), null);
            /// <summary>
            /// LocalizedText74 and LocalizedText75 share this integer too, so a change intended for
            /// one must be made deliberately to both or split apart.
            /// </summary>
            internal string LocalizedText74() => Translator.GetString(StringTable.GetString2(-1981868529), null);
            internal string LocalizedText75() => Translator.GetString(StringTable.GetString2(-1981868529), null);
            internal string LocalizedText76() => Translator.GetString(StringTable.GetString2(-1981868517), null);
            internal string LocalizedText77() => Translator.GetString(StringTable.GetString2(-1981868055), null);
            /// <summary>
            /// LocalizedText78 and LocalizedText79 both pass -1981868090 to StringTable.GetString2.
            /// </summary>
            internal string LocalizedText78() => Translator.GetString(StringTable.GetString2(-1981868090), null);
            internal string LocalizedText79() => Translator.GetString(StringTable.GetString2(-1981868090), null);
            internal string LocalizedText80() => Translator.GetString(StringTable.GetString2(-1981868078), null);
            internal string LocalizedText81() => Translator.GetString(StringTable.GetString2(-1981868113), null);
            /// <summary>
            /// LocalizedText82 and LocalizedText83 both use -1981868101, giving one shared key.
            /// </summary>
            internal string LocalizedText82() => Translator.GetString(StringTable.GetString2(-1981868101), null);
            internal string LocalizedText83() => Translator.GetString(StringTable.GetString2(-1981868101), null);
            internal string LocalizedText84() => Translator.GetString(StringTable.GetString2(-1981868138), null);
            /// <summary>
            /// The same integer reappears in LocalizedText1272 near the end of the class.
            /// </summary>
            internal string LocalizedText85() => Translator.GetString(StringTable.GetString2(-1981859972), null);
            internal string LocalizedText86() => Translator.GetString(StringTable.GetString2(-1981916239), null);
            /// <summary>
            /// LocalizedText129 later in the class uses this same integer.
            /// </summary>
            internal string LocalizedText87() => Translator.GetString(StringTable.GetString2(-1981868191), null);
            internal string LocalizedText88() => Translator.GetString(StringTable.GetString2(-1981868162), null);
            /// <summary>
            /// LocalizedText131 repeats this literal, and LocalizedText132 repeats the one on the
            /// next accessor. Each later method therefore mirrors the key of its counterpart here.
            /// </summary>
            internal string LocalizedText89() => Translator.GetString(StringTable.GetString2(-1981868205), null);
            internal string LocalizedText90() => Translator.GetString(StringTable.GetString2(-1981868256), null);
            internal string LocalizedText91() => Translator.GetString(StringTable.GetString2(-1981840835), null);
            internal string LocalizedText92() => Translator.GetString(StringTable.GetString2(-1981868283), null);
            internal string LocalizedText93() => Translator.GetString(StringTable.GetString2(-1981840894), null);
            internal string LocalizedText94() => Translator.GetString(StringTable.GetString2(-1981868270), null);
            internal string LocalizedText95() => Translator.GetString(StringTable.GetString2(-1981860702), null);
            internal string LocalizedText96() => Translator.GetString(StringTable.GetString2(-1981868820), null);
            internal string LocalizedText97() => Translator.GetString(StringTable.GetString2(-1981860734), null);
            internal string LocalizedText98() => Translator.GetString(StringTable.GetString2(-1981860728), null);

            /// <summary>
            /// This is a two-way choice on UseSalesTaxInsteadOfVAT alone; VATIncluded is not
            /// consulted here. When the flag is false it returns the lookup for -1981868808, and
            /// when true the lookup for -1981868841.
            /// </summary>
            internal string TaxLabelByRegime()
            {
                // A negated test with an early return keeps the false case first, matching the
                // layout of the four-way methods above.
                if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
                {
                    return Translator.GetString(StringTable.GetString2(-1981868808), null);
                }
                return Translator.GetString(StringTable.GetString2(-1981868841), null);
            }

            /// <summary>
            /// The plain accessor pattern continues. The numeric suffixes on the method names do
            /// not follow the order of declaration, so a method should be found by its name and not
            /// by its position.
            /// </summary>
            internal string LocalizedText99() => Translator.GetString(StringTable.GetString2(-1981860743), null);
            internal string LocalizedText1003() => Translator.GetString(StringTable.GetString2(-1981860785), null);
            internal string LocalizedText101() => Translator.GetString(StringTable.GetString2(-1981860780), null);
            internal string LocalizedText102() => Translator.GetString(StringTable.GetString2(-1981860774), null);

            /// <summary>
            /// This picks between two keys on UseSalesTaxInsteadOfVAT only: false gives -1981868890
            /// and true gives -1981868873.
            /// </summary>
            internal string TaxRateLabelByRegime()
            {
                if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
                {
                    return Translator.GetString(StringTable.GetString2(-1981868890), null);
                }
                return Translator.GetString(StringTable.GetString2(-1981868873), null);
            }

            /// <summary>
            /// This has the same shape as TaxRateLabelByRegime but its own pair of keys. The text
            /// it yields therefore changes whenever UseSalesTaxInsteadOfVAT is toggled.
            /// </summary>
            internal string TaxTotalLabelByRegime()
            {
                if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
                {
                    return Translator.GetString(StringTable.GetString2(-1981860863), null);
                }
                return Translator.GetString(StringTable.GetString2(-1981860845), null);
            }

            /// <summary>
            /// This is another flag-only selector. False resolves -1981860379, true resolves
            /// -1981860362, and VATIncluded has no effect.
            /// </summary>
            internal string TaxNoteByRegime()
            {
                if (!Translator.configuration.UseSalesTaxInsteadOfVAT)
                {
                    return Translator.GetString(StringTable.GetString2(-1981860379), null);
                }
                return Translator.GetString(StringTable.GetString2(-1981860362), null);
            }

            /// <summary>
            /// The integer here matches LocalizedText30, so both accessors request the same
            /// StringTable entry.
            /// </summary>
            internal string LocalizedText1032() => Translator.GetString(StringTable.GetString2(-1981871984), null);
            internal string LocalizedText1052() => Translator.GetString(StringTable.GetString2(-1981827960), null);
            internal string LocalizedText108() => Translator.GetString(StringTable.GetString2(-1981868872), null);
            internal string LocalizedText1092() => Translator.GetString(StringTable.GetString2(-1981860470), null);
            internal string LocalizedText110() => Translator.GetString(StringTable.GetString2(-1981907318), null);
            internal string LocalizedText111() => Translator.GetString(StringTable.GetString2(-1981860453), null);
            internal string LocalizedText1122() => Translator.GetString(StringTable.GetString2(-1981868908), null);
            internal string LocalizedText1142() => Translator.GetString(StringTable.GetString2(-1981860498), null);
            internal string LocalizedText1153() => Translator.GetString(StringTable.GetString2(-1981868933), null);
            internal string LocalizedText1162() => Translator.GetString(StringTable.GetString2(-1981860496), null);
            internal string LocalizedText1173() => Translator.GetString(StringTable.GetString2(-1981860544), null);
            internal string LocalizedText1192() => Translator.GetString(StringTable.GetString2(-1981871414), null);
            internal string LocalizedText1242() => Translator.GetString(StringTable.GetString2(-1981868557), null);
            /// <summary>
            /// The integers in this accessor and the three after it repeat those of
            /// LocalizedText85, 87, 89 and 90 respectively. Each pair therefore shares one key.
            /// </summary>
            internal string LocalizedText1272() => Translator.GetString(StringTable.GetString2(-1981859972), null);
            internal string LocalizedText129() => Translator.GetString(StringTable.GetString2(-1981868191), null);
            internal string LocalizedText131() => Translator.GetString(StringTable.GetString2(-1981868205), null);
            internal string LocalizedText132() => Translator.GetString(StringTable.GetString2(-1981868256), null);
        }
    }
}
