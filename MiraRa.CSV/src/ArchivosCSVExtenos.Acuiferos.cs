/*
 * Finds a model folder through the Aqv-Geo.csv file in a given directory, then imports that
 * model's aquifer parameter set for one network element. TengoDatos must run first, because it
 * sets the static Ruta that every reader below combines with its fixed file name. cargaAquival
 * then reads the aquifer row, the alfas, the element actions, the contour parameters, the
 * coefficient matrix and the constant series from Ruta. It stamps every row with the target
 * CodElemento and replaces that element's rows in the shared Listas collections. All files are
 * parsed with Cultura.CulturaIntercambioAQT, and the static state means only one model folder is
 * active at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;

namespace MiraRa.CSV
{
    public partial class ArchivosCSVExtenos
    {
        public static class Autovalores
        {
            /// <summary>
            /// Row type of Aqv-Geo.csv. CsvHelper maps columns by header, so the headers must match
            /// these property names.
            /// </summary>
            public class Aqv_Geo
            {
                public string ArchivoAquival { get; set; }
                public string Descripcion_Modelo { get; set; }
            }

            /// <summary>
            /// File name looked up inside the folder that is passed to TengoDatos.
            /// </summary>
            private static string csvAquivalInfo { get; set; } = "Aqv-Geo.csv";

            /// <summary>
            /// Set only by TengoDatos, and returned by cargaAquival on success.
            /// </summary>
            public static string ArchivoAquival;
            public static string Descripcion_Modelo;
            private static string Ruta { get; set; }
            /// <summary>
            /// Returns false when Aqv-Geo.csv is missing, has no rows or cannot be parsed. In that
            /// case ArchivoAquival, Descripcion_Modelo and Ruta keep their previous values.
            /// </summary>
            public static bool TengoDatos(string miRuta)
            {
                var resultado = DameAqvGeo(Path.Combine(miRuta, csvAquivalInfo));
                if (resultado != null)
                {
                    // Cojo la ruta del archivo indicado en ArchivoAquival.
                    ArchivoAquival = resultado.ArchivoAquival;
                    // The model files are read from the folder that holds ArchivoAquival, not from
                    // miRuta. For example, ArchivoAquival "models/acu1/model.aqv" gives Ruta
                    // pointing at the acu1 folder.
                    Ruta = Directory.GetParent(ArchivoAquival).ToString();
                    Descripcion_Modelo = resultado.Descripcion_Modelo;
                    return true;
                }
                return false;
            }
           
            private static Aqv_Geo DameAqvGeo(string ruta)
            {
                try
                {
                    using (var sr = new StreamReader(ruta))
                    {
                        using (var reader = new CsvReader(sr, Cultura.CulturaIntercambioAQT, false))
                        {
                            var records = reader.GetRecords<Aqv_Geo>();
                            // First throws on a file with a header but no rows, and the catch
                            // below turns that into null.
                            Aqv_Geo result = records.First();
                            // Cojo la ruta del archivo indicado en ArchivoAquival.
                            Ruta = Directory.GetParent(result.ArchivoAquival).FullName;
                            return (result);
                        }
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Transfiere los datos del Aquival de un formato a otro tal y como funcionan la GEO
            /// </summary>
            public static string cargaAquival(int CodElemento)
            {
                // Requires Ruta from TengoDatos. If XDAcuiferos.csv cannot be read, no list
                // changes and ArchivoAquival is still returned. Any exception returns "", but
                // changes already applied to Listas remain.
                try
                {
                    var miAcuifero = DameXdAcuifero();
                    if (miAcuifero != null)
                    {
                        // The model's rows carry the model's own codes; overwriting CodElemento
                        // ties every imported row to the target element.
                        miAcuifero.CodElemento = CodElemento;
                        var listaAlfas = DameXdAcuifAlfas();
                        if (listaAlfas != null)
                            foreach (var xdAcuifAlfase in listaAlfas)
                                xdAcuifAlfase.CodElemento = CodElemento;
                        var listaAccElem = DameXdAcuifAccElem();
                        if (listaAccElem != null)
                            foreach (var xdAcuifAccElemse in listaAccElem)
                                xdAcuifAccElemse.CodElemento = CodElemento;
                        var listaParCont = DameXdAcuifParCont();
                        if (listaParCont != null)
                            foreach (var xdAcuifParContse in listaParCont)
                                xdAcuifParContse.CodElemento = CodElemento;
                        var listaMatrizCoef = DameXdAcuifMatrizCoef();
                        if (listaMatrizCoef != null)
                            foreach (var xdAcuifMatrizCoef in listaMatrizCoef)
                                xdAcuifMatrizCoef.CodElemento = CodElemento;
                        var datosXDSeriesCttes = ArchivosCSVExtenos.DameXdSeriesCttes_Externo(Path.Combine(Ruta, "XDSeriesCttes.csv"));
                        if (datosXDSeriesCttes != null)
                            foreach (var xdSeriesCtte in datosXDSeriesCttes)
                                xdSeriesCtte.CodElemento = CodElemento;
                        // Descarto si ya existe.
                        var miTemp = Listas.XdAcuiferos.Where(o => o.CodElemento == CodElemento).FirstOrDefault();
                        Listas.XdAcuiferos.Remove(miTemp);
                        Listas.XdAcuiferos.Add(miAcuifero);
                        // The matches are copied with ToList first, because removing from the list
                        // while enumerating a Where over it would throw.
                        var borrarLista = Listas.AcuifAlfas.Where(o => o.CodElemento == CodElemento).ToList();
                        foreach (var delete in borrarLista)
                            Listas.AcuifAlfas.Remove(delete);
                        // A null list from a missing file adds nothing, so that group is left
                        // empty; the same applies to the later groups.
                        if (listaAlfas != null)
                            foreach (var add in listaAlfas)
                                Listas.AcuifAlfas.Add(add);
                        var borrarLista2 = Listas.AcuifAccElem.Where(o => o.CodElemento == CodElemento).ToList();
                        foreach (var delete in borrarLista2)
                            Listas.AcuifAccElem.Remove(delete);
                        if (listaAccElem != null)
                            foreach (var add in listaAccElem)
                                Listas.AcuifAccElem.Add(add);
                        var borrarLista3 = Listas.AcuifParCont.Where(o => o.CodElemento == CodElemento).ToList();
                        foreach (var delete in borrarLista3)
                            Listas.AcuifParCont.Remove(delete);
                        if (listaParCont != null)
                            foreach (var add in listaParCont)
                                Listas.AcuifParCont.Add(add);
                        var borrarLista4 = Listas.AcuifMatrizCoef.Where(o => o.CodElemento == CodElemento).ToList();
                        foreach (var delete in borrarLista4)
                            Listas.AcuifMatrizCoef.Remove(delete);
                        if (listaMatrizCoef != null)
                            foreach (var add in listaMatrizCoef)
                                Listas.AcuifMatrizCoef.Add(add);
                        // Constant series replaced here come from the model's XDSeriesCttes.csv,
                        // which is read through ArchivosCSVExtenos.DameXdSeriesCttes_Externo.
                        var borrarLista7 = Listas.XdSeriesCttes.Where(o => o.CodElemento == CodElemento).ToList();
                        foreach (var delete in borrarLista7)
                            Listas.XdSeriesCttes.Remove(delete);
                        if (datosXDSeriesCttes != null)
                            foreach (var add in datosXDSeriesCttes)
                                Listas.XdSeriesCttes.Add(add);
                    }
                    return ArchivoAquival;
                }
                catch (Exception)
                {
                    return "";
                }

            }

            /// <summary>
            /// Rellena los datos de un acuífero.
            /// </summary>
            internal static XDAcuiferos DameXdAcuifero()
            {
                try
                {
                    using (var sr = new StreamReader(Path.Combine(Ruta, "XDAcuiferos.csv")))
                    {
                        using (var reader = new CsvReader(sr, Cultura.CulturaIntercambioAQT, false))
                        {
                            var records = reader.GetRecords<XDAcuiferos>();
                            // Only the first row is used. An empty file throws on index 0, which
                            // the catch turns into null.
                            var res = records.ToList()[0];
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
            /// Returns null rather than an empty list when the file is missing or unreadable.
            /// cargaAquival checks for null before stamping codes and before adding rows.
            /// </summary>
            public static List<XD_AcuifAlfas> DameXdAcuifAlfas()
            {
                try
                {
                    using (var sr = new StreamReader(Path.Combine(Ruta, "XD_AcuifAlfas.csv")))
                    {
                        using (var reader = new CsvReader(sr, Cultura.CulturaIntercambioAQT, false))
                        {
                            var records = reader.GetRecords<XD_AcuifAlfas>();
                            return records.ToList();
                        }
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }

            public static List<XD_AcuifAccElem> DameXdAcuifAccElem()
            {
                try
                {
                    using (var sr = new StreamReader(Path.Combine(Ruta, "XD_AcuifAccElem.csv")))
                    {
                        using (var reader = new CsvReader(sr, Cultura.CulturaIntercambioAQT, false))
                        {
                            var records = reader.GetRecords<XD_AcuifAccElem>();
                            return records.ToList();
                        }
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }

            public static List<XD_AcuifParCont> DameXdAcuifParCont()
            {
                try
                {
                    using (var sr = new StreamReader(Path.Combine(Ruta, "XD_AcuifParCont.csv")))
                    {
                        using (var reader = new CsvReader(sr, Cultura.CulturaIntercambioAQT, false))
                        {
                            var records = reader.GetRecords<XD_AcuifParCont>();
                            return records.ToList();
                        }
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }

            public static List<XD_AcuifMatrizCoef> DameXdAcuifMatrizCoef()
            {
                try
                {
                    using (var sr = new StreamReader(Path.Combine(Ruta, "XD_AcuifMatrizCoef.csv")))
                    {
                        using (var reader = new CsvReader(sr, Cultura.CulturaIntercambioAQT, false))
                        {
                            var records = reader.GetRecords<XD_AcuifMatrizCoef>();
                            return records.ToList();
                        }
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }
        }
    }
}
