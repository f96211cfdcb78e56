/*
 * Finds the UI languages that have their own Texts resources and are enabled in the license. It
 * offers them as "DisplayName [name]" strings, and GetCultureFromText reads such a string back
 * into a culture.
 */
using TorvoVex;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace TordeBex;

public class MyCulture
{
    #region Language

    public static IEnumerable<CultureInfo> GetAvailableCultures()
    {
        List<CultureInfo> list = new();

        ResourceManager rm = new ResourceManager(typeof(TordeBexLocal.Texts));

        // English is added first when it is licensed, without the satellite-resource check used
        // below.
        if (UserToken.LicenseTerms.ActiveLanguages.Contains("en"))
        {
            list.Add(new CultureInfo("en"));
        }

        foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
        {
            try
            {
                if (culture.Equals(CultureInfo.InvariantCulture))
                {
                    continue;
                }

                // With tryParents false, only cultures that have their own resource set pass. The
                // license is checked by the two-letter code, so "de-AT" passes on "de" when its
                // resources exist.
                if (rm.GetResourceSet(culture, true, false) != null)
                {
                    if (UserToken.LicenseTerms.ActiveLanguages.Contains(culture.TwoLetterISOLanguageName))
                    {
                        list.Add(culture);
                    }
                }
            }
            catch (CultureNotFoundException)
            {
            }
        }
        return list;
    }

    public static List<string> GetAvailableLanguages()
    {
        List<string> stLanguages = new();
        foreach (var entry in GetAvailableCultures())
        {
            stLanguages.Add(entry.DisplayName + " [" + entry.Name + "]");
        }

        stLanguages.Sort();
        return stLanguages;
    }

    public static CultureInfo GetCultureFromText(string stCultureString)
    {
        // Takes the text after the last '[' and drops the ']', so "German [de]" becomes "de".
        string stCulture = stCultureString.Substring(stCultureString.LastIndexOf('[') + 1);
        return new CultureInfo(stCulture.Replace(']', ' ').TrimEnd());
    }
    #endregion
}
