/*
 * Describes a demand intake in Dto and typed form. TipoDatoAsignacionToma is an int in the Dto and
 * an eTipoDatoSerie in XD_DemandaToma. ReglaOperacionOpcion is an int in the Dto and an
 * eIAAplicaToma in XD_DemandaToma. LimitaAsignacion and LimitaDotacionAnual say whether the
 * allocation series and the DotacionAnual amount apply. A return coefficient and element send part
 * of the flow back into the network.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XD_DemandaTomaDto
    {
        public int CodElemento { get; set; }
        public decimal? CoefRetornoEfDistribucion { get; set; }
        /// <summary>
        /// Element that receives return flow, with the share set by CoefRetornoEfDistribucion.
        /// </summary>
        public int? CodElemRetorno { get; set; }
        public bool LimitaAsignacion { get; set; }
        public int? TipoDatoAsignacionToma { get; set; }
        public int Prioridad { get; set; }
        public bool LimitaDotacionAnual { get; set; }
        /// <summary>
        /// Annual allocation amount used when LimitaDotacionAnual is set.
        /// </summary>
        public float? DotacionAnual { get; set; }
        public int? ReglaOperacionID { get; set; }


        /// <summary>
        /// Integer form of the eIAAplicaToma option held by XD_DemandaToma.
        /// </summary>
        public int? ReglaOperacionOpcion { get; set; }
    }
    public class XD_DemandaToma
    {
        public int CodElemento { get; set; }
        public decimal? CoefRetornoEfDistribucion { get; set; }
        public int? CodElemRetorno { get; set; }
        public bool LimitaAsignacion { get; set; }
        public eTipoDatoSerie? TipoDatoAsignacionToma { get; set; }
        public int Prioridad { get; set; }
        public bool LimitaDotacionAnual { get; set; }
        public float? DotacionAnual { get; set; }
        public int? ReglaOperacionID { get; set; }

        public eIAAplicaToma? ReglaOperacionOpcion { get; set; }
    }
}
