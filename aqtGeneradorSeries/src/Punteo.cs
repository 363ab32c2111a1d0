/*
 * Draws, once per generator, the historical start year each simulated series reads from. It then
 * maps simulation dates onto that historical window and asks GestorDatosHistoricos for the value.
 * IdSerieLectura selects the current series and is advanced from outside.
 */
using aqtComunes;
using MiraRa.CSV;
using MiraRa.CSV.GenerarSeries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace aqt.GeneradorSeries
{
    internal class Punteo
    {
        /// <summary>
        /// Secuencia[i] is the offset from AnnioInicioDatos used by series i.
        /// </summary>
        private int[] Secuencia;

        internal GestorDatosHistoricos DatosH { get; set; }

        internal int IdSerieLectura { get; set; } = 0;

        private bool repiteFechas = false;

        internal bool RepiteFechas { get { return repiteFechas; } set { repiteFechas = value; Sortea(); } }

        internal Punteo(GestorDatosHistoricos dh)
        {
            DatosH = dh;
            Sortea();
        }

        private void Sortea()
        {
            miConsola.WriteLine("Sorteo de periodos a extraer:");
            Secuencia = new int[SFechas.NSeries];
            var r = new Random(DateTime.Now.Second);
            var q = new List<int>();
            for (int i = 0; i < DatosH.NSeriesDisponibles; i++)
            {
                q.Add(i);
            }

            for (int i = 0; i < SFechas.NSeries; i++)
            {
                // Offsets are drawn without replacement until all NSeriesDisponibles are used,
                // then the pool refills. With 3 available and 5 series, the first three offsets
                // are a permutation of 0–2 and the last two are distinct.
                if (!RepiteFechas)
                {
                    var ri = r.Next(0, q.Count());
                    Secuencia[i] = q[ri]; // puede comenzar por años climaytológicos
                    q.Remove(Secuencia[i]);
                    q = q.ToList(); //para que pueda pillar otro con indice 0.
                    if (q.Count == 0)
                    {
                        //resetea
                        for (int j = 0; j < DatosH.NSeriesDisponibles; j++)
                        {
                            q.Add(j);
                        }
                    }
                }
                else
                {
                    Secuencia[i] = r.Next(0, DatosH.NSeriesDisponibles); // puede comenzar por años climatológicos
                }
                miConsola.WriteLine($"      Periodo {i + 1}: inicio en {DatosH.AnnioInicioDatos + Secuencia[i]}");
            }
        }

        internal float DameValor(S_ModeloGeneracionSeries s, DateTime fecha)
        {
            // The year keeps its distance from SFechas.Annio1: AnnioInicioDatos 1990, offset 3 and
            // a date in Annio1 + 2 read 1995, with the day clipped to the month length.
            int annio = DatosH.AnnioInicioDatos + Secuencia[IdSerieLectura];
            annio += fecha.Year - SFechas.Annio1;

            var f = new DateTime(annio, fecha.Month, Math.Min(fecha.Day, DateTime.DaysInMonth(annio, fecha.Month)));

            return DatosH.DameValor(s.CodElemento, (eTipoValor)s.TipoValor,s.Id2Dato ,f);
        }
    }
}
