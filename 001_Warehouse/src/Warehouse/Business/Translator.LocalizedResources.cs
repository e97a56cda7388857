/*
 * Supplies display strings for the Translator through parameterless accessors on the nested
 * LocalizedStrings class. Most accessors turn a fixed integer id into a key with
 * StringTable.GetString2 and hand that key to GetString. The ten PriceGroupName accessors bypass
 * that lookup and ask Currency for the name of one PriceGroup value each. SalesTaxOrVatText and
 * SalesTaxOrVatNote read the shared configuration field on every call to choose between two keys.
 * RefreshCulture overwrites the shared culture field with the culture of whichever thread runs it.
 */
using System.Resources;
using Warehouse.Data;
using System.Threading;
using Warehouse.Business.Entities;

namespace Warehouse.Business
{
	public static partial class Translator
	{
		private sealed partial class LocalizedStrings {
			/// <summary>
			/// Each ResourceText accessor follows this shape. It passes one hard-coded id to
			/// StringTable.GetString2, forwards the resulting key to GetString with null as the
			/// second argument, and returns that result unchanged. The accessor holds no state of
			/// its own, so every call repeats both lookups. Changing the id here changes the text
			/// at every call site of this method and nowhere else.
			/// </summary>
			internal string ResourceText001() {
				return GetString(StringTable.GetString2(-1981863092), null);
			}

			internal string ResourceText002() {
				return GetString(StringTable.GetString2(-1981862061), null);
			}

			internal string ResourceText003() {
				return GetString(StringTable.GetString2(-1981862105), null);
			}

			internal string ResourceText004() {
				return GetString(StringTable.GetString2(-1981862093), null);
			}

			internal string ResourceText005() {
				return GetString(StringTable.GetString2(-1981862124), null);
			}

			internal string ResourceText006() {
				return GetString(StringTable.GetString2(-1981862669), null);
			}

			internal string ResourceText007() {
				return GetString(StringTable.GetString2(-1981862693), null);
			}

			internal string ResourceText008() {
				return GetString(StringTable.GetString2(-1981862733), null);
			}

			internal string ResourceText009() {
				return GetString(StringTable.GetString2(-1981862761), null);
			}

			internal string ResourceText010() {
				return GetString(StringTable.GetString2(-1981862807), null);
			}

			internal string ResourceText011() {
				return GetString(StringTable.GetString2(-1981862817), null);
			}

			internal string ResourceText012() {
				return GetString(StringTable.GetString2(-1981862861), null);
			}

			internal string ResourceText013() {
				return GetString(StringTable.GetString2(-1981862901), null);
			}

			internal string ResourceText014() {
				return GetString(StringTable.GetString2(-1981862421), null);
			}

			internal string ResourceText015() {
				// ResourceText046 further down passes this same id. Both accessors therefore
				// request the same key, and editing only one of the two ids would make them
				// diverge.
				return GetString(StringTable.GetString2(-1981862449), null);
			}

			internal string ResourceText016() {
				return GetString(StringTable.GetString2(-1981862489), null);
			}

			internal string ResourceText017() {
				return GetString(StringTable.GetString2(-1981862466), null);
			}

			internal string ResourceText018() {
				return GetString(StringTable.GetString2(-1981862511), null);
			}

			internal string ResourceText019() {
				return GetString(StringTable.GetString2(-1981862541), null);
			}

			internal string ResourceText020() {
				return GetString(StringTable.GetString2(-1981862588), null);
			}

			internal string ResourceText021() {
				return GetString(StringTable.GetString2(-1981862619), null);
			}

			internal string ResourceText022() {
				return GetString(StringTable.GetString2(-1981862598), null);
			}

			internal string ResourceText023() {
				return GetString(StringTable.GetString2(-1981862626), null);
			}

			internal string ResourceText024() {
				return GetString(StringTable.GetString2(-1981861129), null);
			}

			internal string ResourceText025() {
				return GetString(StringTable.GetString2(-1981861159), null);
			}

			internal string ResourceText026() {
				return GetString(StringTable.GetString2(-1981861207), null);
			}

			/// <summary>
			/// ResourceText047 passes this same id, so the two accessors look up one shared key.
			/// </summary>
			internal string ResourceText027() {
				return GetString(StringTable.GetString2(-1981861239), null);
			}

			internal string ResourceText028() {
				return GetString(StringTable.GetString2(-1981861267), null);
			}

			internal string ResourceText029() {
				return GetString(StringTable.GetString2(-1981863768), null);
			}

			internal string ResourceText030() {
				return GetString(StringTable.GetString2(-1981861312), null);
			}

			internal string ResourceText031() {
				return GetString(StringTable.GetString2(-1981861343), null);
			}

			internal string ResourceText032() {
				return GetString(StringTable.GetString2(-1981861373), null);
			}

			internal string ResourceText033() {
				return GetString(StringTable.GetString2(-1981860889), null);
			}

			internal string ResourceText034() {
				return GetString(StringTable.GetString2(-1981860867), null);
			}

			internal string ResourceText035() {
				return GetString(StringTable.GetString2(-1981860915), null);
			}

			internal string ResourceText036() {
				return GetString(StringTable.GetString2(-1981860957), null);
			}

			internal string ResourceText037() {
				return GetString(StringTable.GetString2(-1981863428), null);
			}

			internal string ResourceText038() {
				return GetString(StringTable.GetString2(-1981860984), null);
			}

			internal string ResourceText039() {
				return GetString(StringTable.GetString2(-1981861010), null);
			}

			internal string ResourceText040() {
				return GetString(StringTable.GetString2(-1981861042), null);
			}

			internal string ResourceText041() {
				return GetString(StringTable.GetString2(-1981861087), null);
			}

			internal string ResourceText042() {
				return GetString(StringTable.GetString2(-1981861120), null);
			}

			internal string ResourceText043() {
				return GetString(StringTable.GetString2(-1981861657), null);
			}

			internal string ResourceText044() {
				return GetString(StringTable.GetString2(-1981861636), null);
			}

			internal string ResourceText045() {
				return GetString(StringTable.GetString2(-1981861688), null);
			}

			/// <summary>
			/// Passes the same id as ResourceText015, so both methods resolve to the same lookup
			/// key.
			/// </summary>
			internal string ResourceText046() {
				return GetString(StringTable.GetString2(-1981862449), null);
			}

			/// <summary>
			/// Passes the same id as ResourceText027, so this is a second accessor for that key.
			/// </summary>
			internal string ResourceText047() {
				return GetString(StringTable.GetString2(-1981861239), null);
			}

			internal string ResourceText048() {
				return GetString(StringTable.GetString2(-1981863585), null);
			}

			internal string ResourceText049() {
				return GetString(StringTable.GetString2(-1981861722), null);
			}

			internal string ResourceText050() {
				return GetString(StringTable.GetString2(-1981861699), null);
			}

			internal string ResourceText051() {
				return GetString(StringTable.GetString2(-1981861759), null);
			}

			internal string ResourceText052() {
				return GetString(StringTable.GetString2(-1981861729), null);
			}

			internal string ResourceText053() {
				return GetString(StringTable.GetString2(-1981861784), null);
			}

			internal string ResourceText054() {
				return GetString(StringTable.GetString2(-1981861821), null);
			}

			internal string ResourceText055() {
				return GetString(StringTable.GetString2(-1981861803), null);
			}

			internal string ResourceText056() {
				return GetString(StringTable.GetString2(-1981861845), null);
			}

			internal string ResourceText057() {
				return GetString(StringTable.GetString2(-1981861885), null);
			}

			internal string ResourceText058() {
				return GetString(StringTable.GetString2(-1981861880), null);
			}

			internal string ResourceText059() {
				return GetString(StringTable.GetString2(-1981861407), null);
			}

			/// <summary>
			/// Replaces the shared culture field with the culture of the thread that executes this
			/// call. The single object parameter lets the method be bound to callbacks that pass
			/// one state argument, and the body ignores that argument. Whichever thread runs the
			/// method decides the culture it stores: a call from a worker thread stores that
			/// worker's culture, not the caller's. Unlike its neighbours, it returns nothing and
			/// performs no string lookup.
			/// </summary>
			internal void RefreshCulture(object state) {
				// Nothing here locks or compares before writing, so a later call always overwrites
				// the value an earlier call stored.
				culture = Thread.CurrentThread.CurrentCulture;
			}

			internal string ResourceText061() {
				return GetString(StringTable.GetString2(-1981861390), null);
			}

			internal string ResourceText062() {
				return GetString(StringTable.GetString2(-1981835994), null);
			}

			internal string ResourceText063() {
				return GetString(StringTable.GetString2(-1981861440), null);
			}

			internal string ResourceText064() {
				return GetString(StringTable.GetString2(-1981861421), null);
			}

			internal string ResourceText065() {
				return GetString(StringTable.GetString2(-1981861462), null);
			}

			internal string ResourceText066() {
				return GetString(StringTable.GetString2(-1981915676), null);
			}

			/// <summary>
			/// ResourceText098 passes this same id, so both accessors share this key.
			/// </summary>
			internal string ResourceText067() {
				return GetString(StringTable.GetString2(-1981827737), null);
			}

			internal string ResourceText068() {
				return GetString(StringTable.GetString2(-1981861446), null);
			}

			internal string ResourceText069() {
				return GetString(StringTable.GetString2(-1981861482), null);
			}

			internal string ResourceText070() {
				return GetString(StringTable.GetString2(-1981916940), null);
			}

			internal string ResourceText071() {
				return GetString(StringTable.GetString2(-1981861530), null);
			}

			internal string ResourceText072() {
				return GetString(StringTable.GetString2(-1981861514), null);
			}

			internal string ResourceText073() {
				return GetString(StringTable.GetString2(-1981861512), null);
			}

			internal string ResourceText074() {
				return GetString(StringTable.GetString2(-1981861559), null);
			}

			internal string ResourceText075() {
				return GetString(StringTable.GetString2(-1981916269), null);
			}

			internal string ResourceText076() {
				return GetString(StringTable.GetString2(-1981916347), null);
			}

			internal string ResourceText077() {
				return GetString(StringTable.GetString2(-1981861543), null);
			}

			internal string ResourceText078() {
				return GetString(StringTable.GetString2(-1981861591), null);
			}

			internal string ResourceText079() {
				return GetString(StringTable.GetString2(-1981916367), null);
			}

			internal string ResourceText080() {
				return GetString(StringTable.GetString2(-1981861631), null);
			}

			internal string ResourceText081() {
				return GetString(StringTable.GetString2(-1981861602), null);
			}

			internal string ResourceText082() {
				return GetString(StringTable.GetString2(-1981827825), null);
			}

			internal string ResourceText083() {
				return GetString(StringTable.GetString2(-1981830590), null);
			}

			internal string ResourceText084() {
				return GetString(StringTable.GetString2(-1981860126), null);
			}

			/// <summary>
			/// The ten PriceGroupName accessors map their digit to a fixed PriceGroup value: 0 is
			/// Unspecified, and 1 through 9 are ALevel through ILevel in order. For example,
			/// PriceGroupName3 passes CLevel. None of them goes through StringTable or GetString,
			/// so how they are localized is up to Currency.GetPriceGroupName.
			/// </summary>
			internal string PriceGroupName0() {
				// Unspecified has its own accessor, so callers that list every group can include
				// the unset case at index 0.
				return Currency.GetPriceGroupName(PriceGroup.Unspecified);
			}

			internal string PriceGroupName1() {
				return Currency.GetPriceGroupName(PriceGroup.ALevel);
			}

			internal string PriceGroupName2() {
				return Currency.GetPriceGroupName(PriceGroup.BLevel);
			}

			internal string PriceGroupName3() {
				return Currency.GetPriceGroupName(PriceGroup.CLevel);
			}

			internal string PriceGroupName4() {
				return Currency.GetPriceGroupName(PriceGroup.DLevel);
			}

			internal string PriceGroupName5() {
				return Currency.GetPriceGroupName(PriceGroup.ELevel);
			}

			internal string PriceGroupName6() {
				return Currency.GetPriceGroupName(PriceGroup.FLevel);
			}

			internal string PriceGroupName7() {
				return Currency.GetPriceGroupName(PriceGroup.GLevel);
			}

			internal string PriceGroupName8() {
				return Currency.GetPriceGroupName(PriceGroup.HLevel);
			}

			/// <summary>
			/// Highest mapped value. The accessors cover nothing beyond ILevel, so a PriceGroup
			/// added past it has no accessor here until one is written.
			/// </summary>
			internal string PriceGroupName9() {
				return Currency.GetPriceGroupName(PriceGroup.ILevel);
			}

			/// <summary>
			/// The GetString pattern resumes here, after the price group block.
			/// </summary>
			internal string ResourceText096() {
				return GetString(StringTable.GetString2(-1981860111), null);
			}

			internal string ResourceText097() {
				return GetString(StringTable.GetString2(-1981860150), null);
			}

			/// <summary>
			/// Same id as ResourceText067, so this accessor returns a lookup of that key.
			/// </summary>
			internal string ResourceText098() {
				return GetString(StringTable.GetString2(-1981827737), null);
			}

			internal string ResourceText099() {
				return GetString(StringTable.GetString2(-1981827960), null);
			}

			internal string ResourceText100() {
				return GetString(StringTable.GetString2(-1981860186), null);
			}

			internal string ResourceText101() {
				return GetString(StringTable.GetString2(-1981860171), null);
			}

			internal string ResourceText102() {
				return GetString(StringTable.GetString2(-1981860217), null);
			}

			internal string ResourceText103() {
				return GetString(StringTable.GetString2(-1981860204), null);
			}

			internal string ResourceText104() {
				return GetString(StringTable.GetString2(-1981860255), null);
			}

			internal string ResourceText105() {
				return GetString(StringTable.GetString2(-1981860229), null);
			}

			internal string ResourceText106() {
				return GetString(StringTable.GetString2(-1981860267), null);
			}

			internal string ResourceText107() {
				return GetString(StringTable.GetString2(-1981860305), null);
			}

			/// <summary>
			/// ResourceText108, ResourceText109 and ResourceText110 pass the ids of
			/// ResourceText102, ResourceText103 and ResourceText104 in the same order. Each pair
			/// therefore reads the same key.
			/// </summary>
			internal string ResourceText108() {
				return GetString(StringTable.GetString2(-1981860217), null);
			}

			internal string ResourceText109() {
				return GetString(StringTable.GetString2(-1981860204), null);
			}

			internal string ResourceText110() {
				return GetString(StringTable.GetString2(-1981860255), null);
			}

			/// <summary>
			/// Sits between the two repeated runs but has its own id, not a copy of
			/// ResourceText101's or ResourceText108's.
			/// </summary>
			internal string ResourceText111() {
				return GetString(StringTable.GetString2(-1981860346), null);
			}

			/// <summary>
			/// ResourceText112, ResourceText113 and ResourceText114 repeat the ids of
			/// ResourceText105, ResourceText106 and ResourceText107, one to one.
			/// </summary>
			internal string ResourceText112() {
				return GetString(StringTable.GetString2(-1981860229), null);
			}

			internal string ResourceText113() {
				return GetString(StringTable.GetString2(-1981860267), null);
			}

			internal string ResourceText114() {
				return GetString(StringTable.GetString2(-1981860305), null);
			}

			internal string ResourceText115() {
				return GetString(StringTable.GetString2(-1981860336), null);
			}

			internal string ResourceText116() {
				return GetString(StringTable.GetString2(-1981859849), null);
			}

			internal string ResourceText117() {
				return GetString(StringTable.GetString2(-1981814834), null);
			}

			internal string ResourceText118() {
				return GetString(StringTable.GetString2(-1981859902), null);
			}

			internal string ResourceText119() {
				return GetString(StringTable.GetString2(-1981859876), null);
			}

			internal string ResourceText120() {
				return GetString(StringTable.GetString2(-1981859928), null);
			}

			/// <summary>
			/// ResourceText121 and ResourceText122 pass the same ids as ResourceText119 and
			/// ResourceText120, so they are second accessors for those two keys.
			/// </summary>
			internal string ResourceText121() {
				return GetString(StringTable.GetString2(-1981859876), null);
			}

			internal string ResourceText122() {
				return GetString(StringTable.GetString2(-1981859928), null);
			}

			internal string ResourceText123() {
				return GetString(StringTable.GetString2(-1981859967), null);
			}

			internal string ResourceText124() {
				return GetString(StringTable.GetString2(-1981814819), null);
			}

			internal string ResourceText125() {
				return GetString(StringTable.GetString2(-1981859938), null);
			}

			internal string ResourceText126() {
				return GetString(StringTable.GetString2(-1981906489), null);
			}

			internal string ResourceText127() {
				return GetString(StringTable.GetString2(-1981906913), null);
			}

			internal string ResourceText128() {
				return GetString(StringTable.GetString2(-1981916985), null);
			}

			/// <summary>
			/// Same id as ResourceText127, so both methods look up one key.
			/// </summary>
			internal string ResourceText129() {
				return GetString(StringTable.GetString2(-1981906913), null);
			}

			internal string ResourceText130() {
				return GetString(StringTable.GetString2(-1981859990), null);
			}

			internal string ResourceText131() {
				return GetString(StringTable.GetString2(-1981859972), null);
			}

			internal string ResourceText132() {
				return GetString(StringTable.GetString2(-1981860022), null);
			}

			internal string ResourceText133() {
				return GetString(StringTable.GetString2(-1981860057), null);
			}

			internal string ResourceText134() {
				return GetString(StringTable.GetString2(-1981860044), null);
			}

			internal string ResourceText135() {
				return GetString(StringTable.GetString2(-1981860087), null);
			}

			internal string ResourceText136() {
				return GetString(StringTable.GetString2(-1981860634), null);
			}

			internal string ResourceText137() {
				return GetString(StringTable.GetString2(-1981840835), null);
			}

			internal string ResourceText138() {
				return GetString(StringTable.GetString2(-1981860613), null);
			}

			internal string ResourceText139() {
				return GetString(StringTable.GetString2(-1981840894), null);
			}

			internal string ResourceText140() {
				return GetString(StringTable.GetString2(-1981860664), null);
			}

			internal string ResourceText141() {
				return GetString(StringTable.GetString2(-1981860702), null);
			}

			internal string ResourceText142() {
				return GetString(StringTable.GetString2(-1981860682), null);
			}

			internal string ResourceText143() {
				return GetString(StringTable.GetString2(-1981860734), null);
			}

			internal string ResourceText144() {
				return GetString(StringTable.GetString2(-1981860728), null);
			}

			/// <summary>
			/// Picks between two keys from the configuration flag and then looks up only the chosen
			/// one. The flag is read on every call and nothing is cached, so a change to
			/// UseSalesTaxInsteadOfVAT shows at the next call.
			/// </summary>
			internal string SalesTaxOrVatText() {
				// When the flag is false, the VAT-side key is used and the method returns here.
				if (!configuration.UseSalesTaxInsteadOfVAT)
					return GetString(StringTable.GetString2(-1981860709), null);
				// Reached only when UseSalesTaxInsteadOfVAT is true.
				return GetString(StringTable.GetString2(-1981860758), null);
			}

			internal string ResourceText146() {
				return GetString(StringTable.GetString2(-1981860743), null);
			}

			internal string ResourceText147() {
				return GetString(StringTable.GetString2(-1981860785), null);
			}

			internal string ResourceText148() {
				return GetString(StringTable.GetString2(-1981860780), null);
			}

			internal string ResourceText149() {
				return GetString(StringTable.GetString2(-1981860774), null);
			}

			/// <summary>
			/// Uses the same flag test as SalesTaxOrVatText, so for a given configuration state
			/// both methods pick the same side. Its two ids differ from the ones SalesTaxOrVatText
			/// uses, so the two methods look up separate entries.
			/// </summary>
			internal string SalesTaxOrVatNote() {
				if (!configuration.UseSalesTaxInsteadOfVAT)
					return GetString(StringTable.GetString2(-1981860817), null);
				// Reached only when UseSalesTaxInsteadOfVAT is true. It returns the sales-tax-side
				// entry instead of the one in the branch above.
				return GetString(StringTable.GetString2(-1981860816), null);
			}
		}
	}
}
