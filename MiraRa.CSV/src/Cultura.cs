/*
 * Picks the CultureInfo used to read and write numbers and lists in the exchange CSV files, based
 * on an XDVersion. CulturaInfo returns the culture and, for every version except 1, also stores it
 * in the shared field that culturaInfo exposes. So CulturaInfo must be called with the model's
 * version before culturaInfo is read.
 */
using System.Globalization;

namespace MiraRa.CSV
{
    public static class Cultura
    {
        /// <summary>
        /// Set the first time the class is used, from a default-constructed XDVersion, so
        /// culturaInfo has a value even before any explicit call.
        /// </summary>
        private static CultureInfo miCultura = CulturaInfo(new XDVersion());

        public static CultureInfo CulturaInfo(XDVersion version)
        {
            switch (version.Version)
            {
                // Version 1 returns a new plain es-ES culture and leaves miCultura unchanged.
                case 1M:
                    return new System.Globalization.CultureInfo("es-ES");
                // Version 1.1 keeps es-ES but uses '.' for decimals, a space for grouping and ';'
                // between list items, so "1234.5" reads as 1234.5.
                case 1.1M:
                    miCultura = new CultureInfo("es-ES");
                    miCultura.NumberFormat.NumberDecimalSeparator = ".";
                    miCultura.NumberFormat.NumberGroupSeparator = " ";
                    miCultura.NumberFormat.CurrencyDecimalSeparator = ".";
                    miCultura.NumberFormat.CurrencyGroupSeparator = " ";
                    miCultura.NumberFormat.PercentDecimalSeparator = ".";
                    miCultura.NumberFormat.PercentGroupSeparator = " ";
                    miCultura.TextInfo.ListSeparator = ";";
                    return miCultura;
                default:
                    try
                    {
                        // Every other version builds the culture from the country name and
                        // separators held in the version; the number separators are copied to the
                        // currency and percent formats too.
                        miCultura = new(version.FormatoCSV_Pais);

                        miCultura.NumberFormat.NumberDecimalSeparator = version.FormatoCSV_NumberDecimalSeparator;
                        miCultura.NumberFormat.NumberGroupSeparator = version.FormatoCSV_NumberGroupSeparator;
                        miCultura.NumberFormat.CurrencyDecimalSeparator = version.FormatoCSV_NumberDecimalSeparator;
                        miCultura.NumberFormat.CurrencyGroupSeparator = version.FormatoCSV_NumberGroupSeparator;
                        miCultura.NumberFormat.PercentDecimalSeparator = version.FormatoCSV_NumberDecimalSeparator;
                        miCultura.NumberFormat.PercentGroupSeparator = version.FormatoCSV_NumberGroupSeparator;

                        miCultura.TextInfo.ListSeparator = version.FormatoCSV_ListSeparator;
                    }
                    catch (System.Exception)
                    {
                        // An unknown culture name or a null or empty separator throws, and the
                        // invariant culture replaces any partly configured one.
                        miCultura = CultureInfo.InvariantCulture;
                    }
                    return miCultura;
            }
        }

        public static CultureInfo culturaInfo => miCultura;

        public static System.Globalization.CultureInfo CulturaIntercambioAQT
        {
            get
            {
                // This local variable shadows the static field, and each get builds a new
                // instance, so callers may change it without affecting culturaInfo.
                CultureInfo miCultura = new("es-ES");
                miCultura.NumberFormat.NumberDecimalSeparator = ".";
                miCultura.NumberFormat.NumberGroupSeparator = " ";
                miCultura.NumberFormat.CurrencyDecimalSeparator = ".";
                miCultura.NumberFormat.CurrencyGroupSeparator = " ";
                miCultura.NumberFormat.PercentDecimalSeparator = ".";
                miCultura.NumberFormat.PercentGroupSeparator = " ";
                miCultura.TextInfo.ListSeparator = ";";
                return miCultura;
            }
        }

    }
}
