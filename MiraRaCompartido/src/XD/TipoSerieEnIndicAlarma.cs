/*
 * Pairs each series kind usable in an alarm indicator with its display text, and exposes the fixed
 * set as the static TiposSerie list. That list is built once, with its texts read at type
 * initialization.
 */
using MiraRa.CSV;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiraRa.Compartido.XD
{
    public class TipoSerieEnIndicAlarma
    {
        public eTipoSerieEnIndicAlarma Tipo { get; set; }
        public string Descripcion { get; set; }

        public TipoSerieEnIndicAlarma(eTipoSerieEnIndicAlarma tipo, string descripcion)
        {
            Tipo = tipo;
            Descripcion = descripcion;
        }
        /// <summary>
        /// readonly only stops the field from being reassigned, so the list itself can still be
        /// changed. Entries enumerate in this order, and the parametrocontrol entry joins the
        /// Acuifero and Parametroscontrol texts with a colon and a space.
        /// </summary>
        public readonly static List<TipoSerieEnIndicAlarma> TiposSerie = new List<TipoSerieEnIndicAlarma>
        {
            new TipoSerieEnIndicAlarma(eTipoSerieEnIndicAlarma.volumen,            Textos.TX.Volumen),
            new TipoSerieEnIndicAlarma(eTipoSerieEnIndicAlarma.aportacion,         Textos.TX.Aportaciones_Intermedias),
            new TipoSerieEnIndicAlarma(eTipoSerieEnIndicAlarma.parametrocontrol,   $"{ Textos.TX.Acuifero }: { Textos.TX.Parametroscontrol }"),
            new TipoSerieEnIndicAlarma(eTipoSerieEnIndicAlarma.indicador,          Textos.TX.Indicador),
            new TipoSerieEnIndicAlarma(eTipoSerieEnIndicAlarma.datosIndicador,     Textos.TX.SerieDatosIndicador),
        };
    }
}
