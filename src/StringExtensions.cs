using System.Globalization;
using UnityEngine;

public static class StringExtensions
{
	/// <summary>
	/// Reads a colour as Color.ToString writes it and the car paint stores it:
	/// "RGBA(1.000, 0.500, 0.000, 1.000)".
	/// </summary>
	public static Color ParseColor (this string colorRGBA)
	{
		string[] parts = colorRGBA.Replace ("RGBA(", string.Empty).Replace (")", string.Empty).Split (',');
		float[] values = new float[4];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = float.Parse (parts[i].Trim (), CultureInfo.InvariantCulture);
		}
		return new Color (values[0], values[1], values[2], values[3]);
	}
}
