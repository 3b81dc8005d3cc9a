/*
 * Gives a number as at least two digits (7 becomes "07"), for clock-style texts and day labels.
 */
public static class SimplifyNumber
{
	public static string Simplify(int number)
	{
		return number.ToString("00");
	}
}
