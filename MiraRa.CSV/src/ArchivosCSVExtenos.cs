using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using CsvHelper;
using MiraRa.CSV.aqtcal;
using MiraRa.CSV.resultados;

namespace MiraRa.CSV
{
    /// <summary>
    /// Los archivos complementarios recogen los resultados volcados desde la simulación.
    /// </summary>
    public partial class ArchivosCSVExtenos
    {
        /// <summary>
        /// Files copied from each saved simulation's folder into the zip by
        /// SaveSimulacionesGuardadasAZip, stored as "folder/name". Adding a name here archives it
        /// too, and a name whose file is absent is skipped without error.
        /// </summary>
        public static List<string> ArchivosResultados = new List<string>
        {
            "aqtBDCaudal.csv",
            "aqtBDVolumen.csv",
            "GarantiaDemandas.csv",
            "InfoUltimaSimulacion.csv",
            "aqtTablaBalan.csv"
        };

        /// <summary>
        /// Se debe buscar por CodElemento y no por Código porque la serie está en nudos o aristas duplicadas.
        /// </summary>
        public static List<TablaResultadosFecha> DameSerieResultadosFecha(XDElemento Elemento,
            string csvSeriesResultados)
        {
            // Any exception, including one from a null Elemento inside the filter, ends in null
            // rather than an empty list.
            try
            {
                // The cache wins whenever it is non-null, even if it is empty. In that case the
                // result is an empty list and csvSeriesResultados is never opened.
                var resultado = Listas.TodosResultadosFecha != null ? (Listas.TodosResultadosFecha.Where(o => o.CodElemento == Elemento.CodElemento)).ToList() : LeeSerieResultadosFecha(Elemento, csvSeriesResultados);
                return resultado;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Se debe buscar por CodElemento y no por Código porque la serie está en nudos o aristas duplicadas.
        /// </summary>
        public static List<TablaResultadosFecha> DameSerieResultadosMens(XDElemento Elemento,
            string csvSeriesResultados)
        {
            try
            {
                // The cache is the monthly table, but the disk fallback reads rows as
                // TablaResultadosFecha through LeeSerieResultadosFecha, so a monthly file must
                // share that record layout.
                var resultado = Listas.TodosResultadosMensual != null ? (Listas.TodosResultadosMensual.Where(o => o.CodElemento == Elemento.CodElemento)).ToList() : LeeSerieResultadosFecha(Elemento, csvSeriesResultados);
                return resultado;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Shared disk fallback for the date and monthly lookups. It reads the whole file but keeps
        /// only rows whose CodElemento matches.
        /// </summary>
        private static List<TablaResultadosFecha> LeeSerieResultadosFecha(XDElemento Elemento, string csvSeriesResultados)
        {
            try
            {
                using (var sr = new StreamReader(csvSeriesResultados))
                {
                    // Rows are parsed with Cultura.culturaInfo, so numbers and dates must be
                    // written with that culture's separators. A file written under another culture
                    // misparses or throws, and the method then returns null.
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<TablaResultadosFecha>();
                        // GetRecords is lazy, so the rows must be materialised here, before the
                        // using blocks dispose the reader.
                        var res = records.Where(o => o.CodElemento == Elemento.CodElemento).ToList();
                        return res;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads every row of the date table without filtering. It returns null when the file is
        /// missing or unreadable, and an empty list for a file with a header only.
        /// </summary>
        public static List<TablaResultadosFecha> DameTodosResultadosFecha(string archivo)
        {
            try
            {
                using (var sr = new StreamReader(archivo))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<TablaResultadosFecha>();
                        return records.ToList();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Step-table counterpart of DameTodosResultadosFecha, with the same null-on-failure rule.
        /// </summary>
        public static List<TablaResultadosPaso> DameTodosResultadosPaso(string archivo)
        {
            try
            {
                using (var sr = new StreamReader(archivo))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<TablaResultadosPaso>();
                        return records.ToList();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Se debe buscar por CodElemento y no por Código porque la serie está en nudos o aristas duplicadas.
        /// </summary>
        public static List<TablaResultadosPaso> DameSerieResultadosPaso(XDElemento Elemento,
            string csvSeriesResultados)
        {
            try
            {
                // Same cache-first rule as the date lookups: a non-null cache skips the file
                // entirely.
                if (Listas.TodosResultadosPaso != null)
                {
                    return Listas.TodosResultadosPaso.Where(o => o.CodElemento == Elemento.CodElemento).ToList();
                }
                using (var sr = new StreamReader(csvSeriesResultados))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<TablaResultadosPaso>();
                        var res = records.Where(o => o.CodElemento == Elemento.CodElemento).ToList();
                        return res;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached only after an exception, since both successful paths return inside the try.
            return null;
        }

        /// <summary>
        /// Se debe buscar por CodElemento y no por Código porque la serie está en nudos o aristas duplicadas.
        /// </summary>
        public static List<QS_CalidadFecha> DameSerieResultadosCalidadFecha(XDElemento Elemento,
            string csvSeriesResultados)
        {
            try
            {
                // Quality series have no cache in Listas and are always read from disk.
                using (var sr = new StreamReader(csvSeriesResultados))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<QS_CalidadFecha>();
                        var res = records.Where(o => o.CodElemento == Elemento.CodElemento).ToList();
                        return res;
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Se debe buscar por CodElemento y no por Código porque la serie está en nudos o aristas duplicadas.
        /// </summary>
        public static List<QS_CalidadPaso> DameSerieResultadosCalidadPaso(XDElemento Elemento,
            string csvSeriesResultados)
        {
            try
            {
                using (var sr = new StreamReader(csvSeriesResultados))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<QS_CalidadPaso>();
                        var res = records.Where(o => o.CodElemento == Elemento.CodElemento).ToList();
                        return res;
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Failure returns an empty list here, so a missing file cannot be told apart from a file
        /// with no rows.
        /// </summary>
        public static List<int> DameListaSeriesResultadosCalidad(string csvSeriesResultados)
        {
            try
            {
                using (var sr = new StreamReader(csvSeriesResultados))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<QS_CalidadPaso>();
                        // Distinct keeps the order of first appearance: rows with codes 7, 3, 7
                        // give [7, 3].
                        var res = (records.Select(o => o.CodElemento)).Distinct();
                        return res.ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<int>();
        }

        /// <summary>
        /// The relative name resolves against the current working directory. The zip methods use
        /// the same name for the archive entry.
        /// </summary>
        public static List<Rs_SimulacionesPreviasGuardadas> DameListaSimulacionesPreviasGuardadas()
        {
            try
            {
                using (var sr = new StreamReader("Rs_SimulacionesPrevias.csv"))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<Rs_SimulacionesPreviasGuardadas>();
                        return records.ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<Rs_SimulacionesPreviasGuardadas>();
        }

        /// <summary>
        /// Only the first row is used. The result is null both for a file with no rows and on any
        /// error.
        /// </summary>
        public static XDEscenario DameXdEscenarioExt()
        {
            try
            {
                using (var sr = new StreamReader("InfoUltimaSimulacion.csv"))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<XDEscenario>();
                        return records.FirstOrDefault();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The file name's casing is used as written, which matters on case-sensitive file systems.
        /// </summary>
        public static List<ListaSeriesResultados> DameListaSeriesResultados()
        {
            try
            {
                using (var sr = new StreamReader("ListaSeriesresultados.csv"))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<ListaSeriesResultados>();
                        return records.ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<ListaSeriesResultados>();
        }

        /// <summary>
        /// Reads the file that SaveListaArchivosSeriesExternas writes. It returns an empty list if
        /// that file was never written.
        /// </summary>
        public static List<ArchivoSeriesExternas> dameArchivosSeriesExternos()
        {
            try
            {
                using (var sr = new StreamReader("ArchivosSeriesExternas.csv"))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<ArchivoSeriesExternas>();
                        return records.ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<ArchivoSeriesExternas>();
        }

        public static List<XDSeriesTiempo> DameXdSeriesTiempo_Externo(string archivoExterno)
        {
            try
            {
                using (var sr = new StreamReader(archivoExterno))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        // The sort is applied after the whole file is parsed. Rows for the same
                        // element and data type end up grouped, then ordered by Cod2TipoDato,
                        // Fecha, Annio and finally Paso.
                        var records = reader.GetRecords<XDSeriesTiempo>().OrderBy(o => o.CodElemento).
                                                                                   ThenBy(o => o.TipoDato).
                                                                                   ThenBy(o => o.Cod2TipoDato).
                                                                                   ThenBy(o => o.Fecha).
                                                                                   ThenBy(o => o.Annio).
                                                                                   ThenBy(o => o.Paso).ToList();
                        return records;
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<XDSeriesTiempo>();
        }
        public static List<XDSeriesMedio> DameXdSeriesMedio_Externo(string archivoExterno)
        {
            try
            {
                using (var sr = new StreamReader(archivoExterno))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        // Average series have no date fields, so ordering ends at Paso after
                        // element and type codes.
                        var records = reader.GetRecords<XDSeriesMedio>().
                            OrderBy(o => o.CodElemento).ThenBy(o => o.TipoDato).ThenBy(o => o.Cod2TipoDato).ThenBy(o => o.Paso).ToList();
                        return records;
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<XDSeriesMedio>();
        }
        public static List<XDSeriesMensualMedio> DameXdSeriesMensualMedio_Externo(string archivoExterno)
        {
            try
            {
                using (var sr = new StreamReader(archivoExterno))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        // Monthly averages are ordered by Mes within each element and type pair.
                        var records = reader.GetRecords<XDSeriesMensualMedio>().ToList().OrderBy(o => o.CodElemento).
                        ThenBy(o => o.TipoDato).ThenBy(o => o.Cod2TipoDato).ThenBy(o => o.Mes).ToList();
                        return records;
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<XDSeriesMensualMedio>();
        }
        public static List<XDSeriesCtte> DameXdSeriesCttes_Externo(string archivoExterno)
        {
            try
            {
                using (var sr = new StreamReader(archivoExterno))
                {
                    // Unlike the other series readers, this one parses with
                    // Cultura.CulturaIntercambioAQT and applies no sort. Autovalores.cargaAquival
                    // reads a model's XDSeriesCttes.csv through this method.
                    using (var reader = new CsvReader(sr, Cultura.CulturaIntercambioAQT, false))
                    {
                        var records = reader.GetRecords<XDSeriesCtte>().ToList();
                        return records;
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<XDSeriesCtte>();
        }
        /// <summary>
        /// Overload of the parameterless DameListaSeriesResultados. It returns the distinct element
        /// codes found in a result file read as TablaResultados.
        /// </summary>
        public static List<int> DameListaSeriesResultados(string csvSeriesResultados)
        {
            try
            {
                using (var sr = new StreamReader(csvSeriesResultados))
                {
                    using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                    {
                        var records = reader.GetRecords<TablaResultados>();
                        var res = (records.Select(o => o.CodElemento)).Distinct();
                        return res.ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            return new List<int>();
        }
        /// <summary>
        /// Genera los archivos externos del resultado dentro de la simulación Actual.
        /// </summary>
        public static void SaveXdSeriesTiempos(List<XDSeriesTiempo> serie, string archivo = "XDSeriesTiempo.csv")
        {
            try
            {
                // AutoMapper turns the domain rows into DTOs, and ArchivoZip.SaveXdExterno writes
                // them. A mapping or write failure is swallowed, so the caller gets no signal that
                // nothing was saved.
                var listaSalida = ArchivoZip.mapper.Map<List<XDSeriesTiempo>, List<XDSeriesTiempoDto>>(serie);
                ArchivoZip.SaveXdExterno(listaSalida, archivo);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Genera los archivos externos del resultado dentro de la simulación Actual.
        /// </summary>
        public static void SaveXdSeriesMedio(List<XDSeriesMedio> serie)
        {
            try
            {
                var listaSalida = ArchivoZip.mapper.Map<List<XDSeriesMedio>, List<XDSeriesMedioDto>>(serie);
                // The file name is fixed here, unlike SaveXdSeriesTiempos, which accepts one.
                ArchivoZip.SaveXdExterno(listaSalida, "XDSeriesMedio.csv");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Genera los archivos externos del serie de resultados de tipo mensual.
        /// </summary>
        public static void SaveXdSeriesMensualMedio(List<XDSeriesMensualMedio> serie)
        {
            try
            {
                var listaSalida = ArchivoZip.mapper.Map<List<XDSeriesMensualMedio>, List<XDSeriesMensualMedioDto>>(serie);
                ArchivoZip.SaveXdExterno(listaSalida, "XDSeriesMensualMedio.csv");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Genera los archivos externos desde la Serie de Cttes.
        /// </summary>
        public static void SaveXdSeriesCtte(List<XDSeriesCtte> serie)
        {
            try
            {
                var listaSalida = ArchivoZip.mapper.Map<List<XDSeriesCtte>, List<XDSeriesCtteDto>>(serie);
                // This is the same file name that Autovalores.cargaAquival reads from a model
                // folder.
                ArchivoZip.SaveXdExterno(listaSalida, "XDSeriesCttes.csv");
            }
            catch (Exception)
            {
            }
        }

        public static void SaveListaArchivosSeriesExternas(List<ArchivoSeriesExternas> serie)
        {
            try
            {
                // A null or empty list leaves any existing file untouched, so the stored list can
                // never be cleared to zero entries through this method.
                if (serie != null && serie.Count > 0)
                {
                    // Opening a StreamWriter on a path truncates the existing file before the rows
                    // are written.
                    using (var writer = new StreamWriter("ArchivosSeriesExternas.csv"))
                    {
                        using (var csv = new CsvWriter(writer, Cultura.culturaInfo, false))
                        {
                            csv.WriteRecords(serie);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Graba en formato csv las simulaciones guardadas.
        /// </summary>
        public static void SaveListaSimulacionesPreviasGuardadas(List<Rs_SimulacionesPreviasGuardadas> serie)
        {
            try
            {
                // Same rule as the external-series list: nothing is written for a null or empty
                // list.
                if (serie != null && serie.Count > 0)
                {
                    using (var writer = new StreamWriter("Rs_SimulacionesPrevias.csv"))
                    {
                        using (var csv = new CsvWriter(writer, Cultura.culturaInfo, false))
                        {
                            csv.WriteRecords(serie);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// FileNameDB is opened as given, the same archive that the save methods write.
        /// </summary>
        public static List<Rs_SimulacionesPreviasGuardadas> DameListaSimulacionesPreviasGuardadasZip(string FileNameDB)
        {
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(FileNameDB))
                {
                    var entry = archive.GetEntry("Rs_SimulacionesPrevias.csv");
                    // An archive without the list entry falls through to an empty list, the same
                    // result as an error.
                    if (entry != null)
                    {
                        using (var sr = new StreamReader(entry.Open()))
                        {
                            using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                            {
                                var records = reader.GetRecords<Rs_SimulacionesPreviasGuardadas>();
                                return records.ToList();
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return new List<Rs_SimulacionesPreviasGuardadas>();
        }

        /// <summary>
        /// archivo is an entry name inside the archive, such as "folder/aqtBDCaudal.csv" in the
        /// form SaveSimulacionesGuardadasAZip creates. A missing entry and an error both return
        /// null.
        /// </summary>
        public static List<TablaResultadosFecha> DameTodosResultadosFechaZip(string FileNameDB, string archivo)
        {
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(FileNameDB))
                {
                    var entry = archive.GetEntry(archivo);
                    if (entry != null)
                    {
                        using (var sr = new StreamReader(entry.Open()))
                        {
                            using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                            {
                                var records = reader.GetRecords<TablaResultadosFecha>();
                                return records.ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Step-table counterpart of DameTodosResultadosFechaZip, with the same entry naming and
        /// null results.
        /// </summary>
        public static List<TablaResultadosPaso> DameTodosResultadosPasoZip(string FileNameDB, string archivo)
        {
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(FileNameDB))
                {
                    var entry = archive.GetEntry(archivo);
                    if (entry != null)
                    {
                        using (var sr = new StreamReader(entry.Open()))
                        {
                            using (var reader = new CsvReader(sr, Cultura.culturaInfo, false))
                            {
                                var records = reader.GetRecords<TablaResultadosPaso>();
                                return records.ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Graba en formato csv las simulaciones guardadas.
        /// </summary>
        public static void SaveListaSimulacionesPreviasGuardadasaZip(string FileNameDB,
                                                                     List<Rs_SimulacionesPreviasGuardadas2> serie)
        {
            try
            {
                if (serie != null && serie.Count > 0)
                {
                    // OpenOrCreate creates the archive if it does not exist. Update mode needs the
                    // read-write, seekable stream that a FileStream opened this way provides.
                    using (FileStream zipStream = new FileStream(FileNameDB, FileMode.OpenOrCreate))
                    {
                        using (ZipArchive ar = new ZipArchive(zipStream, ZipArchiveMode.Update))
                        {
                            // Elimina la entrada asociada porque voy a cambiar la información.
                            var entryEliminar = ar.GetEntry("Rs_SimulacionesPrevias.csv");
                            if (entryEliminar != null)
                                entryEliminar.Delete();
                            var entry = ar.CreateEntry("Rs_SimulacionesPrevias.csv");
                            using (StreamWriter writer = new StreamWriter(entry.Open()))
                            {
                                using (var csv = new CsvWriter(writer, Cultura.culturaInfo, false))
                                {
                                    // Rows are written as Rs_SimulacionesPreviasGuardadas2, while
                                    // the readers map the same entry onto
                                    // Rs_SimulacionesPreviasGuardadas by header. The headers both
                                    // types use must therefore stay compatible.
                                    csv.WriteRecords(serie.ToList());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the result files of each simulation not yet marked EnZip from its ArchivoCopiaBD
        /// folder into the archive, then rewrites the list entry. This method never sets EnZip; the
        /// list written afterwards carries whatever flags the caller set.
        /// </summary>
        public static void SaveSimulacionesGuardadasAZip(string FileNameDB, List<Rs_SimulacionesPreviasGuardadas2> lista)
        {
            try
            {
                using (ZipArchive archive = ZipFile.Open(FileNameDB, ZipArchiveMode.Update))
                {
                    foreach (var miSimulacion in lista)
                    {
                        if (!miSimulacion.EnZip)
                        {
                            // Each file is handled in its own try, so one missing or locked file
                            // does not stop the others from being copied.
                            foreach (var archivoSalida in ArchivosResultados)
                            {
                                try
                                {
                                    // An earlier copy of the entry is removed before it is added again.
                                    var entry = archive.GetEntry(miSimulacion.ArchivoCopiaBD + "/" + archivoSalida);
                                    try
                                    {
                                        entry.Delete();
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    var archivo = Path.Combine(miSimulacion.ArchivoCopiaBD, archivoSalida);
                                    // The "/" form is the name that DameTodosResultadosFechaZip
                                    // and DameTodosResultadosPasoZip must be given.
                                    // CreateEntryFromFile throws if the source file is absent, and
                                    // the inner catch absorbs it.
                                    entry = archive.CreateEntryFromFile(archivo, miSimulacion.ArchivoCopiaBD + "/" + archivoSalida);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                // Runs after the using block has disposed and flushed the archive, because this
                // method opens the same file again with its own FileStream.
                SaveListaSimulacionesPreviasGuardadasaZip(FileNameDB, lista);
            }
            catch (Exception)
            {
            }
        }
    }
}
