/*
 * Serves constant values for each element and data type, loaded into a static list shared through
 * Listas or read from an external CSV file. The constructor fills XdSeriesCttes and then indexes
 * it in PosicionaSeries, giving each record its own position. DameValor looks up a single value by
 * element, type and optional second code once tengoValor confirms it exists. DameValores repeats
 * that value to fill a vector of the requested length.
 */
using aqt.GeneradorSeries;
using MiraRa.CSV;

namespace aqtCargaSeriesTemporales {
    internal class CargaSeriesCSV_Ctte {        

        /// <summary>
        /// One entry per record of XdSeriesCttes, in list order; the start index is the record's
        /// position and nDatos is always 1, since each constant is a single value.
        /// </summary>
        internal List<Posiciones> misPosiciones;

        /// <summary>
        /// Carga series desde la lista estática de datos leídos del archivo  XDSeriesCttes.csv, 
        /// si recarga es true vuelve a leer el archivo, si datoExterno es true lee el archivo externo indicado.
        /// </summary>
        internal CargaSeriesCSV_Ctte(MiraRa.CSV.ArchivoZip leeZip, bool recarga = false, bool datoExterno = false,
                                            string archivoExterno = "XDSeriesCttes.csv") {
            // An external file bypasses the shared cache: it is read on every construction and
            // never stored in Listas, so other instances keep using the archive data.
            if (datoExterno) {
                XdSeriesCttes = MiraRa.CSV.ArchivosCSVExtenos.DameXdSeriesCttes_Externo(archivoExterno);
            } else {
                // The archive is read only on first use or when recarga forces it; every instance
                // built without datoExterno then shares the same list object in
                // Listas.XdSeriesCttes.
                if (recarga || MiraRa.CSV.Listas.XdSeriesCttes == null) {
                    MiraRa.CSV.Listas.XdSeriesCttes = leeZip.DameXdSeriesCttes();
                }
                XdSeriesCttes = MiraRa.CSV.Listas.XdSeriesCttes;
            }
            PosicionaSeries(XdSeriesCttes);
        }

        List<MiraRa.CSV.XDSeriesCtte> XdSeriesCttes { get; set; }

        /// <summary>
        /// Dame valor de serie constante
        /// </summary>
        /// <param name="CodElemento">Código del elemento</param>
        /// <param name="TipoValor">Tipo de dato 1</param>
        /// <param name="tipo2">Tipo de dato 2 si existe; si no: 0</param>
        /// <param name="orden2">Prioridad del dato 2 (0, 10, etc) si existe; si no: 0 o null</param>
        /// <returns>Si el dato existe: valor; si no: null</returns>
        /// <exception cref="Exception">Si no tiene valor.</exception>
        internal float? DameValor(int CodElemento, int TipoValor, int tipo2, int? orden2 = null) {
            // Existence is checked on TipoValor alone, plus orden2 when given, so an element that
            // has only tipo2 rows yields null rather than its tipo2 value.
            if (tengoValor(CodElemento, (MiraRa.CSV.eTipoValor)TipoValor, orden2)) {
                // Either type may match, but a TipoValor row is preferred over a tipo2 row
                // regardless of list order; with orden2 null, Cod2TipoDato is ignored.
                XDSeriesCtte dato = orden2 == null ?
                  XdSeriesCttes.Where(o => (o.CodElemento == CodElemento && o.TipoDato == (MiraRa.CSV.eTipoValor)TipoValor) || (o.CodElemento == CodElemento && o.TipoDato == (MiraRa.CSV.eTipoValor)tipo2)).OrderBy(o => o.TipoDato == (MiraRa.CSV.eTipoValor)TipoValor ? 0 : 1).FirstOrDefault()
                  : XdSeriesCttes.Where(o => o.CodElemento == CodElemento && ((o.TipoDato == (MiraRa.CSV.eTipoValor)TipoValor && o.Cod2TipoDato == orden2) || (o.TipoDato == (MiraRa.CSV.eTipoValor)tipo2 && o.Cod2TipoDato == orden2))).OrderBy(o => o.TipoDato == (MiraRa.CSV.eTipoValor)TipoValor ? 0 : 1).FirstOrDefault();
                if (dato == null)
                    throw new Exception($"{Textos.TX.ValorNoEncontrado} {CodElemento} {Textos.TX.tipodato} {TipoValor} {Textos.TX.en} {"XDSeriesCttes.csv"}");
                return (float)dato.Valor;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Dame valores de una serie constante
        /// </summary>
        /// <param name="CodElemento">Código del elemento</param>
        /// <param name="TipoValor">Tipo de dato 1</param>
        /// <param name="tipo2">Tipo de dato 2 si existe; si no: 0</param>
        /// <param name="orden2">Prioridad del dato 2 (0, 10, etc) si existe; si no: 0 o null</param>
        /// <param name="nDatos">Número de valores a copiar en el vector a devolver</param>
        /// <returns>Si el dato existe: vector de números; si no: null</returns>
        internal float[] DameValores(int CodElemento, int TipoValor, int tipo2, int? orden2=null, int nDatos=1) {
            // For example, nDatos 3 with a stored constant of 2.5 gives {2.5, 2.5, 2.5}; a missing
            // value returns null instead of an array.
            float? dato = DameValor(CodElemento, TipoValor, tipo2, orden2);
            if (dato == null) return null;
            float[] v = new float[nDatos];
            for (int i = 0; i < nDatos; i++) {
                v[i] = (float)dato;
            }
            return v;
        }

        /// <summary>
        /// Crea la lista con las posiciones de cada dato constante
        /// </summary>
        private void PosicionaSeries(List<MiraRa.CSV.XDSeriesCtte> series) {
            misPosiciones = new List<Posiciones>();
            int pos = 0;
            foreach (MiraRa.CSV.XDSeriesCtte o in series) {
                misPosiciones.Add(new Posiciones(pos++) {
                    CodElemento = o.CodElemento,
                    TipoValor = o.TipoDato.Value,
                    nDatos = 1,
                    TipoValor2 = o.Cod2TipoDato
                });
            }
        }

        /// <summary>
        /// Searches the records, not misPosiciones; with tipoValor2 null any Cod2TipoDato matches,
        /// otherwise it must equal tipoValor2 exactly.
        /// </summary>
        internal bool tengoValor(int codElemento, MiraRa.CSV.eTipoValor tipoValor, int? tipoValor2) {
            XDSeriesCtte df;
            if (tipoValor2 != null)
                df = XdSeriesCttes.Find(o => o.CodElemento == codElemento && o.TipoDato == tipoValor && o.Cod2TipoDato == tipoValor2);
            else
                df = XdSeriesCttes.Find(o => o.CodElemento == codElemento && o.TipoDato == tipoValor);
            if (df != null) return true;
            else return false;
        }
    }
}
