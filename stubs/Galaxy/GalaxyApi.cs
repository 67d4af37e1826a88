// Stand-in for Galaxy.Api (the GOG Galaxy SDK): the user ID type and the apps interface, whose game
// language is the language of the machine's user interface in English ("japanese", "english", ...).
using System.Globalization;

namespace Galaxy.Api
{
    public class GalaxyID
    {
    }

    public static class GalaxyInstance
    {
        private static readonly IApps s_Apps = new IApps();

        public static IApps Apps()
        {
            return s_Apps;
        }
    }

    public class IApps
    {
        public string GetCurrentGameLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            while (!culture.Parent.Equals(CultureInfo.InvariantCulture))
            {
                culture = culture.Parent;
            }
            return culture.EnglishName.ToLowerInvariant();
        }
    }
}
