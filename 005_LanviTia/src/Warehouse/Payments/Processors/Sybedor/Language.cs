using System.Collections.Generic;

namespace Warehouse.Payments.Processors.Sybedor
{
    /// <summary>
    /// Static lookup tables of display text for this processor. Every row holds English in column 0
    /// and Bulgarian in column 1, and the single static language field picks the column for every
    /// lookup. A third language would need a new column in every row of all four tables. Without
    /// it, lookups that use the new index throw.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// These values are used directly as array column indexes, not only as labels, so they must
        /// match the column order of every table below.
        /// </summary>
        public static uint LANG_ENGLISH = 0;
        public static uint LANG_BULGARIAN = 1;

        /// <summary>
        /// Text comes out in Bulgarian until SetLanguage is called. The field is shared
        /// process-wide, so a change affects every later lookup from every caller.
        /// </summary>
        private static uint language = LANG_BULGARIAN;

        /// <summary>
        /// Callers must pass 0 or 1. The value is stored without a range check, and any value above
        /// 1 makes Get, GetPinPadError, GetPaymentEngineError and GetBorica throw
        /// IndexOutOfRangeException. The dictionary getters still return an empty string for keys
        /// they do not contain.
        /// </summary>
        public static void SetLanguage(int index)
        {
            // A negative index wraps around when cast to uint. For example, -1 is stored as
            // 4294967295, which is past the last column of every row.
            language = (uint)index;
        }

        /// <summary>
        /// Collapses the stored value to 0 or 1. 0 reports English and every other value reports
        /// Bulgarian.
        /// </summary>
        public static int GetCurrentLanguage()
        {
            // A stored 5 is reported here as 1, even though lookups with 5 would throw. The result
            // therefore cannot tell whether the current setting is in range.
            switch(language)
            {
                case 0:
                    return 0;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Returns an empty string when the key has no entry. An empty result does not always mean
        /// the key is missing, because UI.TransactionComplete holds an empty Bulgarian text.
        /// </summary>
        public static string Get(UI index)
        {
            // This guard turns a missing key into an empty string instead of a
            // KeyNotFoundException.
            if (Text.ContainsKey(index))
                return Text[index][language];
            else
                return "";
        }

        /// <summary>
        /// Keyed by PPErrors. A code with no entry here reads as an empty string through
        /// GetPinPadError. readonly fixes only the reference: entries can still be added or
        /// replaced through this public dictionary at runtime.
        /// </summary>
        public static readonly Dictionary<PPErrors, string[]> PinPError = new Dictionary<PPErrors, string[]>
        {
            { PPErrors.DT_ENONE, new string[] { "Operation successful", "Успешна операция" } },
            { PPErrors.DT_EGENERAL, new string[] { "General error / Unknown error", "Основна грешка" } },
            { PPErrors.DT_PPAD_EINVALID_COMMAND, new string[] { "Invalid command or subcommand code", "Невалидна команда" } },
            { PPErrors.DT_PPAD_EINVALID_PARAMETER, new string[] { "Invalid paremeter", "Невалиден параметър" } },
            { PPErrors.DT_PPAD_EINVALID_ADDRESS, new string[] { "Address is outside limits", "Адресът е извън границите" } },
            { PPErrors.DT_PPAD_EINVALID_VALUE, new string[] { "Value is outside limits", "Стойността е извън границите" } },
            { PPErrors.DT_PPAD_EINVALID_LENGTH, new string[] { "Length is outside limits", "Дължината е извън границите" } },
            { PPErrors.DT_PPAD_ENO_PERMISSION, new string[] { "The action is not permitted in current state", "Действието не е позволено в текущото състояние" } },
            { PPErrors.DT_PPAD_ENO_DATA, new string[] { "There is no data to be returned", "Няма данни" } },
            { PPErrors.DT_PPAD_ETIMEOUT, new string[] { "Timeout occured", "Край на зададеното време за изчакване (timeout)" } },
            { PPErrors.DT_PPAD_EINVALID_KEY_NUMBER, new string[] { "Invalid key number", "Невалиден номер на ключ" } },
            { PPErrors.DT_PPAD_EINVALID_KEY_ATTRIBUTES, new string[] { "Invalid key attributes (usage)", "Невалидни атрибути на ключа (usage)" } },
            { PPErrors.DT_PPAD_EINVALID_DEVICE, new string[] { "Calling of non-existing device", "Несъществуващо устройство" } },
            { PPErrors.DT_PPAD_ENOT_SUPPORTED, new string[] { "Operation not supported", "Операцията не се поддържа" } },
            { PPErrors.DT_PPAD_EPIN_LIMIT_EXCEEDED, new string[] { "Pin entering limit exceed", "Надхвърлен брой опити за въвеждане на ПИН" } },
            { PPErrors.DT_PPAD_EFLASH, new string[] { "Error in flash commands", "Грешка флаш памет" } },
            { PPErrors.DT_PPAD_EHARDWARE, new string[] { "Hardware error", "Хардуерна грешка" } },
            { PPErrors.DT_PPAD_EINVALID_CRC, new string[] { "Inalid CRC", "Невалиден CRC" } },
            { PPErrors.DT_PPAD_ECANCELLED, new string[] { "The button CANCEL is pressed", "Бутонът 'Cancel' е натиснат" } },
            { PPErrors.DT_PPAD_EINVALID_SIGNATURE, new string[] { "Invalid signature", "Невалиден подпис" } },
            { PPErrors.DT_PPAD_EINVALID_HEADER, new string[] { "Invalid data in header", "Неалидни данни в header-a" } },
            { PPErrors.DT_PPAD_EINVALID_PASSWORD, new string[] { "Incorrent password", "Грешна парола" } },
            { PPErrors.DT_PPAD_EINVALID_KEY_FORMAT, new string[] { "Invalid key format", "Невалиден формат на ключа" } },
            { PPErrors.DT_PPAD_ESCR, new string[] { "Error in smart card reader", "Грешка в SCR(smart card reader)" } },
            { PPErrors.DT_PPAD_EHAL, new string[] { "Error code is returned from HAL functions", "Кодът на грешка е върнат от HAL функциите" } },
            { PPErrors.DT_PPAD_EINVALID_KEY, new string[] { "Invalid key (or missing)", "Невалиден или липсващ ключ" } },
            { PPErrors.DT_PPAD_EINVALID_PIN, new string[] { "The PIN length is <4 or >12", "Дължината на PIN е <4 или >12" } },
            { PPErrors.DT_PPAD_EINVALID_REMAINDER, new string[] { "Issuer or ICC key invalid remainder length", "Невалидна дължина на ключ на картоиздател" } },
            { PPErrors.DT_PPAD_ENOT_INITIALIZED, new string[] { "Not initialized", "Неинициализиран" } },
            { PPErrors.DT_PPAD_ELIMIT_REACHED, new string[] { "Limit reached", "Достигнат край" } },
            { PPErrors.DT_PPAD_EINVALID_SEQUENCE, new string[] { "Invalid sequence", "Невалидна последователност" } },
            { PPErrors.DT_PPAD_ENOT_PERMITTED, new string[] { "The action is not permitted", "Действието не е позволено" } },
            { PPErrors.DT_PPAD_ENO_TMK, new string[] { "TMK is not loaded. The action cannot be executed", "Липсва ТМК. Действието не може да бъде изпълнено" } },
            { PPErrors.DT_PPAD_EWRONG_KEY, new string[] { "Wrong key format", "Грешен формат на ключ" } },
            { PPErrors.DT_PPAD_EDUPLICATE_KEY, new string[] { "Duplicated key", "Дублиран ключ" } },
            { PPErrors.DT_PPAD_EGENERAL_KEYBOARD, new string[] { "General keyboard error", "Грешка в клавиатурата" } },
            { PPErrors.DT_PPAD_ENO_CALIBRATED_KEYBOARD, new string[] { "The keyboard is no calibrated", "Клавиатурата не е калибрирана" } },
            { PPErrors.DT_PPAD_EBUG_DETECTED_KEYBOARD, new string[] { "Keyboard bug detected", "Засечен е проблем с клавиатурата" } },
            { PPErrors.DT_PPAD_EDEVICE_BUSY, new string[] { "The device is busy, try again", "Устройството е заето,опитайте по - късно" } },
            { PPErrors.DT_PPAD_ESECURITY_TAMPERED_DEVICE, new string[] { "the devicete in security tampered", "Устройството е подправено" } },
            { PPErrors.DT_PPAD_EENCRYPTED_HEAD, new string[] { "Error in encrypted head", "Грешка в криптираната глава" } },
            { PPErrors.DT_PPAD_EBUTTON_OK_PRESSED, new string[] { "the button 'OK' is pressed", "Бутонът 'ОК' е натиснат" } },
            { PPErrors.DT_PPAD_EWRONG_PAN, new string[] { "Wrong PAN", "Грешен PAN" } },
            { PPErrors.DT_PPAD_ENO_ENOUGH_MEMORY, new string[] { "No enought memory", "Недостатъчно памет" } },
            { PPErrors.DT_PPAD_EEMV, new string[] { "Some EMV error", "EMV грешка" } },
            { PPErrors.DT_PPAD_ECRYPTOGRAPHIC, new string[] { "Cryptographic error", "Криптираща грешка" } },
            { PPErrors.DT_PPAD_ESOMETHING_RECEIVED, new string[] { "Something is received", "Нещо е получено" } },
            { PPErrors.DT_PPAD_EWRONG_VERSION, new string[] { "Wrong version. Update to old firmware for example", "Грешна версия" } },
            { PPErrors.DT_PPAD_EOUT_OF_PAPER, new string[] { "Printer is out of paper", "Няма хартия в принтера" } },
            { PPErrors.DT_PPAD_EOVERHEATING, new string[] { "Printer is overheating", "Принтерът прегрява" } },
            { PPErrors.DT_PPAD_EDEVICE_NOT_CONNECTED, new string[] { "The device is not connected", "Устройството не е свързано" } },
            { PPErrors.DT_PPAD_ECHIP_READER, new string[] { "Use the chip reader", "Изпозлвайте четеца на чипа" } },
            { PPErrors.DT_PPAD_EEND_OF_DAY_NEEDED, new string[] { "End of day needed", "Моля,приключете деня" } },
        };

        /// <summary>
        /// Same contract as Get: the text for the current language, or an empty string when the
        /// code has no entry.
        /// </summary>
        public static string GetPinPadError(PPErrors index)
        {
            if (PinPError.ContainsKey(index))
                return PinPError[index][language];
            else
                return "";
        }

        /// <summary>
        /// Same two-column layout as PinPError, keyed by PЕErrors. A missing code reads as an empty
        /// string through GetPaymentEngineError.
        /// </summary>
        public static readonly Dictionary<PЕErrors, string[]> PaymentEngineError = new Dictionary<PЕErrors, string[]>
        {
            { PЕErrors.PAY_CHIP_ERR_NO_COMMON_APPLICATION, new string[] { "No common application", "Няма апликация" } },
            { PЕErrors.PAY_CHIP_ERR_BLOCKED_APPLICATION, new string[] { "Blocked application", "Блокирана апликация" } },
            { PЕErrors.PAY_CHIP_ERR_FAILURE, new string[] { "Error failure", "Неизправност" } },
            { PЕErrors.PAY_CHIP_ERR_NO_DATA_FOUND, new string[] { "No data found", "Няма данни" } },
            { PЕErrors.PAY_CHIP_ERR_SYSTEM_ERROR, new string[] { "System error", "Системна грешка" } },
            { PЕErrors.PAY_CHIP_ERR_DATA_FORMAT_ERROR, new string[] { "Data format error", "Грешка в данните" } },
            { PЕErrors.PAY_CHIP_ERR_INVALID_ATR, new string[] { "Invalid ATR", "Невалиден ATR" } },
            { PЕErrors.PAY_CHIP_ERR_ABORT_TRANSACTION, new string[] { "Transaction aborted", "Отказана транзакция" } },
            { PЕErrors.PAY_CHIP_ERR_APPLICATION_NOT_FOUND, new string[] { "Application not found", "Няма аппликация" } },
            { PЕErrors.PAY_CHIP_ERR_INVALID_APPLICATION, new string[] { "Invalid application", "Невалидна апликация" } },
            { PЕErrors.PAY_CHIP_ERR_ERROR_IN_APPLICATION, new string[] { "Error inо application", "Грешка в апликацията" } },
            { PЕErrors.PAY_CHIP_ERR_CARD_BLOCKED, new string[] { "Card blocked", "Картата е блокирана" } },
            { PЕErrors.PAY_CHIP_ERR_NO_SCRIPT_LOADED, new string[] { "No script loaded", "Не е зареден скрипт" } },
            { PЕErrors.PAY_CHIP_ERR_TAG_NOT_FOUND, new string[] { "Tag not found", "Не е намерен тага" } },
            { PЕErrors.PAY_CHIP_ERR_INVALID_TAG, new string[] { "Invalid tag", "Невалиден таг" } },
            { PЕErrors.PAY_CHIP_ERR_INVALID_LENGTH, new string[] { "Invalid length", "Невалидна дължина" } },
            { PЕErrors.PAY_CHIP_ERR_INVALID_HASH, new string[] { "Invalid hash", "Невалиден хеш" } },
            { PЕErrors.PAY_CHIP_ERR_INVALID_KEY, new string[] { "Inalid key", "Невалиден ключ" } },
            { PЕErrors.PAY_CHIP_ERR_NO_MORE_KEYS, new string[] { "No more keys", "Няма повече ключове" } },
            { PЕErrors.PAY_CHIP_ERR_EMV_ERROR_AC_PROCESS, new string[] { "Error generating application cryptogram", "EMV грешка в генерирането на криптограма" } },
            { PЕErrors.PAY_CHIP_ERR_EMV_ERROR_AC_DENIED, new string[] { "EMV error application denied", "EMV грешка: отказана апликация" } },
            { PЕErrors.PAY_CHIP_ERR_NO_CURRENT_METHOD, new string[] { "No current method", "Няма текущ метод" } },
            { PЕErrors.PAY_CHIP_ERR_RESULT_ALREADY_LOADED, new string[] { "Result already loaded", "Резултатът вече е зареден" } },
        };

        /// <summary>
        /// Same contract as Get: the text for the current language, or an empty string when the
        /// code has no entry.
        /// </summary>
        public static string GetPaymentEngineError(PЕErrors index)
        {
            if (PaymentEngineError.ContainsKey(index))
                return PaymentEngineError[index][language];
            else
                return "";
        }

        /// <summary>
        /// The ReceiptDailyReport rows hold the same Cyrillic text in both columns, so those
        /// receipt lines read the same whichever language is selected. UI.TransactionComplete has
        /// an empty Bulgarian column, so Get returns an empty string for it when Bulgarian is
        /// selected.
        /// </summary>
        public static readonly Dictionary<UI, string[]> Text = new Dictionary<UI, string[]>
        {
            { UI.Amount, new string[] { "Amount", "Сума" } },
            { UI.Cash, new string[] { "Cash", "Пари в брой" } },
            { UI.Withdraw, new string[] { "Withdraw Cash", "Теглене брой" } },
            { UI.Service, new string[] { "Service", "Сервиз" } },
            { UI.Code, new string[] { "Code", "Код" } },
            { UI.Reference, new string[] { "Reference", "Реф.No" } },
            { UI.EnterPIN, new string[] { "Enter PIN code", "Въведете ПИН код" } },
            { UI.SetPINDescription, new string[] { "This PIN code will be used to protect the selected operation", "Този ПИН код ще бъде използван за защита на избраната операция" } },
            { UI.EnterPINDescription, new string[] { "To access this operation you must enter PIN code", "За да достъпите тази операция въведете зададения ПИН код" } },
            { UI.DeletePINDescription, new string[] { "To remove PIN code protection you must enter the current PIN code", "За да премахнете ПИН кода от тази операция въведете съществуващия" } },

            { UI.EnterAmount, new string[] { "Enter amount", "Въведете сума" } },
            { UI.EnterCash, new string[] { "Enter cash", "Въведете пари в брой" } },
            { UI.EnterService, new string[] { "Enter service", "Въведете сервиз" } },
            { UI.EnterReference, new string[] { "Enter reference number RRN", "Въведете референтен номер RRN" } },
            { UI.EnterCode, new string[] { "Enter authorization code", "Въведете авторизационен код" } },
            { UI.ErrorOperationFailed, new string[] { "Operation failed", "Възникнала грешка" } },
            { UI.Success, new string[] { "Success", "Успешно изпълнение" } },
            { UI.Error, new string[] { "Error", "Грешка" } },
            { UI.InvalidArgument, new string[] { "Invalid argument", "Невалиден параметър" } },
            { UI.TransactionComplete, new string[] { "Transaction complete", "" } },
            { UI.TransactionFailed, new string[] { "Transaction failed", "Грешка в транзакцията" } },
            { UI.Language, new string[] { "Language", "Език" } },
            { UI.LoyaltyBalance, new string[] { "Balance", "Баланс" } },
            { UI.ReportLoyaltyBalance, new string[] { "Loyalty Balance", "Лоялни клиенти баланс" } },

            { UI.ReportDailyTransactions, new string[] { "Daily Transactions", "Транзакции за деня" } },
            { UI.ReportDailyReport, new string[] { "Daily Report", "Дневен отчет" } },
            { UI.ReportDailyReportExtended, new string[] { "Daily Report (Extended)", "Дневен отчет (Разширен)" } },
            { UI.ReportDailyClosure, new string[] { "Daily Closure", "Приключване на ден" } },

            { UI.TransactionPurchase, new string[] { "Purchase", "ПОКУПКА" } },
            { UI.TransactionPurchaseCashback, new string[] { "Purchase Cashback", "ПОКУПКА СЪС СЕРВИЗ" } },
            { UI.TransactionPurchaseReference, new string[] { "Purchase Reference", "ПОКУПКА СЪС СПРАВКА" } },
            { UI.TransactionCashAdvance, new string[] { "Cash Advance", "ТЕГЛЕНЕ В БРОЙ" } },
            { UI.TransactionAuthorization, new string[] { "Authorization", "АВТОРИЗАЦИЯ" } },
            { UI.TransactionPurchaseCode, new string[] { "Purchase Code", "ПОКУПКА С КОД" } },
            { UI.TransactionVoidPurchase, new string[] { "Void Purchase", "АНУЛИРАНЕ НА ПОКУПКА" } },
            { UI.TransactionVoidCashAdvance, new string[] { "Void Cash Advance", "АНУЛ. НА ТЕГЛЕНЕ" } },
            { UI.TransactionVoidAuthorization, new string[] { "Void Authorization", "АНУЛ. НА АВТОРИЗАЦИЯ" } },
            { UI.TransactionEndOfDay, new string[] { "End Of Day", "КРАЙ НА ДЕН" } },
            { UI.TransactionLoyaltyBalance, new string[] { "Loyalty Balance", "БАЛАНС ЛОЯЛНОСТ" } },
            { UI.TransactionLoyaltySpend, new string[] { "Loyalty Spend", "ПОКУПКА С ТОЧКИ" } },
            { UI.TransactionVoidLoyaltySpend, new string[] { "Void Loyalty Spend", "АНУЛИРАНЕ С ТОЧКИ" } },
            { UI.TransactionTestConnection, new string[] { "Test Connection", "ТЕСТ НА ВРЪЗКА" } },
            { UI.TransactionTerminalUpdate, new string[] { "Terminal Update", "ОБНОВЯВАНЕ НА ПАРАМЕТРИ" } },
            { UI.TransactionUnknown, new string[] { "Unknown", "НЕПОЗНАТА" } },

            { UI.ReceiptBorica, new string[] { "BORICA", "БОРИКА" } },
            { UI.ReceiptAmount, new string[] { "AMOUNT", "СУМА" } },
            { UI.ReceiptPoints, new string[] { "POINTS", "БРОЙ ТОЧКИ" } },
            { UI.ReceiptTerminal, new string[] { "Terminal", "Терминал" } },
            { UI.ReceiptCard, new string[] { "Card", "Карта" } },
            { UI.ReceiptVoid, new string[] { "VOID", "АНУЛИРАНЕ" } },
            { UI.ReceiptLoyalty, new string[] { "LOYALTY", "ЛОЯЛНОСТ" } },
            { UI.ReceiptSignatureLine0, new string[] { "Merchant signature", "Подпис на търговеца" } },
            { UI.ReceiptSignatureLine1, new string[] { "Cardholder signature", "Подпис на картодържателя" } },
            { UI.ReceiptSignatureLine2, new string[] { "Please use my account", "Моля задължете моята сметка" } },
            { UI.ReceiptSignatureLine3, new string[] { "SIGNATURE IS NOT REQUIRED!", "НЕ СЕ ИЗИСКВА ПОДПИС!" } },
            { UI.ReceiptDailyReportAmounts1, new string[] { "СУМИ ПО ТРАНЗАКЦИИ", "СУМИ ПО ТРАНЗАКЦИИ" } },
            { UI.ReceiptDailyReportAmounts2, new string[] { "СУМИ ПО КАРТИ", "СУМИ ПО КАРТИ" } },
            { UI.ReceiptDailyReportPurchase, new string[] { "ПОКУПКА", "ПОКУПКА" } },
            { UI.ReceiptDailyReportVoid, new string[] { "АНУЛИРАНЕ", "АНУЛИРАНЕ" } },
            { UI.ReceiptDailyReportWithdraw, new string[] { "ПАРИ В БРОЙ", "ПАРИ В БРОЙ" } },
            { UI.ReceiptDailyReportPurchaseWithdraw, new string[] { "ПОК.+ПАРИ БР.", "ПОК.+ПАРИ БР." } },
            { UI.ReceiptDailyReportBalance, new string[] { "БАЛАНС", "БАЛАНС" } },
            { UI.ReceiptFooterLine1, new string[] { "THANK YOU", "БЛАГОДАРИМ ВИ" } },
            { UI.ReceiptFooterLine2, new string[] { "Please keep the receipt", "Моля запазете разписката" } },
            { UI.ReceiptFooterLine3, new string[] { "For check up", "За справка" } },

            { UI.TransactionApproved, new string[] { "TRANSACTION APPROVED", "ОДОБРЕНА ТРАНЗАКЦИЯ" } },
            { UI.TransactionRejected, new string[] { "TRANSACTION REJECTED", "ОТХВЪРЛЕНА ТРАНЗАКЦИЯ" } },
            { UI.TransactionError, new string[] { "TRANSACTION ERROR", "ТРАНЗАКЦИОННА ГРЕШКА" } },
            { UI.TransactionErrorMessage, new string[] { "Error message", "Съобщение за грешка" } },
            { UI.Progress, new string[] { "Operation in progress\nPlease wait...", "Моля, изчакайте..." } },
            { UI.ErrorNoPrinter, new string[] { "No printer connected", "Не е открит принтер" } },
            { UI.PrintReceipt, new string[] { "Print receipt", "Печат" } },
            { UI.TransactionView, new string[] { "Transaction View", "Преглед Транзакция" } },

            { UI.SettingsLanguage, new string[] { "Language", "Език" } },
            { UI.PinCode, new string[] { "PIN code", "ПИН код" } },

            { UI.PrintHanged, new string[] { "Some transactions were delayed and executed after, do you want to print them now?", "Някои транзакции не са били забавени и извършени в последствие, желаете ли да ги отпечатате?" } },
            { UI.YesMessage, new string[] { "Yes", "Да" } },
            { UI.NoMessage, new string[] { "No", "Не" } },
            { UI.WarningMessage, new string[] { "Warning", "Внимание" } },

        };

        /// <summary>
        /// The row position is the code. GetBorica uses its argument directly as the row index, so
        /// inserting, removing or reordering a row changes the meaning of every code after it. The
        /// repeated "Rejected transaction" rows fill positions that keep the later rows aligned.
        /// There are 100 rows, so indexes 0 to 99 are valid. For example, index 0 gives "Approved
        /// transaction" and index 13 gives "Invalid amount". A rectangular array needs every row to
        /// have exactly two columns, so a row missing a translation does not compile.
        /// </summary>
        public static string[,] BoricaErrors = {
            {"Approved transaction", "Одобрена транзакция"},
            {"Refer to card issuer", "Обърнете се съм картоиздателя"},
            {"Refer to card issuer", "Обърнете се съм картоиздателя"},
            {"Invalid merchant", "Невалиден търговец"},
            {"Pick up the card", "Картата да бъде задържана"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Technical problem", "Технически проблем"},
            {"Pick up the card", "Картата да бъде задържана"},
            {"Transaction is approved after addition cardholder verification", "Транзакцията да бъде одобрена след допълнителна автентикация на картодържателите"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Invalid transaction", "Невалидна транзакция"},
            {"Invalid amount", "Неправилна сума"},
            {"Invalid card number", "Невалиден номер на карта"},
            {"Unable to route to issuer host", "Невъзможно пренасочване към системата на издателя"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"No record in file", "Не се открива запис във файл"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"The file is temporary unaccessible", "Файлът временно не е достъпен"},
            {"Rejected transaction", "Отказана транзакция"},
            {"The message contained format error", "Грешка във формата на съобщението"},
            {"The issuer host was signed off", "Издателя не е наличен"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Expired card", "Картата е с изтекъл срок"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Restricted card. Pick up the card", "Забранена карта. Картата да бъде задържана"},
            {"Pick up the card and call security department", "Картата да бъде задържана и да се уведоми охраната"},
            {"Allowable PIN tries exceeded", "Надхвърлен максимален брой ПИН опити"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Lost card. Pick up the card", "Загубена карта. Картата да бъде задържана"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Stolen card. Pick up the card", "Открадната карта. Картата да бъде задържана"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Insufficient funds", "Недостатъчна наличност"},
            {"No checking account", "Няма номер на сметка"},
            {"No savings account", "Няма спестовна сметка"},
            {"Expired card", "Картата е с изтекъл срок"},
            {"Incorrect PIN", "Грешен ПИН"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Transaction is not permitted to cardholder", "Транзакцията не е разрешена за картодържателя"},
            {"Transaction is not permitted to terminal", "Транзакцията не е разрешена за терминала"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Exceeds withdraw amount limit", "Изчерпан лимит"},
            {"Restricted card. Pick up the card", "Забранена карта. Картата да бъде задържана"},
            {"Security violation", "Нарушена сигурност"},
            {"Original amount is incorrect", "Неправилна стойност за сума"},
            {"Exceeds withdraw frequency limit", "Надхвърлен допустим брой транзакции"},
            {"Pick up the card and call security department", "Картата да бъде задържана и да се уведоми охраната"},
            {"Pick up the card and call security department", "Картата да бъде задържана и да се уведоми охраната"},
            {"Response received too late", "Късно получен отговор"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Allowable number of PIN tries exceeded", "Надхвърлен максимален брой ПИН опити"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Issuer does not part. in the service", "Издателят не поддържа услугата"},
            {"Account balance is unavailable", "Балансът по сметка не е наличен"},
            {"Unacceptable PIN", "Недостъпен ПИН"},
            {"Network error", "Грешка в мрежата"},
            {"PIN cryptographic error", "Грешка в криптирането на ПИН"},
            {"Timeout", "Таймаут"},
            {"Communication failed", "Комуникационна грешка"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Account number, address or CVVS2 verification", "Провери сметка, адрес или CVV2"},
            {"PIN validation not possible", "Невъзможна проверка на ПИН"},
            {"Partial approved transaction", "Частично одобрена транзакция"},
            {"Cryptographic error", "Критографска грешка"},
            {"Authentication failed", "Грешка при автентикация"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Issuer is inoperative", "Издателя не е наличен"},
            {"Issuer is inoperative", "Издателя не е наличен"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Duplicate transaction", "Дублирана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"System malfunction", "Грешка в системата"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
            {"Rejected transaction", "Отказана транзакция"},
        };

        /// <summary>
        /// Unlike the dictionary getters, this has no empty-string fallback. An index below 0 or
        /// above 99 throws IndexOutOfRangeException, and so does a stored language above 1.
        /// </summary>
        public static string GetBorica(int index)
        {
            string s = BoricaErrors[index, language];
            return s;
        }
    }
}
