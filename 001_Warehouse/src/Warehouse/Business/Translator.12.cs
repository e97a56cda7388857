/*
 * Supplies display strings for the nested LocalizedStrings part of Translator, one instance method
 * per string. The price-group methods hand a fixed PriceGroup value, Group5 through Group9, to
 * Currency.GetPriceGroupName. The remaining methods pass an integer key to StringTable.GetString2
 * and give the resulting string to Translator.GetString; all of them except Label082 pass null as
 * the second argument. The TaxModeLabel methods choose their key from one or two flags on the
 * configuration field each time they are called, so their text follows the flag values at that
 * moment. Nothing here stores a result, so every call repeats the whole lookup.
 */
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business
{
  public static partial class Translator
  {
    private sealed partial class LocalizedStrings
    {
      /// <summary>
      /// Goes through Currency rather than the string table, so this name is whatever
      /// Currency.GetPriceGroupName returns for Group5, and Translator.GetString is not called
      /// here.
      /// </summary>
      internal string PriceGroupFiveName()
      {
        return Currency.GetPriceGroupName(PriceGroup.Group5);
      }

      /// <summary>
      /// Same delegation as PriceGroupFiveName; only the PriceGroup value differs, so changing one
      /// group's name here cannot affect the others.
      /// </summary>
      internal string PriceGroupSixName()
      {
        return Currency.GetPriceGroupName(PriceGroup.Group6);
      }

      internal string PriceGroupSevenName()
      {
        return Currency.GetPriceGroupName(PriceGroup.Group7);
      }

      internal string PriceGroupEightName()
      {
        return Currency.GetPriceGroupName(PriceGroup.Group8);
      }

      /// <summary>
      /// Group9 is the highest PriceGroup value used in this file, and no method in this file asks
      /// for a group below Group5.
      /// </summary>
      internal string PriceGroupNineName()
      {
        return Currency.GetPriceGroupName(PriceGroup.Group9);
      }

      /// <summary>
      /// Two-step lookup used by the plain labels below: StringTable.GetString2 turns the integer
      /// key into a string, and that string goes to Translator.GetString with null as the second
      /// argument. Changing the key here changes only this method, even when another method passes
      /// the same key.
      /// </summary>
      internal string Label006()
      {
        return Translator.GetString(StringTable.GetString2(-1981871147), null);
      }

      internal string Label007()
      {
        return Translator.GetString(StringTable.GetString2(-1981871186), null);
      }

      internal string Label008()
      {
        return Translator.GetString(StringTable.GetString2(-1981827737), null);
      }

      internal string Label009()
      {
        return Translator.GetString(StringTable.GetString2(-1981827960), null);
      }

      internal string Label010()
      {
        return Translator.GetString(StringTable.GetString2(-1981860186), null);
      }

      /// <summary>
      /// Passes the same key as Label044, so both return the same text, and changing the text
      /// behind that key changes both. To change only one, give it its own key.
      /// </summary>
      internal string Label011()
      {
        return Translator.GetString(StringTable.GetString2(-1981860171), null);
      }

      internal string Label012()
      {
        return Translator.GetString(StringTable.GetString2(-1981871174), null);
      }

      /// <summary>
      /// Chooses between two keys from UseSalesTaxInsteadOfVAT alone, and VATIncluded is not read.
      /// With that flag true, the first operand of the conditional is looked up; with it false, the
      /// second.
      /// </summary>
      internal string TaxModeLabel013()
      {
        int key = configuration.UseSalesTaxInsteadOfVAT ? -1981871255 : -1981871213;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Shares its key with Label112, so the two labels move together if the string behind that
      /// key changes.
      /// </summary>
      internal string Label014()
      {
        return Translator.GetString(StringTable.GetString2(-1981871281), null);
      }

      internal string Label015()
      {
        return Translator.GetString(StringTable.GetString2(-1981871271), null);
      }

      /// <summary>
      /// Same one-flag choice as TaxModeLabel013 but with its own pair of keys, so the two methods
      /// can differ under either setting of UseSalesTaxInsteadOfVAT.
      /// </summary>
      internal string TaxModeLabel016()
      {
        int key = configuration.UseSalesTaxInsteadOfVAT ? -1981871343 : -1981871353;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Shares its key with Label113.
      /// </summary>
      internal string Label017()
      {
        return Translator.GetString(StringTable.GetString2(-1981871893), null);
      }

      internal string Label018()
      {
        return Translator.GetString(StringTable.GetString2(-1981871879), null);
      }

      internal string Label019()
      {
        return Translator.GetString(StringTable.GetString2(-1981871916), null);
      }

      internal string Label020()
      {
        return Translator.GetString(StringTable.GetString2(-1981871965), null);
      }

      internal string Label021()
      {
        return Translator.GetString(StringTable.GetString2(-1981871939), null);
      }

      /// <summary>
      /// Shares its key with Label084.
      /// </summary>
      internal string Label022()
      {
        return Translator.GetString(StringTable.GetString2(-1981861512), null);
      }

      internal string Label023()
      {
        return Translator.GetString(StringTable.GetString2(-1981871984), null);
      }

      internal string Label024()
      {
        return Translator.GetString(StringTable.GetString2(-1981872018), null);
      }

      internal string Label025()
      {
        return Translator.GetString(StringTable.GetString2(-1981872007), null);
      }

      /// <summary>
      /// Shares its key with Label060 and with the second argument that Label082 builds, so all
      /// three depend on the same string-table entry.
      /// </summary>
      internal string Label026()
      {
        return Translator.GetString(StringTable.GetString2(-1981820916), null);
      }

      /// <summary>
      /// Shares its key with Label064.
      /// </summary>
      internal string Label027()
      {
        return Translator.GetString(StringTable.GetString2(-1981858601), null);
      }

      /// <summary>
      /// Shares its key with Label066 and Label074, so three labels in this file resolve through
      /// the same key.
      /// </summary>
      internal string Label028()
      {
        return Translator.GetString(StringTable.GetString2(-1981915676), null);
      }

      internal string Label029()
      {
        return Translator.GetString(StringTable.GetString2(-1981859807), null);
      }

      /// <summary>
      /// Shares its key with Label067.
      /// </summary>
      internal string Label030()
      {
        return Translator.GetString(StringTable.GetString2(-1981861530), null);
      }

      internal string Label031()
      {
        return Translator.GetString(StringTable.GetString2(-1981872044), null);
      }

      internal string Label032()
      {
        return Translator.GetString(StringTable.GetString2(-1981872095), null);
      }

      internal string Label033()
      {
        return Translator.GetString(StringTable.GetString2(-1981872078), null);
      }

      /// <summary>
      /// Shares its key with Label101.
      /// </summary>
      internal string Label034()
      {
        return Translator.GetString(StringTable.GetString2(-1981858619), null);
      }

      /// <summary>
      /// Shares its key with Label100.
      /// </summary>
      internal string Label035()
      {
        return Translator.GetString(StringTable.GetString2(-1981872114), null);
      }

      internal string Label036()
      {
        return Translator.GetString(StringTable.GetString2(-1981872102), null);
      }

      internal string Label037()
      {
        return Translator.GetString(StringTable.GetString2(-1981871628), null);
      }

      internal string Label038()
      {
        return Translator.GetString(StringTable.GetString2(-1981871666), null);
      }

      internal string Label039()
      {
        return Translator.GetString(StringTable.GetString2(-1981873807), null);
      }

      internal string Label040()
      {
        return Translator.GetString(StringTable.GetString2(-1981871653), null);
      }

      internal string Label041()
      {
        return Translator.GetString(StringTable.GetString2(-1981816575), null);
      }

      internal string Label042()
      {
        return Translator.GetString(StringTable.GetString2(-1981871689), null);
      }

      internal string Label043()
      {
        return Translator.GetString(StringTable.GetString2(-1981858273), null);
      }

      /// <summary>
      /// Same key as Label011; see the note there before changing either.
      /// </summary>
      internal string Label044()
      {
        return Translator.GetString(StringTable.GetString2(-1981860171), null);
      }

      internal string Label045()
      {
        return Translator.GetString(StringTable.GetString2(-1981871744), null);
      }

      internal string Label046()
      {
        return Translator.GetString(StringTable.GetString2(-1981857841), null);
      }

      internal string Label047()
      {
        return Translator.GetString(StringTable.GetString2(-1981857829), null);
      }

      internal string Label048()
      {
        return Translator.GetString(StringTable.GetString2(-1981871771), null);
      }

      internal string Label049()
      {
        return Translator.GetString(StringTable.GetString2(-1981871748), null);
      }

      internal string Label050()
      {
        return Translator.GetString(StringTable.GetString2(-1981871785), null);
      }

      internal string Label051()
      {
        return Translator.GetString(StringTable.GetString2(-1981871827), null);
      }

      internal string Label052()
      {
        return Translator.GetString(StringTable.GetString2(-1981871869), null);
      }

      internal string Label053()
      {
        return Translator.GetString(StringTable.GetString2(-1981857963), null);
      }

      internal string Label054()
      {
        return Translator.GetString(StringTable.GetString2(-1981934832), null);
      }

      internal string Label055()
      {
        return Translator.GetString(StringTable.GetString2(-1981871845), null);
      }

      internal string Label056()
      {
        return Translator.GetString(StringTable.GetString2(-1981870348), null);
      }

      internal string Label057()
      {
        return Translator.GetString(StringTable.GetString2(-1981870399), null);
      }

      internal string Label058()
      {
        return Translator.GetString(StringTable.GetString2(-1981870375), null);
      }

      internal string Label059()
      {
        return Translator.GetString(StringTable.GetString2(-1981870415), null);
      }

      /// <summary>
      /// Same key as Label026 and the second argument of Label082.
      /// </summary>
      internal string Label060()
      {
        return Translator.GetString(StringTable.GetString2(-1981820916), null);
      }

      internal string Label061()
      {
        return Translator.GetString(StringTable.GetString2(-1981870453), null);
      }

      internal string Label062()
      {
        return Translator.GetString(StringTable.GetString2(-1981870493), null);
      }

      internal string Label063()
      {
        return Translator.GetString(StringTable.GetString2(-1981870478), null);
      }

      /// <summary>
      /// Same key as Label027.
      /// </summary>
      internal string Label064()
      {
        return Translator.GetString(StringTable.GetString2(-1981858601), null);
      }

      internal string Label065()
      {
        return Translator.GetString(StringTable.GetString2(-1981858678), null);
      }

      /// <summary>
      /// Same key as Label028 and Label074.
      /// </summary>
      internal string Label066()
      {
        return Translator.GetString(StringTable.GetString2(-1981915676), null);
      }

      internal string Label067()
      {
        return Translator.GetString(StringTable.GetString2(-1981861530), null);
      }

      internal string Label068()
      {
        return Translator.GetString(StringTable.GetString2(-1981870510), null);
      }

      internal string Label069()
      {
        return Translator.GetString(StringTable.GetString2(-1981870559), null);
      }

      /// <summary>
      /// Shares its key with Label114.
      /// </summary>
      internal string Label070()
      {
        return Translator.GetString(StringTable.GetString2(-1981916940), null);
      }

      /// <summary>
      /// Reads two flags and so selects from four keys. The outer test on UseSalesTaxInsteadOfVAT
      /// picks the branch, and VATIncluded picks within it. For example, UseSalesTaxInsteadOfVAT
      /// false with VATIncluded true takes the else branch and looks up its first operand.
      /// TaxModeLabel098 selects from the same four keys under the same conditions.
      /// </summary>
      internal string TaxModeLabel071()
      {
        // Declared without an initial value. Both branches of the if assign it, and C# definite
        // assignment needs that before the return can read it. A new branch that skips the
        // assignment would not compile.
        int key;
        if (configuration.UseSalesTaxInsteadOfVAT)
          key = configuration.VATIncluded ? -1981870101 : -1981870564;
        else
          key = configuration.VATIncluded ? -1981870586 : -1981916139;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Shares its key with Label119.
      /// </summary>
      internal string Label072()
      {
        return Translator.GetString(StringTable.GetString2(-1981870143), null);
      }

      internal string Label073()
      {
        return Translator.GetString(StringTable.GetString2(-1981858319), null);
      }

      /// <summary>
      /// Third method using the key shared with Label028 and Label066.
      /// </summary>
      internal string Label074()
      {
        return Translator.GetString(StringTable.GetString2(-1981915676), null);
      }

      internal string Label075()
      {
        return Translator.GetString(StringTable.GetString2(-1981870114), null);
      }

      internal string Label076()
      {
        return Translator.GetString(StringTable.GetString2(-1981907318), null);
      }

      internal string Label077()
      {
        return Translator.GetString(StringTable.GetString2(-1981870156), null);
      }

      internal string Label078()
      {
        return Translator.GetString(StringTable.GetString2(-1981870196), null);
      }

      internal string Label079()
      {
        return Translator.GetString(StringTable.GetString2(-1981871465), null);
      }

      internal string Label080()
      {
        return Translator.GetString(StringTable.GetString2(-1981870183), null);
      }

      internal string Label081()
      {
        return Translator.GetString(StringTable.GetString2(-1981870221), null);
      }

      /// <summary>
      /// The only method in this file that gives Translator.GetString a non-null second argument.
      /// That argument is looked up with the same key as Label026 and Label060, and both
      /// string-table lookups run on every call.
      /// </summary>
      internal string Label082()
      {
        return Translator.GetString(StringTable.GetString2(-1981870257), StringTable.GetString2(-1981820916));
      }

      internal string Label083()
      {
        return Translator.GetString(StringTable.GetString2(-1981858377), null);
      }

      /// <summary>
      /// Same key as Label022.
      /// </summary>
      internal string Label084()
      {
        return Translator.GetString(StringTable.GetString2(-1981861512), null);
      }

      internal string Label085()
      {
        return Translator.GetString(StringTable.GetString2(-1981858426), null);
      }

      internal string Label086()
      {
        return Translator.GetString(StringTable.GetString2(-1981859990), null);
      }

      internal string Label087()
      {
        return Translator.GetString(StringTable.GetString2(-1981906913), null);
      }

      internal string Label088()
      {
        return Translator.GetString(StringTable.GetString2(-1981858410), null);
      }

      internal string Label089()
      {
        return Translator.GetString(StringTable.GetString2(-1981916367), null);
      }

      internal string Label090()
      {
        return Translator.GetString(StringTable.GetString2(-1981861602), null);
      }

      /// <summary>
      /// Same two-flag selection as TaxModeLabel071 but over its own four keys. For example,
      /// UseSalesTaxInsteadOfVAT true with VATIncluded false looks up the second operand of the
      /// first conditional.
      /// </summary>
      internal string TaxModeLabel091()
      {
        int key;
        if (configuration.UseSalesTaxInsteadOfVAT)
          key = configuration.VATIncluded ? -1981870313 : -1981870329;
        else
          key = configuration.VATIncluded ? -1981870304 : -1981870256;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Another four-key selection. Only the key values differ from TaxModeLabel091, so editing
      /// one method's keys leaves the other untouched.
      /// </summary>
      internal string TaxModeLabel092()
      {
        int key;
        if (configuration.UseSalesTaxInsteadOfVAT)
          key = configuration.VATIncluded ? -1981870932 : -1981870881;
        else
          key = configuration.VATIncluded ? -1981870853 : -1981870866;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Only UseSalesTaxInsteadOfVAT decides the key here. VATIncluded is ignored, unlike the
      /// neighbouring four-key methods.
      /// </summary>
      internal string TaxModeLabel093()
      {
        int key = configuration.UseSalesTaxInsteadOfVAT ? -1981873570 : -1981873590;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Four-key selection like TaxModeLabel071. Whichever flag combination is set when the method
      /// is called decides which of the four keys is looked up.
      /// </summary>
      internal string TaxModeLabel094()
      {
        int key;
        if (configuration.UseSalesTaxInsteadOfVAT)
          key = configuration.VATIncluded ? -1981870947 : -1981873601;
        else
          key = configuration.VATIncluded ? -1981870976 : -1981917070;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// One-flag selection; true uses the first operand and false the second.
      /// </summary>
      internal string TaxModeLabel095()
      {
        int key = configuration.UseSalesTaxInsteadOfVAT ? -1981871034 : -1981870998;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Four-key selection with keys of its own; the nesting of the conditions matches
      /// TaxModeLabel091.
      /// </summary>
      internal string TaxModeLabel096()
      {
        int key;
        if (configuration.UseSalesTaxInsteadOfVAT)
          key = configuration.VATIncluded ? -1981873244 : -1981873205;
        else
          key = configuration.VATIncluded ? -1981873173 : -1981873646;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Four-key selection. With both flags false, the else branch's second operand is looked up.
      /// </summary>
      internal string TaxModeLabel097()
      {
        int key;
        if (configuration.UseSalesTaxInsteadOfVAT)
          key = configuration.VATIncluded ? -1981873315 : -1981873337;
        else
          key = configuration.VATIncluded ? -1981873254 : -1981873276;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      /// <summary>
      /// Chooses the same key as TaxModeLabel071 for every combination of the two flags, so for the
      /// same flag values both pass the same key to the string table. Changing the keys in one does
      /// not change the other.
      /// </summary>
      internal string TaxModeLabel098()
      {
        int key;
        if (configuration.UseSalesTaxInsteadOfVAT)
          key = configuration.VATIncluded ? -1981870101 : -1981870564;
        else
          key = configuration.VATIncluded ? -1981870586 : -1981916139;
        return Translator.GetString(StringTable.GetString2(key), null);
      }

      internal string Label099()
      {
        return Translator.GetString(StringTable.GetString2(-1981916985), null);
      }

      /// <summary>
      /// Same key as Label035.
      /// </summary>
      internal string Label100()
      {
        return Translator.GetString(StringTable.GetString2(-1981872114), null);
      }

      /// <summary>
      /// Same key as Label034.
      /// </summary>
      internal string Label101()
      {
        return Translator.GetString(StringTable.GetString2(-1981858619), null);
      }

      internal string Label102()
      {
        return Translator.GetString(StringTable.GetString2(-1981907297), null);
      }

      internal string Label103()
      {
        return Translator.GetString(StringTable.GetString2(-1981871022), null);
      }

      internal string Label104()
      {
        return Translator.GetString(StringTable.GetString2(-1981819012), null);
      }

      internal string Label105()
      {
        return Translator.GetString(StringTable.GetString2(-1981830475), null);
      }

      internal string Label106()
      {
        return Translator.GetString(StringTable.GetString2(-1981871059), null);
      }

      internal string Label107()
      {
        return Translator.GetString(StringTable.GetString2(-1981871042), null);
      }

      internal string Label108()
      {
        return Translator.GetString(StringTable.GetString2(-1981871091), null);
      }

      internal string Label109()
      {
        return Translator.GetString(StringTable.GetString2(-1981870609), null);
      }

      internal string Label110()
      {
        return Translator.GetString(StringTable.GetString2(-1981870651), null);
      }

      internal string Label111()
      {
        return Translator.GetString(StringTable.GetString2(-1981870628), null);
      }

      /// <summary>
      /// Same key as Label014.
      /// </summary>
      internal string Label112()
      {
        return Translator.GetString(StringTable.GetString2(-1981871281), null);
      }

      /// <summary>
      /// Same key as Label017.
      /// </summary>
      internal string Label113()
      {
        return Translator.GetString(StringTable.GetString2(-1981871893), null);
      }

      /// <summary>
      /// Same key as Label070.
      /// </summary>
      internal string Label114()
      {
        return Translator.GetString(StringTable.GetString2(-1981916940), null);
      }

      internal string Label115()
      {
        return Translator.GetString(StringTable.GetString2(-1981870665), null);
      }

      internal string Label116()
      {
        return Translator.GetString(StringTable.GetString2(-1981870709), null);
      }

      internal string Label117()
      {
        return Translator.GetString(StringTable.GetString2(-1981870749), null);
      }

      internal string Label118()
      {
        return Translator.GetString(StringTable.GetString2(-1981870781), null);
      }

      /// <summary>
      /// Same key as Label072.
      /// </summary>
      internal string Label119()
      {
        return Translator.GetString(StringTable.GetString2(-1981870143), null);
      }

      internal string Label120()
      {
        return Translator.GetString(StringTable.GetString2(-1981870809), null);
      }

      internal string Label121()
      {
        return Translator.GetString(StringTable.GetString2(-1981870795), null);
      }

      internal string Label122()
      {
        return Translator.GetString(StringTable.GetString2(-1981870833), null);
      }

      internal string Label123()
      {
        return Translator.GetString(StringTable.GetString2(-1981870822), null);
      }

      /// <summary>
      /// Last label in this part. Like the others, it calls Translator.GetString again on every
      /// call and keeps nothing, so the caller gets whatever that call returns at that time.
      /// </summary>
      internal string Label124()
      {
        return Translator.GetString(StringTable.GetString2(-1981934914), null);
      }
    }
  }
}
