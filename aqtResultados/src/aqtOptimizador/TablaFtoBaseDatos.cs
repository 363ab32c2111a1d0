/*
 * Collects simulation results one value at a time into lists, stamping each with either a date or
 * a year and step, and writes those lists to CSV. The caller first calls inicia, which resets the
 * target lists and loads the chart selection. It then sets the element, result type and base date,
 * step or year, and calls Add for each value. Plain results go into the shared lists in Listas,
 * while risk results go into lists owned by this instance and tagged with Rango.
 * ResumeTablaResultadosRisk reduces the shared lists to maximum, minimum and mean rows per
 * element, type and period.
 */
using aqtComunes;
using aqtResultados;
using CsvHelper;
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Textos;

namespace aqtOptimizador
{
    class TablaFtoBaseDatos
    {
        /// <summary>
        /// This is read from the scenario on every access, so inicia, Add and both writers only
        /// agree if CodTiempo is not changed between calls.
        /// </summary>
        internal bool OpcFechas => Listas.XdEscenario.CodTiempo == 1;
        /// <summary>
        /// Expression-bodied, so it always returns the list Listas holds at that moment; the new
        /// list created by inicia is what later Add calls fill.
        /// </summary>
        public List<TablaResultadosFecha> LResultadosF => Listas.TodosResultadosFecha;
        /// <summary>
        /// Filled only by Add in risk mode with dates; it stays null until inicia runs with
        /// ResultadosRISK set.
        /// </summary>
        public List<TablaResultadosFecha> LResultadosF_Rk;
        public List<TablaResultadosPaso> LResultadosP => Listas.TodosResultadosPaso;
        public List<TablaResultadosPaso> LResultadosP_Rk;
        /// <summary>
        /// Label copied into every risk record; the summary writes MAX, MIN or MED in the same
        /// column instead.
        /// </summary>
        public string Rango { get; set; }

        /// <summary>
        /// Base instant of the run; Add shifts it by avance times dias.
        /// </summary>
        public DateTime fecha { get; set; }
        /// <summary>
        /// Set only by inicia in date mode, as Fechas.DiasPaso truncated to whole days.
        /// </summary>
        int dias { get; set; }
        /// <summary>
        /// Zero-based here; Add stores it as one-based.
        /// </summary>
        public int paso { get; set; }
        public int annio { get; set; }

        public void TipoElem(int value)
        {
            tipoElem = Comm.EticElemento[value];
            CodTipoElem = (eTipoElemento)value;
        }
        internal eTipoElemento CodTipoElem { get; set; }
        private string tipoElem { get; set; }

        internal eTipoResultado CodTipoResultado { get; set; }
        int codElemento;
        public int CodElemento
        {
            get => codElemento;
            set
            {
                codElemento = value;
            }
        }
        public string NomElem { get; set; }

        /// <summary>
        /// int.Parse throws FormatException on text that is not an integer.
        /// </summary>
        public void tipoResultado(string value) => tipoResultado(int.Parse(value));
        public void tipoResultado(int value)
        {
            CodTipoResultado = (eTipoResultado)value;
            TipoResultado = Comm.EticResultado[value];
        }
        internal string TipoResultado { get; set; }

        internal Dictionary<eTipoResultado, bool> OpcGrafTipo { get; set; }

        public int? Cod2Resultado { get; set; }

        /// <summary>
        /// Keyed by element code; Add and ResumeTablaResultadosRisk index it directly, so every
        /// element code they meet must be a key.
        /// </summary>
        internal Dictionary<int, bool> OpcGrafElem;
        public bool ResultadosRISK { get; set; } = false;

        /// <summary>
        /// When true, SaveTablaResultados writes nothing.
        /// </summary>
        internal bool EsResumenRisk = false;

        public TablaFtoBaseDatos() { }

        /// <summary>
        /// Must run before Add, because Add reads both selection dictionaries and the list chosen
        /// here. Calling it again discards everything collected so far in the chosen list.
        /// </summary>
        public void inicia(Seleccionresultados sel)
        {
            if (ResultadosRISK)
            {
                if (OpcFechas)
                {
                    LResultadosF_Rk = new();
                    dias = (int)Fechas.DiasPaso;
                }
                else
                {
                    LResultadosP_Rk = new();
                }
            }
            else
            {
                if (OpcFechas)
                {
                    Listas.TodosResultadosFecha = new();
                    dias = (int)Fechas.DiasPaso;
                }
                else
                {
                    Listas.TodosResultadosPaso = new();
                }
            }
            // A null selection is replaced by a default Seleccionresultados, so the dictionaries
            // below come from its defaults.
            if (sel == null) sel = new();
            OpcGrafElem = sel.OpcGrafElem;
            OpcGrafTipo = sel.OpcGrafTipo;
        }

        /// <summary>
        /// avance counts steps from the base position. The value is recorded only when its element
        /// passes the selection test, and it is stamped with a date or with year and step according
        /// to OpcFechas.
        /// </summary>
        public void Add(decimal val, int avance)
        {
            bool? graftipo = null;
            // ContainsKey keeps graftipo null for types the selection does not list, instead of
            // letting the indexer throw.
            if (OpcGrafTipo.ContainsKey(CodTipoResultado))
                graftipo= OpcGrafTipo[CodTipoResultado];
            // Because && binds tighter than ||, this reduces to the element's entry in
            // OpcGrafElem. A missing element key throws KeyNotFoundException.
            if (graftipo==null && OpcGrafElem[codElemento] || OpcGrafElem[codElemento])
            {
                // Shared fields of the record, copied by the TablaResultadosFecha or
                // TablaResultadosPaso constructor below.
                TablaResultados r = new()
                {
                    CodElemento = CodElemento,
                    NomElem = NomElem,
                    CodTipoElem = CodTipoElem,
                    TipoElem = tipoElem,
                    CodTipoResultado = CodTipoResultado,
                    TipoResultado = TipoResultado,
                    Cod2Resultado = Cod2Resultado,
                    Unidades = TablaResultados.Set_Unidades(CodTipoResultado),
                    Valor = val
                };
                if (ResultadosRISK)
                {
                    if (OpcFechas)
                    {
                        TablaResultadosFecha rf = new(r)
                        {
                            Rango = Rango,
                            Fecha = fecha.AddDays(avance * dias),
                        };
                        LResultadosF_Rk.Add(rf);
                    }
                    else
                    {
                        TablaResultadosPaso rp = new(r)
                        {
                            Rango = Rango,
                        };
                        // Carries whole years out of the step: with PasosEnAnnio 12, paso 10 and
                        // avance 5, tpaso is 15, so tannio rises by 1 and tpaso becomes 3.
                        var tpaso = paso + avance;
                        var tannio = annio;
                        if (tpaso >= Fechas.PasosEnAnnio)
                        {
                            tannio += tpaso / Fechas.PasosEnAnnio;
                            tpaso %= Fechas.PasosEnAnnio;
                        }
                        // The stored step is one-based, so the example above gives Paso 4.
                        rp.Paso = tpaso + 1;
                        rp.Annio = tannio;
                        LResultadosP_Rk.Add(rp);
                    }
                }
                else
                {
                    if (OpcFechas)
                    {
                        TablaResultadosFecha rf = new(r)
                        {
                            Fecha = fecha.AddDays(avance * dias),
                        };
                        LResultadosF.Add(rf);
                    }
                    else
                    {
                        TablaResultadosPaso rp = new(r);
                        var tpaso = paso + avance;
                        var tannio = annio;
                        if (tpaso >= Fechas.PasosEnAnnio)
                        {
                            tannio += tpaso / Fechas.PasosEnAnnio;
                            tpaso %= Fechas.PasosEnAnnio;
                        }
                        rp.Paso = tpaso + 1;
                        rp.Annio = tannio;
                        LResultadosP.Add(rp);
                    }
                }
            }


        }
        /// <summary>
        /// Writes the list chosen by the same ResultadosRISK and OpcFechas flags that Add used, so
        /// the flags must not change between collecting and saving.
        /// </summary>
        public void SaveTablaResultados(string archivoResultados)
        {
            if (!EsResumenRisk && Comm.ESCRIBESERIES)
            {
                try
                {
                    // StreamWriter with a path creates the file, or replaces an existing one.
                    using var writer = new StreamWriter(archivoResultados);
                    // Numbers and dates are formatted with Cultura.culturaInfo, and the header
                    // comes from the record type's properties.
                    using var csvWriter = new CsvWriter(writer, Cultura.culturaInfo);
                    if (ResultadosRISK)
                    {
                        if (OpcFechas)
                            csvWriter.WriteRecords(LResultadosF_Rk);//escribe solo los resultados necesarios en el csv
                        else
                            csvWriter.WriteRecords(LResultadosP_Rk);//escribe solo los resultados necesarios en el csv
                    }
                    else
                    {
                        if (OpcFechas)
                            csvWriter.WriteRecords(LResultadosF);//escribe solo los resultados necesarios en el csv
                        else
                            csvWriter.WriteRecords(LResultadosP);//escribe solo los resultados necesarios en el csv

                    }

                }
                catch (Exception)
                {
                    // Any failure, including a missing list, is reported as a new exception that
                    // names only the file.
                    throw new Exception($"Se ha producido un error al escribir resultados en {archivoResultados}");
                }
            }
        }

        /// <summary>
        /// Reads the shared lists LResultadosF and LResultadosP, not the risk lists. Rows are
        /// grouped by element, then result type, then FechaP, and each group becomes three rows:
        /// MAX, MIN and MED.
        /// </summary>
        internal void ResumeTablaResultadosRisk()
        {          
            // Only the list that matches OpcFechas is built, and the write below picks the same
            // one.
            List<TablaResultadosFecha> Rf = null;
            List<TablaResultadosPaso> Rp = null;

            if (OpcFechas)
            {
                Rf = new();
                var eltos = LResultadosF.Select(o => o.CodElemento).Distinct().ToList();

                foreach (var e in eltos)
                {
                    // Elements that are not selected are skipped; each element code must be a key
                    // in OpcGrafElem.
                    if (OpcGrafElem[e])
                    {
                        var Rf_e = LResultadosF.Where(o => o.CodElemento == e).ToList();
                        var tipos = Rf_e.Select(o => o.CodTipoResultado).Distinct().ToList();
                        foreach (var t in tipos)
                        {                            
                            // Types that the selection does not list are kept; only types
                            // explicitly marked false are dropped.
                            if (!OpcGrafTipo.ContainsKey(t) || OpcGrafTipo[t])
                            {
                                var Rf_t = Rf_e.Where(o => o.CodTipoResultado == t).ToList();

                                // FechaP is the period key, and each distinct value becomes one
                                // group, so no group is ever empty.
                                var fechasP = Rf_t.Select(o => o.FechaP).Distinct().ToList();
                                foreach (var fp in fechasP)
                                {
                                    var Rf_p = Rf_t.Where(o => o.FechaP == fp).ToList();
                                    // For values 2, 4 and 9, max is 9, min is 2 and Med is 5;
                                    // Average on decimal keeps decimal precision.
                                    decimal max = Rf_p.Max(o => o.Valor);
                                    decimal min = Rf_p.Min(o => o.Valor);
                                    decimal Med = Rf_p.Average(o => o.Valor);
                                    var R = new TablaResultados()
                                    {
                                        CodElemento = e,
                                        CodTipoElem = Rf_p[0].CodTipoElem,
                                        TipoElem = Comm.EticElemento[(int)Rf_p[0].CodTipoElem],
                                        NomElem = Rf_p[0].NomElem,
                                        CodTipoResultado = t,
                                        TipoResultado = Comm.EticResultado[(int)t],
                                        Cod2Resultado = Rf_p[0].Cod2Resultado,
                                        Unidades = Rf_p[0].Unidades
                                    };
                                    // The period's row takes its date and descriptive fields from
                                    // the first record of the group, in list order.
                                    Rf.Add(new(R) { Fecha = Rf_p[0].Fecha, Valor = max, Rango = "MAX" });
                                    Rf.Add(new(R) { Fecha = Rf_p[0].Fecha, Valor = min, Rango = "MIN" });
                                    Rf.Add(new(R) { Fecha = Rf_p[0].Fecha, Valor = Med, Rango = "MED" });
                                }
                            }

                        }

                    }
                }
            }
            else
            {
                // Same grouping as the date branch, with year and step in place of the date.
                Rp = new();
                var eltos = LResultadosP.Select(o => o.CodElemento).Distinct().ToList();
                
                foreach (var e in eltos)
                {
                    if (OpcGrafElem[e])
                    {
                        var Rp_e = LResultadosP.Where(o => o.CodElemento == e).ToList();
                        var tipos = Rp_e.Select(o => o.CodTipoResultado).Distinct().ToList();
                        foreach (var t in tipos)
                        {
                            if (!OpcGrafTipo.ContainsKey(t) || OpcGrafTipo[t])
                            {
                                var Rp_t = Rp_e.Where(o => o.CodTipoResultado == t).ToList();

                                var fechasP = Rp_t.Select(o => o.FechaP).Distinct().ToList();
                                foreach (var fp in fechasP)
                                {
                                    var Rp_p = Rp_t.Where(o => o.FechaP == fp).ToList();
                                    decimal max = Rp_p.Max(o => o.Valor);
                                    decimal min = Rp_p.Min(o => o.Valor);
                                    decimal Med = Rp_p.Average(o => o.Valor);
                                    var R = new TablaResultados()
                                    {
                                        CodElemento = e,
                                        CodTipoElem = Rp_p[0].CodTipoElem,
                                        TipoElem = Comm.EticElemento[(int)Rp_p[0].CodTipoElem],
                                        NomElem = Rp_p[0].NomElem,
                                        CodTipoResultado = t,
                                        TipoResultado = Comm.EticResultado[(int)t],
                                        Cod2Resultado = Rp_p[0].Cod2Resultado,
                                        Unidades = Rp_p[0].Unidades
                                    };
                                    // Annio and Paso come from the group's first record, already
                                    // one-based from Add.
                                    Rp.Add(new(R) { Annio = Rp_p[0].Annio, Paso = Rp_p[0].Paso, Valor = max, Rango = "MAX" });
                                    Rp.Add(new(R) { Annio = Rp_p[0].Annio, Paso = Rp_p[0].Paso, Valor = min, Rango = "MIN" });
                                    Rp.Add(new(R) { Annio = Rp_p[0].Annio, Paso = Rp_p[0].Paso, Valor = Med, Rango = "MED" });
                                }
                            }

                        }

                    }
                }
            }

            try
            {
                // The relative path resolves against the process's current directory, and any
                // earlier file there is replaced.
                using var writer = new StreamWriter("aqtBDCaudal.csv");
                using var csvWriter = new CsvWriter(writer, Cultura.culturaInfo);
                if (OpcFechas)
                    csvWriter.WriteRecords(Rf);//escribe solo los resultados necesarios en el csv
                else
                    csvWriter.WriteRecords(Rp);//escribe solo los resultados necesarios en el csv

            }
            catch (Exception)
            {
                // Failures are reported as a new exception that names the summary file.
                throw new Exception("Se ha producido un error al escribir resultados resumen simulación en aqtBDCaudal.csv");
            }
        }
    }
}
