/*
 * Splits text into words separated by spaces, tabs or carriage returns.
 */
using UnityEngine;

[System.Serializable]
public class LineParser : MonoBehaviour
{	
	public static string[] CleanSplit(string text)
	{
		text = text.Replace("\t", " ");
		text = text.Replace("\r", " ");		
		// Each pass halves a run of spaces, so four passes collapse runs of up to 16: 16, 8, 4, 2,
		// 1.
		text = text.Replace("  ", " ");
		text = text.Replace("  ", " ");
		text = text.Replace("  ", " ");
		text = text.Replace("  ", " ");
		return text.Split(' ');		
	}
}
