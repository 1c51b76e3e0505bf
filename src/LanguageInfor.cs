/*
 * Holds one string-to-string dictionary, null until assigned.
 */
using System.Collections.Generic;

public struct LanguageInfor
{
    public Dictionary<string, string> UnitStr;
}
