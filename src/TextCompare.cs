/*
 * Reads a tab-separated index from Resources and takes each row's second column, spaces removed,
 * as a text name. It then checks each PL text against its EN counterpart and logs the mismatches
 * it finds.
 */
using System;
using UnityEngine;

[Serializable]
public class TextCompare : MonoBehaviour
{
    public string[] fileName;

    public virtual void Start()
    {
        Test();
    }

    public virtual void Test()
    {
        TextAsset asset = Resources.Load("Data/text_default") as TextAsset;
        if (!asset)
        {
            return;
        }
        // Trailing line breaks are trimmed so the split yields no empty final row.
        string[] lines = asset.text.TrimEnd('\r', '\n').Split('\n');
        fileName = new string[lines.Length];
        int index = 0;
        while (index < lines.Length)
        {
            string[] cells = lines[index].Split('\t');
            // For example, the row "3\tIntro Text" gives "IntroText".
            fileName[index] = cells[1].Replace(" ", string.Empty);
            index++;
        }
        index = 0;
        for (; index < lines.Length; index++)
        {
            TextAsset plAsset = Resources.Load("PL/" + fileName[index]) as TextAsset;
            TextAsset enAsset = Resources.Load("EN/" + fileName[index]) as TextAsset;
            // Names with no PL text are skipped without logging.
            if (!plAsset)
            {
                continue;
            }
            // PL is known to exist here, so this branch runs only when EN exists too.
            if (!(plAsset && !enAsset))
            {
                string[] plLines = plAsset.text.Split('\n');
                string[] enLines = enAsset.text.Split('\n');
                if (plLines.Length != enLines.Length)
                {
                    Debug.LogError(" Error! lines amount not equal in file: [" + fileName[index] + "]");
                }
                else
                {
                    for (int i = 0; i < plLines.Length; i++)
                    {
                        // Flags a line that is under two characters in PL (such as a lone "\r")
                        // while EN has more than two, and reports it 1-based; the reverse case is
                        // not reported.
                        if (plLines[i].Length < 2 && enLines[i].Length > 2)
                        {
                            Debug.LogError("File " + fileName[index] + " line difference in line " + (i + 1));
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("FileNotFound: [Resources/EN/" + fileName[index] + "]");
            }
        }
    }
}
