/*
 * Maps school codes to logo drawable names. Lookups are exact and case-sensitive, so "cyvirel" is
 * not found.
 */
using System.Collections.Generic;

namespace Alvonia.TortaNiaMobile.Helpers
{
    /// <summary>
    ///     The schools whose logos the app's drawables hold.
    /// </summary>
    public static class SchoolLogoHelper
    {
        static Dictionary<string, string> SchoolLogos = new Dictionary<string, string>
        {
            { "CYVIREL", "cyvirel_logo" },
            { "ALLAREL", "allarel_logo" }
        };

        public static bool ContainsSchool(string school)
        {
            // A null check comes first because Dictionary.ContainsKey throws on a null key.
            return school != null && SchoolLogos.ContainsKey(school);
        }

        public static string GetSchoolLogo(string school)
        {
            // Throws KeyNotFoundException for an unknown code; call ContainsSchool first.
            return SchoolLogos[school];
        }
    }
}
