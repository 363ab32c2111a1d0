/*
 * Loads the historical series from Listas or the archive and records each series' first date, last
 * date and record count. From these it works out how many whole-year windows of the reference
 * period can cover the simulated period. DameValor returns the historical value for an element and
 * date, times the element's correction factor. Dates outside the data are mapped onto a random
 * data year with the same month and day. The constructor calls SFechas.InicializaFechas before
 * counting windows and must finish before DameValor is used, because it fills Info.
 */
using aqtComunes;
using MiraRa.CSV;
using MiraRa.CSV.GenerarSeries;
using Textos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace aqt.GeneradorSeries
{
    /// <summary>
    /// Summary of one historical series: its id row, the dates of its first and last records, and
    /// its record count.
    /// </summary>
    internal class DetalleDatos
    {
        internal S_DatosHistoricosId Id { get; set; }
        internal DateTime FechaInicio { get; set; }
        internal DateTime FechaFin { get; set; }
        internal int NDatos { get; set; }
    }
    internal class GestorDatosHistoricos
    {
        internal ArchivoZip Zip { get; set; }
        internal List<S_DatosHistoricos> Datos { get; set; }
        internal List<S_DatosHistoricosId> Ids { get; set; }
        internal List<S_DatosHistoricosElementos> Elems { get; set; }

        /// <summary>
        /// Keyed by CodDato. Only series with at least two records are added, and DameValor rejects
        /// any code missing here.
        /// </summary>
        private Dictionary<int, DetalleDatos> Info { get; set; }
        private static readonly Random Aleatorio = new Random();
        internal DateTime FechaMin { get; set; }

        internal DateTime FechaMax { get; set; }
        internal int AnnioInicioDatos { get; set; }
        /// <summary>
        /// Number of start years from which a full simulated period can be read out of the history;
        /// Punteo draws offsets from 0 up to this value minus one.
        /// </summary>
        internal int NSeriesDisponibles { get; set; }

        internal GestorDatosHistoricos(ArchivoZip a)
        {
            try
            {

                //comprueba que los datos están completos.

                //Comprueba que los datos tienen un rango de fechas válido.
                SFechas.InicializaFechas();

                Zip = a;
                // Like GestorSeries, the tables already in Listas (the pages' data) are used.
                Datos = Listas.SDatosHistoricos ?? Zip.DameSDatosHistoricos();
                Ids = Listas.SDatosHistoricosId ?? Zip.DameSDatosHistoricosId();
                Elems = Listas.SDatosHistoricosElementos ?? Zip.DameSDatosHistoricosElems();
                Info = new Dictionary<int, DetalleDatos>();

                miConsola.WriteLine("Análisis datos históricos:");
                // obtener en mem. solo los elementos con id
                bool esprimera = true;
                miConsola.WriteLine($"      Series disponibles {Ids.Count}");

                // se leen los datos históricos
                foreach (S_DatosHistoricosId s in Ids)
                {
                    int id = s.CodDato;
                    // Sorting by date lets First and Last give the range of the series.
                    var q = Datos.Where(o => o.CodDato == id).OrderBy(o => o.Fecha).ToList();

                    // Series with fewer than two records are skipped, so they never enter Info or
                    // the overall date range.
                    if (q.Count < 2)
                    {// dato a 0.
                        continue;
                    }

                    var fechamin = q.First().Fecha;
                    var fechamax = q.Last().Fecha;

                    // A repeated CodDato is only reported; the first entry stays in Info.
                    if (Info.ContainsKey(id))
                        miConsola.WriteLine(
                            $"Error: En S_DatosHistoricosId repite Serie {s.CodDato}.{s.Nombre}" +
                        $" de {fechamin.ToString("d")} a {fechamax.ToString("d")} con {q.Count} datos");
                    else
                        Info.Add(id,
                            new DetalleDatos()
                            {
                                Id = s,
                                FechaInicio = fechamin,
                                FechaFin = fechamax,
                                NDatos = q.Count
                            });

                    //Se calculan los límites y las estadísticas, por si
                    if (esprimera)
                    {
                        // The first valid series sets FechaMin and FechaMax, and later series only
                        // widen them, so the reference period spans all series together.
                        FechaMin = fechamin;
                        FechaMax = fechamax;
                        esprimera = false;
                    }
                    if (fechamin < FechaMin) FechaMin = fechamin;
                    if (fechamax > FechaMax) FechaMax = fechamax;

                    miConsola.WriteLine(
                        $"      Serie {s.CodDato}.{s.Nombre}" +
                        $" de {fechamin.ToString("d")} a {fechamax.ToString("d")} con {q.Count} datos");
                }

                miConsola.WriteLine($"      Periodo de referencia de {FechaMin.ToString("d")} a {FechaMax.ToString("d")}");

                //Define el rango de fechas para el números de estaciones simuladas.
                int nanios = (int)(((FechaMax - FechaMin).TotalDays) / 365.0);

                // nanios counts whole 365-day years in the reference period, and subtracting
                // SFechas.AnnioFin − SFechas.Annio1 leaves the number of start years. Example:
                // 2000-01-01 to 2020-12-31 is 7670 days, which gives 21; with a span of 4 the
                // result is 17.
                NSeriesDisponibles = Math.Max(0, nanios - (SFechas.AnnioFin - SFechas.Annio1));

                AnnioInicioDatos = FechaMin.Year;
                // If the simulated start falls earlier in the year than the first data day, the
                // first data year cannot supply a full period. That start is dropped and the
                // windows begin one year later.
                if (SFechas.FechaInicio.DayOfYear < FechaMin.DayOfYear)
                {
                    NSeriesDisponibles--;
                    AnnioInicioDatos++;
                }
                // Likewise, a simulated end day later in the year than the last data day removes
                // one window at the end.
                if (SFechas.FechaFin.DayOfYear > FechaMax.DayOfYear)
                    NSeriesDisponibles--;

                miConsola.WriteLine($"      Series disponibles {NSeriesDisponibles} para {SFechas.NSeries} series a obtener");
                // With no usable window, construction stops here.
                if (NSeriesDisponibles < 1)
                    throw new Exception("No hay datos válidos");

                //Comprueba que en la tabla de  elemntos donde a cada tipo de dato se le asigna su id de datos_horarios
                // estén todos los datos.

                foreach (S_DatosHistoricosElementos e in Elems)
                {
                    // Every element mapping must name a declared id and a series that passed the
                    // two-record check.
                    var f = Ids.FirstOrDefault(o => o.CodDato == e.CodDato);
                    if (f == null)
                        throw new Exception($"{TX.FaltaDatosHcos}: {e.CodDato}");

                    if (!Info.ContainsKey(e.CodDato))
                        throw new Exception($"{TX.FaltaDatosHcos}: {e.CodDato}");
                }
            }
            catch (Exception ex)
            {
                // Any failure is thrown again as a plain Exception with this prefix and the full
                // text of the original, stack trace included.
                throw new Exception("AQT.GestorSeries: " + ex.ToString());
            }
        }

        /// <summary>
        /// Devuelve el valor sin considerar la climatología 
        /// Busca por fecha exacta y si no existe, busca por año aleatorio con el mismo día y mes.
        /// </summary>
        /// <param name="codelem"> CodEmenisón (elemento) </param>
        /// <param name="tipoValor"> Tipo de valor</param>
        /// <param name="afecha"></param>
        /// <returns></returns>
        internal float DameValor(int codelem, eTipoValor tipoValor, int? t2, DateTime afecha)
        {
            DateTime fecha = afecha;
            // The mapping is matched by element, value type and, when t2 is given, Id2Dato; with
            // t2 null the first match on element and type is used.
            var f = Elems.FirstOrDefault(o => o.CodElemento == codelem
            && o.TipoValor == tipoValor
            && (t2 == null || o.Id2Dato == t2)); // permite nulo solo para climatología.

            if (f == null)
                throw new Exception($"{TX.FaltaDatosHcos}: CodElemento={codelem} TipoDato={tipoValor} {(t2 != null ? t2.ToString() : "")}");
            var i = f.CodDato;
            if (!Info.ContainsKey(i))
                throw new Exception($"{TX.FaltaDatosHcos}: {i}");

            var di = Info[i];

            // Dates from the first record up to one month after the last record are read as they
            // are.
            if (fecha >= di.FechaInicio && fecha <= di.FechaFin.AddMonths(1))

            // Fecha dentro de los datos.
            {   // nada
            }
            else
            {
                //Fecha fuera
                var rnd = Aleatorio;

                // Otherwise a year is drawn from FechaInicio.Year up to FechaFin.Year − 1, because
                // Random.Next excludes its upper bound. Month and day are kept, with the day
                // clipped to the month length (29 Feb becomes 28 Feb). If that date still falls
                // before the first record, the next year is used.
                int annio = rnd.Next(di.FechaInicio.Year, di.FechaFin.Year);

                //conveirte a fecha
                fecha = new DateTime(annio, fecha.Month, Math.Min(fecha.Day, DateTime.DaysInMonth(annio, fecha.Month)));

                //si fuera del rango de datos.
                if (fecha < di.FechaInicio)
                    fecha = new DateTime(annio + 1, fecha.Month, Math.Min(fecha.Day, DateTime.DaysInMonth(annio + 1, fecha.Month)));
            }

            //busca fecha exacta en la lista.
            var q = Datos.Where(o => o.CodDato == i).OrderBy(o => o.Fecha).ToList();
            // The value follows a step function: the last record dated on or before fecha, or the
            // first record when fecha comes before all of them. Records on 1 Jan and 1 Feb with
            // fecha 15 Jan return the 1 Jan value; the result is then scaled by FactorCorrector.
            var val = q[0].Valor;
            foreach (var item in q)
            {
                if (item.Fecha > fecha)
                {
                    break;
                }
                val = item.Valor;
            }
            //finalmente aplica el factor
            var v = val * f.FactorCorrector;

            return v;
        }
    }
}
