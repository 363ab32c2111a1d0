/*
 * Reads time-indexed records into a list shared through Listas, or from an external file, groups
 * them into contiguous runs in misPosiciones, and returns vectors of values for consecutive
 * simulation steps. The step mode comes from aqtOptimizador.Fechas: TipoPaso 1 steps by date in
 * windows of diasPaso days, and any other value steps by year and step number through the
 * AnnioPaso key. In monthly mode each step is mapped to the calendar month it falls in and read
 * from the monthly records. dameValores scans the record list for every step; here misPosiciones
 * is used only by TengoDatos.
 */
using aqt.GeneradorSeries;
using MiraRa.CSV;

namespace aqtCargaSeriesTemporales {
    /// <summary>
    /// Clase para gestionar los datos de series temporales leídos del archivo XDSeriesTiempo.csv
    /// o, en la opción mensual, del archivo XDSeriesMensualTemporal.csv.
    /// </summary>
    
    internal class CargaSeriesCSV_Fechas {
        /// <summary>
        /// When true, records are keyed by year*1000 + month and every step is mapped to its month.
        /// </summary>
        bool OpcionMensual { get; set; } = false;
        /// <summary>
        /// Copy of Fechas.TipoPaso: 1 selects date-based steps in dameValores, and any other value
        /// selects year and step numbering.
        /// </summary>
        private int CodTiempo;
        /// <summary>
        /// Assigned only when CodTiempo is 0; the year and step arithmetic in dameValores divides
        /// by it.
        /// </summary>
        private int pasosAnnio;
        private int diasPaso; // como estimación para año meteorológico
        List<MiraRa.CSV.XDSeriesTiempo> XdSeriesTiempo { get; set; } = null;

        /// <summary>
        /// One entry per contiguous run of records that share element, type and second code,
        /// holding the start index into XdSeriesTiempo, the run length in nDatos, and the first
        /// row's date or year and step.
        /// </summary>
        internal List<Posiciones> misPosiciones;


        /// <summary>
        /// The monthly and standard lists are cached separately in Listas, each read from the
        /// archive only on first use or when recarga is set.
        /// </summary>
        internal CargaSeriesCSV_Fechas(MiraRa.CSV.ArchivoZip leeZip,
                                        bool recarga=false ,
                                        bool datoExterno=false ,
                                        string archivoExterno= "XDSeriesTiempo.csv" ,
                                        bool opcionMensual=false) {
            OpcionMensual = opcionMensual;
            if (datoExterno) {
                XdSeriesTiempo = MiraRa.CSV.ArchivosCSVExtenos.DameXdSeriesTiempo_Externo(archivoExterno);
            }else {
                if (OpcionMensual) {
                    if (recarga || MiraRa.CSV.Listas.XdSeriesTiempoMensual == null) {
                        MiraRa.CSV.Listas.XdSeriesTiempoMensual = leeZip.DameXdSeriesTiempo("XDSeriesMensualTemporal.csv");
                    }
                    XdSeriesTiempo = MiraRa.CSV.Listas.XdSeriesTiempoMensual;
                }else{
                    if (recarga || MiraRa.CSV.Listas.XdSeriesTiempos == null) {
                        MiraRa.CSV.Listas.XdSeriesTiempos = leeZip.DameXdSeriesTiempo("XDSeriesTiempo.csv");
                    }
                    XdSeriesTiempo = MiraRa.CSV.Listas.XdSeriesTiempos;
                }
            }
            PosicionaSeriesTiempo();
            // Read after indexing, because PosicionaSeriesTiempo consults Fechas.TipoPaso itself.
            // With 12 steps per year diasPaso becomes 360/12 = 30; with 52 it becomes 6 after
            // integer division.
            CodTiempo = aqtOptimizador.Fechas.TipoPaso;
            if (CodTiempo == 0) {
                pasosAnnio = aqtOptimizador.Fechas.PasosEnAnnio;
                diasPaso = 360 / pasosAnnio;
            } else diasPaso = (int)aqtOptimizador.Fechas.DiasPaso;
        }
        /// <summary>
        /// Crea una matriz con las posiciones de cada tipo de datos
        /// </summary>
        private void PosicionaSeriesTiempo() {
            misPosiciones = new List<Posiciones>();
            int pos=0;
            int celdaIni = 0;
            int iRun = -1;
            int CodElemento = 0;
            MiraRa.CSV.eTipoValor TipoDato = (MiraRa.CSV.eTipoValor)0;
            int Cod2TipoDato = -1;
            // Shadows the field. This value goes into each Posiciones and is 12 in monthly mode,
            // the day gap between consecutive records in date mode, and steps per year otherwise.
            int diasPaso=1;
            var dat = XdSeriesTiempo;
            if (dat.Count > 0) {
                int i;
                if (OpcionMensual) {
                    diasPaso = 12;
                } else {
                    if (aqtOptimizador.Fechas.TipoPaso == 1) {
                        // The gap is measured between the first record of data type 202 and the
                        // record after it, so rows a week apart give 7; without such a dated pair
                        // it stays 1, and a gap below 1 is raised to 1.
                        i = dat.FindIndex(o => o.TipoDato == (MiraRa.CSV.eTipoValor)202);
                        if (i >= 0 && i + 1 < dat.Count && dat[i].Fecha.HasValue && dat[i + 1].Fecha.HasValue) {
                            diasPaso = (dat[i + 1].Fecha.Value - dat[i].Fecha.Value).Days;
                            if (diasPaso < 1) diasPaso = 1;
                        }
                    } else diasPaso = aqtOptimizador.Fechas.PasosEnAnnio;
                }
                foreach (MiraRa.CSV.XDSeriesTiempo d in dat) {
                    // A new run starts when the element or type changes, or when the second code
                    // differs from the current run's non-null second code; a run whose second code
                    // is null is not split by a later code. Example: three rows of element 5 type
                    // A followed by two of type B give starts 0 and 3, with nDatos 3 and 2.
                    if (CodElemento != d.CodElemento || TipoDato != d.TipoDato ||
                            (Cod2TipoDato >= 0 && Cod2TipoDato != d.Cod2TipoDato)) {
                        i = misPosiciones.Count;
                        // The run being left ends just before pos, so its length is pos minus its
                        // start index.
                        if (iRun >= 0) misPosiciones[iRun].nDatos = pos - celdaIni;
                        celdaIni = pos;
                        if (aqtOptimizador.Fechas.TipoPaso == 1 && !OpcionMensual) {
                            // In date mode, a run whose first row has no date gets no entry.
                            if (d.Fecha != null)
                                misPosiciones.Add(new Posiciones(d.CodElemento, d.TipoDato.Value, pos, diasPaso, -1, null, d.Fecha, d.Cod2TipoDato, false));
                        } else {
                            // If building the entry throws, the run gets no entry and indexing
                            // continues with the next row.
                            try {
                                misPosiciones.Add(new Posiciones(d.CodElemento, d.TipoDato.Value, pos, diasPaso, (int)d.Annio, d.Paso, null, d.Cod2TipoDato, OpcionMensual));
                            } catch (Exception) {}
                        }
                        CodElemento = d.CodElemento;
                        TipoDato = (MiraRa.CSV.eTipoValor)d.TipoDato;
                        Cod2TipoDato = d.Cod2TipoDato == null ? -1 : (int)d.Cod2TipoDato;
                        iRun = misPosiciones.Count > i ? i : -1;
                    }
                    pos++;
                }
                // The last run is closed here, because no later row triggers the change test.
                i = misPosiciones.Count;
                if (iRun >= 0) misPosiciones[iRun].nDatos = pos - celdaIni;
            }

        }
        /// <summary>
        /// Dame valores de una serie temporal, en secuencia.
        /// </summary>
        /// <param name="CodElemento">Código del elemento</param>
        /// <param name="TipoValor">Tipo de dato 1</param>
        /// <param name="tipo2">Tipo de dato 2 si existe; si no: 0</param>
        /// <param name="nDatos">Número de valores a copiar en el vector a devolver</param>
        /// <param name="orden2">Prioridad del dato 2 (0, 10, etc) si existe; si no: 0 o null</param>
        /// <param name="annio1">Valor de Annio del dato inicial si no es null</param>
        /// <param name="paso1">Valor de Paso del dato inicial si no es null</param>
        /// <param name="fecha1">Valor de la fecha del dato inicial si no es null</param>
        internal float[] dameValores(int CodElemento, int TipoValor, int tipo2, int nDatos, int orden2=-1, int? annio1 = null, int? paso1 = null, DateTime? fecha1 = null) {
            // Date modes require fecha1, and year and step modes require annio1 and paso1. tipo2
            // is accepted wherever TipoValor is, and an orden2 below 0 ignores the second code.
            float[] v = new float[nDatos];
            MiraRa.CSV.eTipoValor tv1 = (MiraRa.CSV.eTipoValor)TipoValor;
            MiraRa.CSV.eTipoValor tv2 = (MiraRa.CSV.eTipoValor)tipo2;
            int i;
            if (OpcionMensual) {
                for (i = 0; i < nDatos; i++) {
                    XDSeriesTiempo df = null;
                    int mesCalcAnt = 0;
                    int annioCalcAnt = 0;
                    int mesCalc = 0;
                    int annioCalc = 0;
                    if (CodTiempo == 1) {
                        // Moves diasPaso days per step from fecha1 and reads the month of that
                        // step's first day.
                        DateTime dfe = fecha1.Value.AddDays(diasPaso * i);
                        mesCalc = dfe.Month;
                        annioCalc = dfe.Year;
                    } else {
                        int pa = paso1.Value;
                        int an = annio1.Value;
                        // Advances i steps from paso1 with wrap-around, then maps the step to a
                        // month. With 52 steps per year, annio1 10 and paso1 50: i 0 gives step 50
                        // and month (int)(12.0/52*49)+1 = 12, and i 3 gives year 11, step 1, month
                        // 1.
                        annioCalc = an + (pa + i - 1) / pasosAnnio;
                        pa = (pa + i - 1) % pasosAnnio + 1;
                        mesCalc = (int)(12.0 / pasosAnnio * (pa - 1)) + 1;
                    }
                    if (annioCalc != annioCalcAnt || mesCalc != mesCalcAnt) {
                        annioCalcAnt = annioCalc;
                        mesCalcAnt = mesCalc;
                        // Monthly records are keyed by year*1000 + month, so year 11, month 1
                        // gives 11001.
                        int AnnioPaso = annioCalcAnt * 1000 + mesCalcAnt;

                        if (orden2 > -1) {
                            // Takes the first matching row in list order, of either type; an
                            // orden2 above -1 also requires that second code.
                            df = XdSeriesTiempo.FirstOrDefault(o => o.CodElemento == CodElemento && 
                                                                    (
                                                                        (o.TipoDato == tv1 || o.TipoDato == tv2) &&
                                                                        o.AnnioPaso == AnnioPaso &&
                                                                        o.Cod2TipoDato == orden2
                                                                    )
                                                               );
                        } else {
                            df = XdSeriesTiempo.FirstOrDefault(o => o.CodElemento == CodElemento &&
                                                               (    
                                                                    (
                                                                        o.TipoDato == tv1 || o.TipoDato == tv2
                                                                    ) &&
                                                                    o.AnnioPaso == AnnioPaso
                                                               ));
                        }
                    }
                    // A month with no row, or with a null value, stops the whole request with an
                    // exception rather than leaving a gap.
                    if (df == null || df.Valor == null) throw new Exception($"Error datos en dato mensual " +
                        $"Elemento {CodElemento} datos tipo {(MiraRa.CSV.eTipoValor)TipoValor}. Año: {annioCalcAnt} mes: {mesCalcAnt}");
                    v[i] = (float)(float)df.Valor;
                }
            }else if (CodTiempo == 1) {
                DateTime fecha = fecha1.Value;
                for (i = 0; i < nDatos; i++) {
                    DateTime fechaSig = fecha.AddDays(diasPaso);
                    // Collects every row of either type dated inside the half-open window [fecha,
                    // fecha + diasPaso), so rows finer than the step are gathered together.
                    List<XDSeriesTiempo> listaSeries = XdSeriesTiempo
                        .FindAll(o => (o.CodElemento == CodElemento && (o.TipoDato == tv1 || o.TipoDato == tv2)
                                    && o.Fecha >= fecha && o.Fecha < fechaSig));
                    if (orden2 >= 0) listaSeries = listaSeries.FindAll(o => o.Cod2TipoDato == orden2);
                    if (listaSeries.Count() <= 0)
                        throw new Exception($"Error datos en series temporales " +
                            $"Elemento {CodElemento} datos tipo {(MiraRa.CSV.eTipoValor)TipoValor}. " +
                            $"Fecha: {fecha.ToString("d")}");
                    // The step value is the mean of the non-null values in the window: 1.0, 2.0
                    // and a null give 3/2 = 1.5. A window holding only nulls throws, as an empty
                    // one does.
                    decimal suma = 0;
                    int col=0;
                    foreach (XDSeriesTiempo elem in listaSeries) {
                        if (elem.Valor != null) {
                            suma += (decimal)elem.Valor;
                            col++;
                        }
                    }
                    if(col>0) v[i] = (float)(float)suma / col; else throw new Exception($"Error datos en series temporales " +
                            $"Elemento {CodElemento} datos tipo {(MiraRa.CSV.eTipoValor)TipoValor}. " +
                            $"Fecha: {fecha.ToString("d")}");
                    // The next window starts exactly where this one ended, so no row is counted in
                    // two steps.
                    fecha = fechaSig;
                }
            } else {
                int pa = paso1.Value;
                int an = annio1.Value;
                for (i = 0; i < nDatos; i++) {
                    // Records are keyed by year*1000 + step, which holds for steps below 1000;
                    // year 10, step 12 gives 10012.
                    int AnnioPaso = an * 1000 + pa;
                    XDSeriesTiempo df;
                    if (orden2 > -1) {
                        df = XdSeriesTiempo.Find(o => o.CodElemento == CodElemento &&
                                                       (
                                                         (o.TipoDato == tv1 || o.TipoDato == tv2) &&
                                                        o.AnnioPaso == AnnioPaso &&
                                                         o.Cod2TipoDato == orden2
                                                       )
                                                );
                    } else {
                        df = XdSeriesTiempo.Find(o => o.CodElemento == CodElemento &&
                                                (
                                                  (o.TipoDato == tv1 || o.TipoDato == tv2) &&
                                                 o.AnnioPaso == AnnioPaso
                                               )
                                               );
                    }
                    if (df == null || df.Valor == null) throw new Exception($"Error datos en series temporales, " +
                        $"{Textos.TX.Elemento}: {CodElemento} datos tipo {TipoValor}. Año: {AnnioPaso/1000} paso {AnnioPaso%1000}");
                    v[i] = (float)(float)df.Valor;
                    // After the last step of the year, the step returns to 1 and the year
                    // advances, so with 12 steps 10012 is followed by 11001.
                    if (pa == pasosAnnio) {
                        pa = 0;
                        an++;
                    }
                    pa++;
                }
            }

            return v;
        }
        internal bool TengoDatos(int codElemento, MiraRa.CSV.eTipoValor tipoValor, int? tipoValor2) {
            // Indexes on demand when misPosiciones is empty, then tests existence against the runs
            // rather than the records; with tipoValor2 null any second code matches.
            if (misPosiciones == null || misPosiciones.Count == 0) PosicionaSeriesTiempo();
            Posiciones df;
            if (tipoValor2 != null)
                df = misPosiciones.Find(o => (o.CodElemento == codElemento && o.TipoValor == tipoValor && o.TipoValor2 == tipoValor2));
            else
                 df = misPosiciones.Find(o => (o.CodElemento == codElemento && o.TipoValor == tipoValor));
            if (df != null) return true;
            else return false;
        }

    }
}
