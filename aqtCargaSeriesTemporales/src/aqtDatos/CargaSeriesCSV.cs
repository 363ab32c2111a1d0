/*
 * Builds one reader per series format from a packaged scenario archive and answers each request
 * for an element's series with the first source that yields values. Construction needs
 * Listas.XdEscenario: the path constructor loads it from the archive, and the other constructor
 * assumes it is already set. Get_Serie tries RISK random series first, then external files and
 * dated series when OpcionSeriesDatos is 1, then external files again, and last the reader for the
 * requested source type. Flows are then converted from m3/s to hm3 per step, unless the value
 * type is a volume or a quality, sediment, temperature or treatment kind. Get_SerieNull and the
 * DameDato methods wrap Get_Serie so that failures become null or -1, and in RISK runs
 * reIniciaLecturaRISK must run first, or the asynchronous reader stays null and requests fall
 * through to the other sources.
 */
using aqt.GeneradorSeries;
using aqtCargaSeriesTemporales;
using aqtComunes;
using aqtOptimizador;
using MiraRa.CSV;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Textos;

namespace aqtDatos
{
    //Clase encargada de realizar la carga de los datos de un escenario.
     public class CargaSeriesCSV
    {
        
        /// <summary>
        /// One reader per stored series format; all are built together in IniciaLectoresSeries from
        /// the same archive, so each request is answered from the reader that matches the requested
        /// source type.
        /// </summary>
        private CargaSeriesCSV_Ctte miSeriesCtte;
        private CargaSeriesCSV_MensualMedio miSeriesMensual;
        private CargaSeriesCSV_Medio miseriesAnnioMedio;
        private CargaSeriesCSV_Fechas miSeriesTemporal;
        private CargaSeriesCSV_Fechas miSeriesTemporalMensual;
        /// <summary>
        /// Stays null until reIniciaLecturaRISK opens the numbered random-series file; while it is
        /// null, Get_Serie skips the asynchronous RISK step.
        /// </summary>
        private CargaSeriesCSV_Fechas miSeriesRISK;
        /// <summary>
        /// Built for synchronous RISK runs and for the prediction model; the Estadisticos branch of
        /// Get_Serie and synchronous RISK generation both need it to exist.
        /// </summary>
        private GestorSeries miDatosEstadisticos; //Series aleatorias usadas en las funciones estadisticas.
        private GestorFicherosExternos miSeriesExternas;
        /// <summary>
        /// When CodTiempo is 0, the scenario Escala is read as steps per year (default 12);
        /// otherwise it is read as days per step (default 1).
        /// </summary>
        private int CodTiempo;
        private int pasosAnnio;
        private int diasPaso;

        /// <summary>
        /// Set when the scenario enables external series or OpcionSeriesDatos is 1; only then is
        /// miSeriesExternas created.
        /// </summary>
        bool SeriesExternas = false;
        /// <summary>
        /// At most one of these two flags is set, and only in the two risk programs.
        /// </summary>
        private bool RiskSincrono = false;
        private bool RiskAsincrono = false;

        public CargaSeriesCSV(string archivo)
        {
            // Opening the archive and storing its scenario in Listas.XdEscenario must happen
            // before IniciaLectoresSeries, which reads every setting from that shared object.
            ArchivoZip a = new ArchivoZip(archivo);
            Listas.XdEscenario = a.DameXdEscenario();
            IniciaLectoresSeries(a);
        }

        /// <summary>
        /// Assumes Listas.XdEscenario already holds this archive's scenario; recarga is passed on
        /// unchanged to every series reader.
        /// </summary>
        public CargaSeriesCSV(ArchivoZip leeZip, bool recarga=false)
        {
            IniciaLectoresSeries(leeZip, recarga);
        }

        /// <summary>
        /// Hay que tener instanciada la variable XdEscenario con los parámetros de lectura de las series CSV
        /// </summary>
        /// <param name="leeZip"></param>
        private void IniciaLectoresSeries(ArchivoZip leeZip, bool recarga=false)
        {
            // The scenario flag RKGenSeriesSincrona picks the RISK mode: synchronous mode
            // generates values on request from the scheme, while asynchronous mode reads
            // pre-generated files that reIniciaLecturaRISK opens.
            if (Comm.MiPrograma == ECodModelo.GeoAqRISK || Comm.MiPrograma == ECodModelo.AQTOPTIMIZADORRISKPORTABLE)
            {
                //Para leer el esquema de series aleatorias
                if (Listas.XdEscenario.RKGenSeriesSincrona)
                {
                    RiskSincrono = true;
                    miDatosEstadisticos = new GestorSeries(leeZip, "esquema.mirara");
                    miDatosEstadisticos.ModoTrabajo = eModoTrabajo.Sincrono;
                }
                else
                {
                    RiskAsincrono = true;
                }
            }

            bool? t1 = Listas.XdEscenario.SeriesExternas;
            // The nullable flag counts only when it is explicitly true; OpcionSeriesDatos equal to
            // 1 also turns external series on, whatever the scenario says.
            if ((t1 == true) || (Comm.OpcionSeriesDatos == 1))
            {
                miConsola.WriteLine(TX.DatosExternosActivados);
                SeriesExternas = true;
                miSeriesExternas = new GestorFicherosExternos(this);                
            }

            miSeriesCtte = new CargaSeriesCSV_Ctte(leeZip, recarga);
            miSeriesMensual = new CargaSeriesCSV_MensualMedio(leeZip, recarga);
            miseriesAnnioMedio = new CargaSeriesCSV_Medio(leeZip, recarga);
            miSeriesTemporal = new CargaSeriesCSV_Fechas(leeZip, recarga);
            // A second dated reader over XDSeriesTiempo.csv serves the TemporalesMensual source,
            // apart from the default dated reader.
            miSeriesTemporalMensual = new CargaSeriesCSV_Fechas(leeZip, recarga, false, "XDSeriesTiempo.csv",true);

            // Prediction runs need the generator for Estadisticos requests; the null check keeps
            // the instance already built for synchronous RISK.
            if (Comm.MiPrograma == ECodModelo.GeoAqPrediccion)
            {
                if (miDatosEstadisticos == null)
                    miDatosEstadisticos = new GestorSeries(leeZip, "esquema.mirara");
            }

            // A missing CodTiempo counts as 0, so the step-per-year reading of Escala applies by
            // default.
            CodTiempo = Listas.XdEscenario.CodTiempo.GetValueOrDefault(0);
            if (CodTiempo == 0)
            {
                pasosAnnio = Listas.XdEscenario.Escala.GetValueOrDefault(12);
            }
            else
                diasPaso = Listas.XdEscenario.Escala.GetValueOrDefault(1);
        }



        /// <summary>
        /// Prepares the next RISK realisation. In asynchronous mode the file number is rkiSerie + 1
        /// (rkiSerie 0 gives "SeriesAleatorias.1.csv"); in synchronous mode the generator advances
        /// its pointer instead.
        /// </summary>
        public void reIniciaLecturaRISK(ArchivoZip leeZip)
        {
            if (RiskAsincrono)
            {
                int noSerie = Fechas.rkiSerie + 1;
                string archivAleatorios = "SeriesAleatorias." + noSerie + ".csv";
                miSeriesRISK = new CargaSeriesCSV_Fechas(leeZip, false, true, archivAleatorios);
            }
            else if (RiskSincrono)
            {
                miDatosEstadisticos.AvanzaPunteo();
            }
        }

        /// <summary>
        /// Returns nDatos values for element aCodE and value type aTipoDato, taken from the first
        /// source that answers. It returns null when no source produces data and the requested
        /// source type has no branch below.
        /// </summary>
        public float[] Get_Serie(int aCodE, int aTipoDato, int nDatos, eTipoDatoSerie? fuente = null, int? orden2 = null, int? annio1 = null, int? paso1 = null, DateTime? fecha1 = null)
        {
            float[] valores = null;
            // The paired type lets readers find data stored under the partner type code; see
            // TipoDatoRepetido.
            int nuevoTipoDato = TipoDatoRepetido(aTipoDato);

            #region Valores de fecha
            // Annual stepping takes the year and the 1-based step in that year from the first
            // simulation step when no year is given. Otherwise the year comes from fecha1 (default
            // Fechas.fecha_i), and paso1 is always replaced by the month of step 0.
            if (Fechas.TipoPaso == (int)ETipoPaso.Anual)
            {
                if (annio1 == null)
                {
                    annio1 = Fechas.fecha_annio(0);
                    paso1 = Fechas.paso_i_annio(0) + 1;
                }
            }
            else
            {
                if (fecha1 == null) fecha1 = Fechas.fecha_i;
                annio1 = fecha1.Value.Year;
                paso1 = Fechas.fecha_mes(0);
            }
            #endregion

            // Readers take -1 to mean that no secondary index (orden2) was given.
            int orden = -1;
            if (orden2 != null) orden = orden2.Value;

            bool correcto = false;

            // Synchronous RISK values come straight from the generator and skip the file readers;
            // asynchronous failures are swallowed so the lookup falls through to later sources.
            if (RiskSincrono)
            {
                valores = miDatosEstadisticos.GeneraUno(aCodE, (eTipoValor)aTipoDato, orden2);
            }
            else if (RiskAsincrono)
            {
                if (miSeriesRISK != null)
                    try
                    {
                        valores = miSeriesRISK.dameValores(aCodE, aTipoDato, nuevoTipoDato, nDatos, orden2 ?? -1, annio1, paso1, fecha1);
                    }
                    catch (Exception)
                    {
                    }
            }

            if (valores != null) correcto = true;

            // With OpcionSeriesDatos 1, external files are tried first and the dated series
            // second; each is queried only when TengoDatos confirms a match, and any exception
            // just moves on to the next source.
            if (Comm.OpcionSeriesDatos == 1)
                if (!correcto)
                {
                    try
                    {
                        if (miSeriesExternas.TengoDatos(aCodE, (eTipoValor)aTipoDato, orden2))
                        {
                            valores = miSeriesExternas.dameValores(aCodE, (eTipoValor)aTipoDato, nuevoTipoDato, nDatos, orden, annio1, paso1, fecha1);
                            if (valores != null) correcto = true;
                        }
                    }
                    catch (Exception e)
                    {
                    }

                    if (!correcto)
                        try
                        {
                            if (miSeriesTemporal.TengoDatos(aCodE, (eTipoValor)aTipoDato, orden2))
                            {
                                valores = miSeriesTemporal.dameValores(aCodE, aTipoDato, nuevoTipoDato, nDatos, orden, annio1, paso1, fecha1);
                                if (valores != null) correcto = true;
                            }
                        }
                        catch (Exception)
                        {
                        }

                }

            // This second external attempt runs whenever external series are on, so an external
            // file also overrides the source type configured for the element.
            if (!correcto)
            {
                if (SeriesExternas) valores = miSeriesExternas.dameValores(aCodE, (eTipoValor)aTipoDato, nuevoTipoDato, nDatos, orden, annio1, paso1, fecha1);
                if (valores != null) correcto = true;
            }

            // Last resort: the reader for the configured source type. A null fuente or a type
            // without a case leaves valores null.
            if (!correcto)
                switch (fuente)
                {
                    case eTipoDatoSerie.Temporales:
                        if (valores == null) valores = miSeriesTemporal.dameValores(aCodE, aTipoDato, nuevoTipoDato, nDatos, orden, annio1, paso1, fecha1);
                        break;

                    case eTipoDatoSerie.TemporalesMensual:
                        if (valores == null) valores = miSeriesTemporalMensual.dameValores(aCodE, aTipoDato, nuevoTipoDato, nDatos, orden, annio1, paso1, fecha1);
                        break;

                    case eTipoDatoSerie.PatronAnual:
                        // Annual patterns are indexed by step within the year, so they are
                        // rejected when the scale is days per step.
                        if (CodTiempo != 0) throw new Exception(TX.ErrorPasoTiempo + ". En CodElemento " + aCodE + " TipoDato " + aTipoDato);
                        valores = miseriesAnnioMedio.dameValores(aCodE, aTipoDato, nuevoTipoDato, orden, paso1.Value, nDatos);
                        break;

                    case eTipoDatoSerie.PatronMensual:
                        valores = new float[nDatos];
                        {
                            //Revisado 30/jul/2021. Metodo copiado del breve
                            int mesActual =Fechas.fecha_mes(0);
                            // Monthly values are fetched from the current month on. For one value,
                            // a single month is enough; otherwise nDatos / pasosMes + 2 months are
                            // fetched, and the two extra months cover the offset into the first
                            // month and a partial last month.
                            int pasosMes = Fechas.pasosEnMes();
                            int intervalos = 1;
                            if (nDatos > 1) intervalos = nDatos / pasosMes + 2;
                            float[] d = null;
                            if (d == null) d = miSeriesMensual.DameValores(aCodE, aTipoDato, nuevoTipoDato, orden2, mesActual, intervalos);

                            if (CodTiempo == 0)
                            {
                                // The offset inside the current month shifts the index; paso1 is
                                // 1-based. For example, with pasosMes 3, paso1 6 (the last step of
                                // February) gives offset 2: i = 0 reads d[0], and i = 1 gives
                                // (1 + 2) / 3 = 1, which reads d[1].
                                int diferenciaMesActual = (paso1.Value - 1) % pasosMes;
                                for (int i = 0; i < nDatos; i++)
                                {
                                    int j1 = i + diferenciaMesActual;
                                    int j = j1 / pasosMes;
                                    valores[i] = d[j];
                                }
                            }
                            else
                            {
                                // With daily steps, the monthly index starts at the month of
                                // fecha1 and advances by one each time adding diasPaso days moves
                                // the date into another month, December to January included.
                                DateTime feT = fecha1.Value;
                                int monthDif = 0;

                                for (int i = 0; i < nDatos; i++)
                                {
                                    valores[i] = d[monthDif];

                                    DateTime feT1 = feT.AddDays(diasPaso);
                                    if (feT1.Month != feT.Month) monthDif++;
                                    feT = feT1;
                                }
                            }
                        }
                        break;

                    case eTipoDatoSerie.Ctte:
                        valores = new float[nDatos];
                        float? v = null;
                        if (v == null) v = miSeriesCtte.DameValor(aCodE, aTipoDato, nuevoTipoDato, orden2);
                        valores = new float[nDatos];
                        // If the reader returns null, v.Value throws; Get_SerieNull and the
                        // DameDato methods catch that exception.
                        float v1 = (float)v.Value;
                        for (int i = 0; i < nDatos; i++)
                        {
                            valores[i] = v1;
                        }

                        break;

                    // Initial state (201 reservoir, 1101 aquifer): read with the source the
                    // element's record sets in TipoVolumenInicial; none means a single value, as
                    // the element's page shows it.
                    case eTipoDatoSerie.Historia:
                        eTipoDatoSerie? fuenteVI = aTipoDato == (int)eTipoValor.EmbalseVolumenInicial
                            ? Listas.XdEmbalses?.FirstOrDefault(o => o.CodElemento == aCodE)?.TipoVolumenInicial
                            : Listas.XdAcuiferos?.FirstOrDefault(o => o.CodElemento == aCodE)?.TipoVolumenInicial;
                        return Get_Serie(aCodE, aTipoDato, nDatos, fuenteVI ?? eTipoDatoSerie.Ctte, orden2, annio1, paso1, fecha1);

                    // Each value is a separate random draw for orden2, so orden2 must be given
                    // here.
                    case eTipoDatoSerie.Estadisticos:
                        valores = new float[nDatos];
                        for (int i = 0; i < nDatos; i++)
                        {
                            valores[i] = miDatosEstadisticos.DameAleatorioCalidad(aCodE, orden2.Value);
                        }
                        break;
                }

            // Conversion is applied to every source's output, the RISK and external values
            // included; only the NoCambia types are returned as read.
            if (valores != null)
            {
                if (NoCambia(aTipoDato)) return valores; //Para no cambiar el caso de los datos calidad.

                switch (aTipoDato)
                {
                    // Volumes are stored in hm3, as the engine holds them, and skip the
                    // conversion.
                    case (int)eTipoValor.VolMaximo:
                    case (int)eTipoValor.VolMinimo:
                    case (int)eTipoValor.EmbalseVolumenObjetivo1:
                    case (int)eTipoValor.EmbalseVolumenInicial:
                    case (int)eTipoValor.AcuiferoVolumenInicial1:
                        return valores;


                    // Flows (inflows and demands among them, in m3/s) go through Comm.m3s_a_Hm3
                    // with -1 as its second argument, value by value, in place.
                    default:
                        for (int i = 0; i < valores.Length; i++)
                        {
                            valores[i] = Comm.m3s_a_Hm3(valores[i], -1);
                        }
                        break;
                }
            }

            return valores;
        }


        //Rehecho con Try
        public float?[] Get_SerieNull(int aCodE, int aTipoDato, int nDatos, eTipoDatoSerie? fuente, int? orden2 = null, int? annio1 = null, int? paso1 = null, DateTime? fecha1 = null)
        {
            // Every value is requested as a one-value series, so a failure at one position leaves
            // that entry null instead of aborting the whole array.
            float?[] valores = new float?[nDatos];

            // Without a date from the caller, each pass takes the year and step (or date) of its
            // own position.
            bool sinFecha = annio1 == null && fecha1 == null;
            for (int i = 0; i < nDatos; i++)
            {
                if (Fechas.TipoPaso == (int)ETipoPaso.Anual)
                {
                    if (sinFecha)
                    {
                        annio1 = Fechas.fecha_annio(i);
                        paso1 = Fechas.paso_i_annio(i) + 1;
                    }
                }
                else
                {
                    if (sinFecha) fecha1 = Fechas.Fecha_i(i);
                    annio1 = fecha1.Value.Year;
                    paso1 = Fechas.fecha_mes(i);
                }
                try
                {
                    float[] serie = Get_Serie(aCodE, aTipoDato, 1, fuente, orden2, annio1, paso1, fecha1);
                    valores[i] = serie[0];
                }
                catch (Exception)
                {
                    valores[i] = null;
                }
            }

            return valores;
        }


        //Poder recuperar los datos que esten en otro tipo de datos ,es decir calidad en datos1
        private static int TipoDatoRepetido(int aT)
        {
            // Types with no partner fall through unchanged; for example, Aportacion maps to
            // Aportacion2 and Aportacion2 maps back to Aportacion.
            int nuevoTipoDato = aT;
            if (aT == (int)eTipoValor.Prioridad) nuevoTipoDato = (int)eTipoValor.Maxextracc;
            if (aT == (int)eTipoValor.Aportacion) nuevoTipoDato = (int)eTipoValor.Aportacion2;
            if (aT == (int)eTipoValor.MedioAmbiente) nuevoTipoDato = (int)eTipoValor.Ecologicos;
            if (aT == (int)eTipoValor.CosteEnergia) nuevoTipoDato = (int)eTipoValor.Recreativo;
            if (aT == (int)eTipoValor.Recreativos) nuevoTipoDato = (int)eTipoValor.Energia;
            if (aT == (int)eTipoValor.Social) nuevoTipoDato = (int)eTipoValor.Hmin;
            if (aT == (int)eTipoValor.Economico) nuevoTipoDato = (int)eTipoValor.Noemplazable;

            // These tests compare the original aT, not nuevoTipoDato, so they cannot undo a
            // mapping made by the block above. FPA maps one way, to Aportacion.
            if (aT == (int)eTipoValor.Maxextracc) nuevoTipoDato = (int)eTipoValor.Prioridad;
            if (aT == (int)eTipoValor.Aportacion2) nuevoTipoDato = (int)eTipoValor.Aportacion;
            if (aT == (int)eTipoValor.FPA) nuevoTipoDato = (int)eTipoValor.Aportacion;
            if (aT == (int)eTipoValor.Ecologicos) nuevoTipoDato = (int)eTipoValor.MedioAmbiente;
            if (aT == (int)eTipoValor.Recreativo) nuevoTipoDato = (int)eTipoValor.CosteEnergia;
            if (aT == (int)eTipoValor.Energia) nuevoTipoDato = (int)eTipoValor.Recreativos;
            if (aT == (int)eTipoValor.Hmin) nuevoTipoDato = (int)eTipoValor.Social;
            if (aT == (int)eTipoValor.Noemplazable) nuevoTipoDato = (int)eTipoValor.Economico;
            return nuevoTipoDato;
        }

        //Para cuando ya llamo como eTipoValor y quiero saber el TipoValor repetido
        internal static eTipoValor TipoRepetido(eTipoValor aT)
        {
            // Same mapping as TipoDatoRepetido, taking and returning the enum type.
            return (eTipoValor)TipoDatoRepetido((int)aT);
        }



        /// <summary>
        /// Lists the types whose values Get_Serie returns with no unit change. The contCONSERVATIVO
        /// to contTemperatura test depends on those enum members keeping contiguous, ascending
        /// values.
        /// </summary>
        private bool NoCambia(int cTm)
        {
            if (cTm == (int)eTipoValor.CalidadRecurso || cTm == (int)eTipoValor.Camb_CalidadRecurso || cTm == (int)eTipoValor.Vol_CalidadRecurso || cTm == (int)eTipoValor.CLogP)
                return true;
            else if (cTm == (int)eTipoValor.Sedimentos || cTm == (int)eTipoValor.TemperaturaEmbalse)
                return true;
            else if ((cTm >= (int)eTipoValor.contCONSERVATIVO && cTm <= (int)eTipoValor.contTemperatura))
                return true;
            else if (cTm == (int)eTipoValor.Depu_CalidadRecurso)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Describes where an element's series is found: an external file and its data type, an
        /// empty string when the matching reader has data, or TX.Nohaydatos.
        /// </summary>
        public string LugarSerieTipo(int codElemento, eTipoDatoSerie tipoFuente, eTipoValor tipoValor, int? tipo2 = null)
        {

            bool? t1 = Listas.XdEscenario.SeriesExternas;
            if (t1 == true)
            {
                // The external lookup matches on element, source type and tipo2 only; tipoValor is
                // not part of this filter.
                Posiciones t = miSeriesExternas.LocalizacionSeries.FirstOrDefault(o =>
                o.CodElemento == codElemento &&
                o.TipoDatos == tipoFuente &&
                o.TipoValor2 == tipo2);

                if (t != null) return " (Ext: " + miSeriesExternas.ArchivosExternos[t.IndiceFicheroExterno].Archivo + ":" + miSeriesExternas.ArchivosExternos[t.IndiceFicheroExterno].TipoDatos + ")";
            }

            // Types without a reader here, Estadisticos among them, always report no data.
            switch (tipoFuente)
            {
                case eTipoDatoSerie.Ctte:
                    return miSeriesCtte.tengoValor(codElemento, tipoValor, tipo2) ? "" : TX.Nohaydatos;

                case eTipoDatoSerie.PatronMensual:
                    return miSeriesMensual.TengoDatos(codElemento, tipoValor, tipo2) ? "" : TX.Nohaydatos;

                case eTipoDatoSerie.PatronAnual:
                    return miseriesAnnioMedio.TengoDatos(codElemento, tipoValor, tipo2) ? "" : TX.Nohaydatos;

                case eTipoDatoSerie.Temporales:
                    return miSeriesTemporal.TengoDatos(codElemento, tipoValor, tipo2) ? "" : TX.Nohaydatos;

                case eTipoDatoSerie.TemporalesMensual:
                    return miSeriesTemporalMensual.TengoDatos(codElemento, tipoValor, tipo2) ? "" : TX.Nohaydatos;

                default:
                    return TX.Nohaydatos;

            }

        }

        /// <summary>
        /// One row per position of the default dated reader, with element code, start and number of
        /// values; codes are zero-padded to five digits, so 42 prints as 00042.
        /// </summary>
        public string ListaSeriesTemporales()
        {
            StringBuilder sb = new StringBuilder("     Elemento     Inicio     nºdatos");
            foreach (Posiciones t in miSeriesTemporal.misPosiciones)
            {
                sb.Append("     ");
                sb.Append(t.CodElemento.ToString("00000"));
                sb.Append("     ");
                sb.Append(t.inicio());
                sb.Append("     ");
                sb.Append(t.nDatos);
                sb.Append("\n");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Closes the finished series, so the next one's initial state is read from the model's
        /// own data, as for the first series, until reIniciaLecturaRISK opens its file.
        /// </summary>
        public void NuevaSerieRISK()
        {
            miSeriesRISK = null;
        }


        /// <summary>
        /// Returns the first value of the element's inflow-quality series for the given pollutant,
        /// with the source taken from Listas.QFuenteApoCal. Any failure, a missing element
        /// included, yields -1.
        /// </summary>
        public double DameDatoCalidadAportacion(int codElemento, int codContaminante)
        {
            double valor = -1;

            try
            {
                eTipoDatoSerie fuente = Listas.QFuenteApoCal.FirstOrDefault(o => o.CodElemento == codElemento).Fuente;
                valor = Get_Serie(codElemento, (int)eTipoValor.CalidadAportacion, 1, fuente, codContaminante)[0];
            }
            catch (Exception)
            {
            }

            return valor;
        }


        /// <summary>
        /// Returns 0 when the conduit does not simulate diffuse pollution and -1 on any failure. A
        /// conduit with no row (quality sheet never opened) reads as the row that sheet creates.
        /// </summary>
        public double DameDatoCalidadContDifusa(int codElemento, int codContaminante)
        {
            double valor = -1;

            try
            {
                var t = Listas.QConducciones.FirstOrDefault(o => o.CodElemento == codElemento) ?? new();
                if (t.SimulaContaminacionDifusa)
                {
                    eTipoDatoSerie fuente = t.TipoContaminacionDifusa.GetValueOrDefault();
                    // An undefined (Descon) source is sent to the catch on purpose, so the caller
                    // gets -1 instead of a lookup.
                    if (fuente == eTipoDatoSerie.Descon) throw new Exception();
                    valor = Get_Serie(codElemento, (int)eTipoValor.ContaminacionDifusa, 1, fuente, codContaminante)[0];
                }
                else
                    valor = 0;
            }
            catch (Exception)
            {
            }

            return valor;
        }


        /// <summary>
        /// Same pattern as the diffuse-pollution lookup, but on reservoirs: 0 when sediment flow is
        /// not simulated, -1 on failure or with a Descon source.
        /// </summary>
        public double DameDatoCalidadFlujoSedimentos(int codElemento, int codContaminante)
        {
            double valor = -1;

            try
            {
                var t = Listas.QEmbalses.FirstOrDefault(o => o.CodElemento == codElemento);
                if (t.SimulaFlujoSedimentos)
                {
                    eTipoDatoSerie fuente = t.TipoFlujoSedimentos.GetValueOrDefault();
                    if (fuente == eTipoDatoSerie.Descon) throw new Exception();
                    valor = Get_Serie(codElemento, (int)eTipoValor.FlujoSedimentos, 1, fuente, codContaminante)[0];
                }
                else
                    valor = 0;
            }
            catch (Exception)
            {
            }

            return valor;
        }

        /// <summary>
        /// The temperature source comes from the conduit list when tipoElem is CONDUCCION and from
        /// the reservoir list for any other value; the secondary index is always 1.
        /// </summary>
        public double DameDatoCalidadTemperatura(int codElemento, int tipoElem)
        {
            double valor = -1;

            try
            {
                eTipoDatoSerie fuente;
                if (tipoElem == (int)eTipoElemento.teConduccion)
                    fuente = (Listas.QConducciones.FirstOrDefault(o => o.CodElemento == codElemento) ?? new()).TipoTemperatura;
                else
                    fuente = Listas.QEmbalses.FirstOrDefault(o => o.CodElemento == codElemento).TipoTemperatura;
                valor = Get_Serie(codElemento, (int)eTipoValor.TemperaturaDifusa, 1, fuente, 1)[0];
            }
            catch (Exception)
            {
            }

            return valor;
        }

        /// <summary>
        /// Devuelve el valor de depuración para un determinado contaminante y elemento (para depuradoras)
        /// </summary>
        /// <param name="codElemento"></param>
        /// <param name="codContaminante"></param>
        /// <returns></returns>
        public double DameDatoCalidadDepuracion(int codElemento, int codContaminante)
        {
            // Stays -1 when the element is missing, treatment is not defined, or the series
            // request throws.
            double? valor = -1;

            try
            {
                var t = Listas.QDepu.FirstOrDefault(o => o.CodElemento == codElemento);
                if (t.DefDepuracion.GetValueOrDefault())
                {
                    eTipoDatoSerie fuente = t.TipoDatoDepuracion.GetValueOrDefault();
                    valor = Get_Serie(codElemento, (int)eTipoValor.DepuCalidad, 1, fuente, codContaminante)[0];
                    if (valor == null) valor = -1;
                }
            }
            catch (Exception)
            {
            }

            return valor ?? -1;
        }
    }
}
