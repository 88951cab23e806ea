/// <summary>
/// The player's coins, kept in PlayerPrefs.
/// </summary>
public static class CashFlow
{
	private const string TOTAL_CASH = "TotalCash";

	public static int GetTotalCash ()
	{
		return PlayerPrefsUtility.GetInt (TOTAL_CASH);
	}

	/// <summary>
	/// The total with thousands grouped, e.g. "25,000".
	/// </summary>
	public static string GetFormattedTotalCash ()
	{
		return string.Format ("{0:n0}", GetTotalCash ());
	}

	public static void AddCashToTotal (int cash)
	{
		PlayerPrefsUtility.SetInt (TOTAL_CASH, GetTotalCash () + cash);
	}

	public static void DeductCashFromTotal (int cash)
	{
		PlayerPrefsUtility.SetInt (TOTAL_CASH, GetTotalCash () - cash);
	}
}
