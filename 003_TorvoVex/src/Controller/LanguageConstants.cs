/*
 * Holds the default and home language IDs as writable static strings.
 */
namespace TorvoVex.Controller
{
    public abstract class LanguageConstants
    {
        public static string DEFAULT_LANGUAGEID = "en";
        public static string HOME_LANGUAGEID = "de";
    }
}
