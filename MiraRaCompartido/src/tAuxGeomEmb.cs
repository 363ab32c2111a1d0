/*
 * One point of a reservoir elevation table: elevation in metres, evaporation surface in hectares
 * and stored volume in hm³, tied to an element and a scenario. SimGes.GeometriaEmbalse holds a
 * list of these.
 */
using System.ComponentModel;

namespace MiraRa.Compartido
{
    public class tAuxGeomEmb
    {
        public int? id { get; set; }
        public int? CodElemento { get; set; }

        [Description("Cota (P) metros")]
        public decimal? pCota { get; set; }

        [Description("Superficie de Evaporación para dicha cota (P) Hectareas")]
        public decimal? pSuperficie { get; set; }

        [Description("Volumen a dicha cota (P) Hm3")]
        public decimal? pVolumen { get; set; }

        public int? CodEscenario { get; set; }
    }
}
