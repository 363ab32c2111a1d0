/*
 * Holds the aquifer coefficient matrix rows in Dto and typed form. esAE0PC1 says whether CodAEoPC
 * refers to an elemental action or a control parameter. The Dto holds it as an int starting at 0;
 * the typed class holds it as the CodAEoPC enum starting at AccionElemental.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    /// <summary>
    /// Matriz_Coeficientes_AHER
    /// </summary>
    public class XD_AcuifMatrizCoefDto
    {
        /// <summary>
        /// Element, code and eigenvalue index together place each value in the matrix.
        /// </summary>
        public int CodElemento { get; set; }
        public int CodAEoPC { get; set; }
        public int IndiceAutovalor { get; set; }
        public double Valor { get; set; }
        public int? esAE0PC1 { get; set; } = 0;
    }
    public class XD_AcuifMatrizCoef
    {
        public int CodElemento { get; set; }
        public int CodAEoPC { get; set; }
        public int IndiceAutovalor { get; set; }
        public double Valor { get; set; }
        /// <summary>
        /// The enum is written as CSV.CodAEoPC because inside this class the bare name CodAEoPC
        /// means the int property.
        /// </summary>
        public CodAEoPC? esAE0PC1 { get; set; } =  CSV.CodAEoPC.AccionElemental;
    }
}
