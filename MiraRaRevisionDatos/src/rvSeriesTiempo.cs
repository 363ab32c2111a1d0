/*
 * Validates a scenario's simulation period and the data series of each element before a run, and
 * returns readable messages. OK_FechasInicioFin reads the scenario's time scale and start and end
 * points into fields that the later checks share: CodTiempo, Escala, the year/step or date bounds,
 * and NumPasosTotal. OK_SerieValores stores the value type and sends the current element
 * (RD.CodElemento2) to a check for constant, monthly, per-step or time-series data.
 * ok_Compara2Series builds step-by-step sums through get1Serie and needs OK_FechasInicioFin to
 * have run first. Problems are returned as text, and fatal ones are also raised as flags on RD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Textos;
using MiraRa.CSV;

namespace MiraRa.RevisionDatos {
    /// <summary>
    /// Keeps the scenario's period and scale in instance fields, so one instance should validate
    /// one scenario, with the dates read before any series is expanded or compared.
    /// </summary>
    internal class rvSeriesTiempo {
        //GESTIÓN ELEMENTOS SerieTiempo
        private int nMaxDatosRevisar;
        /// <summary>
        /// Comprueba que los valores de la serie estén entre el mínimo y el máximo
        /// </summary>
        /// <param name="max">Si ambas son nulas, no comprueba nada sólo que esté informada</param>
        internal string OK_SerieValores(eTipoDatoSerie Tipo, eTipoValor aTipoDato, decimal? min = 0, decimal? max = null, int? nPasos = null, int? tipo2 = null) {
            string mensaje = "";
            // The private checks filter records by this stored type, so it must be set before they
            // run.
            TipoDato = aTipoDato;
            switch (Tipo) {
                case eTipoDatoSerie.NoExiste:
                    break;
                case eTipoDatoSerie.ValorUnico:
                    mensaje = OK_ValorUnico(tipo2, min, max);
                    break;
                case eTipoDatoSerie.ValorPorMeses:
                    mensaje = OK_ValorPorMeses(min, max);
                    break;
                case eTipoDatoSerie.ValorPorPasos:
                    mensaje = this.OK_ValorPorPasos(min, max);
                    break;
                case eTipoDatoSerie.SerieTiempos:
                    mensaje = this.OK_ValoresSerieTemporal(Listas.XdSeriesTiempos, min, max, nPasos);
                    break;
                case eTipoDatoSerie.SerieTiemposMensual:
                    mensaje = this.OK_ValoresSerieTemporal(Listas.XdSeriesTiempoMensual, min, max, nPasos, true);
                    break;
            }
            // The records are always scanned for months or steps outside the scale, for every
            // type, and that result is appended to any range message.
            mensaje += OK_ValoresPasoDentroEscala(Tipo);
            return mensaje;
        }
        /// <summary>
        /// Backing field; OK_ValoresSerieTemporal writes 12 here directly for monthly series, which
        /// bypasses the setter.
        /// </summary>
        int escala;
        internal RevisaDatos RD { get; set; }
        bool OK_Fechas = false;
        internal rvSeriesTiempo(RevisaDatos aRD) {
            RD = aRD;
        }
        /// <summary>
        /// Reading fails with an exception whenever the stored value is zero or negative, so a
        /// scale that was never set cannot pass silently into the arithmetic.
        /// </summary>
        private int Escala {
            get {
                if (escala > 0) return escala; else throw new Exception(Textos.TX.Escalatemporalnodefinida);
            }
            set {
                escala = value;
            }
        }
        /// <summary>
        /// 0 means the period is given as year plus step; any other value means it is given by
        /// dates.
        /// </summary>
        int CodTiempo;
        /// <summary>
        /// Number of steps advanced per check in the year/step walk of OK_ValoresSerieTemporal; it
        /// defaults to 1 when the scenario leaves it empty.
        /// </summary>
        int NumPsalto;
        /// <summary>
        /// Length of the simulation in steps; get1Serie and ok_Compara2Series size every expanded
        /// series with it.
        /// </summary>
        int NumPasosTotal;
        int AnyoIni, AnyoFin, PasoIni, PasoFin; // En el caso de la escala temporal informado por años y pasos
        DateTime? FechaIni, FechaFin; //En el caso de la escala temporal informado con fechas [Petición 2/2016]
        private eTipoValor TipoDato { get; set; }

        /// <summary>
        /// Loads and checks the period, fills the shared fields, and returns an empty string when
        /// there is nothing to report; in year/step mode it stops at the first problem, while in
        /// date mode it collects every message.
        /// </summary>
        internal string OK_FechasInicioFin() {
            string mensaje = "";
            // Missing codes fall back to year/step mode and a jump of one step.
            CodTiempo = RD.proyecto.Escenario.XdEscenario.CodTiempo??0;
            NumPsalto = RD.proyecto.Escenario.XdEscenario.NumPOpt??1;
            if (CodTiempo == 0) { // ESCALA Año y pasos
                this.Escala = RD.proyecto.Escenario.XdEscenario.Escala ?? -1;
                // In year/step mode Escala is the number of steps in a year, allowed from 12 to
                // 360. The stored value is checked, as the getter throws for the -1 of a missing
                // scale.
                if (escala < 12 || escala > 360) return $"{Textos.TX.Escalatiempoincorrecta}: {escala} {Textos.TX.fraccionesannio}.";
                AnyoIni = RD.proyecto.Escenario.XdEscenario.AnyoIni??-1;
                PasoIni = RD.proyecto.Escenario.XdEscenario.PasoIni ?? -1;
                AnyoFin = RD.proyecto.Escenario.XdEscenario.AnyoFin ?? -1;
                PasoFin = RD.proyecto.Escenario.XdEscenario.PasoFin ?? -1;
                if (AnyoIni<0 || PasoIni<0) {
                    RD.IncidenciaFatalEncontrada = true;
                    return Textos.TX.Nodefinidofechainiciosimulacion;
                }
                if (AnyoFin<0 || PasoFin<0) {
                    RD.IncidenciaFatalEncontrada = true;
                    return Textos.TX.Ndefinidofechafinalsimulacion;
                }
                // Dates are packed as year*1000+step so one integer comparison orders them, e.g.
                // year 2000 step 5 becomes 2000005; this works because a step never exceeds 360.
                if ((PasoFin) + (AnyoFin) * 1000 < (PasoIni) + (AnyoIni) * 1000) {
                    RD.IncidenciaFatalEncontrada = true;
                    return Textos.TX.Errorfechasiniciofin;
                }
                // Steps above the scale are rejected; zero passes this check and the one above.
                if ((PasoIni) > Escala || (PasoFin) > Escala) {
                    RD.IncidenciaFatalEncontrada = true;
                    return Textos.TX.Errorpasosinicioofin;
                }
                // Counts both ends inclusively: with Escala 12, from step 11 of 2000 to step 2 of
                // 2001 gives 1*12 + 2 - 11 + 1 = 4 steps.
                NumPasosTotal = (AnyoFin - AnyoIni) * Escala + PasoFin - PasoIni + 1;
            }
            else { // ESCALA Fechas [Petición 2/2016]
                // In date mode Escala is the length of one step in days, from 1 to 31.
                this.Escala = RD.proyecto.Escenario.XdEscenario.Escala ?? 1;
                if (escala < 1 || escala > 31) return $"{Textos.TX.Escalatiempoincorrecta} {escala}";
                FechaIni = RD.proyecto.Escenario.XdEscenario.FechaIni;
                FechaFin = RD.proyecto.Escenario.XdEscenario.FechaFin;
                if(!FechaIni.HasValue) {
                    RD.IncidenciaFatalEncontrada = true;
                    mensaje += Textos.TX.Nodefinidofechainiciosimulacion;
                }
                if (!FechaFin.HasValue) {
                    RD.IncidenciaFatalEncontrada = true;
                    mensaje += Textos.TX.Ndefinidofechafinalsimulacion;
                }
                // When either date is null this lifted comparison is false, so only the
                // missing-date message is added.
                if (FechaFin < FechaIni) {
                    RD.IncidenciaFatalEncontrada = true;
                    mensaje += Textos.TX.Errorfechasiniciofin;
                }
                // Whole steps between the dates, e.g. 1 to 31 January with Escala 7 gives 30/7 =
                // 4; if a date is missing, .Value throws, the exception is swallowed and
                // NumPasosTotal keeps its earlier value.
                try {
                    NumPasosTotal = (FechaFin - FechaIni).Value.Days / Escala;
                }
                catch (Exception) { }
            }
            // Set even when messages were produced; callers must check the returned text.
            OK_Fechas = true;
            return mensaje;
        }
        /// <summary>
        /// Names one stored series to load through get1Serie: its kind, value type, element and
        /// optional second type code.
        /// </summary>
        internal class Serie {
            internal eTipoDatoSerie TipoDato;
            internal eTipoValor CodTipoValor;
            internal int CodElemento;
            internal int? Cod2TipoDato;
            internal Serie(eTipoDatoSerie tipoDato ,eTipoValor codTipoValor, int codElemento, int? cod2TipoDato = null) {
                TipoDato = tipoDato;
                CodTipoValor = codTipoValor;
                CodElemento = codElemento;
                Cod2TipoDato = cod2TipoDato;
            }
        }
        /// <summary>
        /// Adds the series of each list step by step and reports every step where the first total
        /// plus masCttMayor is below the second total; an empty list counts as all zeros.
        /// </summary>
        internal string ok_Compara2Series(List<Serie> serieMayor, List<Serie> serieMenor, decimal masCttMayor = 0) {
            string mensaje = "";
            // Reset so that only the series loaded for this comparison set the report limit.
            nMaxDatosRevisar = 0;
            List<decimal> DatosMayor = new List<decimal>();
            List<decimal> DatosMenor = new List<decimal>();
            bool first = true;
            // The first series becomes the running total and each later one is added to it element
            // by element over NumPasosTotal steps.
            if (serieMayor.Count > 0) {
                foreach (Serie ST in serieMayor) {
                    if (first) {
                        DatosMayor = get1Serie(ST.TipoDato, ST.CodElemento, ST.CodTipoValor, ST.Cod2TipoDato);
                        first = false;
                    }
                    else {
                        var temp= get1Serie(ST.TipoDato, ST.CodElemento, ST.CodTipoValor, ST.Cod2TipoDato);
                        if (temp.Count() < NumPasosTotal) return Textos.TX.Datosinsuficientes;
                        for (int i = 0; i < NumPasosTotal; i++) {
                            DatosMayor[i] += temp[i];
                        }
                    }

                    // Checked after each series is added, and each later series before it is
                    // added; one shorter than the period returns Datosinsuficientes at once.
                    if (DatosMayor.Count() < NumPasosTotal) return Textos.TX.Datosinsuficientes;
                }
            }
            else {
                // Zero padding lets an empty side be compared, e.g. a sum that only has to stay at
                // or above zero.
                for (int i = 0; i < NumPasosTotal; i++) DatosMayor.Add(0);
            }
            first = true;
            if (serieMenor.Count > 0) {
                foreach (Serie ST in serieMenor) {
                    if (first) {
                        DatosMenor = get1Serie(ST.TipoDato, ST.CodElemento, ST.CodTipoValor, ST.Cod2TipoDato);
                        first = false;
                    }
                    else {
                        var temp = get1Serie(ST.TipoDato, ST.CodElemento, ST.CodTipoValor, ST.Cod2TipoDato);
                        if (temp.Count() < NumPasosTotal) return Textos.TX.Datosinsuficientes;
                        for (int i = 0; i < NumPasosTotal; i++) {
                            DatosMenor[i] += temp[i];
                        }
                    }

                    if (DatosMenor.Count() < NumPasosTotal) return Textos.TX.Datosinsuficientes;
                }
            }
            else {
                for (int i = 0; i < NumPasosTotal; i++) DatosMenor.Add(0);
            }
            // Reporting stops once errors exceeds 12 or exceeds nMaxDatosRevisar; if both sides
            // are constant series the limit is 1, so the loop breaks at the second mismatch.
            int numErrCompRRE = 12;
            int errores = 0;
            for (int i = 0; i < NumPasosTotal; i++) {
                if (DatosMayor[i] + masCttMayor < DatosMenor[i]) {
                    mensaje += $"{Textos.TX.Valor} {DatosMayor[i] + masCttMayor}<{DatosMenor[i]} en {i}, ";
                    errores++;
                    if (errores > numErrCompRRE || errores > nMaxDatosRevisar) {
                        break;
                    }
                }
            }
            return mensaje;
        }
        /// <summary>
        /// Returns one stored series spread over the simulation period, NumPasosTotal values for
        /// constant, monthly and per-step data, and raises nMaxDatosRevisar to the series' own
        /// length; a missing or short series throws an exception.
        /// </summary>
        private List<decimal> get1Serie(eTipoDatoSerie aTipoDato, int aCodElemento, eTipoValor aCodTipoDato, int? aCod2TipoDato = null) {
            List<decimal> DatosRetorno = new List<decimal>();
            try {

                decimal dato = 0;
                List<decimal> DatosMensual = new List<decimal>();
                // The first switch reads the raw data; time series go straight into DatosRetorno,
                // while the other kinds are expanded to the period by the second switch.
                switch (aTipoDato) {
                    case eTipoDatoSerie.ValorUnico:
                        XDSeriesCtte s = null;
                        if (aCod2TipoDato == null)
                            s = RD.proyecto.Escenario.XdSeriesCttes.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato).FirstOrDefault();
                        else
                            s = RD.proyecto.Escenario.XdSeriesCttes.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato && o.Cod2TipoDato == aCod2TipoDato).FirstOrDefault();
                        if (s != null) dato = (decimal)s.Valor.Value;
                        else throw new Exception($"{Textos.TX.Errorlecturadatounicoelemento} {aCodElemento} tipo {aCodTipoDato}");
                        // One distinct value, so at most one mismatch is worth listing.
                        this.nMaxDatosRevisar = Math.Max(nMaxDatosRevisar, 1);
                        break;
                    case eTipoDatoSerie.ValorPorMeses:
                        IEnumerable<XDSeriesMensualMedio> sma;
                        if (aCod2TipoDato == null)
                            sma = RD.proyecto.Escenario.XdSeriesMensualMedio.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato).OrderBy(o => o.Mes);
                        else
                            sma = RD.proyecto.Escenario.XdSeriesMensualMedio.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato && o.Cod2TipoDato == aCod2TipoDato).OrderBy(o => o.Mes);
                        // At least 12 monthly records are required, ordered by Mes so that index 0
                        // holds January; a null value counts as 0.
                        if (sma == null || sma.Count() < 12) throw new Exception($"{Textos.TX.Errorlecturadatmensualelemento} {aCodElemento} tipo {aCodTipoDato}");
                        foreach (XDSeriesMensualMedio sm in sma) {
                            DatosMensual.Add((decimal)(sm.Valor ?? 0));
                        }
                        this.nMaxDatosRevisar = Math.Max(nMaxDatosRevisar,12);
                        break;
                    case eTipoDatoSerie.ValorPorPasos:
                        IEnumerable<XDSeriesMedio> sp;
                        if (aCod2TipoDato == null)
                            sp = RD.proyecto.Escenario.XdSeriesMedio.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato).OrderBy(o => o.Paso);
                        else
                            sp = RD.proyecto.Escenario.XdSeriesMedio.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato && o.Cod2TipoDato == aCod2TipoDato).OrderBy(o => o.Paso);
                        // At least Escala per-step records are required, ordered by Paso so that
                        // index 0 holds step 1.
                        if (sp == null || sp.Count() < Escala) throw new Exception($"{Textos.TX.Errorlecturadatopromedioelemento} {aCodElemento} tipo {aCodTipoDato}");
                        foreach (XDSeriesMedio sm in sp) {
                            DatosMensual.Add((decimal)(sm.Valor??0));
                        }
                        this.nMaxDatosRevisar = Math.Max(nMaxDatosRevisar, Escala);
                        break;
                    case eTipoDatoSerie.SerieTiempos:
                        if (CodTiempo == 0) { //escala año y paso
                            IEnumerable<XDSeriesTiempo> IsT;
                            // The second OrderBy is a stable sort, so the records end up ordered
                            // by year and, within a year, by step.
                            if (aCod2TipoDato == null)
                                IsT = RD.proyecto.Escenario.XdSeriesTiempos.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato &&
                                o.Annio >= AnyoIni && o.Annio <= AnyoFin).OrderBy(o => o.Paso).OrderBy(o => o.Annio);
                            else
                                IsT = RD.proyecto.Escenario.XdSeriesTiempos.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato && o.Cod2TipoDato == aCod2TipoDato &&
                                o.Annio >= AnyoIni && o.Annio <= AnyoFin).OrderBy(o => o.Paso).OrderBy(o => o.Annio);
                            foreach (XDSeriesTiempo sm in IsT) {
                                // Steps before PasoIni in the first year are skipped, and the walk
                                // ends at the first step past PasoFin in the last year.
                                if (sm.Annio == AnyoIni && sm.Paso < PasoIni) continue;
                                if (sm.Annio == AnyoFin && sm.Paso > PasoFin) break;
                                DatosRetorno.Add((decimal)(sm.Valor??0));
                            }
                        }
                        else {
                            IEnumerable<XDSeriesTiempo> sf;
                            if (aCod2TipoDato == null)
                                sf = RD.proyecto.Escenario.XdSeriesTiempos.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato &&
                                o.Fecha >= FechaIni && o.Fecha <= FechaFin).OrderBy(o => o.Fecha);
                            else
                                sf = RD.proyecto.Escenario.XdSeriesTiempos.Where(o => o.CodElemento == aCodElemento && o.TipoDato == aCodTipoDato && o.Cod2TipoDato == aCod2TipoDato &&
                                o.Fecha >= FechaIni && o.Fecha <= FechaFin).OrderBy(o => o.Fecha);
                            // Walks windows of Escala days from FechaIni up to and including
                            // FechaFin and keeps the first record found in each window.
                            DateTime fecha = FechaIni.Value;
                            while (fecha <= FechaFin) {
                                DateTime fechamas1 = fecha + new TimeSpan(Escala, 0, 0, 0);
                                List<XDSeriesTiempo> l = sf.Where(o => { return o.Fecha >= fecha && o.Fecha < fechamas1; }).ToList();
                                // An empty window makes l[0] throw, and the exception reaches the
                                // caller through the rethrow below.
                                DatosRetorno.Add((decimal)(l[0].Valor ?? 0));
                                fecha = fechamas1;
                            }
                        }
                        // Time series set the report limit to the number of values they actually
                        // returned.
                        nMaxDatosRevisar = Math.Max(nMaxDatosRevisar, DatosRetorno.Count);
                        break;
                }
                // The second switch repeats the raw data over the period; time series were already
                // complete and pass through unchanged.
                switch (aTipoDato) {
                    case eTipoDatoSerie.ValorUnico:
                        for (int i = 0; i < NumPasosTotal; i++) {
                            DatosRetorno.Add(dato);
                        }
                        break;
                    case eTipoDatoSerie.ValorPorMeses:
                        int primerasPh = 0;int mes = 0;DateTime fecha_paso_dia = FechaIni ?? default(DateTime);
                        if (CodTiempo == 0) {
                            primerasPh = PasoIni;
                            // With Escala/12 steps per month, a step maps to the month
                            // (step-1)/(Escala/12)+1, e.g. Escala 36 and PasoIni 5 give month 2.
                            mes = (primerasPh - 1) / (Escala / 12) + 1;
                        }
                        for (int i = 0; i < NumPasosTotal; i++) {
                            if (CodTiempo == 0) {
                                dato = DatosMensual[mes - 1];
                                // The step wraps from Escala back to 1 at each new year, so the
                                // months cycle from December to January.
                                primerasPh++;if (primerasPh > Escala) primerasPh = 1;//matarratas;
                                mes = (primerasPh - 1) / (Escala / 12) + 1;
                            }
                            else {
                                // In date mode the month of each step is taken from a date that
                                // moves on by Escala days per step.
                                mes = fecha_paso_dia.Month;
                                dato = DatosMensual[mes - 1];
                                fecha_paso_dia = fecha_paso_dia.AddDays(Escala);
                            }
                            DatosRetorno.Add(dato);
                        }
                        break;
                    case eTipoDatoSerie.ValorPorPasos:
                        // Starts at PasoIni and wraps after Escala, e.g. with Escala 52 and
                        // PasoIni 51 the values come from steps 51, 52, 1, 2 and so on.
                        int pasoh = PasoIni;
                        for (int i = 0; i < NumPasosTotal; i++) {
                            DatosRetorno.Add(DatosMensual[pasoh - 1]);
                            pasoh += 1;
                            if (pasoh > Escala) pasoh = 1; //matarratas;
                        }
                        break;
                }
                return DatosRetorno;
            }

            catch (Exception) {
                // Rethrows unchanged, so lookup failures reach the caller with their stack trace.
                throw;
            }
        }
        /// <summary>
        /// Checks the single constant value of the current element against the limits; min defaults
        /// to 0, so negative values are reported unless the caller passes null.
        /// </summary>
        private string OK_ValorUnico(int? tipo2, decimal? min = 0, decimal? max = null) {
            string mensaje = "";
            XDSeriesCtte s = RD.proyecto.Escenario.XdSeriesCttes.Where(o => o.CodElemento == RD.CodElemento2 && o.TipoDato == (TipoDato)).FirstOrDefault();
            // With a second type code the search is repeated and narrowed to it, and the first
            // result is replaced.
            if (tipo2 != null) {
                s = RD.proyecto.Escenario.XdSeriesCttes.Where(o => o.CodElemento == RD.CodElemento2 && o.TipoDato == (TipoDato) && o.Cod2TipoDato == tipo2).FirstOrDefault();
            }
            // A missing record and a record with no value both give the same single message, and
            // no range check is done.
            if (s == null || s.Valor == null) {
                return Textos.TX.Valornodefinido;
            }
            if (min != null && (decimal)s.Valor < (decimal)min) mensaje += $"{Textos.TX.Valor} < {Textos.TX.minimo} {min}. ";
            if (max != null && (decimal)s.Valor > (decimal)max) mensaje += $"{Textos.TX.Valor}> {Textos.TX.maximo} {max}. ";
            return mensaje;
        }
        /// <summary>
        /// Checks the 12 monthly mean values of the current element and reports months with no
        /// value or outside the limits.
        /// </summary>
        private string OK_ValorPorMeses(decimal? min = 0, decimal? max = null) {
            string mensaje = "";
            IEnumerable<XDSeriesMensualMedio> s = RD.proyecto.Escenario.XdSeriesMensualMedio.Where(o => o.CodElemento == RD.CodElemento2 && o.TipoDato == (TipoDato));
            if (s == null || s.Count() < 12) {
                mensaje = Textos.TX.Faltadatosanniomedio;
                // The repair routine is called with the element and type; the range checks below
                // do not run in this call, because a message is already set.
                ReparaDatos.CompletaSerieMensualMedio(RD.CodElemento2, (TipoDato));
            }
            else {
                foreach (XDSeriesMensualMedio item in s) {
                    if (item.Valor == null) mensaje += $"{Textos.TX.Valornodefinidomes} {item.Mes}. ";
                }
            }

            // Limits are checked only when every month exists and has a value; a null value
            // compares false and adds nothing.
            if (mensaje.Length == 0) {
                if (min != null) {
                    foreach (XDSeriesMensualMedio item in s) {
                        if (item.Valor < (double)min) mensaje += $"{Textos.TX.Valormes} " + item.Mes + $" < {Textos.TX.minimo} {min}. ";
                    }
                }
                if (max != null) {
                    foreach (XDSeriesMensualMedio item in s) {
                        if (item.Valor > (double)max) mensaje += $"{Textos.TX.Valormes} " + item.Mes + $" > {Textos.TX.maximo} {max}. ";
                    }
                }
            }
            return mensaje;
        }
        /// <summary>
        /// Checks the per-step mean values of the current element, one for each step of the year.
        /// </summary>
        private string OK_ValorPorPasos(decimal? min = 0, decimal? max = null) {
            string mensaje;
            // Per-step means apply only to year/step scales finer than months, so date scales and
            // Escala 12 return their own messages.
            if (RD.proyecto.Escenario.XdEscenario.CodTiempo == 1) return mensaje = Textos.TX.MsgNodatosPasoenFecha;
            if (RD.proyecto.Escenario.XdEscenario.Escala == 12) return mensaje = Textos.TX.MsgNousadatosPaso;
            mensaje = "";
            IEnumerable<XDSeriesMedio> s = RD.proyecto.Escenario.XdSeriesMedio.Where(o => o.CodElemento == RD.CodElemento2 && o.TipoDato == (TipoDato));
            // Escala is set again here because this check can run without OK_FechasInicioFin.
            Escala = RD.proyecto.Escenario.XdEscenario.Escala ?? -1;
            if (escala < 12 || escala > 360) return $"{Textos.TX.Escalatiempoincorrecta}: {escala} {Textos.TX.fraccionesannio}.";
            // Fewer records than steps gives a message and the repair call, and the limit checks
            // are skipped.
            if (s == null || s.Count() < Escala) {
                mensaje = Textos.TX.Faltadatosanniomedioenpasos;
                ReparaDatos.CompletaSerieAnnioMedio(RD.CodElemento2, (TipoDato));
            }
            else {
                foreach (XDSeriesMedio item in s) {
                    if (item.Valor == null) mensaje += $"{Textos.TX.Valornodefinidopaso} {item.Paso}. ";
                }
            }
            if (mensaje.Length == 0) {
                if (min != null || max != null) {
                    // Each step from 1 to Escala is looked up by number, so a step missing from
                    // the middle is still reported even though the count looked complete.
                    for (int i = 1; i <= Escala; i++) {
                        XDSeriesMedio item = s.Where(o => o.Paso == i).FirstOrDefault();
                        if (item == null) mensaje += "F" + Textos.TX.Faltadatopaso + " " + i;
                        else {
                            if (min != null && item.Valor < (decimal)min) mensaje += $"{Textos.TX.Valorpaso} {i} < {Textos.TX.minimo} {min}. ";
                            if (max != null && item.Valor > (decimal)max) mensaje += $"{Textos.TX.Valorpaso} {i}  > {Textos.TX.maximo} {max}. ";
                        }
                    }
                }
            }
            return mensaje;
        }
        /// <summary>
        /// Checks a time series of the current element over the simulation period, or over nPasos
        /// steps from the start when nPasos is given, and reports missing steps and values outside
        /// the limits.
        /// </summary>
        private string OK_ValoresSerieTemporal(List<XDSeriesTiempo> serie, decimal? min = 0, decimal? max = null, int? nPasos = null, bool mensual = false) {
            // The period is reloaded first, and any problem with it ends the check, since the
            // bounds below depend on it.
            string mensaje = OK_FechasInicioFin();
            if (mensaje.Length > 0) return mensaje;

            IEnumerable<XDSeriesTiempo> s;

            // Monthly series are always walked as year plus month; other series use the year/step
            // walk only in year/step mode.
            if (CodTiempo == 0 | mensual) {
                if (mensual) {
                    // Monthly data have 12 steps per year whatever the scenario's scale.
                    escala = 12;
                    if (CodTiempo == 1) {
                        AnyoIni = FechaIni.Value.Year;
                        AnyoFin = FechaFin.Value.Year;
                        PasoIni = FechaIni.Value.Month;
                        PasoFin = FechaFin.Value.Month;
                    }
                    else {
                        // Converts 1-based scenario steps to months, e.g. with Escala 36, step 6
                        // becomes 5/3 + 1 = 2 and step 1 becomes month 1.
                        int aux = (MiraRa.CSV.Listas.XdEscenario.Escala ?? 12) / 12; //No puede ser menor de 12
                        PasoIni = (PasoIni - 1) / aux + 1;
                        PasoFin = (PasoFin - 1) / aux + 1;
                    }
                }
                else if (MiraRa.CSV.Listas.XdEscenario.Escala == 12) {
                    return Textos.TX.MsgNousadatosPaso;
                }

                // The same year*1000+step keys as the stored AnnioPaso values, used to limit the
                // records to the period.
                int fecha1 = (int)(AnyoIni * 1000 + PasoIni);
                int fechaF = (int)(AnyoFin * 1000 + PasoFin);

                if (RD.Cod2TipoDato == null)
                    s = serie.Where(o => o.CodElemento == RD.CodElemento2 && o.TipoDato == (TipoDato) &&
                    o.AnnioPaso >= fecha1 && o.AnnioPaso <= fechaF).OrderBy(o => o.AnnioPaso);
                else
                    s = serie.Where(o => o.CodElemento == RD.CodElemento2 && o.TipoDato == (TipoDato) && o.Cod2TipoDato == RD.Cod2TipoDato &&
                    o.AnnioPaso >= fecha1 && o.AnnioPaso <= fechaF).OrderBy(o => o.AnnioPaso);

                if (s == null || s.Count() == 0) {
                    mensaje += $" {Textos.TX.Sindatos} {PasoIni} / {AnyoIni}";
                }
                else {
                    if (nPasos == null) {
                        if (AnyoFin < 0 || PasoFin < 0) {
                            mensaje += Textos.TX.Nodefinidofechafinalsimulacion;
                        }
                    } else {
                        // nPasos sets a new end: with Escala 12, PasoIni 3, AnyoIni 2000 and 24
                        // steps, PasoFin = 3 + 0 - 1 = 2 and AnyoFin = 2000 + 24/12 = 2002.
                        PasoFin = PasoIni + nPasos.Value % Escala - 1;
                        AnyoFin = AnyoIni + ((nPasos.Value + PasoIni / Escala) / Escala);
                    }

                    // There is no increment here; annio is moved on inside the inner loop when the
                    // step walk wraps into the next year.
                    for (int annio = AnyoIni; annio <= AnyoFin;) {
                        // Middle years are checked from step 1 to Escala, and the first and last
                        // years are cut to PasoIni and PasoFin.
                        int? pasoini = 1, pasofin = Escala;
                        if (annio == AnyoIni) pasoini = PasoIni;
                        if (annio == AnyoFin) pasofin = (int)PasoFin;
                        for (int paso = (int)pasoini; paso <= pasofin;) {
                            int AnnioPaso1 = (int)(annio * 1000 + paso);
                            // Each check covers NumPsalto steps, and the first record in that span
                            // stands for the whole span.
                            int pasoh = paso + NumPsalto;
                            int annioh = annio;
                            // Passing the year's last step wraps into the next year, e.g. with
                            // Escala 12 and a jump of 1, step 12 of 2000 checks keys from 2000012
                            // up to 2001001.
                            if (pasoh > pasofin) {
                                annioh += 1;
                                pasoh -= Escala;
                            }
                            int AnnioPaso2 = (int)(annioh * 1000 + pasoh); //Ojo que la escala es 365, comprobar cuando sea 366 que la base de datos responde igual
                            XDSeriesTiempo item = s.Where(o => o.AnnioPaso >= AnnioPaso1 && o.AnnioPaso < AnnioPaso2).FirstOrDefault();
                            if (item != null) {
                                if (min != null || max != null) {
                                    if (min != null && item.Valor < (decimal)min) mensaje += $"{Textos.TX.Valor} < {Textos.TX.minimo} {min} {Textos.TX.en} {paso}/{annio}. ";
                                    if (max != null && item.Valor > (decimal)max) mensaje += $"{Textos.TX.Valor} > {Textos.TX.maximo} {max} {Textos.TX.en} {paso}/{annio} . ";
                                }
                            }
                            else mensaje += $" {Textos.TX.Faltadatopara} {paso}/{annio},";
                            // Taking annioh moves the outer loop on; after the last year wraps,
                            // annio goes past AnyoFin and the walk ends.
                            annio = annioh;
                            // A wrapped step is not larger than the current one (equal when the
                            // jump is the whole scale), which ends this year's inner loop.
                            if (pasoh <= paso) {
                                break;
                            }
                            else paso = pasoh;
                        }
                        // A period inside one year ends after the single pass.
                        if (AnyoIni == AnyoFin) break;
                    }
                }
            }
            else {
                // The date walk reads the scenario's series filtered by RD.CodElemento from
                // FechaIni on, not the list passed in.
                s = RD.proyecto.Escenario.XdSeriesTiempos.Where(o => o.CodElemento == RD.CodElemento && o.TipoDato == (TipoDato) && o.Fecha >= FechaIni);
                if (s == null || s.Count() == 0) {
                    mensaje = "N" + Textos.TX.Nodefinidodatospara + " " + FechaIni.Value.ToString("d");
                }
                else {
                    DateTime fechafin = FechaFin.Value;
                    if (nPasos != null) {
                        // nPasos steps of Escala days, e.g. 3 steps of 7 days end 21 days after
                        // FechaIni, which the strict comparison below turns into three windows.
                        fechafin = FechaIni.Value + new TimeSpan(nPasos.Value * Escala, 0, 0, 0);
                    }
                    // The windows start at FechaIni and move on by Escala days while their start
                    // is before the end date.
                    for (DateTime fecha = FechaIni.Value; fecha < fechafin; fecha += new TimeSpan(Escala, 0, 0, 0)) {
                        DateTime fechamas1 = fecha + new TimeSpan(Escala, 0, 0, 0);
                        IEnumerable<XDSeriesTiempo> sentodoelmes = s.Where(o => o.Fecha >= fecha && o.Fecha < fechamas1).OrderBy(o => o.Fecha);
                        if (sentodoelmes.Any()) {
                            if (min != null || max != null) {
                                // The mean of all records in the window is what is checked;
                                // Average skips null values and gives null when all are null, and
                                // then neither limit comparison is true.
                                decimal? media = sentodoelmes.Average(o => o.Valor);
                                if (min != null && media < (decimal)min) mensaje += $"{Textos.TX.Valor} {fecha.ToString("d")} < {Textos.TX.minimo}={min}. ";
                                if (max != null && media > (decimal)max) mensaje += $"{Textos.TX.Valor} {fecha.ToString("d")} > {Textos.TX.maximo}={max}. ";
                            }
                        }
                        else {
                            mensaje += " " + Textos.TX.Sindatos + " " + fecha.ToString("d");
                            // A window with no records is treated as a fatal problem.
                            RD.hayIncidenciasFatales = true;
                        }
                    }
                }
            }
            return mensaje;
        }

        /// <summary>
        /// Counts the current element's records of this type whose month or step falls outside the
        /// scale and returns one message if any are found.
        /// </summary>
        private string OK_ValoresPasoDentroEscala(eTipoDatoSerie Tipo) {
            string mensaje = "";
            int numNOks = 0;
            //matarratas
            if (Tipo == eTipoDatoSerie.ValorPorMeses)
                numNOks = MiraRa.CSV.Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == RD.CodElemento && o.TipoDato == TipoDato && (o.Mes > 12 || o.Mes < 1)).Count();
            else if (Tipo == eTipoDatoSerie.ValorPorPasos)
                numNOks = MiraRa.CSV.Listas.XdSeriesMedio.Where(o => o.CodElemento == RD.CodElemento && o.TipoDato == TipoDato && (o.Paso > MiraRa.CSV.Listas.XdEscenario.Escala || o.Paso < 0)).Count();
            else if (Tipo == eTipoDatoSerie.SerieTiempos)
                numNOks = MiraRa.CSV.Listas.XdSeriesTiempos.Where(o => o.CodElemento == RD.CodElemento && o.TipoDato == (TipoDato) && (o.Paso > MiraRa.CSV.Listas.XdEscenario.Escala || o.Paso < 0)).Count();
            else if (Tipo == eTipoDatoSerie.SerieTiemposMensual)
                numNOks = MiraRa.CSV.Listas.XdSeriesTiempoMensual.Where(o => o.CodElemento == RD.CodElemento && o.TipoDato == (TipoDato) && (o.Paso > 12 || o.Paso < 1)).Count();
            // The count is not part of the message; a single out-of-range record is enough to
            // report it.
            if (numNOks > 0) {
                mensaje = Textos.TX.fechapasoerroneo;
            }
            return mensaje;
        }
    }

}
