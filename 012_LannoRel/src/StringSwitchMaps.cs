/*
 * Holds eight shared static string-to-int dictionaries, Map1 through Map8; as static reference
 * fields, each stays null until assigned.
 */
using System.Collections.Generic;

internal class StringSwitchMaps
{
	internal static Dictionary<string, int> Map1;

	internal static Dictionary<string, int> Map2;

	internal static Dictionary<string, int> Map3;

	internal static Dictionary<string, int> Map4;

	internal static Dictionary<string, int> Map5;

	internal static Dictionary<string, int> Map6;

	internal static Dictionary<string, int> Map7;

	internal static Dictionary<string, int> Map8;
}
