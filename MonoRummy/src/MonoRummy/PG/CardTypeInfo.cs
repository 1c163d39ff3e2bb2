/*
 * Holds one row of the card table that CreditCardUtil scans: a prefix regex, a digit-grouping
 * regex, the exact number length, the CVC length, the card type and whether the Luhn checksum
 * applies.
 */
using System;

namespace MonoRummy.PG
{
    public class CardTypeInfo
    {
        public CardTypeInfo(string pattern, string format, int length, int cvcLength, CardType type, bool luhn)
        {
            this.Pattern = pattern;
            this.Format = format;
            this.Length = length;
            this.CvcLength = cvcLength;
            this.Type = type;
            this.Luhn = luhn;
        }
        public string Pattern { get; set; }
        public string Format { get; set; }
        public int Length { get; set; }
        public int CvcLength { get; set; }
        public CardType Type { get; set; }
        public bool Luhn { get; set; }

    }
}
