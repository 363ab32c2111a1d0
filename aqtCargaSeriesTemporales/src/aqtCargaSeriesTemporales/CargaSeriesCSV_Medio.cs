/*
 * Loads the average-year series, with one value per step of the year, either from a named external
 * file or from the shared list `Listas.XdSeriesMedio`. That shared list is read from the zip only
 * when a reload is asked for or nothing is cached yet. The rows are then indexed into `Posiciones`
 * runs, one per contiguous block of rows sharing element, type and secondary code. `TengoDatos`
 * searches those runs to tell whether a series exists. `dameValoresPasosMedio` collects a series'
 * values sorted by step, and `dameValores` wraps a requested span around the year using
 * `NPasosAnnio`.
 */
using aqtDatos;
using aqtOptimizador;
using MiraRa.CSV;
using Textos;
namespace aqtCargaSeriesTemporales
{
    internal class CargaSeriesCSV_Medio
    {
        /// <summary>
        /// Steps per year taken from the scenario's `Escala`; it is the wrap length and minimum
        /// series length in `dameValores`.
        /// </summary>
        int NPasosAnnio;

        /// <summary>
        /// Index of runs: each entry holds the run's first row in `XdSeriesMedio`, its step, and
        /// its row count `nDatos`.
        /// </summary>
        internal List<Posiciones> misPosiciones;

        /// <summary>
        /// Constructor que Interpreta las series anuales medias a paso.
        /// </summary>
        /// <param name="recarga">Recarga los valores medios.</param>
        /// <param name="datoExterno">Lee un archivo externo.</param>
        internal CargaSeriesCSV_Medio(MiraRa.CSV.ArchivoZip leeZip, bool recarga = false, bool datoExterno = false, string archivoExterno = "XDSeriesMedio.csv")
        {
            if (datoExterno)
            {
                // An external file is kept only in this instance, so the shared cached list is
                // left untouched.
                XdSeriesMedio = ArchivosCSVExtenos.DameXdSeriesMedio_Externo(archivoExterno);
            }
            else
            {
                // The cached list is reused by every non-external instance unless `recarga` forces
                // it to be reread.
                if (recarga || Listas.XdSeriesMedio == null)
                    Listas.XdSeriesMedio = leeZip.DameXdSeriesMedio();
                XdSeriesMedio = Listas.XdSeriesMedio;
            }
            PosicionaSeriesMedio(XdSeriesMedio);
            NPasosAnnio = Listas.XdEscenario.Escala.Value;
        }
        private List<XDSeriesMedio> XdSeriesMedio { get; set; }

        /// <summary>
        /// Assumes rows of one series are consecutive. A run boundary is any change of element or
        /// type, or a change of secondary code when the previous run had one. For example, 12 rows
        /// of element 3 type A followed by 12 rows of type B give runs at 0 and 12, each with
        /// `nDatos` 12.
        /// </summary>
        private void PosicionaSeriesMedio(List<XDSeriesMedio> series)
        {
            misPosiciones = new List<Posiciones>();
            int ip = 0;
            int ParIndex = 0;
            int oElemento = 0;
            eTipoValor oTipo = 0;
            int oTipo2 = -1;
            // Handed to `Posiciones` as steps per year, which is read from `Fechas` rather than
            // from the scenario scale.
            int iSalto = Fechas.PasosEnAnnio;
            foreach (var o in series)
            {
                if ((oElemento != o.CodElemento) || (oTipo != o.TipoDato) || (oTipo2 >= 0 && oTipo2 != o.Cod2TipoDato))
                {
                    int j = misPosiciones.Count;
                    // Closes the previous run's length at the boundary, before the new run is
                    // opened.
                    if (j > 0) misPosiciones[j - 1].nDatos = ip - ParIndex;
                    ParIndex = ip;
                    misPosiciones.Add(new Posiciones(o.CodElemento, o.TipoDato.Value, ip, iSalto, p1: o.Paso, tipoValor2: o.Cod2TipoDato));
                    oElemento = o.CodElemento;
                    oTipo = o.TipoDato.Value;
                    oTipo2 = o.Cod2TipoDato == null ? -1 : o.Cod2TipoDato.Value;
                }
                ip++;
            }
            int i = misPosiciones.Count;
            // The last run has no following boundary, so its length is closed here.
            if (i > 0) misPosiciones[i - 1].nDatos = ip - ParIndex;
        }

        /// <summary>
        /// Dame el array de valores para CodElemento, TipoValor con Orden2
        /// </summary>
        internal float[]? dameValoresPasosMedio(int CodElemento, int TipoValor, int tipo2, int? orden2 = null)
        {
            // Returns null when the index has no match. Otherwise it returns every row of the
            // element whose type is either `TipoValor` or `tipo2`, ordered by `Paso`.
            if (TengoDatos(CodElemento, (eTipoValor)TipoValor, orden2))
            {
                IOrderedEnumerable<XDSeriesMedio>? vTemp;
                // A positive `orden2` restricts rows to that secondary code; null or 0 takes every
                // secondary code.
                if (orden2 != null && orden2 > 0)
                {
                    vTemp = from o in XdSeriesMedio
                            where o.CodElemento == CodElemento && (o.TipoDato == (eTipoValor)TipoValor || o.TipoDato == (eTipoValor)tipo2)
                            && o.Cod2TipoDato == orden2
                            orderby o.Paso
                            select o;
                }
                else
                    vTemp = from o in XdSeriesMedio
                            where o.CodElemento == CodElemento && (o.TipoDato == (eTipoValor)TipoValor || o.TipoDato == (eTipoValor)tipo2)
                            orderby o.Paso
                            select o;
                // `Count()` and the loop below each run the query, and `Valor.Value` throws if a
                // row has no value.
                float[]? aSeriesMedia = new float[vTemp.Count()];
                int i = 0;
                foreach (XDSeriesMedio T in vTemp)
                {
                    aSeriesMedia[i++] = (float)T.Valor.Value;
                }
                return aSeriesMedia;
            }
            else
                return null;
        }

        /// <summary>
        /// Comprueba si hay datos de ese elemento,Tipo de dato y opcion2 de dato
        /// </summary>
        internal bool TengoDatos(int codElemento, eTipoValor tipoValor, int? tipoValor2)
        {
            // Builds the index on demand if it was never built.
            if (misPosiciones == null) PosicionaSeriesMedio(XdSeriesMedio);
            if (tipoValor == eTipoValor.Volumen_Util) Console.WriteLine();
            Posiciones? p;
            // Accepts either the asked type or `CargaSeriesCSV.TipoRepetido` of it; only a
            // positive `tipoValor2` must match too.
            if (tipoValor2 != null && tipoValor2 > 0)
                p = misPosiciones.Find(o => (o.CodElemento == codElemento && (o.TipoValor == tipoValor || o.TipoValor == CargaSeriesCSV.TipoRepetido(tipoValor)) && o.TipoValor2 == tipoValor2));
            else
                p = misPosiciones.Find(o => o.CodElemento == codElemento && (o.TipoValor == tipoValor || o.TipoValor == CargaSeriesCSV.TipoRepetido(tipoValor)));

            if (p != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Dame los nDatos a partir de paso1, para codElemento, tipoValor, tipoValor2 y repetido
        /// </summary>
        internal float[] dameValores(int aCodE, int aTipoDato, int tiporepe, int orden2, int paso1, int nDatos)
        {
            // `paso1` is 1-based. With `NPasosAnnio` 12, `paso1` 11 and `nDatos` 4, `j` runs 10,
            // 11, 0, 1, which are steps 11, 12, 1, 2. It throws when the series holds fewer values
            // than a year.
            var aX = dameValoresPasosMedio(aCodE, aTipoDato, tiporepe, orden2);

            if (aX == null || aX.Length < NPasosAnnio)
                throw new Exception(
                    $"Error datos insuficientes para año medio. En CodElemento {aCodE} TipoDato {aTipoDato}");
            var aLb = new float[nDatos];
            for (int index = 0; index < nDatos; index++)
            {
                int j = (paso1 - 1 + index) % NPasosAnnio;
                aLb[index] = aX[j];
            }

            return aLb;
        }

    }

}
