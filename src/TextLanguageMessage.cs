/*
 * Localizes UI text: Init walks a transform's hierarchy depth-first. For each Text whose object
 * name is a known language ID, it replaces the text with what ChangeLanguage returns for that ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLanguageMessage : MonoBehaviour
{
    public static void Init(Transform father)
    {
        int childCount = father.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform until = father.GetChild(i);
            Text tex = until.GetComponent<Text>();
            if (tex != null && GameDataUtils.IsContainsID(tex.name))
            {
                tex.text = ChangeLanguage(tex.name);
            }
            if (until.childCount > 0)
            {
                Init(until);
            }
        }
    }
    public static string ChangeLanguage(string ID)
    {
        return GameDataUtils.GetUnitLanguageStr(ID);
    }
}
