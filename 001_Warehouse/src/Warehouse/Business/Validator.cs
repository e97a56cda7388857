/*
 * Provides static checks for user-entered settings: whether a string can form a URI, and whether a
 * semicolon-separated list of banknote and coin values parses and matches the allowed
 * denominations.
 */
namespace Warehouse.Business
{
    using System;

    public static class Validator
    {
        public static bool IsInternetAddressValid( string internetAddress )
        {
            Uri result;
            // RelativeOrAbsolute accepts relative references as well, so a short word passes. A
            // null input gives false.
            return Uri.TryCreate(internetAddress, UriKind.RelativeOrAbsolute, out result);
        }

        public static bool IsBankNotesAndCoinsValid(string bankNotesAndCoins)
        {
            if (string.IsNullOrWhiteSpace(bankNotesAndCoins))
            {
                return false;
            }

            // Empty entries are removed, so "5;;10" is checked as "5" and "10".
            var notesAndCoins = bankNotesAndCoins.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            // An input such as ";;" is not blank but leaves no entries after splitting, so it is
            // rejected here.
            if (notesAndCoins.Length == 0)
            {
                return false;
            }

            foreach (var value in notesAndCoins)
            {
                double result;
                
                if (!Entities.Currency.TryParseExpression(value, out result, Entities.PriceType.Sale))
                {
                    return false;
                }

                // Each parsed value must be present in
                // ConfigurationHolderBase.AllowedBankNotesAndCoins. One value that is not listed
                // fails the whole input.
                if (!ConfigurationHolderBase.AllowedBankNotesAndCoins.Contains(result))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
