/*
 * Holds a demand element as two shapes. XDDemandaDto keeps every coded field as a plain int for
 * CSV transfer. XDDemanda holds the same data with the series type fields as eTipoDatoSerie. Both
 * give the same guarantee-threshold defaults (0.5, 0.75, 1, 0.1, 0.08 and 0.05), so a new object
 * of either type starts with identical criteria. In XDDemanda the soil-balance fields are
 * optional, so older CSV files without those columns still load and leave them null.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XDDemandaDto
    {
        public int CodElemento { get; set; }
        /// <summary>
        /// Appears only in the Dto; XDDemanda has no matching property.
        /// </summary>
        public int? CodTipoDemanda { get; set; }
        /// <summary>
        /// Starts at 1, so an application-efficiency factor that is never set leaves consumption
        /// unscaled.
        /// </summary>
        public decimal CoefConsumoEfAplicacion { get; set; } = 1;
        /// <summary>
        /// Integer form of the series type that XDDemanda holds as eTipoDatoSerie.
        /// </summary>
        public int? TipoDemandaBruta { get; set; }
        public decimal? G_IPHagricola1a { get; set; } = 0.5m;
        public decimal? G_IPHagricola2a { get; set; } = 0.75m;
        public decimal? G_IPHagricola10a { get; set; } = 1;
        public decimal? G_IPHurbanaMes{ get; set; } = 0.1m; 
        public decimal? G_IPHurbana10A { get; set; } = 0.08m;
        public decimal G_anualFalloMes { get; set; } = 0.05m;
        public decimal G_AnualFfalloA { get; set; } = 0.05m;
        public decimal G_Mensual { get; set; } = 0.05m;
        /// <summary>
        /// Names the aquifer that receives recharge from this demand, with its elemental action in
        /// the next field.
        /// </summary>
        public int? AcuiferoRecargaId { get; set; }

        public int? AcuiferoRecargaAccElem { get; set; }



        public int? TipoDatoConsumoNeto { get; set; }



        /// <summary>
        /// Superficie and Hmax below go with this flag; all three stay null when not given.
        /// </summary>
        public bool? SimulaModeloBalanceSuelo { get; set; }
        
        public decimal? Superficie { get; set; }
        public decimal? Hmax { get; set; }
        /// <summary>
        /// para guardar en elemento el número de modos que tiene la relación demanda de la conducción aguas arriba
        /// </summary>
        public int? NivelesDemanda { get; set; }

        /// <summary>
        /// Identifier of the operating rule; only the identifier is carried here.
        /// </summary>
        public int? ReglaOperacionID { get; set; }
    }
    public class XDDemanda
    {
        public int CodElemento { get; set; }

        /// <summary>
        /// Nullable, so a row with no series type loads as null, not as the enum's zero value.
        /// </summary>
        public eTipoDatoSerie? TipoDemandaBruta { get; set; }


        public decimal CoefConsumoEfAplicacion { get; set; }
        public decimal? G_IPHagricola1a { get; set; } = 0.5m;//---.5
        public decimal? G_IPHagricola2a { get; set; } = 0.75m;//---.75
        public decimal? G_IPHagricola10a { get; set; } = 1;//---1
        public decimal? G_IPHurbanaMes { get; set; } = 0.1m;//-------.1
        public decimal? G_IPHurbana10A { get; set; } = 0.08m;//---- .08
        public decimal G_anualFalloMes { get; set; } = 0.05m;//----- .05
        public decimal G_AnualFfalloA { get; set; } = 0.05m;//------ .05
        public decimal G_Mensual { get; set; } = 0.05m;//--------- .05
        public int? AcuiferoRecargaId { get; set; }

        public int? AcuiferoRecargaAccElem { get; set; }
        public eTipoDatoSerie? TipoDatoConsumoNeto { get; set; }

        /// <summary>
        /// Optional lets CsvHelper read files that lack this column and leave the property null.
        /// </summary>
        [Optional]
        public bool? SimulaModeloBalanceSuelo { get; set; } 
        [Optional]
        public decimal? Superficie { get; set; }
        [Optional]
        public decimal? Hmax { get; set; }
        /// <summary>
        /// para guardar en elemento el número de modos que tiene la relación demanda de la conducción aguas arriba
        /// </summary>
        public int? NivelesDemanda { get; set; }

        public int? ReglaOperacionID { get; set; }

    }
}
