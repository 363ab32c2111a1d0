/*
 * Feeds observed gauge records into the follow-up elements of the flow network. Add_Aforo
 * registers each element with the kind of value it observes. AsignaAforos then builds the step
 * boundary dates and either hands the element its natural-inflow correction or passes it the
 * per-step averages that SG_SeriesDatosAforados takes from the shared record list, which is loaded
 * from the zip archive only once.
 */
using aqtRedFlujo;
using aqtComunes;
using MiraRa.CSV;
using MiraRa.CSV.seguimiento;
using System;
using System.Collections.Generic;
using System.Linq;

namespace aqtIteradores.aqtSeguimiento
{
    public class SG_ControlAforos
    {
        public class Aforo
        {
            public rfSeguimiento RedFlujo {get; set;}
            public eTipoValor TipoValor { get; set; }
            internal rfAportacion? Aportacion { get; set; }
            /// <summary>
            /// Reads through RedFlujo and Elem, so it throws if either is unset.
            /// </summary>
            public int CodElemento => this.RedFlujo.Elem.CodElemento;
            public Aforo()
            {
            }
        }
        public List<Aforo> ListaAforos = new List<Aforo>();
        private SG_SeriesDatosAforados Aforos;
        public SG_ControlAforos(ArchivoZip Zip)
        {
            Aforos = new SG_SeriesDatosAforados(Zip);
        }
        public void Add_Aforo(rfSeguimiento af, eTipoValor td, rfAportacion? a = null)
        {
            ListaAforos.Add(new Aforo
            {
                RedFlujo = af, TipoValor = td,
                Aportacion = a
            });
        }
        public void AsignaAforos()
        {
            int nPasos = aqtOptimizador.Fechas.opt_num_pasos;
            int dPasos = (int)aqtOptimizador.Fechas.DiasPaso;
            // Holds nPasos + 1 boundaries, so step i runs from Fechas0[i] up to, but not
            // including, Fechas0[i + 1].
            DateTime[] Fechas0 = new DateTime[nPasos + 1];
            if (aqtOptimizador.Fechas.TipoPaso == 1)
            {
                for (int i = 0; i <= nPasos; i++)
                {
                    Fechas0[i] = aqtOptimizador.Fechas.fecha_i.AddDays(i * dPasos);
                }
            }
            else
            {
                int I1 = aqtOptimizador.Fechas.paso_i;
                for (int i = 0; i <= nPasos; i++)
                {
                    int annio = aqtOptimizador.Fechas.fecha_annio(i);
                    // Step indices wrap around the year: with paso_i 10 and 12 steps a year, i = 3
                    // gives (10 + 3) % 12 = 1.
                    int paso = (I1 + i) % aqtOptimizador.Fechas.PasosEnAnnio;
                    Fechas0[i] = aqtOptimizador.Fechas.FechaDePasoAnnio(annio, paso);
                }
            }
            foreach (Aforo af in ListaAforos)
            {
                try
                {
                    int codelemento = af.RedFlujo.Elem.CodElemento;
                    // Natural-inflow entries use no gauge series; they pass the rfAportacion given
                    // to Add_Aforo, which may be null.
                    if (af.TipoValor == eTipoValor.eAPORTAC_NATURAL_HM3)
                    {
                        af.RedFlujo.CorrigeAportacion(codelemento, af.Aportacion);
                    }
                    else af.RedFlujo.AsignaAforos(Aforos.DameSerie(codelemento, af.TipoValor, Fechas0));
                }
                catch (Exception)
                {
                    // Logs the failing element code and then rethrows, so one bad record stops the
                    // whole assignment.
                    miConsola.WriteLine($"Error asignando aforo {af.RedFlujo.Elem.CodElemento}");
                    throw;
                }
            }
        }
    }

    internal class SG_SeriesDatosAforados
    {
        public SG_SeriesDatosAforados(ArchivoZip Zip)
        {
            // Loads the record list only while it is still null, so every later instance reuses
            // the first load.
            if (Listas.sG_SeriesAforos == null) Listas.sG_SeriesAforos =
                Zip.DameSGSeries();
        }
        public decimal?[] DameSerie(int codelemento, eTipoValor tipovalor, DateTime[] fechas)
        {
            decimal?[] valoresMedios = new decimal?[fechas.Length - 1];
            try
            {
                List<SG_SeriesAforo> valAf;
                var valoresEnMes = (Listas.sG_SeriesAforos.Where(o => o.CodElemento == codelemento && o.TipoDato == tipovalor).ToList());
                for (int iFecha = 0; iFecha < fechas.Length - 1; iFecha++)
                {
                    valAf = valoresEnMes.Where(o =>
                        o.Fecha >= fechas[iFecha] && o.Fecha < fechas[iFecha + 1]).ToList();
                    // Averages every observation in the step's half-open window, so readings of 2
                    // and 4 give 3; inflow values stay in m3/s, and every other value type goes
                    // through Comm.m3s_a_Hm3.
                    if (valAf.Any())
                    {
                        decimal v = valAf.Average(o => o.Valor);
                        if (tipovalor == eTipoValor.eCAUDAL_ENTRADA_M3S) valoresMedios[iFecha] = v;
                        else valoresMedios[iFecha] = Comm.m3s_a_Hm3(v, -1);
                    }
                    else
                    {
                        valoresMedios[iFecha] = null;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any exception is swallowed, so steps not yet reached stay null and the partly filled
            // array is still returned.
            return valoresMedios;
        }
    }
}
