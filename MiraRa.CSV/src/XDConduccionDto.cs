/*
 * Carries one conduit's settings as a CSV row, keyed by CodElemento. Series and data types travel
 * as raw integer codes, not enums. The Def* flags say whether each optional feature applies:
 * minimum flow, capacity, maximum-flow control, seepage, aquifer connection and management
 * criterion. Each flag's companion fields only matter when the flag is set. Every flag except
 * DefCriterioGestion starts at false, so a new row reports those features as not defined until a
 * value is read.
 */
using CsvHelper.Configuration.Attributes;
using MiraRa;

namespace MiraRa.CSV
{
    public class XDConduccionDto
    {
        /// <summary>
        /// Links this row to its network element; the other conduit fields describe that element.
        /// </summary>
        public int CodElemento { get; set; }
        public bool? DefCaudalMinimo { get; set; } = false;
        public int? TipoCaudalMinimo { get; set; }
        public bool? DefCapacidad { get; set; } = false;
        public int? TipoCapacidad { get; set; }
        public bool? DefControlCaudalMaximo { get; set; } = false;
        public int? TipoControlCaudalMaximo { get; set; }
        public bool? DefFiltracion { get; set; } = false;
        /// <summary>
        /// The three seepage coefficients are read together when DefFiltracion is set.
        /// </summary>
        public double? FiltracionCoeficienteA { get; set; }
        public double? FiltracionCoeficienteB { get; set; }
        public double? FiltracionCoeficienteC { get; set; }
        public bool? DefConexionAcuifero { get; set; } = false;
        /// <summary>
        /// Used with DefConexionAcuifero, together with the aquifer's elemental action or control
        /// parameter codes that follow.
        /// </summary>
        public int? CodAcuifero { get; set; }
        public int? CodAccionElemental { get; set; }
        public int? CodParametroControl  { get; set; }
        public double? CoefRepartoConexion { get; set; }
        /// <summary>
        /// Unlike the other Def* flags it has no initialiser, so a new instance holds null, not
        /// false.
        /// </summary>
        public bool? DefCriterioGestion { get; set; }
        public double? CosteFlujo { get; set; }
        public double? PrioridadCaudalMinimo { get; set; }
        /// <summary>
        /// The annual volume cap in VolumenMaximoAnualValor goes with this flag.
        /// </summary>
        public bool? VolumenMaximoAnualLimitado { get; set; }
        public double? VolumenMaximoAnualValor { get; set; }
        public int? ReglaOperacionID { get; set; }
        public int? ReglaOperacionOpcion { get; set; }
        public double? NivelFallo { get; set; }
        public int? NivelesCaudalMinimo { get; set; }
    }
}
