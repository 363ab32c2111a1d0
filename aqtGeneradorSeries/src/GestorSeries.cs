/*
 * Drives series generation for a project. The constructor loads the project archive, fills the
 * shared Listas tables only where they are still empty, and maps each element code to its
 * generation model. GeneraUno builds one array per model, creating the historical-data manager and
 * the Punteo, PunteoVariacion or Aleatorio generator on first use and reusing them afterwards.
 * ProcesoCompleto repeats this for SFechas.NSeries series, stepping SFechas through each period,
 * writing one CSV per series and moving Punteo to its next drawn period. Progress goes to the
 * console and, as a percentage, to the static CalculandoPasoTiempo event.
 */
using aqt.GeneradorSeries;
using aqtComunes;
using MiraRa.CSV;
using MiraRa.CSV.GenerarSeries;
using Textos;
using System.Collections.Generic;

namespace aqt.GeneradorSeries
{
    public class GestorSeries
    {
        /// <summary>
        /// Static, so handlers receive progress from every instance; it is raised only through
        /// OnCalculandoPasoTiempo.
        /// </summary>
        public static event CalculandoPasoTiempoEventHandler? CalculandoPasoTiempo;

        /// <summary>
        /// Reads and writes SFechas.ModoTrabajo, so every instance shares the value.
        /// </summary>
        public eModoTrabajo ModoTrabajo
        {
            get { return SFechas.ModoTrabajo; }
            set { SFechas.ModoTrabajo = value; }
        }

        /// <summary>
        /// Traza de datos. Actualizada con DameUno y DameTodas.
        /// </summary>
        Dictionary<int, S_ModeloGeneracionSeries> TengoDatos;

        /// <summary>
        /// O el archivo proyecto se pasa en memoria.
        /// </summary>
        public ArchivoZip? Archivozip { get; set; }

        public eModeloGenerarSeries ModeloUnico { get; set; }

        /// <summary>
        /// Extrae las series historicas según el modelo que se quiera aplicar
        /// </summary>
        /// <param name="z"></param>
        /// <param name="archivo"></param>
        public GestorSeries(ArchivoZip? z = null, string archivo = "esquema.mirara")
        {
            // A project passed in memory takes precedence over the file name.
            if (z != null)
            {
                miConsola.WriteLine("Recibido archivo proyecto en memoria " + z.FileNameDB);
                Archivozip = z;
            }
            else
            {
                miConsola.WriteLine("Cargando archivo proyecto  " + archivo);
                ArchivoProyecto = archivo;
                if (!System.IO.File.Exists(ArchivoProyecto))
                {
                    miConsola.WriteLine(TX.errorarchivoProyecto + ": " + ArchivoProyecto);
                    // When the file is missing, the constructor returns early and leaves
                    // Archivozip and TengoDatos unset.
                    return;
                }
                Archivozip = new ArchivoZip(ArchivoProyecto);
            }

            // Each Listas table is loaded only while it is null, so tables already filled by a
            // caller or an earlier instance are kept.
            if (Listas.XdEscenario == null)
                Listas.XdEscenario = Archivozip.DameXdEscenario();
            if (Listas.ListaElementos == null)
                Listas.ListaElementos = Archivozip.DameElementos();
            if (Listas.SMOdelosGeneracion == null)
                Listas.SMOdelosGeneracion = Archivozip.DameSModelosGeneracion();
            if (Listas.QSeriesDistribucion == null)
                Listas.QSeriesDistribucion = Archivozip.DameQSeriesDistribucion();

            // Every instance starts autonomous; synchronous RISK switches it after construction.
            ModoTrabajo = eModoTrabajo.Autonomo;
            //Se comprueba su el modo de trabajo es autónomo para inicializar las fechas.
            if (ModoTrabajo == eModoTrabajo.Autonomo)
                SFechas.InicializaFechas();//lee y redefine en opt_fechas

            miConsola.WriteLine($"Solicitado generación de {SFechas.NSeries} series");

            miConsola.WriteLine($"      Periodo de {SFechas.FechaInicio.ToString("d")} a {SFechas.FechaFin.ToString("d")}");
            miConsola.WriteLine($"      Paso de tiempo tipo {(SFechas.ModoTiempo == eModoTiempo.pasos ? ($"fracciones del año") : ("días"))} ");
            miConsola.WriteLine($"      Escala {Listas.XdEscenario.Escala} {(SFechas.ModoTiempo == eModoTiempo.pasos ? ("pasos/año") : ("días"))}");

            // Dictionary.Add throws on a second model for the same CodElemento, so each element
            // can have only one generation model.
            TengoDatos = new Dictionary<int, S_ModeloGeneracionSeries>();
            foreach (var item in Listas.SMOdelosGeneracion)
            {
                TengoDatos.Add(item.CodElemento, item);
            }
        }

        /// <summary>
        /// Administra la lista de modelos de generación a usar.
        /// Instancia los modelos de generación en uso.
        /// Pide la serie a los modelos de generación.
        /// El primer parámetro es obligatorio y el resto (excepto climatología) cambia según el modelo.
        /// </summary>
        /// <returns></returns>
        public float[]? GeneraUno(int codElemento, eTipoValor? tipoValor = null,
            int? Id2Dato = null)
        {
            // An element without a model gives null instead of an array.
            if (!TengoDatos.ContainsKey(codElemento))
                return null;
            var s = TengoDatos[codElemento];
            return GeneraUno(s);
        }

        public float[] GeneraUno(S_ModeloGeneracionSeries? s, bool permiteNegativos = false)
        {
            // A null model or an unhandled model type returns an all-zero array.
            var serie = new float[SFechas.opt_num_pasos];
            if (s != null)
                switch (s.OpcionTipoModelo)
                {
                    case eModeloGenerarSeries.Punteo:
                        // The historical manager is built once and shared by Punteo and
                        // PunteoVariacion, so the archive is analysed only when the first
                        // historical model is used.
                        if (punteo == null)
                        {
                            if (DatosHistoricos == null)
                                DatosHistoricos = new GestorDatosHistoricos(Archivozip);

                            punteo = new Punteo(DatosHistoricos);
                        }

                        for (int i = 0; i < SFechas.opt_num_pasos; i++)
                        {
                            // Step i is turned into a date by SFechas.FechaEnCurso and read from
                            // the historical year drawn for the current series.
                            serie[i] = (float)punteo.DameValor(s, SFechas.FechaEnCurso(i));
                        }
                        break;

                    case eModeloGenerarSeries.Punteo_variacion:
                        if (punteoVariacion == null)
                        {
                            if (DatosHistoricos == null)
                                DatosHistoricos = new GestorDatosHistoricos(Archivozip);

                            punteoVariacion = new PunteoVariacion(DatosHistoricos);

                        }

                        for (int i = 0; i < SFechas.opt_num_pasos; i++)
                        {
                            serie[i] = (float)punteoVariacion.DameValor(s, SFechas.FechaEnCurso(i));
                        }
                        break;

                    case eModeloGenerarSeries.Aletorios_distribución:
                        if (aleatorio == null)
                            aleatorio = new Aleatorio();
                        for (int i = 0; i < SFechas.opt_num_pasos; i++)
                        {
                            // Id2Dato is passed as the contaminant code and must be non-null; a
                            // missing distribution row makes .Value throw.
                            serie[i] = (float)(aleatorio.DameValor(s.CodElemento, (int)s.Id2Dato).Value);
                        }
                        break;

                    default:
                        break;
                }
            return serie;
        }

        private Aleatorio? aleatorio;
        private Punteo? punteo;
        private PunteoVariacion? punteoVariacion;
        private GestorDatosHistoricos? DatosHistoricos;

        public static void OnCalculandoPasoTiempo(int iPaso, int nPasos, string descriptor = "")
        {
            // Integer arithmetic gives 100·iPaso/(nPasos+1), and the event always reports a total
            // of 100; iPaso 50 with nPasos 100 gives 49.
            int fract = 100 * iPaso / (nPasos + 1);
            CalculandoPasoTiempo?.Invoke(fract, 100, descriptor);
        }

        public string? ArchivoProyecto { get; set; }

        /// <summary>
        /// Se mueve al comienzo del siguiente periodo de 1 año a partir de la fecha inicial.
        /// </summary>
        public void AvanzaPunteo()
        {
            //Punteo es igual siempre
            if (punteo != null)
            {
                // Moves to the next drawn start year in the Punteo sequence; reading after the
                // last index of that sequence throws.
                punteo.IdSerieLectura++;
            }
            // PunteoVariacion reads through its own Punteo, which moves on in the same way.
            if (punteoVariacion != null) punteoVariacion.punteo.IdSerieLectura++;
        }

        public float DameAleatorioCalidad(int codelemento, int codCont)
        {
            if (aleatorio == null)
                aleatorio = new Aleatorio();
            // Uses the same lazily created Aleatorio as GeneraUno; a missing distribution row
            // makes .Value throw InvalidOperationException.
            return (float)(aleatorio.DameValor(codelemento, codCont).Value);
        }

        public void ProcesoCompleto()
        {
            for (int i = 0; i < SFechas.NSeries; i++)
            {
                List<XDSeriesTiempo> l = new List<XDSeriesTiempo>();
                // The series number shown here starts at 0, while the file names below start at 1.
                WriteInfo($"calculando serie {i} de {SFechas.NSeries}", (decimal)i / SFechas.NSeries);

                foreach (S_ModeloGeneracionSeries? s in Listas.SMOdelosGeneracion)
                {
                    // No_generar and Climatologia models write nothing to the file.
                    switch (s.OpcionTipoModelo)
                    {
                        case eModeloGenerarSeries.No_generar:
                        case eModeloGenerarSeries.Climatologia:
                            break;
                        default:
                            // IniciaPeriodo resets SFechas before each model and siguiente
                            // advances it after each step, so every model covers the same NumPasos
                            // steps.
                            SFechas.IniciaPeriodo();
                            //hace toda la serie
                            for (int d = 0; d < SFechas.NumPasos; d++)
                            {
                                //genera cada paso de tiempo que toque en las fechas 
                                XDSeriesTiempo x = new XDSeriesTiempo();
                                // Each step builds a whole array through GeneraUno and keeps only
                                // element 0, which comes from SFechas.FechaEnCurso(0).
                                x.Valor = (decimal)GeneraUno(s)[0];//puede fallar si devuelve más de uno.
                                x.TipoDato = s.TipoValor;
                                x.CodElemento = s.CodElemento;
                                x.Cod2TipoDato = s.Id2Dato;
                                // In step mode a record holds the year and a step counted from 1;
                                // otherwise it holds the date.
                                if (SFechas.ModoTiempo == eModoTiempo.pasos)
                                {
                                    x.Annio = SFechas.Annio_i;
                                    x.Paso = SFechas.Paso_i + 1; // empieza en 0 pero se guarda en 1
                                }
                                else
                                {
                                    x.Fecha = SFechas.Fecha_i;
                                }
                                l.Add(x);
                                SFechas.siguiente();
                            }
                            break;
                    }
                }
                // Files are named SeriesAleatorias.1.csv, SeriesAleatorias.2.csv and so on.
                var archivo = "SeriesAleatorias." + (i + 1).ToString() + ".csv";

                WriteInfo("Escritura archivos " + archivo, (decimal)i / SFechas.NSeries);

                MiraRa.CSV.ArchivosCSVExtenos.SaveXdSeriesTiempos(l, archivo);
                // avanza el punteo
                AvanzaPunteo();
               
            }
            // As at the end of a simulation, the next run reloads its scenario into Fechas.
            aqtOptimizador.Fechas.iniciado = false;
            // 1.01 becomes iPaso 101, which OnCalculandoPasoTiempo turns into 100·101/101 = 100.
            WriteInfo("Finalizado", 1.01M);
        }

        public static void WriteInfo(string s, decimal fraccionAvance)
        {
            miConsola.WriteLine(s);
            OnCalculandoPasoTiempo((int)(fraccionAvance * 100M), 100, s);
        }
    }

}
