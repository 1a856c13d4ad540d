/*
 * Builds debug strings from arrays and logic event arguments. Jagged arrays print one row per
 * line, and flat arrays end with "; ". Event text is the event name followed by the argument count
 * and one line per argument, produced by GetData.
 */
using UnityEngine;
using System;
using ru.evrevex.logic;

public class DemoDebug {

	public static string DebugArray(string[][] resultArray) {
		string result = string.Empty;
		for (int i = 0; i < resultArray.Length; i++) {
			for (int j = 0; j < resultArray [i].Length; j++) {
				// Every element, the last included, gets a trailing ", ", so a row {1, 2} becomes
				// "1, 2, " and then a newline.
				result += resultArray [i] [j] + ", ";
			}
			result += "\n";
		}
		return result;
	}
	public static string DebugArray(int[][] resultArray) {
		string result = string.Empty;
		for (int i = 0; i < resultArray.Length; i++) {
			for (int j = 0; j < resultArray [i].Length; j++) {
				result += resultArray [i] [j] + ", ";
			}
			result += "\n";
		}
		return result;
	}
	public static string DebugArray(float[][] resultArray) {
		string result = string.Empty;
		for (int i = 0; i < resultArray.Length; i++) {
			for (int j = 0; j < resultArray [i].Length; j++) {
				result += resultArray [i] [j] + ", ";
			}
			result += "\n";
		}
		return result;
	}

	public static string DebugArray(string[] resultArray, string separator = ", ") {
		string result = string.Empty;
		for (int i = 0; i < resultArray.Length; i++) {
			result += resultArray [i] + separator;
		}
		// The separator is added after each element, and "; " closes the string; an empty array
		// gives just "; ".
		return result + "; ";
	}
	public static string DebugArray(int[] resultArray) {
		string result = string.Empty;
		for (int i = 0; i < resultArray.Length; i++) {
			result += resultArray [i] + ", ";
		}
		return result + "; ";
	}
	public static string DebugArray(float[] resultArray) {
		string result = string.Empty;
		for (int i = 0; i < resultArray.Length; i++) {
			result += resultArray [i] + ", ";
		}
		return result + "; ";
	}
	public static string DebugArray(double[] resultArray) {
		string result = string.Empty;
		for (int i = 0; i < resultArray.Length; i++) {
			result += resultArray [i] + ", ";
		}
		return result + "; ";
	}
	public static string DebugArray(object[] resultArray) {
		string result = string.Empty;
		for (int i = 0; i < resultArray.Length; i++) {
			// ToString is called directly on each element, so a null element throws here instead
			// of being printed.
			result += resultArray [i].ToString() + ", ";
		}
		return result + "; ";
	}

	public static string ToStringEventGUI(LogicEventArgs args) {
		// The name is upper-cased, and each argument goes on its own tab-indented line after the
		// count line.
		return args.EventName.ToUpper() + 
			": " + 
			ToStringEventGUI(args.Args);
	}

	public static string ToStringEventGUI(object[] args) {
		string result = " args.Length: " + args.Length + "\n";
		foreach (var item in args) {
			result += "\t" + GetData(item) + "\n";
		}
		return result;
	}

	public static string ToStringEvent(LogicEventArgs args) {
		// Same content as the GUI form, but the name keeps its case, there are no tabs, and a
		// banner of equals signs frames the header.
		return "=================== OnGlobalEvent: \t" + args.EventName + " \t" + ToStringEvent(args.Args);
	}

	public static string ToStringEvent(object[] args) {
		string result = " args.Length: " + args.Length + " ===================\n";
		foreach (var item in args) {
			result += GetData(item) + "\n";
		}
		return result;
	}

	private static string GetData(object obj) {
		if (obj == null) {
			return "Object is null";
		}
		// The type check is exact: only int, bool, float, string and double print their value.
		// Other numeric types such as long, and all other objects, print only their type name.
		if (obj.GetType() == typeof(int) 
			|| obj.GetType() == typeof(bool)
			|| obj.GetType() == typeof(float) 
			|| obj.GetType() == typeof(string)
			|| obj.GetType() == typeof(double)) {
			return Convert.ToString(obj);
		} else {
			return obj.GetType().Name;
		}
	}
}
