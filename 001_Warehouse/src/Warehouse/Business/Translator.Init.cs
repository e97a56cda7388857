/*
 * Builds the static Translator state and the whole tree of access restrictions that the business
 * layer keeps in BusinessDomain.RestrictionTree. Init first stores the application configuration
 * and the given translation provider in static fields of the partial class. It then runs
 * InitThread for the calling thread, and only after that reads LocalizedStrings.Instance to label
 * the nodes. Next it assembles eight section subtrees bottom-up from nested RestrictionNode
 * constructors and marks some nodes with default restrictions per UserAccessLevel. Finally it
 * hangs all eight sections under one root and stores that root. The result has 224 nodes: the root
 * plus 6, 34, 102, 6, 65, 4, 3 and 3 nodes per section.
 */
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business {
    public static partial class Translator {
        /// <summary>
        /// The translator argument is stored exactly as passed, with no null check here. Each call
        /// builds every node from scratch and puts the new root into
        /// BusinessDomain.RestrictionTree, so after a second call that property holds the second
        /// tree. BusinessDomain.AppConfiguration is read on entry, and whatever it holds at that
        /// moment is what gets stored and handed to InitThread.
        /// </summary>
        public static void Init(ITranslationProvider translator) {
            // The configuration is written into the static field once per call, so reassigning
            // BusinessDomain.AppConfiguration later leaves this field on the old value until Init
            // runs again. It is assigned before InitThread because that same value is passed there
            // two lines down.
            configuration = BusinessDomain.AppConfiguration;
            // The provider is stored before InitThread and before any node is built, so it is
            // already in place for everything later in this method. If any later step throws, this
            // field and configuration keep their new values, while BusinessDomain.RestrictionTree
            // keeps the value it had before the call.
            translationProvider = translator;
            // Only the thread that calls Init is passed here, so other threads get no setup from
            // this call. The LocalizedStrings texts below are read after this call returns, on the
            // same thread.
            InitThread(configuration, System.Threading.Thread.CurrentThread);

            // Every display text in the tree comes from this one instance, and each node uses its
            // own property. The names run LocalizedMessage001 to LocalizedMessage165, then
            // continue as ResourceText001 to ResourceText059, which gives 165 + 59 = 224 texts for
            // 224 nodes. Each property is evaluated once, at the moment its node is constructed.
            // The nodes therefore carry whatever those properties return during this call.
            LocalizedStrings texts = LocalizedStrings.Instance;
            // The root key is fetched first but is used only at the end, where the root node is
            // built. Like every key below, it comes from StringTable.GetString2 with an integer
            // argument. Each node pairs one such integer with one text property. When a node is
            // moved, copied or deleted, its integer and its text must move together, or keys and
            // labels fall out of step.
            string rootKey = StringTable.GetString2(-1981849439);

            // Section head plus five direct children, six nodes in all. C# evaluates arguments
            // left to right and before the call, so each child is complete, including its
            // RestrictByDefaultFor call, before the head's constructor receives it. Two children
            // carry defaults: one for Supervisor alone, one for Operator and Manager together. In
            // this method RestrictByDefaultFor is only ever given one of those two argument lists.
            // Its result is what gets passed as the child, so it yields a RestrictionNode, not
            // just a flag on one.
            RestrictionNode section1 = new RestrictionNode(StringTable.GetString2(-1981849421), texts.LocalizedMessage002,
                new RestrictionNode(StringTable.GetString2(-1981849467), texts.LocalizedMessage003),
                new RestrictionNode(StringTable.GetString2(-1981849448), texts.LocalizedMessage004)
                    .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                new RestrictionNode(StringTable.GetString2(-1981849486), texts.LocalizedMessage005)
                    .RestrictByDefaultFor(UserAccessLevel.Operator, UserAccessLevel.Manager),
                new RestrictionNode(StringTable.GetString2(-1981849528), texts.LocalizedMessage006),
                new RestrictionNode(StringTable.GetString2(-1981809205), texts.LocalizedMessage007));

            // 34 nodes (LocalizedMessage008 to 041) with 15 direct children, nested up to three
            // levels below the head. Example: head, then the group for LocalizedMessage013, then
            // the subgroup for 014, then five leaves 015 to 019. Each of those five leaves gets a
            // Supervisor default, while the subgroup, the group and the head get none. Every
            // default in this section sits on a leaf: 012, 015 to 019, 025, 031 and 032 for
            // Supervisor, and 026 and 027 for Operator and Manager.
            RestrictionNode section2 = new RestrictionNode(StringTable.GetString2(-1981849554), texts.LocalizedMessage008,
                new RestrictionNode(StringTable.GetString2(-1981809231), texts.LocalizedMessage009),
                new RestrictionNode(StringTable.GetString2(-1981809191), texts.LocalizedMessage010,
                    new RestrictionNode(StringTable.GetString2(-1981849542), texts.LocalizedMessage011,
                        new RestrictionNode(StringTable.GetString2(-1981849116), texts.LocalizedMessage012)
                            .RestrictByDefaultFor(UserAccessLevel.Supervisor))),
                new RestrictionNode(StringTable.GetString2(-1981849141), texts.LocalizedMessage013,
                    new RestrictionNode(StringTable.GetString2(-1981849181), texts.LocalizedMessage014,
                        new RestrictionNode(StringTable.GetString2(-1981849203), texts.LocalizedMessage015)
                            .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                        new RestrictionNode(StringTable.GetString2(-1981849231), texts.LocalizedMessage016)
                            .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                        new RestrictionNode(StringTable.GetString2(-1981849308), texts.LocalizedMessage017)
                            .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                        new RestrictionNode(StringTable.GetString2(-1981849324), texts.LocalizedMessage018)
                            .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                        new RestrictionNode(StringTable.GetString2(-1981847867), texts.LocalizedMessage019)
                            .RestrictByDefaultFor(UserAccessLevel.Supervisor)),
                    new RestrictionNode(StringTable.GetString2(-1981847882), texts.LocalizedMessage020)),
                new RestrictionNode(StringTable.GetString2(-1981847906), texts.LocalizedMessage021),
                new RestrictionNode(StringTable.GetString2(-1981809310), texts.LocalizedMessage022,
                    new RestrictionNode(StringTable.GetString2(-1981847960), texts.LocalizedMessage023),
                    new RestrictionNode(StringTable.GetString2(-1981847973), texts.LocalizedMessage024,
                        new RestrictionNode(StringTable.GetString2(-1981848062), texts.LocalizedMessage025)
                            .RestrictByDefaultFor(UserAccessLevel.Supervisor))),
                new RestrictionNode(StringTable.GetString2(-1981847575), texts.LocalizedMessage026)
                    .RestrictByDefaultFor(UserAccessLevel.Operator, UserAccessLevel.Manager),
                new RestrictionNode(StringTable.GetString2(-1981847602), texts.LocalizedMessage027)
                    .RestrictByDefaultFor(UserAccessLevel.Operator, UserAccessLevel.Manager),
                new RestrictionNode(StringTable.GetString2(-1981847639), texts.LocalizedMessage028),
                new RestrictionNode(StringTable.GetString2(-1981847659), texts.LocalizedMessage029),
                new RestrictionNode(StringTable.GetString2(-1981847688), texts.LocalizedMessage030),
                new RestrictionNode(StringTable.GetString2(-1981847719), texts.LocalizedMessage031)
                    .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                new RestrictionNode(StringTable.GetString2(-1981847757), texts.LocalizedMessage032)
                    .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                new RestrictionNode(StringTable.GetString2(-1981931833), texts.LocalizedMessage033),
                new RestrictionNode(StringTable.GetString2(-1981931855), texts.LocalizedMessage034),
                new RestrictionNode(StringTable.GetString2(-1981847795), texts.LocalizedMessage035,
                    new RestrictionNode(StringTable.GetString2(-1981848339), texts.LocalizedMessage036),
                    new RestrictionNode(StringTable.GetString2(-1981848376), texts.LocalizedMessage037),
                    new RestrictionNode(StringTable.GetString2(-1981848399), texts.LocalizedMessage038),
                    new RestrictionNode(StringTable.GetString2(-1981848423), texts.LocalizedMessage039),
                    new RestrictionNode(StringTable.GetString2(-1981848497), texts.LocalizedMessage040),
                    new RestrictionNode(StringTable.GetString2(-1981848515), texts.LocalizedMessage041)));

            // Largest section: 102 nodes (LocalizedMessage042 to 143) in 12 groups. The first five
            // groups mark each leaf. The groups headed by 043, 051, 059 and 067 each have seven
            // leaves: six for Supervisor, then one for Operator and Manager. Groups such as the
            // one headed by 082 leave their leaves unmarked and put one Supervisor default on the
            // group node, after that node already holds its children. The group headed by 117 does
            // both, marking itself and each of its five grandchildren. How a group's default
            // relates to its children is decided inside RestrictionNode, not here.
            RestrictionNode section3 = new RestrictionNode(StringTable.GetString2(-1981848094), texts.LocalizedMessage042,
                new RestrictionNode(StringTable.GetString2(-1981809324), texts.LocalizedMessage043,
                    new RestrictionNode(StringTable.GetString2(-1981864060), texts.LocalizedMessage044).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981848076), texts.LocalizedMessage045).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981848105), texts.LocalizedMessage046).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981848137), texts.LocalizedMessage047).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981848184), texts.LocalizedMessage048).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981848215), texts.LocalizedMessage049).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981848246), texts.LocalizedMessage050).RestrictByDefaultFor(UserAccessLevel.Operator, UserAccessLevel.Manager)),
                new RestrictionNode(StringTable.GetString2(-1981809337), texts.LocalizedMessage051,
                    new RestrictionNode(StringTable.GetString2(-1981864340), texts.LocalizedMessage052).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981848279), texts.LocalizedMessage053).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981848305), texts.LocalizedMessage054).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846814), texts.LocalizedMessage055).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846842), texts.LocalizedMessage056).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846822), texts.LocalizedMessage057).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846850), texts.LocalizedMessage058).RestrictByDefaultFor(UserAccessLevel.Operator, UserAccessLevel.Manager)),
                new RestrictionNode(StringTable.GetString2(-1981846896), texts.LocalizedMessage059,
                    new RestrictionNode(StringTable.GetString2(-1981846931), texts.LocalizedMessage060).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846972), texts.LocalizedMessage061).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846950), texts.LocalizedMessage062).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846979), texts.LocalizedMessage063).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981847023), texts.LocalizedMessage064).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846539), texts.LocalizedMessage065).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846583), texts.LocalizedMessage066).RestrictByDefaultFor(UserAccessLevel.Operator, UserAccessLevel.Manager)),
                new RestrictionNode(StringTable.GetString2(-1981846613), texts.LocalizedMessage067,
                    new RestrictionNode(StringTable.GetString2(-1981846650), texts.LocalizedMessage068).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846629), texts.LocalizedMessage069).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846657), texts.LocalizedMessage070).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846704), texts.LocalizedMessage071).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846734), texts.LocalizedMessage072).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846764), texts.LocalizedMessage073).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981847306), texts.LocalizedMessage074).RestrictByDefaultFor(UserAccessLevel.Operator, UserAccessLevel.Manager)),
                new RestrictionNode(StringTable.GetString2(-1981847338), texts.LocalizedMessage075,
                    new RestrictionNode(StringTable.GetString2(-1981847378), texts.LocalizedMessage076).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981847424), texts.LocalizedMessage077).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981847455), texts.LocalizedMessage078).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981847473), texts.LocalizedMessage079).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981847506), texts.LocalizedMessage080).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981847539), texts.LocalizedMessage081).RestrictByDefaultFor(UserAccessLevel.Supervisor)),
                new RestrictionNode(StringTable.GetString2(-1981847060), texts.LocalizedMessage082,
                    new RestrictionNode(StringTable.GetString2(-1981847099), texts.LocalizedMessage083),
                    new RestrictionNode(StringTable.GetString2(-1981847080), texts.LocalizedMessage084),
                    new RestrictionNode(StringTable.GetString2(-1981847110), texts.LocalizedMessage085),
                    new RestrictionNode(StringTable.GetString2(-1981847143), texts.LocalizedMessage086),
                    new RestrictionNode(StringTable.GetString2(-1981847175), texts.LocalizedMessage087),
                    new RestrictionNode(StringTable.GetString2(-1981847207), texts.LocalizedMessage088))
                    .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                new RestrictionNode(StringTable.GetString2(-1981847239), texts.LocalizedMessage089,
                    new RestrictionNode(StringTable.GetString2(-1981847265), texts.LocalizedMessage090),
                    new RestrictionNode(StringTable.GetString2(-1981845761), texts.LocalizedMessage091),
                    new RestrictionNode(StringTable.GetString2(-1981845794), texts.LocalizedMessage092),
                    new RestrictionNode(StringTable.GetString2(-1981845830), texts.LocalizedMessage093))
                    .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                new RestrictionNode(StringTable.GetString2(-1981845913), texts.LocalizedMessage094,
                    new RestrictionNode(StringTable.GetString2(-1981845902), texts.LocalizedMessage095),
                    new RestrictionNode(StringTable.GetString2(-1981845929), texts.LocalizedMessage096),
                    new RestrictionNode(StringTable.GetString2(-1981845973), texts.LocalizedMessage097),
                    new RestrictionNode(StringTable.GetString2(-1981846004), texts.LocalizedMessage098))
                    .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                new RestrictionNode(StringTable.GetString2(-1981845522), texts.LocalizedMessage099,
                    new RestrictionNode(StringTable.GetString2(-1981845512), texts.LocalizedMessage100,
                        new RestrictionNode(StringTable.GetString2(-1981845538), texts.LocalizedMessage101),
                        new RestrictionNode(StringTable.GetString2(-1981845570), texts.LocalizedMessage102),
                        new RestrictionNode(StringTable.GetString2(-1981845603), texts.LocalizedMessage103),
                        new RestrictionNode(StringTable.GetString2(-1981845638), texts.LocalizedMessage104)),
                    new RestrictionNode(StringTable.GetString2(-1981845670), texts.LocalizedMessage105,
                        new RestrictionNode(StringTable.GetString2(-1981845712), texts.LocalizedMessage106),
                        new RestrictionNode(StringTable.GetString2(-1981845744), texts.LocalizedMessage107),
                        new RestrictionNode(StringTable.GetString2(-1981846273), texts.LocalizedMessage108))
                        .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846308), texts.LocalizedMessage109,
                        new RestrictionNode(StringTable.GetString2(-1981846337), texts.LocalizedMessage110),
                        new RestrictionNode(StringTable.GetString2(-1981846372), texts.LocalizedMessage111),
                        new RestrictionNode(StringTable.GetString2(-1981846408), texts.LocalizedMessage112),
                        new RestrictionNode(StringTable.GetString2(-1981846495), texts.LocalizedMessage113))
                        .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846517), texts.LocalizedMessage114).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846027), texts.LocalizedMessage115).RestrictByDefaultFor(UserAccessLevel.Supervisor),
                    new RestrictionNode(StringTable.GetString2(-1981846070), texts.LocalizedMessage116).RestrictByDefaultFor(UserAccessLevel.Supervisor)),
                new RestrictionNode(StringTable.GetString2(-1981846108), texts.LocalizedMessage117,
                    new RestrictionNode(StringTable.GetString2(-1981846083), texts.LocalizedMessage118,
                        new RestrictionNode(StringTable.GetString2(-1981846121), texts.LocalizedMessage119).RestrictByDefaultFor(UserAccessLevel.Supervisor)),
                    new RestrictionNode(StringTable.GetString2(-1981846168), texts.LocalizedMessage120,
                        new RestrictionNode(StringTable.GetString2(-1981846194), texts.LocalizedMessage121).RestrictByDefaultFor(UserAccessLevel.Supervisor)),
                    new RestrictionNode(StringTable.GetString2(-1981846229), texts.LocalizedMessage122,
                        new RestrictionNode(StringTable.GetString2(-1981846264), texts.LocalizedMessage123).RestrictByDefaultFor(UserAccessLevel.Supervisor)),
                    new RestrictionNode(StringTable.GetString2(-1981844740), texts.LocalizedMessage124,
                        new RestrictionNode(StringTable.GetString2(-1981844782), texts.LocalizedMessage125).RestrictByDefaultFor(UserAccessLevel.Supervisor)),
                    new RestrictionNode(StringTable.GetString2(-1981844801), texts.LocalizedMessage126,
                        new RestrictionNode(StringTable.GetString2(-1981844843), texts.LocalizedMessage127).RestrictByDefaultFor(UserAccessLevel.Supervisor)))
                    .RestrictByDefaultFor(UserAccessLevel.Supervisor),
                new RestrictionNode(StringTable.GetString2(-1981844878), texts.LocalizedMessage128,
                    new RestrictionNode(StringTable.GetString2(-1981844918), texts.LocalizedMessage129),
                    new RestrictionNode(StringTable.GetString2(-1981844946), texts.LocalizedMessage130),
                    new RestrictionNode(StringTable.GetString2(-1981844978), texts.LocalizedMessage131),
                    new RestrictionNode(StringTable.GetString2(-1981844492), texts.LocalizedMessage132),
                    new RestrictionNode(StringTable.GetString2(-1981844524), texts.LocalizedMessage133),
                    new RestrictionNode(StringTable.GetString2(-1981844558), texts.LocalizedMessage134)),
                new RestrictionNode(StringTable.GetString2(-1981844580), texts.LocalizedMessage135,
                    new RestrictionNode(StringTable.GetString2(-1981844622), texts.LocalizedMessage136),
                    new RestrictionNode(StringTable.GetString2(-1981844662), texts.LocalizedMessage137),
                    new RestrictionNode(StringTable.GetString2(-1981844692), texts.LocalizedMessage138),
                    new RestrictionNode(StringTable.GetString2(-1981844721), texts.LocalizedMessage139),
                    new RestrictionNode(StringTable.GetString2(-1981845279), texts.LocalizedMessage140),
                    new RestrictionNode(StringTable.GetString2(-1981845310), texts.LocalizedMessage141),
                    new RestrictionNode(StringTable.GetString2(-1981845337), texts.LocalizedMessage142),
                    new RestrictionNode(StringTable.GetString2(-1981845367), texts.LocalizedMessage143))
                    .RestrictByDefaultFor(UserAccessLevel.Supervisor));

            // Six nodes, the head and five leaves, with no RestrictByDefaultFor call anywhere.
            // This section and the last two are the only ones in the tree with no defaults at all.
            RestrictionNode section4 = new RestrictionNode(StringTable.GetString2(-1981845380), texts.LocalizedMessage144,
                new RestrictionNode(StringTable.GetString2(-1981845426), texts.LocalizedMessage145),
                new RestrictionNode(StringTable.GetString2(-1981845472), texts.LocalizedMessage146),
                new RestrictionNode(StringTable.GetString2(-1981845445), texts.LocalizedMessage147),
                new RestrictionNode(StringTable.GetString2(-1981845483), texts.LocalizedMessage148),
                new RestrictionNode(StringTable.GetString2(-1981845010), texts.LocalizedMessage149));

            // 65 nodes with 16 direct children. The largest group, headed by ResourceText002, has
            // 16 leaves (ResourceText003 to 018). The text names switch inside the group headed by
            // LocalizedMessage162, whose last leaf already uses ResourceText001. The Supervisor
            // default is chained after the outermost closing parenthesis. It therefore applies to
            // the section head, not to the group headed by ResourceText048. It also runs only
            // after every child has been built and passed into the head. No node inside this
            // section carries a default of its own.
            RestrictionNode section5 = new RestrictionNode(StringTable.GetString2(-1981845050), texts.LocalizedMessage150,
                new RestrictionNode(StringTable.GetString2(-1981809351), texts.LocalizedMessage151),
                new RestrictionNode(StringTable.GetString2(-1981809362), texts.LocalizedMessage152),
                new RestrictionNode(StringTable.GetString2(-1981845035), texts.LocalizedMessage153,
                    new RestrictionNode(StringTable.GetString2(-1981845078), texts.LocalizedMessage154),
                    new RestrictionNode(StringTable.GetString2(-1981845103), texts.LocalizedMessage155)),
                new RestrictionNode(StringTable.GetString2(-1981845178), texts.LocalizedMessage156),
                new RestrictionNode(StringTable.GetString2(-1981845167), texts.LocalizedMessage157),
                new RestrictionNode(StringTable.GetString2(-1981845204), texts.LocalizedMessage158),
                new RestrictionNode(StringTable.GetString2(-1981845234), texts.LocalizedMessage159),
                new RestrictionNode(StringTable.GetString2(-1981843740), texts.LocalizedMessage160,
                    new RestrictionNode(StringTable.GetString2(-1981843725), texts.LocalizedMessage161)),
                new RestrictionNode(StringTable.GetString2(-1981843762), texts.LocalizedMessage162,
                    new RestrictionNode(StringTable.GetString2(-1981843804), texts.LocalizedMessage163),
                    new RestrictionNode(StringTable.GetString2(-1981843838), texts.LocalizedMessage164),
                    new RestrictionNode(StringTable.GetString2(-1981843859), texts.LocalizedMessage165),
                    new RestrictionNode(StringTable.GetString2(-1981843894), texts.ResourceText001)),
                new RestrictionNode(StringTable.GetString2(-1981843927), texts.ResourceText002,
                    new RestrictionNode(StringTable.GetString2(-1981843961), texts.ResourceText003),
                    new RestrictionNode(StringTable.GetString2(-1981843951), texts.ResourceText004),
                    new RestrictionNode(StringTable.GetString2(-1981843471), texts.ResourceText005),
                    new RestrictionNode(StringTable.GetString2(-1981843493), texts.ResourceText006),
                    new RestrictionNode(StringTable.GetString2(-1981809400), texts.ResourceText007),
                    new RestrictionNode(StringTable.GetString2(-1981843584), texts.ResourceText008),
                    new RestrictionNode(StringTable.GetString2(-1981843612), texts.ResourceText009),
                    new RestrictionNode(StringTable.GetString2(-1981843592), texts.ResourceText010),
                    new RestrictionNode(StringTable.GetString2(-1981843621), texts.ResourceText011),
                    new RestrictionNode(StringTable.GetString2(-1981843650), texts.ResourceText012),
                    new RestrictionNode(StringTable.GetString2(-1981843681), texts.ResourceText013),
                    new RestrictionNode(StringTable.GetString2(-1981824260), texts.ResourceText014),
                    new RestrictionNode(StringTable.GetString2(-1981824286), texts.ResourceText015),
                    new RestrictionNode(StringTable.GetString2(-1981824344), texts.ResourceText016),
                    new RestrictionNode(StringTable.GetString2(-1981844225), texts.ResourceText017),
                    new RestrictionNode(StringTable.GetString2(-1981844271), texts.ResourceText018)),
                new RestrictionNode(StringTable.GetString2(-1981844302), texts.ResourceText019,
                    new RestrictionNode(StringTable.GetString2(-1981844339), texts.ResourceText020),
                    new RestrictionNode(StringTable.GetString2(-1981824302), texts.ResourceText021),
                    new RestrictionNode(StringTable.GetString2(-1981844370), texts.ResourceText022),
                    new RestrictionNode(StringTable.GetString2(-1981844415), texts.ResourceText023),
                    new RestrictionNode(StringTable.GetString2(-1981844392), texts.ResourceText024)),
                new RestrictionNode(StringTable.GetString2(-1981844470), texts.ResourceText025,
                    new RestrictionNode(StringTable.GetString2(-1981843986), texts.ResourceText026),
                    new RestrictionNode(StringTable.GetString2(-1981844032), texts.ResourceText027),
                    new RestrictionNode(StringTable.GetString2(-1981844057), texts.ResourceText028)),
                new RestrictionNode(StringTable.GetString2(-1981844037), texts.ResourceText029,
                    new RestrictionNode(StringTable.GetString2(-1981844074), texts.ResourceText030),
                    new RestrictionNode(StringTable.GetString2(-1981844106), texts.ResourceText031),
                    new RestrictionNode(StringTable.GetString2(-1981844137), texts.ResourceText032),
                    new RestrictionNode(StringTable.GetString2(-1981844182), texts.ResourceText033),
                    new RestrictionNode(StringTable.GetString2(-1981844213), texts.ResourceText034),
                    new RestrictionNode(StringTable.GetString2(-1981842720), texts.ResourceText035),
                    new RestrictionNode(StringTable.GetString2(-1981842748), texts.ResourceText036)),
                new RestrictionNode(StringTable.GetString2(-1981842773), texts.ResourceText037,
                    new RestrictionNode(StringTable.GetString2(-1981842811), texts.ResourceText038),
                    new RestrictionNode(StringTable.GetString2(-1981842843), texts.ResourceText039),
                    new RestrictionNode(StringTable.GetString2(-1981842868), texts.ResourceText040),
                    new RestrictionNode(StringTable.GetString2(-1981842889), texts.ResourceText041),
                    new RestrictionNode(StringTable.GetString2(-1981842925), texts.ResourceText042),
                    new RestrictionNode(StringTable.GetString2(-1981842436), texts.ResourceText043)),
                new RestrictionNode(StringTable.GetString2(-1981842522), texts.ResourceText044,
                    new RestrictionNode(StringTable.GetString2(-1981842499), texts.ResourceText045),
                    new RestrictionNode(StringTable.GetString2(-1981842532), texts.ResourceText046),
                    new RestrictionNode(StringTable.GetString2(-1981842566), texts.ResourceText047)),
                new RestrictionNode(StringTable.GetString2(-1981842651), texts.ResourceText048,
                    new RestrictionNode(StringTable.GetString2(-1981842630), texts.ResourceText049)))
                .RestrictByDefaultFor(UserAccessLevel.Supervisor);

            // Four nodes. The head gets Supervisor after its constructor has received all three
            // children. The child for ResourceText051 separately gets Operator and Manager. This
            // subtree thus holds both default patterns, at two different levels.
            RestrictionNode section6 = new RestrictionNode(StringTable.GetString2(-1981842663), texts.ResourceText050,
                new RestrictionNode(StringTable.GetString2(-1981824372), texts.ResourceText051)
                    .RestrictByDefaultFor(UserAccessLevel.Operator, UserAccessLevel.Manager),
                new RestrictionNode(StringTable.GetString2(-1981843222), texts.ResourceText052),
                new RestrictionNode(StringTable.GetString2(-1981843249), texts.ResourceText053))
                .RestrictByDefaultFor(UserAccessLevel.Supervisor);

            // Three nodes, the head and two leaves, with no defaults.
            RestrictionNode section7 = new RestrictionNode(StringTable.GetString2(-1981843290), texts.ResourceText054,
                new RestrictionNode(StringTable.GetString2(-1981843274), texts.ResourceText055),
                new RestrictionNode(StringTable.GetString2(-1981843326), texts.ResourceText056));

            // Same shape as the section before: three nodes and no defaults.
            RestrictionNode section8 = new RestrictionNode(StringTable.GetString2(-1981843301), texts.ResourceText057,
                new RestrictionNode(StringTable.GetString2(-1981843347), texts.ResourceText058),
                new RestrictionNode(StringTable.GetString2(-1981843390), texts.ResourceText059));

            // The root takes its key from the value fetched at the top and its text from
            // LocalizedMessage001. The eight sections are passed in this order, which is the child
            // order the root receives. The static property is assigned only after every
            // constructor and RestrictByDefaultFor call above has returned. This method therefore
            // never points BusinessDomain.RestrictionTree at a partly built tree. If any of those
            // calls throws, the property keeps whatever it held before.
            BusinessDomain.RestrictionTree = new RestrictionNode(rootKey, texts.LocalizedMessage001,
                section1,
                section2,
                section3,
                section4,
                section5,
                section6,
                section7,
                section8);
        }
    }
}
