/*
 * Holds booking-sheet and booking-plan settings as one configuration add-in, marked with the
 * extension path that ExtensionAttribute.GetAllTypes can search for. Each property pairs a private
 * backing field with a ConfigurationMember attribute that carries a text value, a DbKey and a
 * per-workstation flag. Each setter passes the field by reference, the new value and a StringTable
 * entry to SetValueConfig, or to SetClassConfig for the string settings. Static members read
 * access rights from BusinessDomain.RestrictionTree and fetch the registered instance, either from
 * the application configuration or from a given ConfigurationProvider.
 */
using Warehouse.Business;

namespace Warehouse.AdvancedOperations.Business.Bookings
{
    [global::Mono.Addins.Extension("/Warehouse/Business/Config")]
	public class BookingConfiguration : ConfigurationBase, IConfigurationAddin
	{
		/// <summary>
		/// Addin builds an instance through this constructor as its fallback when no registered
		/// instance is found.
		/// </summary>
		public BookingConfiguration()
		{
		}

        private long bookingProfileId;
        /// <summary>
        /// The first argument is text in the property's type: "1" here for a long, "false" or
        /// "true" for the bools, and an enum member name through nameof below. DbKey differs for
        /// every property, and PerWorkstation is true on every member of this class.
        /// </summary>
        [ConfigurationMember("1", DbKey = "BookingLayoutProfile", PerWorkstation = true)]
        public long BookingProfileId
        {
            get { return bookingProfileId; }
            // Passing the field by ref lets the base helper assign it. Every setter passes its own
            // StringTable entry, distinct from every other setter's.
            set { this.SetValueConfig(ref bookingProfileId, value, StringTable.GetString2(-1981891473)); }
        }

        private int bookingSheetZoom;
        [ConfigurationMember("14", DbKey = "BookingSheetZoom", PerWorkstation = true)]
        public int BookingSheetZoom
        {
            get { return bookingSheetZoom; }
            set { this.SetValueConfig(ref bookingSheetZoom, value, StringTable.GetString2(-1981891464)); }
        }

        private int bookingSheetFontSize;
        [ConfigurationMember("5", DbKey = "BookingSheetFontSize", PerWorkstation = true)]
        public int BookingSheetFontSize
        {
            get { return bookingSheetFontSize; }
            set { this.SetValueConfig(ref bookingSheetFontSize, value, StringTable.GetString2(-1981891503)); }
        }

        private string bookingPlanLayoutProfile;
        [ConfigurationMember("", DbKey = "BookingPlanLayoutProfile", PerWorkstation = true)]
        public string BookingPlanLayoutProfile
        {
            get { return bookingPlanLayoutProfile; }
            // Only the two string properties, this one and LastFileChooserFolder, go through
            // SetClassConfig. All the value-typed ones use SetValueConfig.
            set { this.SetClassConfig(ref bookingPlanLayoutProfile, value, StringTable.GetString2(-1981891530)); }
        }

        private int locationsStatusRefresh;
        [ConfigurationMember("10", DbKey = "BookingPlanLocationsStatusRefresh", PerWorkstation = true)]
        public int LocationsStatusRefresh {
            get { return locationsStatusRefresh; }
            set { this.SetValueConfig(ref locationsStatusRefresh, value, StringTable.GetString2(-1981891561)); }
        }

        private int locationsMovementSnap;
        [ConfigurationMember("10", DbKey = "BookingPlanLocationsMovementSnap", PerWorkstation = true)]
        public int LocationsMovementSnap
        {
            get { return locationsMovementSnap; }
            set { this.SetValueConfig(ref locationsMovementSnap, value, StringTable.GetString2(-1981891094)); }
        }

        private string lastFileChooserFolder;
        [ConfigurationMember("", DbKey = "BookingPlanLastImagesChooserFolder", PerWorkstation = true)]
        public string LastFileChooserFolder
        {
            get { return lastFileChooserFolder; }
            set { this.SetClassConfig(ref lastFileChooserFolder, value, StringTable.GetString2(-1981891122)); }
        }

        private bool combineDetailsWhenPrintingConfirmation;
        [ConfigurationMember("false", DbKey = "BookingCombineDetailsWhenPrintingConfirmation", PerWorkstation = true)]
        public bool CombineDetailsWhenPrintingConfirmation
        {
            get { return combineDetailsWhenPrintingConfirmation; }
            set { this.SetValueConfig(ref combineDetailsWhenPrintingConfirmation, value, StringTable.GetString2(-1981891166)); }
        }

        private bool combineDetailsWhenPrintingBill;
        /// <summary>
        /// CombineDetailsWhenPrintingBill is the only boolean here whose attribute text is "true".
        /// </summary>
        [ConfigurationMember("true", DbKey = "BookingCombineDetailsWhenPrintingBill", PerWorkstation = true)]
        public bool CombineDetailsWhenPrintingBill
        {
            get { return combineDetailsWhenPrintingBill; }
            set { this.SetValueConfig(ref combineDetailsWhenPrintingBill, value, StringTable.GetString2(-1981891179)); }
        }

        private BookingSheetViewType bookingSheetViewType;
        /// <summary>
        /// nameof keeps this attribute text in step with the enum member's name, so renaming
        /// LocationAndLocationType in code also changes the text.
        /// </summary>
        [ConfigurationMember(nameof(BookingSheetViewType.LocationAndLocationType), DbKey = "BookingSheetViewType", PerWorkstation = true)]
        public BookingSheetViewType BookingSheetViewType {
            get { return bookingSheetViewType; }
            set { this.SetValueConfig(ref bookingSheetViewType, value, StringTable.GetString2(-1981891216)); }
        }

        private BookingSheetLocationTypeViewType bookingSheetLocationTypeViewType;
        /// <summary>
        /// Also taken from an enum member name, here Free.
        /// </summary>
        [ConfigurationMember(nameof(BookingSheetLocationTypeViewType.Free), DbKey = "BookingSheetLocationTypeViewType", PerWorkstation = true)]
        public BookingSheetLocationTypeViewType BookingSheetLocationTypeViewType {
            get { return bookingSheetLocationTypeViewType; }
            set { this.SetValueConfig(ref bookingSheetLocationTypeViewType, value, StringTable.GetString2(-1981891243)); }
        }

        private bool showBookingSheetLocationStatus;
        [ConfigurationMember("false", DbKey = "ShowBookingSheetLocationStatus", PerWorkstation = true)]
        public bool ShowBookingSheetLocationStatus
        {
            get { return showBookingSheetLocationStatus; }
            set { this.SetValueConfig(ref showBookingSheetLocationStatus, value, StringTable.GetString2(-1981891266)); }
        }

        private bool showBookingSheetSummaryTotalLocations;
        [ConfigurationMember("false", DbKey = "ShowBookingSheetSummaryTotalLocations", PerWorkstation = true)]
        public bool ShowBookingSheetSummaryTotalLocations
        {
            get { return showBookingSheetSummaryTotalLocations; }
            set { this.SetValueConfig(ref showBookingSheetSummaryTotalLocations, value, StringTable.GetString2(-1981891303)); }
        }

        private bool showBookingSheetSummaryInUseLocations;
        [ConfigurationMember("false", DbKey = "ShowBookingSheetSummaryInUseLocations", PerWorkstation = true)]
        public bool ShowBookingSheetSummaryInUseLocations
        {
            get { return showBookingSheetSummaryInUseLocations; }
            set { this.SetValueConfig(ref showBookingSheetSummaryInUseLocations, value, StringTable.GetString2(-1981906227)); }
        }

        private bool showBookingSheetSummaryFreeLocations;
        [ConfigurationMember("false", DbKey = "ShowBookingSheetSummaryFreeLocations", PerWorkstation = true)]
        public bool ShowBookingSheetSummaryFreeLocations
        {
            get { return showBookingSheetSummaryFreeLocations; }
            set { this.SetValueConfig(ref showBookingSheetSummaryFreeLocations, value, StringTable.GetString2(-1981906255)); }
        }

        private bool showBookingSheetSummaryOccupancyPercent;
        [ConfigurationMember("false", DbKey = "ShowBookingSheetSummaryOccupancyPercent", PerWorkstation = true)]
        public bool ShowBookingSheetSummaryOccupancyPercent
        {
            get { return showBookingSheetSummaryOccupancyPercent; }
            set { this.SetValueConfig(ref showBookingSheetSummaryOccupancyPercent, value, StringTable.GetString2(-1981906330)); }
        }

        private bool lastShowBookingSheetSidePanel;
        [ConfigurationMember("false", DbKey = "LastShowBookingSheetSidePanel", PerWorkstation = true)]
        public bool LastShowBookingSheetSidePanel
        {
            get { return lastShowBookingSheetSidePanel; }
            set { this.SetValueConfig(ref lastShowBookingSheetSidePanel, value, StringTable.GetString2(-1981906360)); }
        }

        /// <summary>
        /// Nothing is cached: every read calls HasAccess again, and the result is not stored here.
        /// </summary>
        public static bool AllowUIEdit
        {
            get { return BusinessDomain.RestrictionTree.HasAccess(StringTable.GetString2(-1981906380)); }
        }

        /// <summary>
        /// Same pattern as AllowUIEdit, but with a different StringTable entry.
        /// </summary>
        public static bool AllowReservations
        {
            get { return BusinessDomain.RestrictionTree.HasAccess(StringTable.GetString2(-1981906402)); }
        }

        public static BookingConfiguration Addin
        {
            // If AppConfiguration is null, the ?. yields null and ?? returns a new
            // BookingConfiguration; the same happens when the Addins entry is null. That fallback
            // object is not kept by this getter, so each such read builds a separate instance. An
            // entry of another type makes the cast throw InvalidCastException.
            get { return ((BookingConfiguration)BusinessDomain.AppConfiguration?.Addins[typeof(BookingConfiguration)]) ?? new BookingConfiguration(); }
        }

        /// <summary>
        /// Unlike Addin, there is no fallback here: a null config throws NullReferenceException,
        /// and a null entry is returned as null.
        /// </summary>
        public static BookingConfiguration GetAddinForConfig(ConfigurationProvider config)
        {
            return (BookingConfiguration)config.Addins[typeof(BookingConfiguration)];
        }
    }
}
