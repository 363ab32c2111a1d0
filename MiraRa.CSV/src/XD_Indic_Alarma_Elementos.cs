/*
 * Describes how an element's series feeds an alarm indicator: weighting, optional standardisation
 * and reference values. The CSV map reads the fields by automatic mapping with the project culture
 * and ignores NumSerie.
 */
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;
using System;

namespace MiraRa.CSV
{
    public class  XD_IAElementos
    {

        public int CodIndicador { get; set; }
        public int CodElementoSuma { get; set; }
        [Obsolete]
        public eTipoSerieEnIndicAlarma TipoElemento { get; set; }

        /// <summary>
        /// Number of months to accumulate, null when not set.
        /// </summary>
        public int? MesesAcumula { get; set; }
        public int? CodParCont { get; set; }
        [Obsolete]
        public eTipoDatoSerie? TipoDatoSeriePropia { get; set; }
        public double? PESValorMedio
        {
            get; set;
        }
        /// <summary>
        /// Starts at 1.0, so an element without an explicit weight counts in full.
        /// </summary>
        public double? Ponderacion{ get; set; } = 1.0;
        public double? PESValorMaximo
        {
            get; set;
        }
        public double? PESValorMinimo { get; set; }
        /// <summary>
        /// Starts false, so values are used as read unless standardisation is switched on.
        /// </summary>
        public bool Tipificar { get; set; } = false;

 

        /// <summary>
        /// Never read from or written to CSV when XD_IAElementosMap is used.
        /// </summary>
        public int NumSerie { get; set; }

        [Obsolete]
        [Optional]
        public int? IPCenAcu { get; set; }

        [Optional]
        public int? GrupoEnTipoMixto { get; set; }

  
 
    }
    public class XD_IAElementosMap : ClassMap<XD_IAElementos>
    {
        public XD_IAElementosMap()
        {
            AutoMap(Cultura.culturaInfo);
            // Must come after AutoMap, which would otherwise have mapped NumSerie like every other
            // property.
            Map(m => m.NumSerie).Ignore();
        }
    }
}
