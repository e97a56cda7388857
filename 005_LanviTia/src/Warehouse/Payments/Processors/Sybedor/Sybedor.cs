using System.Linq;

namespace Warehouse.Payments.Processors.Sybedor {
    /// <summary>
    /// Numbered separately from CARD_SCHEME: Visa is 0x03 here but 2 there, and BCARD is 0x0A here
    /// but 9 there. Map between the two instead of casting.
    /// </summary>
    public enum CONTACTLESS_CARD_SCHEME {
        /// <summary>
        /// UNKNOWN is -1 and 0 has no member. An unassigned field holds 0, which Enum.IsDefined
        /// rejects, so set UNKNOWN explicitly when no scheme is read.
        /// </summary>
        CONTACTLESS_CARD_SCHEME_UNKNOWN                 = -1,
        CONTACTLESS_CARD_SCHEME_VISA_ASIA_PACIFIC       = 0x01,  // Visa Asia/Pacific card schemes
        CONTACTLESS_CARD_SCHEME_MASTERCARD_PAYPASS      = 0x02,  // MasterCard PayPass card scheme
        CONTACTLESS_CARD_SCHEME_VISA                    = 0x03,  // Visa card scheme
        CONTACTLESS_CARD_SCHEME_AMEX                    = 0x04,  // AMEX card scheme
        CONTACTLESS_CARD_SCHEME_JCB                     = 0x05,  // JCB card scheme
        CONTACTLESS_CARD_SCHEME_DISCOVER                = 0x06,  // Discover card scheme
        CONTACTLESS_CARD_SCHEME_BCARD                   = 0x0A   // Borica card scheme
    }

    /// <summary>
    /// Values start at 0x01, so the zero held by an unassigned field names no menu.
    /// </summary>
    enum TerminalMenu {
        MENU_TYPE_TRADING           = ( 0x01 ),
        MENU_TYPE_TRADING_REF       = ( 0x02 ),
        MENU_TYPE_TRADING_CASHBACK  = ( 0x03 ),
        MENU_TYPE_HOTEL_RENT_A_CAR  = ( 0x04 ),
        MENU_TYPE_BAR_RESTAURANT    = ( 0x05 ),
        MENU_TYPE_BANK_CHANGE       = ( 0x06 ),
        MENU_TYPE_TEST              = ( 0x07 )
    }

    /// <summary>
    /// NONE (-1) lies outside the one-byte range of the other codes and differs from PAY_CL_UI_NA
    /// (0xFF). A byte 0xFF read as unsigned casts to PAY_CL_UI_NA, but read as sbyte it becomes -1,
    /// which is NONE.
    /// </summary>
    enum EMVUIStatusMessage {
        NONE                                    = -1,
        PAY_CL_UI_NOT_WORKING                   = 0x00,  // Contactless UI is not workin
        /// <summary>
        /// Plain-word members and PAY_CL_UI_ members share one numbering, so look codes up by
        /// value. Values such as 0x01, 0x02 and 0x04 to 0x06 have no member.
        /// </summary>
        ContactlessApproved                     = 0x03,  // Contactless transaction has been successfully completed.
        ContactlessDeclined                     = 0x07,  // Contactless transaction has been declined by the card.
        PAY_CL_UI_ENTER_PIN                     = 0x09,  // 09 Enter PIN option displayed.
        PAY_CL_UI_ERROR_PROCESSING              = 0x0F,  // 15 Error processing result received from the card.
        RemoveCard                              = 0x10,  // 16 Please remove card and follow the instructions on the POS terminal.
        PAY_CL_UI_TRY_AGAIN                     = 0x13,  // 19 Present card option displayed. Present the card again, but do not remove it.
        PAY_CL_UI_IDLE                          = 0x14,  // 20 Present card option displayed. Present the card.
        PresentCard                             = 0x15,  // 21 Present card option displayed. Present the card.
        Processing                              = 0x16,  // 22 Timeout processing command received from the Terminal 
        CardOkRemoveCard                        = 0x17,  // 23 Card OK – remove card.
        TryOtherInterface                       = 0x18,  // 24 Try another interface displayed (mag-stripe or chip-/
        PAY_CL_UI_CARD_COLLISION                = 0x19,  // 25 Card Collision displayed. Only one contactless card should be presented at any one time. All cards should be removed from the field.
        PAY_CL_UI_SIGN_APPROVED                 = 0x1A,  // 26 Sign and Approved displayed.
        OnlineAuthorization                     = 0x1B,  // 27 Online authorization in process. Stand by.
        TryOtherCard                            = 0x1C,  // 28 Try another card displayed. The card cannot process the transaction.
        InsertCard                              = 0x1D,  // 29 Insert card displayed. Please insert the card and follow the instructions on POS screen.
        PAY_CL_UI_CLEAR_DISPLAY                 = 0x1E,  // 30 Display is cleared
        SeePhone                                = 0x20,  // 32 See Phone for Instructions displayed. Remove card current application and follow the instructions on the Android device.
        PresentCardAgain                        = 0x21,  // 33 Present Card Again displayed. Present the card again and wait until the transaction is complete.
        PAY_CL_UI_CARD_REMOVED                  = 0x22,  // 34 Card removed after error – remove card.
        PAY_CL_UI_ENTER_PIN_SUCCESS             = 0x23,  // 35 Entering PIN was successful.
        PAY_CL_UI_ENTER_PIN_BYPASS              = 0x24,  // 36 Entering PIN was skipped.
        PAY_CL_UI_PARTIAL_APPROVAL              = 0x25,  // 37 Partial Approval displayed.

        /// <summary>
        /// Codes jump from 0x25 to 0xF0. Values in between cast without error but have no name.
        /// </summary>
        UseChipReader                           = 0xF0,  // 240 Use Chip Reader MASTERCARD specific
        TryAnotherCard                          = 0xF1,  // 241 Try Another Card displayed
        PAY_CL_UI_NA                            = 0xFF   // 255 no status message available 
    }

    /// <summary>
    /// CHIP is 0x00, so an unassigned field reads as CHIP, not UNKNOWN. Assign UNKNOWN (-1) when
    /// the interface is not reported.
    /// </summary>
    public enum PAYMENT_INTERFACE {
        PAYMENT_INTERFACE_UNKNOWN               = -1,
        PAYMENT_INTERFACE_CHIP                  = 0x00,
        PAYMENT_INTERFACE_CONTACTLESS           = 0x01,
        PAYMENT_INTERFACE_MAGNETIC_STRIPE       = 0x02,
        PAYMENT_INTERFACE_MANUAL_ENTRY          = 0x03
    }

    /// <summary>
    /// Values are implicit: NoReversal 0, Reversal_R 1, HangTransaction_C 2. Inserting a member
    /// shifts the later ones, and NoReversal is what an unassigned field holds.
    /// </summary>
    enum Reversal {
        NoReversal,
        Reversal_R,	/*	Reversed	*/
        HangTransaction_C,   /* Сancelled */
    }

    /// <summary>
    /// Each value equals the hex tag in its name, so TAG_9F06 is 0x9F06. TAG_TO_TYPE and the last
    /// two have no hex in their names, so check their values directly.
    /// </summary>
    enum BoricaTags {
        /// <summary>
        /// Tags differ in width: 0x81 fits in one byte, 0xDF0A needs two and 0xDF7A22 needs three.
        /// A tag's byte length therefore cannot be taken as fixed, though the int backing holds up
        /// to four bytes.
        /// </summary>
        TAG_81_AMOUNT_AUTHORIZED                                    = 0x81,     //129
        TAG_84_DEDICATED_FILENAME_BCARD                             = 0x84,     //132
        TAG_9A_TRANSACTION_DATE                                     = 0x9A,     //154
        TAG_5F20_CARDHOLDER_NAME                                    = 0x5F20,   //24352
        TAG_9F04_AMOUNT_OTHER                                       = 0x9F04,   //40708
        TAG_9F06_APPLICATION_IDENTIFIER                             = 0x9F06,   //40710
        TAG_9F16_TERMINAL_MERCHANT_ID                               = 0x9F16,	//40726
        TAG_9F1C_TERMINAL_ID                                        = 0x9F1C,	//40732
        TAG_9F21_TRANSACTION_TIME                                   = 0x9F21,	//40737
        TAG_9F26_APPLICATION_CRYPTOGRAM                             = 0x9F26,	//40742
        TAG_9F41_TRANSACTION_SEQUENCE_COUNTER                       = 0x9F41,	//40769
        TAG_DF00_CARD_SCHEME                                        = 0xDF00,	//57088
        TAG_DF01_TRANSACTION_REFERENCE_NUMBER                       = 0xDF01,	//57089
        TAG_DF02_TRANSACTION_AUTHORIZATION_CODE                     = 0xDF02,	//57090
        TAG_DF04_SECONDARY_AMOUNT                                   = 0xDF04,  //57092
        TAG_DF05_TRANSACTION_RESULT                                 = 0xDF05,	//57093
        TAG_DF06_TRANSACTION_ERROR_CODE                             = 0xDF06,	//57094
        TAG_DF07_HOST_REFERENCE_NUMBER                              = 0xDF07,	//57095
        TAG_DF08_HOST_AUTHORIZATION_CODE                            = 0xDF08,	//57096
        TAG_DF09_HOST_ERROR_CODE                                    = 0xDF09,	//57097
        TAG_DF0A_MASKED_PAN                                         = 0xDF0A,	//57098
        TAG_DF10_TRANSACTION_TYPE                                   = 0xDF10,	//57104
        TAG_TO_TYPE                                                 = 0xDF12,   //57106
        TAG_DF19_TERMINAL_SECONDARY_CURRENCY_NAME                   = 0xDF19,	//57113
        TAG_DF23_CVM_SIGNATURE                                      = 0xDF23,	//57123
        TAG_DF25_PAYMENT_INTERFACE                                  = 0xDF25,	//57125
        TAG_DF27_TERMINAL_CURRENCY_NAME                             = 0xDF27,	//57127
        TAG_DF28_TERMINAL_MERCHANT_PHONE                            = 0xDF28,	//57128
        TAG_DF29_TERMINAL_MERCHANT_POST_CODE                        = 0xDF29,	//57129
        TAG_DF2E_TERMINAL_MERCHANT_TITLE_BG                         = 0xDF2E,	//57134
        TAG_DF2F_TERMINAL_MERCHANT_ADDRESS_BG                       = 0xDF2F,	//57135
        TAG_DF30_TERMINAL_MERCHANT_CITY_BG                          = 0xDF30,	//57136
        TAG_DF31_TERMINAL_MERCHANT_NAME_BG                          = 0xDF31,	//57137
        TAG_DF60_CL_CARD_SCHEME                                     = 0xDF60,	//57184 //CONTACTLESS CARD SCHEME !!
        TAG_DF61_TRANSACTION_BATCH_NUMBER                           = 0xDF61,	//57185
        TAG_DF62_INTERFACE_IDENTIFIER                               = 0xDF62,	//57186
        TAG_DF63_SERVICE                                            = 0xDF63,	//57187
        TAG_DF79_ISSUER_ID                                          = 0xDF79,	//57209
        TAG_DF7D_CID1_BCARD                                         = 0xDF7D,	//57213
        TAG_DF7E_CID2_BCARD                                         = 0xDF7E,	//57214
        TAG_DF7F_PIN_REQUIRE                                        = 0xDF7F,	//57215

        /// <summary>
        /// Three-byte tags. 0xDF7A22 is 14645794 and 0xDF7A23 is 14645795, both above the two-byte
        /// range of the tags before them.
        /// </summary>
        TAG_MAX_CASHBACK_AMOUNT                                     = 0xDF7A22,
        TAG_CASHBACK_CURRENCY                                       = 0xDF7A23
    }

    /// <summary>
    /// DT_EGENERAL and DT_PPAD_EGENERAL both equal 1. ToString or Enum.GetName on 1 may return
    /// either name, so compare values, not names.
    /// </summary>
    public enum PPErrors {
        DT_ENONE         =                                           0,    //    Успешна операция.
        DT_EGENERAL      =                                           1,	   //    DT_PPAD_EGENERAL - Обща грешка. Възможни са няколко грешки, като например софтуерни грешки или грешки в периферните устройства или други

        /// <summary>
        /// The only negative member. The DT_PPAD_ members below take their literal values 1 to 52,
        /// and none of them is derived from it.
        /// </summary>
        DT_PPAD_EBASE =                             -16500,


        DT_PPAD_EGENERAL                                            = 1,   // DT_EGENERAL — 1 Обща грешка! 
        /// <summary>
        /// DT_PPAD_ codes run without gaps from 1 to 52. A device code outside that range casts
        /// without error but matches no member.
        /// </summary>
        DT_PPAD_EINVALID_COMMAND                                    = 2,   // Командата е невалидна.
        DT_PPAD_EINVALID_PARAMETER                                  = 3,   // Параметрите, които се очаква да получат са невалидни.
        DT_PPAD_EINVALID_ADDRESS                                    = 4,   // Адресът, който се очаква да получат е невалиден.
        DT_PPAD_EINVALID_VALUE                                      = 5,   // Невалидна стойност.
        DT_PPAD_EINVALID_LENGTH                                     = 6,   // Дължината е невалидна. За MAC пакетите ще се получи тази грешка, когато се очаква оставен буфер да бъде запълнен, но не е.
        DT_PPAD_ENO_PERMISSION                                      = 7,   // Липсват права.
        DT_PPAD_ENO_DATA                                            = 8,   // Няма данни.
        DT_PPAD_ETIMEOUT                                            = 9,   // Изтекло време.
        DT_PPAD_EINVALID_KEY_NUMBER                                 = 10,  // Невалиден номер на ключ.
        DT_PPAD_EINVALID_KEY_ATTRIBUTES                             = 11,  // Невалидни ключови атрибути.
        DT_PPAD_EINVALID_DEVICE                                     = 12,  // Невалидно устройство (например, ако устройството не е налично).
        DT_PPAD_ENOT_SUPPORTED                                      = 13,  // Не се поддържа.
        DT_PPAD_EPIN_LIMIT_EXCEEDED                                 = 14,  // Превишени ограничения PIN.
        DT_PPAD_EFLASH                                              = 15,  // Грешка във вътрешна флаш памет.
        DT_PPAD_EHARDWARE                                           = 16,  // Грешка в хардуера.
        DT_PPAD_EINVALID_CRC                                        = 17,  // Невалиден CRC на устройствен софтуер за заявка / поискване за, например, DT_PPAD_ShowImage команда.
        DT_PPAD_ECANCELLED                                          = 18,  // Операцията е отменена. Потребителят е натиснал бутона CLEAR или е изтекло времето, в случаите когато PIN входно събитие е свързано с него.
        DT_PPAD_EINVALID_SIGNATURE                                  = 19,  // Невалиден подпис на пакета.
        DT_PPAD_EINVALID_HEADER                                     = 20,  // Невалиден заглавен пакет
        DT_PPAD_EINVALID_PASSWORD                                   = 21,  // Невалидна парола.
        DT_PPAD_EINVALID_KEY_FORMAT                                 = 22,  // Формат на невалиден ключ. Този код за грешка се връща, когато ключ не е част от ключовата кошница.
        DT_PPAD_ESCR                                                = 23,  // Грешка в смарт карта.
        DT_PPAD_EHAL                                                = 24,  // Грешка на слоя за абстракция на хардуер.
        DT_PPAD_EINVALID_KEY                                        = 25,  // Ключът е невалиден за дадена операция.
        DT_PPAD_EINVALID_PIN                                        = 26,  // Въведен е невалиден PIN код.
        DT_PPAD_EINVALID_REMAINDER                                  = 27,  // Остатъкът е невалиден. Това означава, че административният контролер е изпратил неправилен пакет за продължаване на операцията; Нито изпратените данни не съвпадат с това, което контролера е заявил да получи, нито заявката съвпада с това, което очаква, за да изпрати.
        DT_PPAD_ENOT_INITIALIZED                                    = 28,  // Външен вид не е инициализиран.
        DT_PPAD_ELIMIT_REACHED                                      = 29,  // Лимит е достигнат. Това е грешка само за сметател пакети.
        DT_PPAD_EINVALID_SEQUENCE                                   = 30,  // Невалидна последователност.
        DT_PPAD_ENOT_PERMITTED                                      = 31,  // Не е разрешено.
        DT_PPAD_ENO_TMK                                             = 32,  // Осъществяването на тази операция зависи от това дали има ключ на веригата.
        DT_PPAD_EWRONG_KEY                                          = 33,  // Грешен ключ. Възникне е при внедряване ключ PIN клавиатура в невалиден слот
        DT_PPAD_EDUPLICATE_KEY                                      = 34,  // Дублиране на ключ.
        DT_PPAD_EGENERAL_KEYBOARD                                   = 35,  // Въпросът не е в модул за криптиране, а в клавиатура, но е свързана с него.
        DT_PPAD_ENO_CALIBRATED_KEYBOARD                             = 36,  // Няма калибрирани клавиатури.
        DT_PPAD_EBUG_DETECTED_KEYBOARD                              = 37,  // Въпросът не е в криптиране, може да има намеса (наличие на буболечки) в клавиатурата.
        DT_PPAD_EDEVICE_BUSY                                        = 38,  // Устройството е заето. Опит за достъп до драйвера на устройството, което е в употреба, вече е запазена от друга програма.
        DT_PPAD_ESECURITY_TAMPERED_DEVICE                           = 39,  // Обаждай се на команди за сигурност, когато устройствени сигурност защита е деактивиран и неуспешен.
        DT_PPAD_EENCRYPTED_HEAD                                     = 40,  // Само DT_MSR_DATA и DT_BARCODE_DATA могат да бъдат шифровани като невалидни. В противен случай устройствен драйвер ще предотврати отговор с данни, които са криптирани, освен в случай, когато се случи грешка.
        DT_PPAD_EBUTTON_OK_PRESSED                                  = 41,  // Ключ за грешка, когато потребителят е натиснал клавиш "OK" при отсъствието на какъвто и да било отворен вход с PIN клавиатура събитие.
        DT_PPAD_EWRONG_PAN                                          = 42,  // Грешно Първичен акаунт номер. Първичен номер на картата не съвпада с възможност ограничение в слота.
        DT_PPAD_ENO_ENOUGH_MEMORY                                   = 43,  // Недостатъчна памет. Като се има предвид това няма често достатъчно хардуерни ресурси в ниска крайна устройства, е препоръчително да се провери, че опашка за обратни данни и други големи съвместно този код за грешка, когато се установява.
        DT_PPAD_EEMV                                                = 44,  // EMV грешка.
        DT_PPAD_ECRYPTOGRAPHIC                                      = 45,  // Криптографска грешка.
        DT_PPAD_ESOMETHING_RECEIVED                                 = 46,  // Нещо е получено и нищо повече. Това може да бъде определена като грешка, която в случай, че методът за нулиране устройство не е раздвижено, но няма какво да се получи.
        DT_PPAD_EWRONG_VERSION                                      = 47,  // Грешка в Microchip, което показва, че има грешна версия във вътрешните контроли. От външната страна на устройството, драйвер е в готовност, но това не е съвместимо с версията на DLL.
        DT_PPAD_EOUT_OF_PAPER                                       = 48,  // Излизане от хартия или командата е изпълнена, когато малко хартия е останала повече от 10%, но е остави парче хартия по-малко от един инч.
        DT_PPAD_EOVERHEATING                                        = 49,  // Устройствения печатен механизъм с печат е твърде горещо.
        DT_PPAD_EDEVICE_NOT_CONNECTED                               = 50,  // Устройството е отключено, но отделящият е счел нужно да даде този код за грешка, ако връзката между устройството и хоста не е установена.
        DT_PPAD_ECHIP_READER                                        = 51,  // Грешка в EMV смарт карта на четеца.
        DT_PPAD_EEND_OF_DAY_NEEDED                                  = 52,  // Счетоводен за период е пълна и трябва да се направи край на ден.
    }

    /// <summary>
    /// Chip errors occupy 0x8003 to 0x8046 with gaps (0x8004 to 0x800B and 0x800D to 0x8031). The
    /// single contactless error is 0x9001. All values fit in 16 bits.
    /// </summary>
    public enum PЕErrors {
        PAY_CHIP_ERR_NO_COMMON_APPLICATION                          = 0x8003,  // 32 771
        PAY_CHIP_ERR_BLOCKED_APPLICATION                            = 0x800C,  // 32 780
        PAY_CHIP_ERR_FAILURE                                        = 0x8032,  // 32 818
        PAY_CHIP_ERR_NO_DATA_FOUND                                  = 0x8033,  // 32 819
        PAY_CHIP_ERR_SYSTEM_ERROR                                   = 0x8034,  // 32 820
        PAY_CHIP_ERR_DATA_FORMAT_ERROR                              = 0x8035,  // 32 821
        PAY_CHIP_ERR_INVALID_ATR                                    = 0x8036,  // 32 822
        PAY_CHIP_ERR_ABORT_TRANSACTION                              = 0x8037,  // 32 823
        PAY_CHIP_ERR_APPLICATION_NOT_FOUND                          = 0x8038,  // 32 824
        PAY_CHIP_ERR_INVALID_APPLICATION                            = 0x8039,  // 32 825
        PAY_CHIP_ERR_ERROR_IN_APPLICATION                           = 0x803A,  // 32 826
        PAY_CHIP_ERR_CARD_BLOCKED                                   = 0x803B,  // 32 827
        PAY_CHIP_ERR_NO_SCRIPT_LOADED                               = 0x803C,  // 32 828
        PAY_CHIP_ERR_TAG_NOT_FOUND                                  = 0x803D,  // 32 829
        PAY_CHIP_ERR_INVALID_TAG                                    = 0x803E,  // 32 830
        PAY_CHIP_ERR_INVALID_LENGTH                                 = 0x803F,  // 32 831
        PAY_CHIP_ERR_INVALID_HASH                                   = 0x8040,  // 32 832
        PAY_CHIP_ERR_INVALID_KEY                                    = 0x8041,  // 32 833
        PAY_CHIP_ERR_NO_MORE_KEYS                                   = 0x8042,  // 32 834
        PAY_CHIP_ERR_EMV_ERROR_AC_PROCESS                           = 0x8043,  // 32 835
        PAY_CHIP_ERR_EMV_ERROR_AC_DENIED                            = 0x8044,  // 32 836
        PAY_CHIP_ERR_NO_CURRENT_METHOD                              = 0x8045,  // 32 837
        PAY_CHIP_ERR_RESULT_ALREADY_LOADED                          = 0x8046,  // 32 838
        PAY_CL_ERR_INVALID_IAD                                      = 0x9001   // 36 865
    }

    /// <summary>
    /// APPROVED is 0, so a result that is never assigned reads as approved. Assign the received
    /// value explicitly before checking it.
    /// </summary>
    public enum TRANSACTION_RESULT {
        APPROVED    = 0,
        DECLINED    = 1,
        ERROR       = 2,
        TRY_OTHER_IF= 3,
        TRY_AGAIN   = 4
    }

    /// <summary>
    /// UNKNOWN is -1 and 0 has no member. The numbers 3, 4, 8 and 11 to 13 are also unnamed.
    /// </summary>
    enum BoricaTransactionType {
        PURCHASE                    = 1,
        PURCHASE_CASHBACK           = 2,
        AUTHORIZATION               = 5,
        PURCHASE_CODE               = 6,
        VOID_PURCHASE               = 7,
        VOID_AUTHORIZATION          = 9,
        END_OF_DAY                  = 10,
        TEST_CONNECTION             = 14,
        TERMINAL_UPDATE             = 15,
        UNKNOWN                     = -1
    }

    /// <summary>
    /// Numbered from 1 and separately from CONTACTLESS_CARD_SCHEME. An unassigned field holds 0,
    /// which names no scheme.
    /// </summary>
    enum CARD_SCHEME {
        BOR_ISS_ID_BORICA           = 1,
        BOR_ISS_ID_VISA             = 2,
        BOR_ISS_ID_MASTERCARD       = 3,
        BOR_ISS_ID_MAESTRO          = 4,
        BOR_ISS_ID_AMEX             = 5,
        BOR_ISS_ID_DINERS_CLUB      = 6,
        BOR_ISS_ID_JCB              = 7,
        BOR_ISS_ID_AMEX_PIN         = 8,
        BOR_ISS_ID_BCARD            = 9
    }

    /// <summary>
    /// Values 0x05 to 0x09 are unassigned and ALL_RECORDS_AS_EVENTS is 0x0A. The zero held by an
    /// unassigned field names no record type.
    /// </summary>
    enum TransactionRecordType {
        FIRST_RECORD = 0x01,
        NEXT_RECORDS = 0x02,
        LAST_RECORDS = 0x03,
        PREVIOUS_RECORDS = 0x04,
        ALL_RECORDS_AS_EVENTS = 0x0A
    }
}
