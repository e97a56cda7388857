/*
 * Returns display text for numbered accessors. Each accessor reads a source string from
 * StringTable.GetString2 using a fixed integer key. Every accessor except LocalizedMessage001 then
 * passes that string to Translator.GetString and returns the result. LocalizedStrings stores
 * nothing of its own except the shared Instance, and no accessor saves its result, so the
 * accessors can be called in any order and each call repeats its lookups. Most accessors pass null
 * as the second argument. Some pass a second table string, and LocalizedMessage082 picks one of
 * two keys based on the application configuration.
 */
using System.Text;

namespace Warehouse.Business
{
  public static partial class Translator
  {
    private sealed partial class LocalizedStrings
    {
      /// <summary>
      /// The single shared instance. The accessors are instance methods, so callers reach them
      /// through this field. Because the field is static readonly, it is assigned once during type
      /// initialization and cannot be replaced afterwards.
      /// </summary>
      public static readonly LocalizedStrings Instance = new LocalizedStrings();

      /// <summary>
      /// This is the only accessor that returns the StringTable result directly. No
      /// Translator.GetString step is applied to its text here, so it behaves differently from all
      /// the others.
      /// </summary>
      internal string LocalizedMessage001()
      {
        return StringTable.GetString2(-1981864830);
      }

      internal string LocalizedMessage002()
      {
        // This is the usual accessor shape. The constant key selects the source string, and
        // Translator.GetString receives it with null as its second argument. Keys are written into
        // each method, so adding, removing or renumbering accessors does not change which string
        // any other accessor fetches.
        return Translator.GetString(StringTable.GetString2(-1981864809), null);
      }

      internal string LocalizedMessage003()
      {
        return Translator.GetString(StringTable.GetString2(-1981864804), null);
      }

      internal string LocalizedMessage004()
      {
        return Translator.GetString(StringTable.GetString2(-1981864849), null);
      }

      internal string LocalizedMessage005()
      {
        return Translator.GetString(StringTable.GetString2(-1981864890), null);
      }

      internal string LocalizedMessage006()
      {
        return Translator.GetString(StringTable.GetString2(-1981864865), null);
      }

      internal string LocalizedMessage007()
      {
        return Translator.GetString(StringTable.GetString2(-1981864920), null);
      }

      internal string LocalizedMessage008()
      {
        // Passes the same key as LocalizedMessage039, so these two accessors call
        // Translator.GetString with identical arguments. Changing the key here affects only this
        // accessor.
        return Translator.GetString(StringTable.GetString2(-1981839009), null);
      }

      internal string LocalizedMessage009()
      {
        return Translator.GetString(StringTable.GetString2(-1981864899), null);
      }

      internal string LocalizedMessage010()
      {
        return Translator.GetString(StringTable.GetString2(-1981864958), null);
      }

      internal string LocalizedMessage011()
      {
        // Passes the same key as LocalizedMessage024. Editing one of the two does not change the
        // other.
        return Translator.GetString(StringTable.GetString2(-1981864941), null);
      }

      internal string LocalizedMessage012()
      {
        return Translator.GetString(StringTable.GetString2(-1981864468), null);
      }

      internal string LocalizedMessage013()
      {
        // Passes the same key as LocalizedMessage020 and LocalizedMessage153. The three accessors
        // make identical calls but are separate methods, so each can be changed on its own.
        return Translator.GetString(StringTable.GetString2(-1981864494), null);
      }

      internal string LocalizedMessage014()
      {
        // Passes the same key as LocalizedMessage154.
        return Translator.GetString(StringTable.GetString2(-1981864543), null);
      }

      internal string LocalizedMessage015()
      {
        // This is the first accessor that sends a second table string instead of null. Accessors
        // 015, 044, 052, 060, 068, 076, 083, 090, 095, 101, 106 and 110 all pass -1981820679 as
        // the first key and differ only in the second key. Each of them is followed by a run of
        // single-key accessors that mostly reuse the keys seen in 016 through 019.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981864528));
      }

      internal string LocalizedMessage016()
      {
        // This key is repeated in LocalizedMessage042, 045, 053, 061, 069, 077, 084, 091, 096,
        // 102, 107 and 111. That is thirteen accessors with the same arguments, one of them placed
        // right after each two-argument accessor and also at 042.
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage017()
      {
        // This key is repeated in LocalizedMessage046, 054, 062, 070, 078, 085, 092, 097 and 112.
        // It is absent from the runs after 101 and 106.
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage018()
      {
        // This key is repeated in LocalizedMessage047, 055, 063, 071, 079, 086, 093, 098, 103, 108
        // and 113. It appears in every run that follows a two-argument accessor with first key
        // -1981820679.
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage019()
      {
        // This key is repeated in LocalizedMessage049, 057, 065, 073, 081 and 088, and again in
        // 119, 121, 123, 125 and 127. There it alternates with other keys.
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage020()
      {
        // Passes the same key as LocalizedMessage013 and LocalizedMessage153.
        return Translator.GetString(StringTable.GetString2(-1981864494), null);
      }

      internal string LocalizedMessage021()
      {
        return Translator.GetString(StringTable.GetString2(-1981864592), null);
      }

      internal string LocalizedMessage022()
      {
        return Translator.GetString(StringTable.GetString2(-1981864639), null);
      }

      internal string LocalizedMessage023()
      {
        return Translator.GetString(StringTable.GetString2(-1981864610), null);
      }

      internal string LocalizedMessage024()
      {
        // Passes the same key as LocalizedMessage011.
        return Translator.GetString(StringTable.GetString2(-1981864941), null);
      }

      internal string LocalizedMessage025()
      {
        return Translator.GetString(StringTable.GetString2(-1981864653), null);
      }

      internal string LocalizedMessage026()
      {
        return Translator.GetString(StringTable.GetString2(-1981864692), null);
      }

      internal string LocalizedMessage027()
      {
        return Translator.GetString(StringTable.GetString2(-1981863186), null);
      }

      internal string LocalizedMessage028()
      {
        return Translator.GetString(StringTable.GetString2(-1981863214), null);
      }

      internal string LocalizedMessage029()
      {
        return Translator.GetString(StringTable.GetString2(-1981863235), null);
      }

      internal string LocalizedMessage030()
      {
        return Translator.GetString(StringTable.GetString2(-1981863324), null);
      }

      internal string LocalizedMessage031()
      {
        return Translator.GetString(StringTable.GetString2(-1981863345), null);
      }

      internal string LocalizedMessage032()
      {
        return Translator.GetString(StringTable.GetString2(-1981863329), null);
      }

      internal string LocalizedMessage033()
      {
        return Translator.GetString(StringTable.GetString2(-1981863377), null);
      }

      internal string LocalizedMessage034()
      {
        return Translator.GetString(StringTable.GetString2(-1981863422), null);
      }

      internal string LocalizedMessage035()
      {
        return Translator.GetString(StringTable.GetString2(-1981862937), null);
      }

      internal string LocalizedMessage036()
      {
        return Translator.GetString(StringTable.GetString2(-1981862925), null);
      }

      internal string LocalizedMessage037()
      {
        return Translator.GetString(StringTable.GetString2(-1981862969), null);
      }

      internal string LocalizedMessage038()
      {
        return Translator.GetString(StringTable.GetString2(-1981814930), null);
      }

      internal string LocalizedMessage039()
      {
        // Passes the same key as LocalizedMessage008.
        return Translator.GetString(StringTable.GetString2(-1981839009), null);
      }

      internal string LocalizedMessage040()
      {
        return Translator.GetString(StringTable.GetString2(-1981862967), null);
      }

      internal string LocalizedMessage041()
      {
        return Translator.GetString(StringTable.GetString2(-1981862995), null);
      }

      internal string LocalizedMessage042()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage043()
      {
        // Passes the same key as LocalizedMessage163.
        return Translator.GetString(StringTable.GetString2(-1981862984), null);
      }

      internal string LocalizedMessage044()
      {
        // Passes the same first key as LocalizedMessage015 with a different second key. The run
        // that follows, 045 through 051, repeats the keys of 016 through 019 and adds the keys
        // first used at 048 and 050.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981816491));
      }

      internal string LocalizedMessage045()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage046()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage047()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage048()
      {
        // This key is repeated in LocalizedMessage056, 064, 072, 080 and 087. It appears in each
        // run from 044 through 083, then drops out after 090.
        return Translator.GetString(StringTable.GetString2(-1981863018), null);
      }

      internal string LocalizedMessage049()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage050()
      {
        // This key is repeated in LocalizedMessage058, 066 and 074. It is in the runs after 044,
        // 052, 060 and 068, but in no later run.
        return Translator.GetString(StringTable.GetString2(-1981863015), null);
      }

      internal string LocalizedMessage051()
      {
        // Passes the same key as LocalizedMessage164, so the last key of this run comes back near
        // the end of the class.
        return Translator.GetString(StringTable.GetString2(-1981863062), null);
      }

      internal string LocalizedMessage052()
      {
        // This is a two-argument accessor with the shared first key. The run 053 through 059 has
        // the same shape as 045 through 051 except for the last key.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981916274));
      }

      internal string LocalizedMessage053()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage054()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage055()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage056()
      {
        return Translator.GetString(StringTable.GetString2(-1981863018), null);
      }

      internal string LocalizedMessage057()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage058()
      {
        return Translator.GetString(StringTable.GetString2(-1981863015), null);
      }

      internal string LocalizedMessage059()
      {
        // Passes the same key as LocalizedMessage165.
        return Translator.GetString(StringTable.GetString2(-1981863045), null);
      }

      internal string LocalizedMessage060()
      {
        // This is a two-argument accessor with the shared first key. Its run, 061 through 067,
        // follows the same shape as the two runs before it.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981815214));
      }

      internal string LocalizedMessage061()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage062()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage063()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage064()
      {
        return Translator.GetString(StringTable.GetString2(-1981863018), null);
      }

      internal string LocalizedMessage065()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage066()
      {
        return Translator.GetString(StringTable.GetString2(-1981863015), null);
      }

      internal string LocalizedMessage067()
      {
        return Translator.GetString(StringTable.GetString2(-1981863092), null);
      }

      internal string LocalizedMessage068()
      {
        // This is a two-argument accessor with the shared first key. Its run, 069 through 075,
        // ends with a key not used by any other accessor.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981816575));
      }

      internal string LocalizedMessage069()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage070()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage071()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage072()
      {
        return Translator.GetString(StringTable.GetString2(-1981863018), null);
      }

      internal string LocalizedMessage073()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage074()
      {
        return Translator.GetString(StringTable.GetString2(-1981863015), null);
      }

      internal string LocalizedMessage075()
      {
        return Translator.GetString(StringTable.GetString2(-1981863079), null);
      }

      internal string LocalizedMessage076()
      {
        // This is a two-argument accessor with the shared first key. Its run, 077 through 082,
        // ends with the configuration-dependent LocalizedMessage082 instead of a fixed key.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981863115));
      }

      internal string LocalizedMessage077()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage078()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage079()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage080()
      {
        return Translator.GetString(StringTable.GetString2(-1981863018), null);
      }

      internal string LocalizedMessage081()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage082()
      {
        // Picks one of two keys at call time instead of using a constant. A missing configuration
        // counts the same as UseSalesTaxInsteadOfVAT being false, and the || stops evaluation
        // before the property is read on null. For example, a null AppConfiguration returns text
        // for key -1981863164. A configuration with the flag set to true returns text for key
        // -1981863152. The result can change between calls if the configuration changes.
        if (BusinessDomain.AppConfiguration == null || !BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT)
          return Translator.GetString(StringTable.GetString2(-1981863164), null);

        // Reached only when a configuration exists and its UseSalesTaxInsteadOfVAT flag is true.
        return Translator.GetString(StringTable.GetString2(-1981863152), null);
      }

      internal string LocalizedMessage083()
      {
        // This is a two-argument accessor with the shared first key. Its run, 084 through 089,
        // repeats the single-key accessors of the earlier runs but not the key first used at 050.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981863700));
      }

      internal string LocalizedMessage084()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage085()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage086()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage087()
      {
        return Translator.GetString(StringTable.GetString2(-1981863018), null);
      }

      internal string LocalizedMessage088()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage089()
      {
        // This key is used by no other accessor.
        return Translator.GetString(StringTable.GetString2(-1981863684), null);
      }

      internal string LocalizedMessage090()
      {
        // This is a two-argument accessor with the shared first key. Its run, 091 through 094, is
        // shorter than the earlier runs and has neither the -1981864595 key nor the -1981863018
        // key.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981815353));
      }

      internal string LocalizedMessage091()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage092()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage093()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage094()
      {
        return Translator.GetString(StringTable.GetString2(-1981863722), null);
      }

      internal string LocalizedMessage095()
      {
        // This is a two-argument accessor with the shared first key. Its run, 096 through 100,
        // ends with two keys that no other accessor uses.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981863771));
      }

      internal string LocalizedMessage096()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage097()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage098()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage099()
      {
        return Translator.GetString(StringTable.GetString2(-1981863768), null);
      }

      internal string LocalizedMessage100()
      {
        return Translator.GetString(StringTable.GetString2(-1981863751), null);
      }

      internal string LocalizedMessage101()
      {
        // This is a two-argument accessor with the shared first key. Its run, 102 through 105,
        // leaves out the -1981864568 key that the earlier runs include.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981863785));
      }

      internal string LocalizedMessage102()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage103()
      {
        // Passes the same key as the third accessor of the earlier runs. Because the -1981864568
        // step is absent, this accessor sits one position earlier in its run than that key does
        // elsewhere.
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage104()
      {
        return Translator.GetString(StringTable.GetString2(-1981863783), null);
      }

      internal string LocalizedMessage105()
      {
        return Translator.GetString(StringTable.GetString2(-1981863829), null);
      }

      internal string LocalizedMessage106()
      {
        // This is a two-argument accessor with the shared first key. Its run, 107 through 109,
        // also leaves out the -1981864568 key.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981836344));
      }

      internal string LocalizedMessage107()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage108()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage109()
      {
        return Translator.GetString(StringTable.GetString2(-1981863868), null);
      }

      internal string LocalizedMessage110()
      {
        // This is the last accessor that uses the shared first key -1981820679. Its run, 111
        // through 115, brings back the -1981864568 key and ends with two keys of its own.
        return Translator.GetString(StringTable.GetString2(-1981820679), StringTable.GetString2(-1981863846));
      }

      internal string LocalizedMessage111()
      {
        return Translator.GetString(StringTable.GetString2(-1981864573), null);
      }

      internal string LocalizedMessage112()
      {
        return Translator.GetString(StringTable.GetString2(-1981864568), null);
      }

      internal string LocalizedMessage113()
      {
        return Translator.GetString(StringTable.GetString2(-1981864550), null);
      }

      internal string LocalizedMessage114()
      {
        return Translator.GetString(StringTable.GetString2(-1981863883), null);
      }

      internal string LocalizedMessage115()
      {
        return Translator.GetString(StringTable.GetString2(-1981863914), null);
      }

      internal string LocalizedMessage116()
      {
        return Translator.GetString(StringTable.GetString2(-1981863442), null);
      }

      internal string LocalizedMessage117()
      {
        return Translator.GetString(StringTable.GetString2(-1981863428), null);
      }

      internal string LocalizedMessage118()
      {
        // This starts a stretch, 118 through 128, in which a distinct key alternates with the
        // -1981864595 key. That key is the one also used at 019 and in the runs after it.
        return Translator.GetString(StringTable.GetString2(-1981863476), null);
      }

      internal string LocalizedMessage119()
      {
        // Same arguments as LocalizedMessage019 and the other accessors that use the -1981864595
        // key.
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage120()
      {
        // Passes the same key as LocalizedMessage130.
        return Translator.GetString(StringTable.GetString2(-1981863458), null);
      }

      internal string LocalizedMessage121()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage122()
      {
        // Passes the same key as LocalizedMessage131 and LocalizedMessage155.
        return Translator.GetString(StringTable.GetString2(-1981863508), null);
      }

      internal string LocalizedMessage123()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage124()
      {
        // Passes the same key as LocalizedMessage132.
        return Translator.GetString(StringTable.GetString2(-1981863496), null);
      }

      internal string LocalizedMessage125()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage126()
      {
        // Passes the same key as LocalizedMessage133.
        return Translator.GetString(StringTable.GetString2(-1981863530), null);
      }

      internal string LocalizedMessage127()
      {
        return Translator.GetString(StringTable.GetString2(-1981864595), null);
      }

      internal string LocalizedMessage128()
      {
        return Translator.GetString(StringTable.GetString2(-1981863584), null);
      }

      internal string LocalizedMessage129()
      {
        // Accessors 129 through 133 repeat the distinct keys of 118, 120, 122, 124 and 126 in the
        // same order, but without the -1981864595 key between them.
        return Translator.GetString(StringTable.GetString2(-1981863476), null);
      }

      internal string LocalizedMessage130()
      {
        return Translator.GetString(StringTable.GetString2(-1981863458), null);
      }

      internal string LocalizedMessage131()
      {
        return Translator.GetString(StringTable.GetString2(-1981863508), null);
      }

      internal string LocalizedMessage132()
      {
        return Translator.GetString(StringTable.GetString2(-1981863496), null);
      }

      internal string LocalizedMessage133()
      {
        return Translator.GetString(StringTable.GetString2(-1981863530), null);
      }

      internal string LocalizedMessage134()
      {
        // From here to LocalizedMessage152, each accessor uses a key that no other accessor in the
        // class repeats.
        return Translator.GetString(StringTable.GetString2(-1981863560), null);
      }

      internal string LocalizedMessage135()
      {
        return Translator.GetString(StringTable.GetString2(-1981863585), null);
      }

      internal string LocalizedMessage136()
      {
        return Translator.GetString(StringTable.GetString2(-1981863638), null);
      }

      internal string LocalizedMessage137()
      {
        return Translator.GetString(StringTable.GetString2(-1981863667), null);
      }

      internal string LocalizedMessage138()
      {
        return Translator.GetString(StringTable.GetString2(-1981862170), null);
      }

      internal string LocalizedMessage139()
      {
        return Translator.GetString(StringTable.GetString2(-1981862159), null);
      }

      internal string LocalizedMessage140()
      {
        return Translator.GetString(StringTable.GetString2(-1981862196), null);
      }

      internal string LocalizedMessage141()
      {
        return Translator.GetString(StringTable.GetString2(-1981862235), null);
      }

      internal string LocalizedMessage142()
      {
        return Translator.GetString(StringTable.GetString2(-1981862211), null);
      }

      internal string LocalizedMessage143()
      {
        return Translator.GetString(StringTable.GetString2(-1981862297), null);
      }

      internal string LocalizedMessage144()
      {
        return Translator.GetString(StringTable.GetString2(-1981862336), null);
      }

      internal string LocalizedMessage145()
      {
        return Translator.GetString(StringTable.GetString2(-1981862315), null);
      }

      internal string LocalizedMessage146()
      {
        return Translator.GetString(StringTable.GetString2(-1981862358), null);
      }

      internal string LocalizedMessage147()
      {
        return Translator.GetString(StringTable.GetString2(-1981862393), null);
      }

      internal string LocalizedMessage148()
      {
        return Translator.GetString(StringTable.GetString2(-1981862377), null);
      }

      internal string LocalizedMessage149()
      {
        return Translator.GetString(StringTable.GetString2(-1981861919), null);
      }

      internal string LocalizedMessage150()
      {
        return Translator.GetString(StringTable.GetString2(-1981861889), null);
      }

      internal string LocalizedMessage151()
      {
        return Translator.GetString(StringTable.GetString2(-1981861951), null);
      }

      internal string LocalizedMessage152()
      {
        return Translator.GetString(StringTable.GetString2(-1981861934), null);
      }

      internal string LocalizedMessage153()
      {
        // Passes the same key as LocalizedMessage013 and LocalizedMessage020.
        return Translator.GetString(StringTable.GetString2(-1981864494), null);
      }

      internal string LocalizedMessage154()
      {
        // Passes the same key as LocalizedMessage014.
        return Translator.GetString(StringTable.GetString2(-1981864543), null);
      }

      internal string LocalizedMessage155()
      {
        // Passes the same key as LocalizedMessage122 and LocalizedMessage131.
        return Translator.GetString(StringTable.GetString2(-1981863508), null);
      }

      internal string LocalizedMessage156()
      {
        return Translator.GetString(StringTable.GetString2(-1981861969), null);
      }

      internal string LocalizedMessage157()
      {
        return Translator.GetString(StringTable.GetString2(-1981861956), null);
      }

      internal string LocalizedMessage158()
      {
        return Translator.GetString(StringTable.GetString2(-1981861995), null);
      }

      internal string LocalizedMessage159()
      {
        return Translator.GetString(StringTable.GetString2(-1981862047), null);
      }

      internal string LocalizedMessage160()
      {
        return Translator.GetString(StringTable.GetString2(-1981862031), null);
      }

      internal string LocalizedMessage161()
      {
        // This is the only two-argument accessor whose first key is not -1981820679. A maintainer
        // matching it against the earlier two-argument accessors should compare both keys, not
        // just the second.
        return Translator.GetString(StringTable.GetString2(-1981839935), StringTable.GetString2(-1981832211));
      }

      internal string LocalizedMessage162()
      {
        return Translator.GetString(StringTable.GetString2(-1981862065), null);
      }

      internal string LocalizedMessage163()
      {
        // Passes the same key as LocalizedMessage043.
        return Translator.GetString(StringTable.GetString2(-1981862984), null);
      }

      internal string LocalizedMessage164()
      {
        // Passes the same key as LocalizedMessage051.
        return Translator.GetString(StringTable.GetString2(-1981863062), null);
      }

      internal string LocalizedMessage165()
      {
        // Passes the same key as LocalizedMessage059. This closes the set of three trailing
        // accessors that each repeat the key of an earlier accessor.
        return Translator.GetString(StringTable.GetString2(-1981863045), null);
      }
    }
  }
}
