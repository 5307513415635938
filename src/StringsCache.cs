/// <summary>
/// Keeps prebuilt strings for 0 to 1499 and zero-padded strings for 0 to 9. These avoid a new
/// string per call for common numbers, and other values fall back to formatting on each call.
/// </summary>
public class StringsCache {

	private static string[] numbers;
	private static string[] numbersWithZeroes;

	static StringsCache() {
		numbers = new string[1500];

		numbersWithZeroes = new string[10];

		// The padded table shares this loop and fills only its first ten indices.
		for(int i = 0; i < numbers.Length; i++) {
			numbers[i] = i.ToString();

			if(i < numbersWithZeroes.Length) {
				numbersWithZeroes[i] = i.ToString("00");
			}
		}

	}

	public static string GetNumber(int i) {
		if(i < numbers.Length && i >= 0) {
			return numbers[i];
		}

		return i.ToString();
	}

	/// <summary>
	/// Example: 7 returns the cached "07", while 12 falls through and formats as "12".
	/// </summary>
	public static string GetNumberWithZero(int i) {
		if(i < numbersWithZeroes.Length && i >= 0) {
			return numbersWithZeroes[i];
		}

		return i.ToString("00");
	}

}
