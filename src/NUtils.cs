/*
 * Formats large integers with suffixes, converts between big-integer arrays and string arrays, and
 * renders durations as h, m and s.
 */
using System.Collections.Generic;
using UnityEngine;
using Swensen;
using System;

public class NUtils {

	/// <summary>
	/// compare, divider and letter are parallel arrays. Entry i covers values from compare[i] up to
	/// the next entry, and divider[i] is compare[i] divided by ten, so the quotient keeps one
	/// decimal digit.
	/// </summary>
	private static BigInt[] compare = {
		BigInt.Parse("1000"), //K
            BigInt.Parse("1000000"),//M
            BigInt.Parse("1000000000"),//B
            BigInt.Parse("1000000000000"),//T
            BigInt.Parse("1000000000000000"),//aa
            BigInt.Parse("1000000000000000000"),//ab
            BigInt.Parse("1000000000000000000000"),//ac
            BigInt.Parse("1000000000000000000000000"),//ad
            BigInt.Parse("1000000000000000000000000000"),//ae
            BigInt.Parse("1000000000000000000000000000000"),//af
            BigInt.Parse("1000000000000000000000000000000000"),//ag
            BigInt.Parse("1000000000000000000000000000000000000"),//ah
            BigInt.Parse("1000000000000000000000000000000000000000"),//ai
            BigInt.Parse("1000000000000000000000000000000000000000000"),//aj
            BigInt.Parse("1000000000000000000000000000000000000000000000"),//ak
            BigInt.Parse("1000000000000000000000000000000000000000000000000"),//al
            BigInt.Parse("1000000000000000000000000000000000000000000000000000"),//am
            BigInt.Parse("1000000000000000000000000000000000000000000000000000000"),//an
            BigInt.Parse("1000000000000000000000000000000000000000000000000000000000"),//ao
    };

	private static BigInt[] divider = {
		BigInt.Parse("100"),
		BigInt.Parse("100000"),
		BigInt.Parse("100000000"),
		BigInt.Parse("100000000000"),
		BigInt.Parse("100000000000000"),
		BigInt.Parse("100000000000000000"),
		BigInt.Parse("100000000000000000000"),
		BigInt.Parse("100000000000000000000000"),
		BigInt.Parse("100000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000000000000000000000000"),
		BigInt.Parse("100000000000000000000000000000000000000000000000000000000"),
	};

	private static string[] letter = { "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af", "ag", "ah", "ai", "aj", "ak", "al", "am", "an", "ao" };

	public static string FormatMoney(BigInt number) {
		// Values below 1000 print as plain digits.
		if(number < compare[0]) {
			return number.ToString();
		}

		// The loop stops one short of the last threshold, so values at or above it fall through to
		// "Inf.".
		for(int i = 0; i < compare.Length - 1; i++) {
			if(number >= compare[i] && number < compare[i + 1]) {
				// Integer division keeps one digit past the unit. For example, 12345 / 100 = 123
				// becomes "12.3K", and 12399 also gives 12.3K with no rounding.
				BigInt n = number / divider[i];
				string retVal = n.ToString();
				// A trailing zero is dropped instead of printed: 12000 gives 120, which becomes
				// "12K".
				if(retVal[retVal.Length - 1] != '0') {
					retVal = retVal.Insert(retVal.Length - 1, ".");
				} else {
					retVal = retVal.Remove(retVal.Length - 1, 1);
				}
				retVal = retVal + letter[i];
				return retVal;
			}
		}

		return "Inf.";
	}

	/// <summary>
	/// Parses each string into the same index, so the result has the same length and order as the
	/// input.
	/// </summary>
	public static BigInt[] stringsToBigInts(string[] strs) {
		BigInt[] retVal = new BigInt[strs.Length];
		for(int i = 0, n = strs.Length; i < n; i++) {
			retVal[i] = BigInt.Parse(strs[i]);
		}

		return retVal;
	}

	/// <summary>
	/// This is the inverse of stringsToBigInts, writing each value's digit string at the same
	/// index.
	/// </summary>
	public static string[] bigIntsToStrings(BigInt[] ints) {
		string[] retVal = new string[ints.Length];
		for(int i = 0; i < ints.Length; i++) {
			retVal[i] = ints[i].ToString();
		}

		return retVal;
	}

    /// <summary>
    /// Example: 3725 gives "1h 2m 5s", while 125 gives " 2m 5s" with a leading space because the
    /// hours part is skipped.
    /// </summary>
    public static string FormatSecondsToTime(int seconds) {
        string retVal = string.Empty;

        TimeSpan span = new TimeSpan(0, 0, seconds);
        bool aboveSeconds = false;

        // Hours include whole days, so 90000 seconds prints as "25h 0m ".
        if (span.TotalHours >= 1) {
            aboveSeconds = true;
            retVal += string.Format("{0}h", (int)span.TotalHours);
        }

        retVal += string.Format(" {0}m ", span.Minutes);

        // Seconds are left out only when hours were printed and the seconds are zero, as 3600
        // gives "1h 0m ".
        if (span.Seconds > 0 || !aboveSeconds) {
            retVal += string.Format("{0}s", span.Seconds);
        }

        return retVal;
    }

}
