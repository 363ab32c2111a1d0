/*
 * Per-pipe settings where each Def* flag is followed by its type or coefficients: minimum flow
 * with its priority, capacity, maximum-flow control, filtration with coefficients A to C, and an
 * aquifer connection through CodAcuifero, CodAccionElemental and CodParametroControl. Every member
 * after CodElemento is nullable. The flags start at false, PrioridadCaudalMinimo at 1 and
 * NivelFallo at 0.02, and the remaining members start at null.
 */
namespace MiraRa.CSV
{
    public class XDConduccion
    {
        public int CodElemento { get; set; }
        public bool? DefCaudalMinimo { get; set; } = false;
        public int? PrioridadCaudalMinimo { get; set; } = 1;
        public eTipoDatoSerie? TipoCaudalMinimo { get; set; }
        public bool? DefCapacidad { get; set; } = false;
        public eTipoDatoSerie? TipoCapacidad { get; set; }
        public bool? DefControlCaudalMaximo { get; set; } = false;
        public eTipoDatoSerie? TipoControlCaudalMaximo { get; set; }
        public bool? DefFiltracion { get; set; } = false;
        public double? FiltracionCoeficienteA { get; set; }
        public double? FiltracionCoeficienteB { get; set; }
        public double? FiltracionCoeficienteC { get; set; }
        public int? CodAcuifero { get; set; }
        public int? CodAccionElemental { get; set; }
        public int? CodParametroControl { get; set; }
        public double? CoefRepartoConexion { get; set; }
        public double? NivelFallo { get; set; } = 0.02;
        public bool? DefCriterioGestion { get; set; }
        public bool? DefConexionAcuifero { get; set; } = false;
        public double? CosteFlujo { get; set; }
        public bool? VolumenMaximoAnualLimitado { get; set; }
        public double? VolumenMaximoAnualValor { get; set; }
        public int? ReglaOperacionID { get; set; }
        public eIAAplicaConduccion? ReglaOperacionOpcion { get; set; }
        public int? NivelesCaudalMinimo { get; set; }
    }
}
