/*
 * Per-plant settings keyed by CodElemento, with decimal flow, efficiency and head values. Nullable
 * members such as CodEmbalsePie, the turbining limits and the target-flow fields may be left
 * empty. Unlike the DTO, it sets no defaults and keeps TipoCaudalObjetivo as eTipoDatoSerie.
 */
namespace MiraRa.CSV
{
    public class XDCentralHidro
    {
        public int CodElemento { get; set; }
        public int Prioridad { get; set; }
        public decimal CaudalMaximo { get; set; }
        public decimal Rendimiento { get; set; }
        public bool EsPieDePresa { get; set; }
        public int? CodEmbalsePie { get; set; }
        public decimal? CotaMinimaTurbinado { get; set; }
        public decimal SaltoBrutoCotaBase { get; set; }
        public decimal? CaudalMinimoTurbinado { get; set; }
        public bool? DefCaudalObjetivo { get; set; }
        public eTipoDatoSerie? TipoCaudalObjetivo { get; set; }
        public int? ReglaOperacionID { get; set; }
    }
}
