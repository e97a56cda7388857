namespace Warehouse.Business
{
    /// <summary>
    /// Captions of the report filter labels (see Translator.GetReportFilterName). Each caption is
    /// looked up by the label's own name as the message id, the same text the label falls back to.
    /// </summary>
    internal static class Translate
    {
        /// <summary>
        /// Every method calls Translator.GetString on each call and keeps nothing, so the caption
        /// follows the language active at that moment. The literal is the message id and must equal
        /// the label name character for character. Renaming the method is harmless, but changing
        /// the literal orphans every translation stored under the old id.
        /// </summary>
        internal static string AppLogId() => Translator.GetString("AppLogId");

        internal static string AppLogMessage() => Translator.GetString("AppLogMessage");

        internal static string AppLogMessageSource() => Translator.GetString("AppLogMessageSource");

        internal static string AppLogTimeStamp() => Translator.GetString("AppLogTimeStamp");

        /// <summary>
        /// Cash entry labels. Each id keeps the label's exact prefix, so CashEntry here cannot be
        /// shortened to match other groups.
        /// </summary>
        internal static string CashEntryNumber() => Translator.GetString("CashEntryNumber");

        internal static string CashEntryDate() => Translator.GetString("CashEntryDate");

        internal static string CashEntryDescription() => Translator.GetString("CashEntryDescription");

        internal static string CashEntryTurnoverType() => Translator.GetString("CashEntryTurnoverType");

        internal static string CashEntryDirection() => Translator.GetString("CashEntryDirection");

        internal static string CashEntryQuantity() => Translator.GetString("CashEntryQuantity");

        internal static string CashEntryTimeStamp() => Translator.GetString("CashEntryTimeStamp");

        /// <summary>
        /// ECR appears twice in this id because the label name does. The id is copied from the
        /// label, not composed from parts.
        /// </summary>
        internal static string ECRReceiptECRID() => Translator.GetString("ECRReceiptECRID");

        /// <summary>
        /// Item labels. The ids read "ItemX", singular, while the group and tag labels below use
        /// the plural "Items". Each id has to follow its own label.
        /// </summary>
        internal static string ItemId() => Translator.GetString("ItemId");

        internal static string ItemCode() => Translator.GetString("ItemCode");

        internal static string ItemBarcode() => Translator.GetString("ItemBarcode");

        internal static string ItemCatalog() => Translator.GetString("ItemCatalog");

        internal static string ItemName() => Translator.GetString("ItemName");

        internal static string ItemName2() => Translator.GetString("ItemName2");

        internal static string ItemMeasUnit() => Translator.GetString("ItemMeasUnit");

        internal static string ItemMeasUnit2() => Translator.GetString("ItemMeasUnit2");

        internal static string ItemMeasRatio() => Translator.GetString("ItemMeasRatio");

        internal static string ItemCost() => Translator.GetString("ItemCost");

        internal static string ItemLastCost() => Translator.GetString("ItemLastCost");

        internal static string ItemSalePrice() => Translator.GetString("ItemSalePrice");

        internal static string ItemWholesalePrice() => Translator.GetString("ItemWholesalePrice");

        internal static string ItemRetailPrice() => Translator.GetString("ItemRetailPrice");

        /// <summary>
        /// There are eight price group captions, numbered 1 to 8. Each number belongs to its id, so
        /// adding a ninth group needs both a new label and a new entry here.
        /// </summary>
        internal static string ItemPriceGroup1() => Translator.GetString("ItemPriceGroup1");

        internal static string ItemPriceGroup2() => Translator.GetString("ItemPriceGroup2");

        internal static string ItemPriceGroup3() => Translator.GetString("ItemPriceGroup3");

        internal static string ItemPriceGroup4() => Translator.GetString("ItemPriceGroup4");

        internal static string ItemPriceGroup5() => Translator.GetString("ItemPriceGroup5");

        internal static string ItemPriceGroup6() => Translator.GetString("ItemPriceGroup6");

        internal static string ItemPriceGroup7() => Translator.GetString("ItemPriceGroup7");

        internal static string ItemPriceGroup8() => Translator.GetString("ItemPriceGroup8");

        internal static string ItemMinQuantity() => Translator.GetString("ItemMinQuantity");

        internal static string ItemNomQuantity() => Translator.GetString("ItemNomQuantity");

        internal static string ItemDescription() => Translator.GetString("ItemDescription");

        internal static string ItemType() => Translator.GetString("ItemType");

        internal static string ItemOrder() => Translator.GetString("ItemOrder");

        internal static string ItemDeleted() => Translator.GetString("ItemDeleted");

        /// <summary>
        /// Recipe captions are kept separate from the plain item captions because the same item
        /// field carries a different id when it appears as a recipe product or ingredient.
        /// </summary>
        internal static string RecipeProductName() => Translator.GetString("RecipeProductName");

        internal static string RecipeProductCode() => Translator.GetString("RecipeProductCode");

        internal static string RecipeProductBarcode() => Translator.GetString("RecipeProductBarcode");

        internal static string RecipeIngredientName() => Translator.GetString("RecipeIngredientName");

        internal static string RecipeIngredientCode() => Translator.GetString("RecipeIngredientCode");

        internal static string RecipeIngredientBarcode() => Translator.GetString("RecipeIngredientBarcode");

        /// <summary>
        /// Production captions follow the recipe pattern, with an extra Catalog id for both product
        /// and ingredient that the recipe set does not have.
        /// </summary>
        internal static string ProductionProductName() => Translator.GetString("ProductionProductName");

        internal static string ProductionProductCode() => Translator.GetString("ProductionProductCode");

        internal static string ProductionProductBarcode() => Translator.GetString("ProductionProductBarcode");

        internal static string ProductionProductCatalog() => Translator.GetString("ProductionProductCatalog");

        internal static string ProductionIngredientName() => Translator.GetString("ProductionIngredientName");

        internal static string ProductionIngredientCode() => Translator.GetString("ProductionIngredientCode");

        internal static string ProductionIngredientBarcode() => Translator.GetString("ProductionIngredientBarcode");

        internal static string ProductionIngredientCatalog() => Translator.GetString("ProductionIngredientCatalog");

        /// <summary>
        /// Item group labels use "ItemsGroup", singular Group. Partner groups below use
        /// "PartnersGroups", plural. Each spelling is fixed by its label.
        /// </summary>
        internal static string ItemsGroupId() => Translator.GetString("ItemsGroupId");

        internal static string ItemsGroupName() => Translator.GetString("ItemsGroupName");

        internal static string ItemsGroupCode() => Translator.GetString("ItemsGroupCode");

        internal static string RecipeProductGroupName() => Translator.GetString("RecipeProductGroupName");

        internal static string RecipeIngredientGroupName() => Translator.GetString("RecipeIngredientGroupName");

        internal static string ProductionProductGroupName() => Translator.GetString("ProductionProductGroupName");

        internal static string ProductionIngredientGroupName() => Translator.GetString("ProductionIngredientGroupName");

        /// <summary>
        /// Tag labels use "ItemsTag". An id that differs from its label in case or plural no longer
        /// finds its caption.
        /// </summary>
        internal static string ItemsTagId() => Translator.GetString("ItemsTagId");

        internal static string ItemsTagName() => Translator.GetString("ItemsTagName");

        internal static string ItemsTagCode() => Translator.GetString("ItemsTagCode");

        /// <summary>
        /// "StoreQtty" is spelled as the label is. It is not to be corrected here on its own.
        /// </summary>
        internal static string StorePrice() => Translator.GetString("StorePrice");

        internal static string StoreQtty() => Translator.GetString("StoreQtty");

        internal static string StoreLot() => Translator.GetString("StoreLot");

        internal static string StoreItemAvailableQuantitySum() => Translator.GetString("StoreItemAvailableQuantitySum");

        internal static string StoreItemCountedQuantity() => Translator.GetString("StoreItemCountedQuantity");

        /// <summary>
        /// Partner labels. The MainPartner, AttachedPartner and InvoicePartner sets below repeat
        /// most of these fields under their own prefixes. A field added here is not added to those
        /// sets automatically.
        /// </summary>
        internal static string PartnerId() => Translator.GetString("PartnerId");

        internal static string PartnerCode() => Translator.GetString("PartnerCode");

        internal static string PartnerName() => Translator.GetString("PartnerName");

        /// <summary>
        /// Ids ending in 2 are distinct labels with their own captions. They never fall back to the
        /// id without the 2.
        /// </summary>
        internal static string PartnerName2() => Translator.GetString("PartnerName2");

        internal static string PartnerLiablePerson() => Translator.GetString("PartnerLiablePerson");

        internal static string PartnerLiablePerson2() => Translator.GetString("PartnerLiablePerson2");

        internal static string PartnerCity() => Translator.GetString("PartnerCity");

        internal static string PartnerCity2() => Translator.GetString("PartnerCity2");

        internal static string PartnerAddress() => Translator.GetString("PartnerAddress");

        internal static string PartnerAddress2() => Translator.GetString("PartnerAddress2");

        internal static string PartnerPhone() => Translator.GetString("PartnerPhone");

        internal static string PartnerPhone2() => Translator.GetString("PartnerPhone2");

        internal static string PartnerFax() => Translator.GetString("PartnerFax");

        internal static string PartnerEmail() => Translator.GetString("PartnerEmail");

        internal static string PartnerTaxNumber() => Translator.GetString("PartnerTaxNumber");

        internal static string PartnerBulstat() => Translator.GetString("PartnerBulstat");

        internal static string PartnerBankName() => Translator.GetString("PartnerBankName");

        internal static string PartnerBankCode() => Translator.GetString("PartnerBankCode");

        internal static string PartnerBankAcct() => Translator.GetString("PartnerBankAcct");

        internal static string PartnerBankVATName() => Translator.GetString("PartnerBankVATName");

        internal static string PartnerBankVATCode() => Translator.GetString("PartnerBankVATCode");

        internal static string PartnerBankVATAcct() => Translator.GetString("PartnerBankVATAcct");

        internal static string PartnerPriceGroup() => Translator.GetString("PartnerPriceGroup");

        internal static string PartnerDiscount() => Translator.GetString("PartnerDiscount");

        internal static string PartnerType() => Translator.GetString("PartnerType");

        internal static string PartnerOrder() => Translator.GetString("PartnerOrder");

        internal static string PartnerDeleted() => Translator.GetString("PartnerDeleted");

        internal static string PartnerCreationTimeStamp() => Translator.GetString("PartnerCreationTimeStamp");

        internal static string PartnerCardNumber() => Translator.GetString("PartnerCardNumber");

        internal static string PartnerNote() => Translator.GetString("PartnerNote");

        internal static string PartnerNote2() => Translator.GetString("PartnerNote2");

        internal static string PartnerCountry() => Translator.GetString("PartnerCountry");

        /// <summary>
        /// Birthdate and DocumentType exist only in this set, not in the prefixed partner sets
        /// below.
        /// </summary>
        internal static string PartnerBirthdate() => Translator.GetString("PartnerBirthdate");

        internal static string PartnerGender() => Translator.GetString("PartnerGender");

        internal static string PartnerDocumentIssueCountry() => Translator.GetString("PartnerDocumentIssueCountry");

        internal static string PartnerDocumentType() => Translator.GetString("PartnerDocumentType");

        internal static string PartnerDocumentNumber() => Translator.GetString("PartnerDocumentNumber");

        /// <summary>
        /// Partner group labels. The plural "PartnersGroups" is part of the id.
        /// </summary>
        internal static string PartnersGroupsId() => Translator.GetString("PartnersGroupsId");

        internal static string PartnersGroupsName() => Translator.GetString("PartnersGroupsName");

        internal static string PartnersGroupsCode() => Translator.GetString("PartnersGroupsCode");

        /// <summary>
        /// Partner tag labels use "PartnersTag", plural Partners and singular Tag.
        /// </summary>
        internal static string PartnersTagId() => Translator.GetString("PartnersTagId");

        internal static string PartnersTagName() => Translator.GetString("PartnersTagName");

        internal static string PartnersTagCode() => Translator.GetString("PartnersTagCode");

        /// <summary>
        /// Same partner fields under the MainPartner prefix. Each id is a separate message,
        /// translated independently of the plain Partner one.
        /// </summary>
        internal static string MainPartnerId() => Translator.GetString("MainPartnerId");

        internal static string MainPartnerCode() => Translator.GetString("MainPartnerCode");

        internal static string MainPartnerName() => Translator.GetString("MainPartnerName");

        internal static string MainPartnerName2() => Translator.GetString("MainPartnerName2");

        internal static string MainPartnerLiablePerson() => Translator.GetString("MainPartnerLiablePerson");

        internal static string MainPartnerLiablePerson2() => Translator.GetString("MainPartnerLiablePerson2");

        internal static string MainPartnerCity() => Translator.GetString("MainPartnerCity");

        internal static string MainPartnerCity2() => Translator.GetString("MainPartnerCity2");

        internal static string MainPartnerAddress() => Translator.GetString("MainPartnerAddress");

        internal static string MainPartnerAddress2() => Translator.GetString("MainPartnerAddress2");

        internal static string MainPartnerPhone() => Translator.GetString("MainPartnerPhone");

        internal static string MainPartnerPhone2() => Translator.GetString("MainPartnerPhone2");

        internal static string MainPartnerFax() => Translator.GetString("MainPartnerFax");

        internal static string MainPartnerEmail() => Translator.GetString("MainPartnerEmail");

        internal static string MainPartnerTaxNumber() => Translator.GetString("MainPartnerTaxNumber");

        internal static string MainPartnerBulstat() => Translator.GetString("MainPartnerBulstat");

        internal static string MainPartnerBankName() => Translator.GetString("MainPartnerBankName");

        internal static string MainPartnerBankCode() => Translator.GetString("MainPartnerBankCode");

        internal static string MainPartnerBankAcct() => Translator.GetString("MainPartnerBankAcct");

        internal static string MainPartnerBankVATName() => Translator.GetString("MainPartnerBankVATName");

        internal static string MainPartnerBankVATCode() => Translator.GetString("MainPartnerBankVATCode");

        internal static string MainPartnerBankVATAcct() => Translator.GetString("MainPartnerBankVATAcct");

        internal static string MainPartnerPriceGroup() => Translator.GetString("MainPartnerPriceGroup");

        internal static string MainPartnerDiscount() => Translator.GetString("MainPartnerDiscount");

        internal static string MainPartnerType() => Translator.GetString("MainPartnerType");

        internal static string MainPartnerOrder() => Translator.GetString("MainPartnerOrder");

        internal static string MainPartnerDeleted() => Translator.GetString("MainPartnerDeleted");

        internal static string MainPartnerCreationTimeStamp() => Translator.GetString("MainPartnerCreationTimeStamp");

        internal static string MainPartnerCardNumber() => Translator.GetString("MainPartnerCardNumber");

        internal static string MainPartnerNote() => Translator.GetString("MainPartnerNote");

        internal static string MainPartnerNote2() => Translator.GetString("MainPartnerNote2");

        internal static string MainPartnerCountry() => Translator.GetString("MainPartnerCountry");

        internal static string MainPartnerGender() => Translator.GetString("MainPartnerGender");

        internal static string MainPartnerDocumentIssueCountry() => Translator.GetString("MainPartnerDocumentIssueCountry");

        internal static string MainPartnerDocumentNumber() => Translator.GetString("MainPartnerDocumentNumber");

        /// <summary>
        /// The MainPartner group and tag ids insert the prefix before "PartnersGroups" and
        /// "PartnersTag", giving "MainPartnersGroups" and "MainPartnersTag".
        /// </summary>
        internal static string MainPartnersGroupsId() => Translator.GetString("MainPartnersGroupsId");

        internal static string MainPartnersGroupsName() => Translator.GetString("MainPartnersGroupsName");

        internal static string MainPartnersGroupsCode() => Translator.GetString("MainPartnersGroupsCode");

        internal static string MainPartnersTagId() => Translator.GetString("MainPartnersTagId");

        internal static string MainPartnersTagName() => Translator.GetString("MainPartnersTagName");

        internal static string MainPartnersTagCode() => Translator.GetString("MainPartnersTagCode");

        /// <summary>
        /// Same partner fields under the AttachedPartner prefix, translated independently of the
        /// Partner and MainPartner captions.
        /// </summary>
        internal static string AttachedPartnerId() => Translator.GetString("AttachedPartnerId");

        internal static string AttachedPartnerCode() => Translator.GetString("AttachedPartnerCode");

        internal static string AttachedPartnerName() => Translator.GetString("AttachedPartnerName");

        internal static string AttachedPartnerName2() => Translator.GetString("AttachedPartnerName2");

        internal static string AttachedPartnerLiablePerson() => Translator.GetString("AttachedPartnerLiablePerson");

        internal static string AttachedPartnerLiablePerson2() => Translator.GetString("AttachedPartnerLiablePerson2");

        internal static string AttachedPartnerCity() => Translator.GetString("AttachedPartnerCity");

        internal static string AttachedPartnerCity2() => Translator.GetString("AttachedPartnerCity2");

        internal static string AttachedPartnerAddress() => Translator.GetString("AttachedPartnerAddress");

        internal static string AttachedPartnerAddress2() => Translator.GetString("AttachedPartnerAddress2");

        internal static string AttachedPartnerPhone() => Translator.GetString("AttachedPartnerPhone");

        internal static string AttachedPartnerPhone2() => Translator.GetString("AttachedPartnerPhone2");

        internal static string AttachedPartnerFax() => Translator.GetString("AttachedPartnerFax");

        internal static string AttachedPartnerEmail() => Translator.GetString("AttachedPartnerEmail");

        internal static string AttachedPartnerTaxNumber() => Translator.GetString("AttachedPartnerTaxNumber");

        internal static string AttachedPartnerBulstat() => Translator.GetString("AttachedPartnerBulstat");

        internal static string AttachedPartnerBankName() => Translator.GetString("AttachedPartnerBankName");

        internal static string AttachedPartnerBankCode() => Translator.GetString("AttachedPartnerBankCode");

        internal static string AttachedPartnerBankAcct() => Translator.GetString("AttachedPartnerBankAcct");

        internal static string AttachedPartnerBankVATName() => Translator.GetString("AttachedPartnerBankVATName");

        internal static string AttachedPartnerBankVATCode() => Translator.GetString("AttachedPartnerBankVATCode");

        internal static string AttachedPartnerBankVATAcct() => Translator.GetString("AttachedPartnerBankVATAcct");

        internal static string AttachedPartnerPriceGroup() => Translator.GetString("AttachedPartnerPriceGroup");

        internal static string AttachedPartnerDiscount() => Translator.GetString("AttachedPartnerDiscount");

        internal static string AttachedPartnerType() => Translator.GetString("AttachedPartnerType");

        internal static string AttachedPartnerOrder() => Translator.GetString("AttachedPartnerOrder");

        internal static string AttachedPartnerDeleted() => Translator.GetString("AttachedPartnerDeleted");

        internal static string AttachedPartnerCreationTimeStamp() => Translator.GetString("AttachedPartnerCreationTimeStamp");

        internal static string AttachedPartnerCardNumber() => Translator.GetString("AttachedPartnerCardNumber");

        internal static string AttachedPartnerNote() => Translator.GetString("AttachedPartnerNote");

        internal static string AttachedPartnerNote2() => Translator.GetString("AttachedPartnerNote2");

        internal static string AttachedPartnerCountry() => Translator.GetString("AttachedPartnerCountry");

        internal static string AttachedPartnerGender() => Translator.GetString("AttachedPartnerGender");

        internal static string AttachedPartnerDocumentIssueCountry() => Translator.GetString("AttachedPartnerDocumentIssueCountry");

        internal static string AttachedPartnerDocumentNumber() => Translator.GetString("AttachedPartnerDocumentNumber");

        /// <summary>
        /// AttachedPartner group and tag ids follow the same plural form as the MainPartner ones.
        /// </summary>
        internal static string AttachedPartnersGroupsId() => Translator.GetString("AttachedPartnersGroupsId");

        internal static string AttachedPartnersGroupsName() => Translator.GetString("AttachedPartnersGroupsName");

        internal static string AttachedPartnersGroupsCode() => Translator.GetString("AttachedPartnersGroupsCode");

        internal static string AttachedPartnersTagId() => Translator.GetString("AttachedPartnersTagId");

        internal static string AttachedPartnersTagName() => Translator.GetString("AttachedPartnersTagName");

        internal static string AttachedPartnersTagCode() => Translator.GetString("AttachedPartnersTagCode");

        /// <summary>
        /// User labels. CardNo is the spelling here, while the partner ids use CardNumber. Each
        /// matches its own label.
        /// </summary>
        internal static string UserId() => Translator.GetString("UserId");

        internal static string UserCode() => Translator.GetString("UserCode");

        internal static string UserName() => Translator.GetString("UserName");

        internal static string UserName2() => Translator.GetString("UserName2");

        internal static string UserOrder() => Translator.GetString("UserOrder");

        internal static string UserDeleted() => Translator.GetString("UserDeleted");

        internal static string UserLevel() => Translator.GetString("UserLevel");

        internal static string UserCardNo() => Translator.GetString("UserCardNo");

        /// <summary>
        /// User group labels use "UsersGroups". Tag labels use "UsersTag".
        /// </summary>
        internal static string UsersGroupsId() => Translator.GetString("UsersGroupsId");

        internal static string UsersGroupsName() => Translator.GetString("UsersGroupsName");

        internal static string UsersGroupsCode() => Translator.GetString("UsersGroupsCode");

        internal static string UsersTagId() => Translator.GetString("UsersTagId");

        internal static string UsersTagName() => Translator.GetString("UsersTagName");

        internal static string UsersTagCode() => Translator.GetString("UsersTagCode");

        /// <summary>
        /// Users referenced from an operation get their own ids under the Operations prefix. This
        /// set has no Deleted id, unlike the plain user set.
        /// </summary>
        internal static string OperationsUserId() => Translator.GetString("OperationsUserId");

        internal static string OperationsUserCode() => Translator.GetString("OperationsUserCode");

        internal static string OperationsUserName() => Translator.GetString("OperationsUserName");

        internal static string OperationsUserName2() => Translator.GetString("OperationsUserName2");

        internal static string OperationsUserOrder() => Translator.GetString("OperationsUserOrder");

        internal static string OperationsUserLevel() => Translator.GetString("OperationsUserLevel");

        internal static string OperationsUserCardNo() => Translator.GetString("OperationsUserCardNo");

        internal static string OperationsUsersGroupsId() => Translator.GetString("OperationsUsersGroupsId");

        internal static string OperationsUsersGroupsName() => Translator.GetString("OperationsUsersGroupsName");

        internal static string OperationsUsersGroupsCode() => Translator.GetString("OperationsUsersGroupsCode");

        internal static string OperationsUsersTagId() => Translator.GetString("OperationsUsersTagId");

        internal static string OperationsUsersTagName() => Translator.GetString("OperationsUsersTagName");

        internal static string OperationsUsersTagCode() => Translator.GetString("OperationsUsersTagCode");

        /// <summary>
        /// The logged-in user of an operation has a third, separate set of ids, distinct from both
        /// the plain user and the operation user.
        /// </summary>
        internal static string OperationsLoggedInUserId() => Translator.GetString("OperationsLoggedInUserId");

        internal static string OperationsLoggedInUserCode() => Translator.GetString("OperationsLoggedInUserCode");

        internal static string OperationsLoggedInUserName() => Translator.GetString("OperationsLoggedInUserName");

        internal static string OperationsLoggedInUserName2() => Translator.GetString("OperationsLoggedInUserName2");

        internal static string OperationsLoggedInUserOrder() => Translator.GetString("OperationsLoggedInUserOrder");

        internal static string OperationsLoggedInUserLevel() => Translator.GetString("OperationsLoggedInUserLevel");

        internal static string OperationsLoggedInUserCardNo() => Translator.GetString("OperationsLoggedInUserCardNo");

        internal static string OperationsLoggedInUsersGroupsId() => Translator.GetString("OperationsLoggedInUsersGroupsId");

        internal static string OperationsLoggedInUsersGroupsName() => Translator.GetString("OperationsLoggedInUsersGroupsName");

        internal static string OperationsLoggedInUsersGroupsCode() => Translator.GetString("OperationsLoggedInUsersGroupsCode");

        internal static string OperationsLoggedInUsersTagId() => Translator.GetString("OperationsLoggedInUsersTagId");

        internal static string OperationsLoggedInUsersTagName() => Translator.GetString("OperationsLoggedInUsersTagName");

        internal static string OperationsLoggedInUsersTagCode() => Translator.GetString("OperationsLoggedInUsersTagCode");

        /// <summary>
        /// Location labels. LocationPriceGroup is a location field, separate from the item and
        /// partner price groups.
        /// </summary>
        internal static string LocationId() => Translator.GetString("LocationId");

        internal static string LocationCode() => Translator.GetString("LocationCode");

        internal static string LocationName() => Translator.GetString("LocationName");

        internal static string LocationName2() => Translator.GetString("LocationName2");

        internal static string LocationOrder() => Translator.GetString("LocationOrder");

        internal static string LocationDeleted() => Translator.GetString("LocationDeleted");

        internal static string LocationPriceGroup() => Translator.GetString("LocationPriceGroup");

        /// <summary>
        /// Source and target locations share one caption pattern but carry distinct ids, so each
        /// can be translated differently.
        /// </summary>
        internal static string SourceLocationName() => Translator.GetString("SourceLocationName");

        internal static string TargetLocationName() => Translator.GetString("TargetLocationName");

        /// <summary>
        /// Location groups use "LocationsGroup", plural Locations and singular Group, matching the
        /// item pattern rather than the partner one.
        /// </summary>
        internal static string LocationsGroupId() => Translator.GetString("LocationsGroupId");

        internal static string LocationsGroupName() => Translator.GetString("LocationsGroupName");

        internal static string LocationsGroupCode() => Translator.GetString("LocationsGroupCode");

        internal static string SourceLocationsGroupName() => Translator.GetString("SourceLocationsGroupName");

        internal static string TargetLocationsGroupName() => Translator.GetString("TargetLocationsGroupName");

        /// <summary>
        /// Location property ids cover capacity and booking status only.
        /// </summary>
        internal static string LocationPropertyMaxCapacity() => Translator.GetString("LocationPropertyMaxCapacity");

        internal static string LocationPropertyBookingStatus() => Translator.GetString("LocationPropertyBookingStatus");

        /// <summary>
        /// Location tag labels, with source and target variants for the tag name only.
        /// </summary>
        internal static string LocationsTagId() => Translator.GetString("LocationsTagId");

        internal static string LocationsTagName() => Translator.GetString("LocationsTagName");

        internal static string LocationsTagCode() => Translator.GetString("LocationsTagCode");

        internal static string SourceLocationsTagName() => Translator.GetString("SourceLocationsTagName");

        internal static string TargetLocationsTagName() => Translator.GetString("TargetLocationsTagName");

        /// <summary>
        /// Lot labels. LotLocation is a lot field and has no link to the Location ids above.
        /// </summary>
        internal static string LotId() => Translator.GetString("LotId");

        internal static string LotSerialNumber() => Translator.GetString("LotSerialNumber");

        internal static string LotExpirationDate() => Translator.GetString("LotExpirationDate");

        internal static string LotProductionDate() => Translator.GetString("LotProductionDate");

        internal static string LotLocation() => Translator.GetString("LotLocation");

        /// <summary>
        /// Operation header labels. Date, DateTime, TimeStamp, CreatedAt and CreatedAtOrLastUpdate
        /// are five separate ids with five separate captions.
        /// </summary>
        internal static string OperationType() => Translator.GetString("OperationType");

        internal static string OperationNumber() => Translator.GetString("OperationNumber");

        internal static string OperationDate() => Translator.GetString("OperationDate");

        internal static string OperationDateTime() => Translator.GetString("OperationDateTime");

        internal static string OperationTimeStamp() => Translator.GetString("OperationTimeStamp");

        internal static string OperationCreatedAt() => Translator.GetString("OperationCreatedAt");

        internal static string OperationCreatedAtOrLastUpdate() => Translator.GetString("OperationCreatedAtOrLastUpdate");

        /// <summary>
        /// OperationDetailReferenceId sits among the header ids but carries the OperationDetail
        /// prefix. Its id follows the label, not its position here.
        /// </summary>
        internal static string OperationDetailReferenceId() => Translator.GetString("OperationDetailReferenceId");

        internal static string OperationQuantity() => Translator.GetString("OperationQuantity");

        /// <summary>
        /// The Sum ids are distinct from the plain Quantity id. WithSign is part of one id, not a
        /// modifier added to another.
        /// </summary>
        internal static string OperationQuantitySum() => Translator.GetString("OperationQuantitySum");

        internal static string OperationQuantityWithSignSum() => Translator.GetString("OperationQuantityWithSignSum");

        internal static string OperationSum() => Translator.GetString("OperationSum");

        internal static string OperationVatSum() => Translator.GetString("OperationVatSum");

        internal static string OperationTotal() => Translator.GetString("OperationTotal");

        internal static string OperationProfit() => Translator.GetString("OperationProfit");

        internal static string OperationBusinessDate() => Translator.GetString("OperationBusinessDate");

        internal static string OperationNote() => Translator.GetString("OperationNote");

        internal static string OperationPaymentTypes() => Translator.GetString("OperationPaymentTypes");

        internal static string OperationChildLocation() => Translator.GetString("OperationChildLocation");

        /// <summary>
        /// Operation detail labels. In, Out and Net variants of price, VAT and total are each their
        /// own id.
        /// </summary>
        internal static string OperationDetailId() => Translator.GetString("OperationDetailId");

        internal static string OperationDetailAvailableQuantity() => Translator.GetString("OperationDetailAvailableQuantity");

        internal static string OperationDetailCountedQuantity() => Translator.GetString("OperationDetailCountedQuantity");

        internal static string OperationDetailQuantity() => Translator.GetString("OperationDetailQuantity");

        internal static string OperationDetailDifference() => Translator.GetString("OperationDetailDifference");

        internal static string OperationDetailPriceIn() => Translator.GetString("OperationDetailPriceIn");

        internal static string OperationDetailMarkup() => Translator.GetString("OperationDetailMarkup");

        internal static string OperationDetailPriceOut() => Translator.GetString("OperationDetailPriceOut");

        /// <summary>
        /// Original price ids are separate from the current price ids and need their own
        /// translations.
        /// </summary>
        internal static string OperationDetailOriginalPriceIn() => Translator.GetString("OperationDetailOriginalPriceIn");

        internal static string OperationDetailOriginalPriceOut() => Translator.GetString("OperationDetailOriginalPriceOut");

        internal static string OperationDetailPriceNetIn() => Translator.GetString("OperationDetailPriceNetIn");

        internal static string OperationDetailPriceNetOut() => Translator.GetString("OperationDetailPriceNetOut");

        internal static string OperationDetailDiscount() => Translator.GetString("OperationDetailDiscount");

        internal static string OperationDetailDiscountValue() => Translator.GetString("OperationDetailDiscountValue");

        internal static string OperationDetailSign() => Translator.GetString("OperationDetailSign");

        internal static string OperationDetailVatIn() => Translator.GetString("OperationDetailVatIn");

        internal static string OperationDetailVatOut() => Translator.GetString("OperationDetailVatOut");

        internal static string OperationDetailVatPercent() => Translator.GetString("OperationDetailVatPercent");

        internal static string OperationDetailVat() => Translator.GetString("OperationDetailVat");

        internal static string OperationDetailVatSum() => Translator.GetString("OperationDetailVatSum");

        internal static string OperationDetailSum() => Translator.GetString("OperationDetailSum");

        internal static string OperationDetailSumVatIn() => Translator.GetString("OperationDetailSumVatIn");

        internal static string OperationDetailSumVatOut() => Translator.GetString("OperationDetailSumVatOut");

        internal static string OperationDetailTotal() => Translator.GetString("OperationDetailTotal");

        internal static string OperationDetailTotalIn() => Translator.GetString("OperationDetailTotalIn");

        internal static string OperationDetailTotalOut() => Translator.GetString("OperationDetailTotalOut");

        internal static string OperationDetailTotalNetIn() => Translator.GetString("OperationDetailTotalNetIn");

        internal static string OperationDetailTotalNetOut() => Translator.GetString("OperationDetailTotalNetOut");

        internal static string OperationDetailNote() => Translator.GetString("OperationDetailNote");

        internal static string OperationDetailWarrantyPeriod() => Translator.GetString("OperationDetailWarrantyPeriod");

        /// <summary>
        /// OperationDetailLot and OperationDetailLotId are two different ids.
        /// OperationDetailPropertyLot below is a third.
        /// </summary>
        internal static string OperationDetailLot() => Translator.GetString("OperationDetailLot");

        internal static string OperationDetailLotId() => Translator.GetString("OperationDetailLotId");

        /// <summary>
        /// Operation property labels, for values stored as properties of the operation rather than
        /// as fixed fields.
        /// </summary>
        internal static string OperationPropertyTime() => Translator.GetString("OperationPropertyTime");

        internal static string OperationPropertyTransport() => Translator.GetString("OperationPropertyTransport");

        internal static string OperationPropertyHotelRoom() => Translator.GetString("OperationPropertyHotelRoom");

        internal static string OperationPropertyHotelGuest() => Translator.GetString("OperationPropertyHotelGuest");

        internal static string OperationPropertyHotelEvent() => Translator.GetString("OperationPropertyHotelEvent");

        internal static string OperationPropertyHotelCompany() => Translator.GetString("OperationPropertyHotelCompany");

        internal static string OperationPropertyNumberOfPeople() => Translator.GetString("OperationPropertyNumberOfPeople");

        internal static string OperationPropertyOperationStatus() => Translator.GetString("OperationPropertyOperationStatus");

        /// <summary>
        /// Detail property labels, for values stored as properties of an operation detail.
        /// </summary>
        internal static string OperationDetailPropertyLot() => Translator.GetString("OperationDetailPropertyLot");

        internal static string OperationDetailPropertySerialNumber() => Translator.GetString("OperationDetailPropertySerialNumber");

        internal static string OperationDetailPropertyExpirationDate() => Translator.GetString("OperationDetailPropertyExpirationDate");

        internal static string OperationDetailPropertyProductionDate() => Translator.GetString("OperationDetailPropertyProductionDate");

        internal static string OperationDetailPropertyStorage() => Translator.GetString("OperationDetailPropertyStorage");

        internal static string OperationDetailPropertyAccompanyingDocument() => Translator.GetString("OperationDetailPropertyAccompanyingDocument");

        internal static string OperationDetailPropertyManufacturer() => Translator.GetString("OperationDetailPropertyManufacturer");

        internal static string OperationDetailPropertySubscriptionStart() => Translator.GetString("OperationDetailPropertySubscriptionStart");

        internal static string OperationDetailPropertySubscriptionEnd() => Translator.GetString("OperationDetailPropertySubscriptionEnd");

        internal static string OperationDetailPropertyAccessControllerCard() => Translator.GetString("OperationDetailPropertyAccessControllerCard");

        internal static string OperationDetailPropertyBookingStatus() => Translator.GetString("OperationDetailPropertyBookingStatus");

        internal static string OperationDetailPropertyBookingAdults() => Translator.GetString("OperationDetailPropertyBookingAdults");

        internal static string OperationDetailPropertyBookingArrival() => Translator.GetString("OperationDetailPropertyBookingArrival");

        internal static string OperationDetailPropertyBookingDeparture() => Translator.GetString("OperationDetailPropertyBookingDeparture");

        internal static string OperationDetailPropertyBookingRateType() => Translator.GetString("OperationDetailPropertyBookingRateType");

        internal static string OperationDetailPropertyPromotionStart() => Translator.GetString("OperationDetailPropertyPromotionStart");

        internal static string OperationDetailPropertyPromotionEnd() => Translator.GetString("OperationDetailPropertyPromotionEnd");

        /// <summary>
        /// TransportDate has no Operation prefix even though it relates to transport, because its
        /// label has none.
        /// </summary>
        internal static string TransportDate() => Translator.GetString("TransportDate");

        /// <summary>
        /// Payment labels. PaymentPaymentAccountId repeats Payment because its label does.
        /// </summary>
        internal static string PaymentId() => Translator.GetString("PaymentId");

        internal static string PaymentOperationId() => Translator.GetString("PaymentOperationId");

        internal static string PaymentOperationType() => Translator.GetString("PaymentOperationType");

        internal static string PaymentPartnerId() => Translator.GetString("PaymentPartnerId");

        internal static string PaymentAmount() => Translator.GetString("PaymentAmount");

        internal static string PaymentMode() => Translator.GetString("PaymentMode");

        internal static string PaymentDate() => Translator.GetString("PaymentDate");

        internal static string PaymentOperatorId() => Translator.GetString("PaymentOperatorId");

        internal static string PaymentTimeStamp() => Translator.GetString("PaymentTimeStamp");

        internal static string PaymentCreatedAt() => Translator.GetString("PaymentCreatedAt");

        internal static string PaymentTypeId() => Translator.GetString("PaymentTypeId");

        internal static string PaymentTransaction() => Translator.GetString("PaymentTransaction");

        internal static string PaymentEndDate() => Translator.GetString("PaymentEndDate");

        internal static string PaymentLocationId() => Translator.GetString("PaymentLocationId");

        internal static string PaymentSign() => Translator.GetString("PaymentSign");

        internal static string PaymentDescription() => Translator.GetString("PaymentDescription");

        internal static string PaymentTurnoverTypeId() => Translator.GetString("PaymentTurnoverTypeId");

        internal static string PaymentPaymentAccountId() => Translator.GetString("PaymentPaymentAccountId");

        internal static string PaymentDueSum() => Translator.GetString("PaymentDueSum");

        internal static string PaymentRemainingSum() => Translator.GetString("PaymentRemainingSum");

        /// <summary>
        /// Per-payment-type sums use the plural "Payments" prefix, which sets them apart from the
        /// single-payment ids above.
        /// </summary>
        internal static string PaymentsInCash() => Translator.GetString("PaymentsInCash");

        internal static string PaymentsByBankOrder() => Translator.GetString("PaymentsByBankOrder");

        internal static string PaymentsByDebitCreditCard() => Translator.GetString("PaymentsByDebitCreditCard");

        internal static string PaymentsByVoucher() => Translator.GetString("PaymentsByVoucher");

        /// <summary>
        /// PaymentsAdditionalTypes is one caption, separate from the numbered ones that follow.
        /// </summary>
        internal static string PaymentsAdditionalTypes() => Translator.GetString("PaymentsAdditionalTypes");

        /// <summary>
        /// Eleven numbered additional payment captions, 1 to 11. Supporting another number needs
        /// its own label and entry.
        /// </summary>
        internal static string PaymentsByAdditional1() => Translator.GetString("PaymentsByAdditional1");

        internal static string PaymentsByAdditional2() => Translator.GetString("PaymentsByAdditional2");

        internal static string PaymentsByAdditional3() => Translator.GetString("PaymentsByAdditional3");

        internal static string PaymentsByAdditional4() => Translator.GetString("PaymentsByAdditional4");

        internal static string PaymentsByAdditional5() => Translator.GetString("PaymentsByAdditional5");

        internal static string PaymentsByAdditional6() => Translator.GetString("PaymentsByAdditional6");

        internal static string PaymentsByAdditional7() => Translator.GetString("PaymentsByAdditional7");

        internal static string PaymentsByAdditional8() => Translator.GetString("PaymentsByAdditional8");

        internal static string PaymentsByAdditional9() => Translator.GetString("PaymentsByAdditional9");

        internal static string PaymentsByAdditional10() => Translator.GetString("PaymentsByAdditional10");

        internal static string PaymentsByAdditional11() => Translator.GetString("PaymentsByAdditional11");

        /// <summary>
        /// Payment type labels use "PaymentTypes", plural, distinct from PaymentTypeId in the
        /// payment set.
        /// </summary>
        internal static string PaymentTypesId() => Translator.GetString("PaymentTypesId");

        internal static string PaymentTypesCode() => Translator.GetString("PaymentTypesCode");

        internal static string PaymentTypesName() => Translator.GetString("PaymentTypesName");

        internal static string PaymentTypesMethod() => Translator.GetString("PaymentTypesMethod");

        /// <summary>
        /// VAT group labels. VAT is upper case in these ids, while the operation ids above spell it
        /// "Vat". The lookup follows each label's exact case.
        /// </summary>
        internal static string VATGroupId() => Translator.GetString("VATGroupId");

        internal static string VATGroupCode() => Translator.GetString("VATGroupCode");

        internal static string VATGroupName() => Translator.GetString("VATGroupName");

        internal static string VATGroupValue() => Translator.GetString("VATGroupValue");

        /// <summary>
        /// Document labels. DocumentOperationNumber and DocumentNumber are two ids, and
        /// DocumentOperationType is separate from OperationType.
        /// </summary>
        internal static string DocumentId() => Translator.GetString("DocumentId");

        internal static string DocumentOperationNumber() => Translator.GetString("DocumentOperationNumber");

        internal static string DocumentNumber() => Translator.GetString("DocumentNumber");

        internal static string DocumentOperationType() => Translator.GetString("DocumentOperationType");

        internal static string DocumentDate() => Translator.GetString("DocumentDate");

        internal static string DocumentType() => Translator.GetString("DocumentType");

        internal static string DocumentReferenceDate() => Translator.GetString("DocumentReferenceDate");

        internal static string DocumentReferenceNumber() => Translator.GetString("DocumentReferenceNumber");

        internal static string DocumentRecipient() => Translator.GetString("DocumentRecipient");

        internal static string DocumentRecipientEGN() => Translator.GetString("DocumentRecipientEGN");

        internal static string DocumentProvider() => Translator.GetString("DocumentProvider");

        internal static string DocumentTaxDate() => Translator.GetString("DocumentTaxDate");

        internal static string DocumentReason() => Translator.GetString("DocumentReason");

        internal static string DocumentDescription() => Translator.GetString("DocumentDescription");

        internal static string DocumentLocation() => Translator.GetString("DocumentLocation");

        internal static string DocumentPaymentTypeId() => Translator.GetString("DocumentPaymentTypeId");

        /// <summary>
        /// Workstation labels. Workstation groups have no tag ids here.
        /// </summary>
        internal static string WorkstationId() => Translator.GetString("WorkstationId");

        internal static string WorkstationCode() => Translator.GetString("WorkstationCode");

        internal static string WorkstationName() => Translator.GetString("WorkstationName");

        internal static string WorkstationDeleted() => Translator.GetString("WorkstationDeleted");

        internal static string WorkstationsGroupId() => Translator.GetString("WorkstationsGroupId");

        internal static string WorkstationsGroupName() => Translator.GetString("WorkstationsGroupName");

        internal static string WorkstationsGroupCode() => Translator.GetString("WorkstationsGroupCode");

        /// <summary>
        /// Same partner fields under the InvoicePartner prefix. Group ids are included, but tag ids
        /// are not.
        /// </summary>
        internal static string InvoicePartnerId() => Translator.GetString("InvoicePartnerId");

        internal static string InvoicePartnerCode() => Translator.GetString("InvoicePartnerCode");

        internal static string InvoicePartnerName() => Translator.GetString("InvoicePartnerName");

        internal static string InvoicePartnerName2() => Translator.GetString("InvoicePartnerName2");

        internal static string InvoicePartnerLiablePerson() => Translator.GetString("InvoicePartnerLiablePerson");

        internal static string InvoicePartnerLiablePerson2() => Translator.GetString("InvoicePartnerLiablePerson2");

        internal static string InvoicePartnerCity() => Translator.GetString("InvoicePartnerCity");

        internal static string InvoicePartnerCity2() => Translator.GetString("InvoicePartnerCity2");

        internal static string InvoicePartnerAddress() => Translator.GetString("InvoicePartnerAddress");

        internal static string InvoicePartnerAddress2() => Translator.GetString("InvoicePartnerAddress2");

        internal static string InvoicePartnerPhone() => Translator.GetString("InvoicePartnerPhone");

        internal static string InvoicePartnerPhone2() => Translator.GetString("InvoicePartnerPhone2");

        internal static string InvoicePartnerFax() => Translator.GetString("InvoicePartnerFax");

        internal static string InvoicePartnerEmail() => Translator.GetString("InvoicePartnerEmail");

        internal static string InvoicePartnerTaxNumber() => Translator.GetString("InvoicePartnerTaxNumber");

        internal static string InvoicePartnerBulstat() => Translator.GetString("InvoicePartnerBulstat");

        internal static string InvoicePartnerBankName() => Translator.GetString("InvoicePartnerBankName");

        internal static string InvoicePartnerBankCode() => Translator.GetString("InvoicePartnerBankCode");

        internal static string InvoicePartnerBankAcct() => Translator.GetString("InvoicePartnerBankAcct");

        internal static string InvoicePartnerBankVATName() => Translator.GetString("InvoicePartnerBankVATName");

        internal static string InvoicePartnerBankVATCode() => Translator.GetString("InvoicePartnerBankVATCode");

        internal static string InvoicePartnerBankVATAcct() => Translator.GetString("InvoicePartnerBankVATAcct");

        internal static string InvoicePartnerPriceGroup() => Translator.GetString("InvoicePartnerPriceGroup");

        internal static string InvoicePartnerDiscount() => Translator.GetString("InvoicePartnerDiscount");

        internal static string InvoicePartnerType() => Translator.GetString("InvoicePartnerType");

        internal static string InvoicePartnerOrder() => Translator.GetString("InvoicePartnerOrder");

        internal static string InvoicePartnerDeleted() => Translator.GetString("InvoicePartnerDeleted");

        internal static string InvoicePartnerCreationTimeStamp() => Translator.GetString("InvoicePartnerCreationTimeStamp");

        internal static string InvoicePartnerCardNumber() => Translator.GetString("InvoicePartnerCardNumber");

        internal static string InvoicePartnerNote() => Translator.GetString("InvoicePartnerNote");

        internal static string InvoicePartnerNote2() => Translator.GetString("InvoicePartnerNote2");

        internal static string InvoicePartnerCountry() => Translator.GetString("InvoicePartnerCountry");

        internal static string InvoicePartnerGender() => Translator.GetString("InvoicePartnerGender");

        internal static string InvoicePartnerDocumentIssueCountry() => Translator.GetString("InvoicePartnerDocumentIssueCountry");

        internal static string InvoicePartnerDocumentNumber() => Translator.GetString("InvoicePartnerDocumentNumber");

        internal static string InvoicePartnersGroupsId() => Translator.GetString("InvoicePartnersGroupsId");

        internal static string InvoicePartnersGroupsName() => Translator.GetString("InvoicePartnersGroupsName");

        internal static string InvoicePartnersGroupsCode() => Translator.GetString("InvoicePartnersGroupsCode");

        /// <summary>
        /// ReportType stands alone and belongs to no entity group.
        /// </summary>
        internal static string ReportType() => Translator.GetString("ReportType");
    }
}
