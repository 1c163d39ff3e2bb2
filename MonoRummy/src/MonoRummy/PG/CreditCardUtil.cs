/*
 * Cleans, classifies and checks card input for payment forms. A card number is first reduced to
 * digits. It is then matched against the ordered _cardTypeInfo table, where the first row whose
 * length and prefix both fit names the card type. That type's rows then decide whether the Luhn
 * checksum runs and which CVC lengths pass. Expiry text is parsed as a month and year and compared
 * with the first day of the current month, and helpers regroup digits and widen two-digit years.
 */
using MonoRummy.Global;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace MonoRummy.PG
{
    public class CreditCardUtil
    {
        public static string CODE_PATTERN = "([0-9]{0,4})|([0-9]{4}-)+|([0-9]{4}-[0-9]{0,4})+";

        public static string EXP_PATTERN = "^((0[1-9])|(1[0-2]))//((2009)|(20[1-2][0-9]))$";

        #region "Card Validation for CVC"

        private const int CC_LEN_FOR_TYPE = 4;
        private const string expiryFormat = "MM/yyyy";

        /// <summary>
        /// Grouping regex shared by most rows: runs of one to four digits.
        /// </summary>
        private const string defaultFormat = "(\\d{1,4})";

        /// <summary>
        /// Rows are scanned in order, and the first row whose Length equals the number's length and
        /// whose Pattern matches wins, so narrower prefixes must stay above broader ones. For
        /// example, a 16-digit number starting 4026 is visaelectron rather than VISA, and one
        /// starting 55 is MasterCard even though the rupay row would also match. A type with
        /// several lengths needs one row per length; Amex has two 15-digit rows that differ only in
        /// CvcLength.
        /// </summary>
        private static CardTypeInfo[] _cardTypeInfo = new CardTypeInfo[]{
            new CardTypeInfo("^4(026|17500|405|508|844|91[37])", defaultFormat, 16, 3, CardType.visaelectron,true),
            new CardTypeInfo("^(5(018|0[23]|[68])|6(39|7))", defaultFormat, 12, 3, CardType.maestro,true),
            new CardTypeInfo("^(5(018|0[23]|[68])|6(39|7))", defaultFormat, 13, 3, CardType.maestro,true),
            new CardTypeInfo("^(5(018|0[23]|[68])|6(39|7))", defaultFormat, 14, 3, CardType.maestro,true),
            new CardTypeInfo("^(5(018|0[23]|[68])|6(39|7))", defaultFormat, 15, 3, CardType.maestro,true),
            new CardTypeInfo("^(5(018|0[23]|[68])|6(39|7))", defaultFormat, 16, 3, CardType.maestro,true),
            new CardTypeInfo("^(5(018|0[23]|[68])|6(39|7))", defaultFormat, 17, 3, CardType.maestro,true),
            new CardTypeInfo("^(5(018|0[23]|[68])|6(39|7))", defaultFormat, 18, 3, CardType.maestro,true),
            new CardTypeInfo("^(5(018|0[23]|[68])|6(39|7))", defaultFormat, 19, 3, CardType.maestro,true),
            new CardTypeInfo("^600", defaultFormat, 16, 3, CardType.forbrugsforeningen,true),
            new CardTypeInfo("^5019", defaultFormat, 16, 3, CardType.dankort,true),
            new CardTypeInfo("^(4)", defaultFormat, 16, 3, CardType.VISA,true),
            new CardTypeInfo("^(4)", defaultFormat, 13, 3, CardType.VISA,true),
            new CardTypeInfo("^5[1-5]", defaultFormat, 16, 3, CardType.MasterCard,true),
            new CardTypeInfo("^3[47]", "(\\d{1,4})(\\d{1,6})?(\\d{1,5})?",15, 3, CardType.Amex,true),
            new CardTypeInfo("^3[47]", "(\\d{1,4})(\\d{1,6})?(\\d{1,5})?", 15, 4, CardType.Amex,true),
            new CardTypeInfo("^(36|38|30[0-5])", defaultFormat, 14, 3, CardType.DinersClub,true),
            new CardTypeInfo("^(6011|65|64[4-9]|622)", defaultFormat, 16, 3, CardType.Discover,true),
            new CardTypeInfo("^62", defaultFormat, 16,3, CardType.unionpay,false ),
            new CardTypeInfo("^62", defaultFormat, 17,3, CardType.unionpay,false ),
            new CardTypeInfo("^62", defaultFormat, 18,3, CardType.unionpay,false ),
            new CardTypeInfo("^62", defaultFormat, 19,3, CardType.unionpay,false ),
            new CardTypeInfo("^35", defaultFormat, 16, 3,CardType.JCB,true),
            new CardTypeInfo("^(2014|2149)", defaultFormat, 15, 3,CardType.enRoute,true),
            new CardTypeInfo("^(60|50|65|55|69)",defaultFormat, 16, 3,CardType.rupay,true)
        };

        #endregion


        #region Card data

        /// <summary>
        /// Removes every character outside 0-9, so "4111-1111 1111" becomes "411111111111".
        /// </summary>
        public static string keepNumbersOnly(string s)
        {
           return Regex.Replace(s, "[^0-9]", "");
        }

        /// <summary>
        /// First drops everything except word characters, whitespace and hyphens, then drops
        /// hyphens and underscores, so "ab-c_d!" becomes "abcd" while spaces survive; null or empty
        /// input returns null.
        /// </summary>
        public static String removeSpecialCharacters(string input)
        {
            string result = null;
            if (!string.IsNullOrEmpty(input))
            {
                result = Regex.Replace(Regex.Replace(input, "[^\\w\\s-]", ""), "[-_]", "");
            }
            return result;
        }

        /// <summary>
        /// char.IsDigit accepts any Unicode decimal digit, not only 0-9; an empty string returns
        /// true.
        /// </summary>
        public static bool isDigitsOnly(String str)
        {
            int len = str.Length;
            for (int i = 0; i < len; i++)
            {
                if (!char.IsDigit(str[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///  Formats the code to add a space after each block of 4
        ///  digits.  This assumes that the number contains all digits, and
        ///  everything has been removed from before.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static String formatNumbersAsCode(String s)
        {
            int count = 0;
            String code = "";

            // A space follows every fourth character, so "12345678" first builds "1234 5678 ".
            for (int i = 0; i < s.Length; i++)
            {
                code += s[i];
                count++;

                if (count == 4)
                {
                    code += " ";
                    count = 0;
                }

            }

            // Trims the trailing space left when the length is a multiple of four; for empty
            // input, reading index -1 throws and the catch returns an empty string.
            try
            {
                if (code[code.Length - 1] == ' ')
                {
                    code = code.Substring(0, code.Length - 1);
                }
            }
            catch (Exception)
            {
                code = "";
            }


            return code;
        }

        /// <summary>
        /// Parses MM/yyyy text with the en-US culture, and the result always falls on day 1 because
        /// the format holds no day. On failure, TryParseExact leaves dt at default(DateTime), which
        /// equals DateTime.MinValue.
        /// </summary>
        public static DateTime cardExpiryVal(String str)
        {
            DateTime dt = DateTime.MinValue;

            CultureInfo provider = CultureInfo.InvariantCulture;
            provider = new CultureInfo("en-US");
            DateTime.TryParseExact(str, expiryFormat, provider, DateTimeStyles.None, out dt);
            return dt;
        }

        /// <summary>
        /// Prefixes the first two digits of the current year, so while the current year starts with
        /// "20", "27" becomes "2027" and "2027" comes back unchanged; null or empty input is
        /// returned as given.
        /// </summary>
        public static String formatExpiryDate(string expYear)
        {
            if (!string.IsNullOrEmpty(expYear))
            {
                if (expYear.Length > 2)
                {
                    if (!expYear.Substring(0, 2).Equals(DateTime.Now.Year.ToString().Substring(0, 2), StringComparison.CurrentCultureIgnoreCase))
                    {
                        return expYear = DateTime.Now.Year.ToString().Substring(0, 2) + expYear;
                    }
                    else
                    {
                        return expYear;
                    }
                }
                else
                {
                    return expYear = DateTime.Now.Year.ToString().Substring(0, 2) + expYear;
                }
            }
            else
            {
                return expYear;
            }

        }


        #endregion

        #region "Card Validation for CVC"

        /// <summary>
        /// Reduces the number to digits and rejects any number findCardType cannot place. The Luhn
        /// check then runs only if the first table row of that type has Luhn set; unionpay rows
        /// have it cleared, so a number classified as unionpay passes once its type is found.
        /// </summary>
        public static bool IsCardNumberValid(string cardNumber)
        {
            int length;
            int checksum = 0;

            cardNumber = CreditCardUtil.NormalizeCardNumber(cardNumber);
            if (Regex.IsMatch(cardNumber, "^\\d$"))
            {
                return false;
            }

            CardType type = findCardType(cardNumber);
            // incorrect card number
            if (type == CardType.Unknown)
            {
                return false;
            }

            List<CardTypeInfo> info = cardFromType(type);
            // Luhn check: digits in odd positions from the right count as they are, while the
            // others are doubled and their digits summed, so 7 gives 14 and adds 1+4=5.
            if (info.Count > 0 && info.FirstOrDefault().Luhn)
            {
                for (length = cardNumber.Length - 1; length >= 0; length -= 2)
                {
                    // Add up every 2nd digit, starting from the right
                    checksum += (cardNumber[length] - '0');
                }

                for (length = cardNumber.Length - 2; length >= 0; length -= 2)
                {
                    // Add up every 2nd digit doubled, starting from the right
                    for (int double_ = (cardNumber[length] - '0') * 2; double_ > 0; double_ /= 10)
                    {
                        // Add the (second) digit of the current value
                        checksum += (double_ % 10);
                    }
                }
                // For 4111111111111111, the undoubled digits sum to 8 and the doubled ones to 7×2
                // + 8 = 22, a total of 30, so the number passes.
                return (checksum % 10) == 0;
            }
            return true;
        }

        /// <summary>
        /// Returns the type of the first row matching both the exact length and the prefix,
        /// otherwise Unknown. For example, a 15-digit number starting with 4 is Unknown because the
        /// VISA rows allow only 13 or 16 digits.
        /// </summary>
        public static CardType findCardType(string cardNumber)
        {
            // Should have a minimum of four chars b4 we can guess the card-type
            if (cardNumber.Length < CC_LEN_FOR_TYPE)
            {
                return CardType.Unknown;
            }

            if (string.IsNullOrEmpty(cardNumber))
            {
                return CardType.Unknown;
            }

            foreach (CardTypeInfo card in _cardTypeInfo)
            {
                if (cardNumber.Length == card.Length && Regex.IsMatch(cardNumber, card.Pattern))
                {
                    return card.Type;
                }
            }
            return CardType.Unknown;
        }

        /// <summary>
        /// Keeps only characters for which char.IsDigit is true, and null becomes an empty string,
        /// so callers always get a string back.
        /// </summary>
        public static string NormalizeCardNumber(string cardNumber)
        {
            if (cardNumber == null)
            {
                cardNumber = string.Empty;
            }
            var normalizedCardNumberBuilder = new StringBuilder();

            foreach (char c in cardNumber)
            {
                if (char.IsDigit(c))
                {
                    normalizedCardNumberBuilder.Append(c);
                }
            }

            return normalizedCardNumberBuilder.ToString();

        }
        /// <summary>
        /// Passes any expiry on or after the first day of the current month, taken from
        /// GlobalApp.Current.ServerDateTime. Because cardExpiryVal returns day 1, a card expiring
        /// this month passes and one from last month fails. Building the threshold from year and
        /// month alone drops the time of day.
        /// </summary>
        public static bool validateCardExpiry(DateTime dtExpiry)
        {
            DateTime now = GlobalApp.Current.ServerDateTime;
            if (dtExpiry < new DateTime(now.Year, now.Month, 1))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A type with no table rows, such as Unknown, skips the loop and returns true from the
        /// final count check.
        /// </summary>
        public static bool validateCardCVC(string cvc, CardType type)
        {
            cvc = cvc.Trim();
            if (Regex.IsMatch(cvc, "^\\d$"))
            {
                return false;
            }

            List<CardTypeInfo> info = cardFromType(type);
            if (info == null)
            {
                return (cvc.Length >= 3 && cvc.Length <= 4);
            }
            foreach (CardTypeInfo _info in info)
            {
                // The code passes when its length matches the CvcLength of any row of the type;
                // Amex has rows with 3 and 4, so either length is accepted.
                if (cvc.Length == _info.CvcLength)
                {
                    return true;
                }
            }

            return info.Count == 0;
        }
        /// <summary>
        /// Same rule as the overload above, but the type comes from the normalized number; a number
        /// that findCardType cannot place gives Unknown, which has no rows, so any code passes.
        /// </summary>
        public static bool validateCardCVC(string cvc, string cardNumber)
        {
            cvc = cvc.Trim();
            if (Regex.IsMatch(cvc, "^\\d$"))
            {
                return false;
            }

            cardNumber = CreditCardUtil.NormalizeCardNumber(cardNumber);
            List<CardTypeInfo> info = cardFromType(findCardType(cardNumber));
            if (info == null)
            {
                return (cvc.Length >= 3 && cvc.Length <= 4);
            }
            foreach (CardTypeInfo _info in info)
            {
                if (cvc.Length == _info.CvcLength)
                {
                    return true;
                }
            }

            return info.Count == 0;
        }

        /// <summary>
        /// Compares the enum member's name case-sensitively, so "Amex" finds both Amex rows while
        /// "amex" finds none.
        /// </summary>
        public static List<CardTypeInfo> cardFromType(string type)
        {
            List<CardTypeInfo> info = new List<CardTypeInfo>();
            return _cardTypeInfo.Where(card => card.Type.ToString() == type).ToList();
        }
        /// <summary>
        /// Returns the type's rows in table order; IsCardNumberValid reads the Luhn flag of the
        /// first one.
        /// </summary>
        public static List<CardTypeInfo> cardFromType(CardType type)
        {
            List<CardTypeInfo> info = new List<CardTypeInfo>();
            return _cardTypeInfo.Where(card => card.Type == type).ToList();
        }
        #endregion
    }
}
