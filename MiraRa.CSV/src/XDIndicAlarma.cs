/*
 * Defines the alarm indicator record in Dto and typed form. The typed class keeps the obsolete
 * Calculo field only so the version upgrade can read old values and turn them into TipoCalculo.
 * EscalaCalculo defaults to Continuo. MesesCalculo turns the scale into the months of the year in
 * which the indicator is computed.
 */
using System;
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    /// <summary>
    /// Indicadores de alarma
    /// </summary>
    public class XDIndicAlarmaDto
    {

        public int CodIndicador { get; set; }
        /// <summary>
        /// Integer form of the obsolete curve setting held by XDIndicAlarma.Calculo.
        /// </summary>
        public int Calculo { get; set; }

        public int TipoCalculo { get; set; }

        public int EscalaCalculo { get; set; }

    }
    public class XDIndicAlarma
    {
        public int CodIndicador { get; set; }
        [Optional][Obsolete]
        public eIATipoCurva Calculo { get; set; }
        [Optional]
        public eIATipoIndicador TipoCalculo { get; set; }
        [Optional]
        public eIAEscalaCalculo EscalaCalculo { get; set; } = eIAEscalaCalculo.Continuo;

        /// <summary>
        /// Maps the scale to month numbers 1–12. Anual gives {9}, Mensual gives {1..12}, and
        /// Trimestral gives {3, 6, 9, 12} from (m+1)*3 with m = 0..3. Any other scale, including
        /// the default Continuo, returns null, so callers must check for null before use.
        /// </summary>
        public int[] MesesCalculo()
        {
            switch (EscalaCalculo)
            {
                case eIAEscalaCalculo.Anual:
                    return new int[1] { 9 };
                case eIAEscalaCalculo.Mensual:
                    int[] mm = new int[12];
                    for (int m=0; m < 12; m++) mm[m] = m+1;
                    return mm;
                case eIAEscalaCalculo.Trimestral:
                    int[] tt = new int[4];
                    for (int m = 0; m < 4; m++) tt[m] = (m + 1)*3;
                    return tt;
                default:
                    return null;
            }
        }
    }
}
