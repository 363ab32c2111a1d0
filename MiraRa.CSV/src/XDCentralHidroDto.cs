/*
 * The flat counterpart of XDCentralHidro, with defaults Prioridad 1, Rendimiento 0.8 and
 * EsPieDePresa false. DefCaudalObjetivo is a non-nullable bool starting at false, while on the
 * entity it is nullable, and TipoCaudalObjetivo is a plain nullable int.
 */
namespace MiraRa.CSV
{
    public class XDCentralHidroDto
    {
        public int CodElemento { get; set; }
        public int Prioridad { get; set; } = 1;
        public decimal CaudalMaximo { get; set; }
        public decimal Rendimiento { get; set; } = 0.8M;
        public bool EsPieDePresa { get; set; } = false;
        public int? CodEmbalsePie { get; set; }
        public decimal? CotaMinimaTurbinado { get; set; }
        public decimal SaltoBrutoCotaBase { get; set; }
        public decimal? CaudalMinimoTurbinado { get; set; }
        public bool DefCaudalObjetivo { get; set; } = false;
        public int? TipoCaudalObjetivo { get; set; }
        public int? ReglaOperacionID { get; set; }
    }
}
