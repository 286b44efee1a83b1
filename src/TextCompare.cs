using System;
using UnityEngine;

[Serializable]
public class TextCompare : MonoBehaviour
{
    public string[] fileName;

    public TextCompare()
    {
    }

    public virtual void Start()
    {
        Test();
    }

    public virtual void Test()
    {
        TextAsset asset = Resources.Load("Data/text_default") as TextAsset;
        if (!(bool) asset)
        {
            return;
        }
        string[] strArray = asset.text.TrimEnd('\r', '\n').Split('\n');
        fileName = new string[strArray.Length];
        int index = 0;
        while (index < strArray.Length)
        {
            string[] strArray2 = strArray[index].Split('\t');
            // Each row needs a tab, because column two is the file name; a row without one throws.
            // Spaces are stripped from the name.
            fileName[index] = strArray2[1].Replace(" ", string.Empty);
            index++;
        }
        index = 0;
        for (; index < strArray.Length; index++)
        {
            TextAsset asset2 = Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("PL/", fileName[index])) as TextAsset;
            TextAsset asset3 = Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("EN/", fileName[index])) as TextAsset;
            if (!(bool) asset2)
            {
                continue;
            }
            // Reached only with a Polish file, so this branch means the English file exists too;
            // otherwise the else logs it as missing.
            if (!((bool) asset2 && !(bool) asset3))
            {
                string[] strArray3 = asset2.text.Split('\n');
                string[] strArray4 = asset3.text.Split('\n');
                if (strArray3.Length != strArray4.Length)
                {
                    Debug.LogError(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(" Error! lines amount not equal in file: [", fileName[index]), "]"));
                }
                else
                {
                    for (int i = 0; i < strArray3.Length; i++)
                    {
                        // Under two characters counts as empty, so a stray '\r' still reads as
                        // blank. The English line must exceed two, so exactly two is ignored.
                        if (strArray3[i].Length < 2 && strArray4[i].Length > 2)
                        {
                            // Reported line numbers are one-based.
                            Debug.LogError(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("File ", fileName[index]), " line difference in line "), (object) (i + 1)));
                        }
                    }
                }
            }
            else
            {
                Debug.LogError(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("FileNotFound: [Resources/EN/", fileName[index]), "]"));
            }
        }
    }
}
