/*
 * Spells a decimal amount in Arabic words for receipts. ArabicNumberWord splits the amount into a
 * whole part and hundredths. Words builds the whole part from the largest scale down, recursing to
 * spell each scale's count, then adds hundreds, tens and units from the lookup tables. The parts
 * are joined with the Arabic "and".
 */
namespace Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod
{
    public static class ArabicNumberExtensions
    {
        /// <summary>
        /// Each table is indexed by value. Ones holds its own words for 0 to 19, with 0 empty, so
        /// Tens is only read from 20 upward.
        /// </summary>
        private static readonly string[] Ones = { "", "واحد", "اثنان", "ثلاثة", "أربعة", "خمسة", "ستة", "سبعة", "ثمانية", "تسعة", "عشرة",
            "أحد عشر", "اثنا عشر", "ثلاثة عشر", "أربعة عشر", "خمسة عشر", "ستة عشر", "سبعة عشر", "ثمانية عشر", "تسعة عشر" };
        private static readonly string[] Tens = { "", "", "عشرون", "ثلاثون", "أربعون", "خمسون", "ستون", "سبعون", "ثمانون", "تسعون" };
        private static readonly string[] Hundreds = { "", "مائة", "مائتان", "ثلاثمائة", "أربعمائة", "خمسمائة", "ستمائة", "سبعمائة", "ثمانمائة", "تسعمائة" };
        private static readonly (long Size, string One, string Two, string Few, string Many)[] Scales =
        {
            (1_000_000_000, "مليار", "ملياران", "مليارات", "مليار"),
            (1_000_000, "مليون", "مليونان", "ملايين", "مليون"),
            (1_000, "ألف", "ألفان", "آلاف", "ألف"),
        };

        /// <summary>
        /// The amount in Arabic words, as printed on receipts: the whole part, then the hundredths
        /// as a fraction, e.g. 1250.5 is "ألف ومائتان وخمسون و 50/100".
        /// </summary>
        public static string ArabicNumberWord(this decimal amount)
        {
            var whole = (long)Math.Truncate(Math.Abs(amount));
            // The sign is dropped, so -5 and 5 give the same words. Hundredths use the default
            // to-even rounding: 0.125 becomes 12.5 and then 12.
            var fraction = (int)Math.Round((Math.Abs(amount) - whole) * 100);
            var words = whole == 0 ? "صفر" : Words(whole);
            return fraction == 0 ? words : $"{words} و {fraction}/100";
        }

        private static string Words(long number)
        {
            var parts = new List<string>();
            foreach (var (size, one, two, few, many) in Scales)
            {
                // Each scale takes its count and keeps the remainder; for 1250 the thousand scale
                // gets count 1 and 250 is left. A count of 1 or 2 uses the singular or dual word
                // alone, 3 to 10 puts the plural after the spelled count, and above 10 puts the
                // singular after it.
                var count = number / size;
                number %= size;
                if (count == 1) parts.Add(one);
                else if (count == 2) parts.Add(two);
                else if (count is >= 3 and <= 10) parts.Add($"{Words(count)} {few}");
                else if (count > 10) parts.Add($"{Words(count)} {many}");
            }
            if (number >= 100)
            {
                parts.Add(Hundreds[number / 100]);
                number %= 100;
            }
            // Units come before tens: 23 is the word for three, then "and", then twenty. Multiples
            // of ten use the tens word alone.
            if (number >= 20)
                parts.Add(number % 10 == 0 ? Tens[number / 10] : $"{Ones[number % 10]} و{Tens[number / 10]}");
            else if (number > 0)
                parts.Add(Ones[number]);
            return string.Join(" و", parts);
        }
    }
}
