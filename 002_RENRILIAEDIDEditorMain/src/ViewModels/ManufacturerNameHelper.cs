/*
 * Translates three-letter EDID manufacturer IDs into display names for a small set of known codes,
 * as a string extension method.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public static class ManufacturerNameHelper
    {
        /// <summary>
        /// Matching is exact and case-sensitive. Any other ID, including a lowercase version of a
        /// known one, is returned unchanged, and null returns null.
        /// </summary>
        public static string GetManufacturerName(this string manufacturerID)
        {
            switch (manufacturerID)
            {
                case "EXN":
                    return "Lanterex";
                case "DEL":
                    return "Dell";
                case "APP":
                    return "Apple";
                case "KYK":
                    return "Samsung";
                case "SHP":
                    return "Sharp";
                case "HPC":
                    return "HP";
                case "MDO":
                    return "Panasonic";
                default:
                    return manufacturerID;
            }
        }
    }
}
