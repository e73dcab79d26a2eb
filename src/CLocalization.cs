/*
 * Holds translated strings in a static dictionary keyed by "category.id". InitDefaultLanguage
 * chooses Spanish or English from the system language, but only on its first call. LoadLanguage
 * can run at any time and replaces the whole table from an XML resource. GetText reads the table,
 * so a language must be loaded first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public static class CLocalization
{
    /// <summary>
    /// Shared by every caller, and filled only by LoadLanguage.
    /// </summary>
    static Dictionary<string, string> Texts = new Dictionary<string, string>();
	static string LanguageName;
    /// <summary>
    /// Guards InitDefaultLanguage so a later explicit LoadLanguage choice is not overwritten by the
    /// system default.
    /// </summary>
    static bool FirstLoad = false;

    public static void InitDefaultLanguage()
    {
        if (!FirstLoad)
        {
            SystemLanguage language = Application.systemLanguage;
            switch (language)
            {
                case SystemLanguage.Spanish:
                    LoadLanguage(CProfile.LANGUAGE.LANGUAGE_SPANISH);
                    break;
                default:
                    LoadLanguage(CProfile.LANGUAGE.LANGUAGE_ENGLISH);
                    break;
            }
            FirstLoad = true;
        }
    }

    public static void LoadLanguage(CProfile.LANGUAGE Language)
    {
        string suffix;
        switch (Language)
        {
            case(CProfile.LANGUAGE.LANGUAGE_SPANISH):
            {
                suffix = "es";
                break;
            }
            case (CProfile.LANGUAGE.LANGUAGE_FRENCH):
            {
                suffix = "fr";
                break;
            }
            case (CProfile.LANGUAGE.LANGUAGE_GERMAN):
            {
                suffix = "de";
                break;
            }
            case (CProfile.LANGUAGE.LANGUAGE_ITALIAN):
            {
                suffix = "it";
                break;
            }
            default:
            {
                suffix = "en";
                    break;
            }
        }

        // Resolves, for example, to "Data/Localization/es" inside a Resources folder, and any
        // unlisted language falls back to "en".
        TextAsset textAsset = Resources.Load("Data/Localization/" + suffix) as TextAsset;

        // Cleared before parsing so no keys survive from the previous language.
        Texts.Clear();

        using (XmlReader reader = XmlReader.Create(new StringReader(textAsset.text)))
        {
            string category = string.Empty;
            string id = string.Empty;
            string text = string.Empty;
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    switch (reader.Name)
                    {
                        case "localization":
                            LanguageName = reader["name"];
                            break;
                        case "category":
                            category = reader["name"];
                            break;
                        case "text":
                            // Uses the most recent category element, so category "menu" and id
                            // "play" give "menu.play".
                            id = category + "." + reader["id"];
                            // Moves onto the element's content node, whose Value holds the string.
                            if (reader.Read())
                            {
                                text = reader.Value;
                            }
                            // Turns the two-character sequence backslash-n stored in the XML into
                            // a real line break.
                            string text2 = text.Replace("\\n", "\n");
                            // Dictionary.Add throws an ArgumentException if the same category and
                            // id appear twice.
                            Texts.Add(id, text2);
                            break;
                    }
                }
            }
        }
    }

    public static string GetText (string ID)
    {
        return GetText(ID, false);
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an unknown ID or before any language
    /// is loaded.
    /// </summary>
    public static string GetText(string ID, bool ToUppercase)
    {
        if (ToUppercase)
            return Texts[ID].ToUpper();
        return Texts[ID];
    }
}
