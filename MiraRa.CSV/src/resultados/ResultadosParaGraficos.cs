/*
 * Loads the series file of one saved run into its own lists and answers chart queries against
 * that data. The file is read as date-based or step-based according to the run's CodTiempo.
 * Callers narrow down from TiposElementos to NombresElementos to TiposResultados, then fetch
 * points with Serie. Queries return null when nothing was loaded or an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraRa.CSV.resultados
{
    public class ResultadosParaGraficos
    {
        /// <summary>
        /// Set only in the constructor when at least one element type was found; every query checks
        /// it first.
        /// </summary>
        public bool TengoResultados { get; private set; }=false;

        Rs_SimulacionesPreviasGuardadas2 Rs_InfoSimulacion { get; set; }
        List<TablaResultadosFecha> TodosResultadosFecha { get; set; }
        List<TablaResultadosPaso> TodosResultadosPaso { get; set; }
        /// <summary>
        /// Returns the distinct, sorted result names for one element of a type.
        /// </summary>
        public List<string> TiposResultados(string tipo, string nombre)
        {
            try
            {
                if (TengoResultados)
                {
                    if (ResultadosTipoFecha)
                    {
                        return TodosResultadosFecha.Where(o => o.TipoElem == tipo && o.NomElem == nombre).Select(o => o.TipoResultado).Distinct().OrderBy(o => o).ToList();
                    }
                    else
                    {
                        return TodosResultadosPaso.Where(o => o.TipoElem == tipo && o.NomElem == nombre).Select(o => o.TipoResultado).Distinct().OrderBy(o => o).ToList();
                    }
                }
            }
            catch (Exception ex) { }
            return null;
        }

        /// <summary>
        /// Returns the distinct, sorted element names of one type.
        /// </summary>
        public List<string> NombresElementos(string tipo)
        {
            try
            {
                if (TengoResultados)
                {
                    if (ResultadosTipoFecha)
                    {
                        return TodosResultadosFecha.Where(o => o.TipoElem == tipo).Select(o => o.NomElem).Distinct().OrderBy(o=> o).ToList();
                    }
                    else
                    {
                        return TodosResultadosPaso.Where(o => o.TipoElem == tipo).Select(o => o.NomElem).Distinct().OrderBy(o => o).ToList();
                    }
                }
            }
            catch (Exception ex) { }
            return null;
        }

        public List<string> TiposElementos { get; private set; }

        /// <summary>
        /// CodTiempo 1 selects the date table; any other value selects the step table. This is
        /// reached only when Rs_InfoSimulacion was set, because a null run leaves TengoResultados
        /// false.
        /// </summary>
        public bool ResultadosTipoFecha{get=> Rs_InfoSimulacion.CodTiempo==1?true:false; }

        ArchivoZip Zip { get; set; }
        public ResultadosParaGraficos(ArchivoZip zip, Rs_SimulacionesPreviasGuardadas2 rs_InfoSim)
        {
            if (rs_InfoSim != null)
            {
                Zip = zip;
                Rs_InfoSimulacion = rs_InfoSim;
                var archivo = Rs_InfoSimulacion.ArchSeries;
                // Zip runs skip the existence check because their path is an entry name inside the
                // archive, not a file on disk.
                if((Rs_InfoSimulacion.EnZip || File.Exists(archivo)))
                {
                    if (ResultadosTipoFecha)
                    {
                        // Zip runs read the entry from the archive at Zip.FileNameDB; other runs
                        // read the file from their folder.
                        if (Rs_InfoSimulacion.EnZip)
                            TodosResultadosFecha = ArchivosCSVExtenos.DameTodosResultadosFechaZip(Zip.FileNameDB, archivo);
                        else
                            TodosResultadosFecha = ArchivosCSVExtenos.DameTodosResultadosFecha(archivo);
                        // A null load leaves TiposElementos null, so TengoResultados stays false.
                        if (TodosResultadosFecha != null)
                            TiposElementos = TodosResultadosFecha.Select(o => o.TipoElem).Distinct().OrderBy(o => o).ToList();
                    }
                    else
                    {
                        if (Rs_InfoSimulacion.EnZip)
                            TodosResultadosPaso = ArchivosCSVExtenos.DameTodosResultadosPasoZip(Zip.FileNameDB, archivo);
                        else
                            TodosResultadosPaso = ArchivosCSVExtenos.DameTodosResultadosPaso(archivo);
                        if (TodosResultadosPaso != null)
                            TiposElementos = TodosResultadosPaso.Select(o => o.TipoElem).Distinct().OrderBy(o => o).ToList();
                    }
                    // An empty file also leaves TengoResultados false.
                    if (TiposElementos != null && TiposElementos.Any())
                        TengoResultados = true;
                }
            }
        }

        public List<RsGraficoLineas> Serie(string tipo,string nombre,string resul)
        {
            // Always None here, so each point takes the constructors' default branch: named
            // "element: result" with a date X.
            eTipoResultado Opcion = eTipoResultado.None;
            try
            {
                if (TengoResultados)
                {
                    List<RsGraficoLineas> r1 = new List<RsGraficoLineas>();
                    if (ResultadosTipoFecha)
                    {
                        var r = TodosResultadosFecha.Where(o => o.TipoElem == tipo && o.NomElem == nombre && o.TipoResultado == resul).ToList();
                        foreach (var rx in r)
                        {
                            r1.Add(new RsGraficoLineas(rx, Opcion));
                        }
                    }
                    else
                    {
                        var r = TodosResultadosPaso.Where(o => o.TipoElem == tipo && o.NomElem == nombre && o.TipoResultado == resul).ToList();
                        // Steps per month for date conversion: Escala 12 gives 1 and 36 gives 3.
                        // The value goes to a static field that RsGraficoLineas reads, so it must
                        // be set before the points are built.
                        TablaResultadosPaso.NumeroPasosMes = Rs_InfoSimulacion.Escala / 12;
                        foreach (var rx in r)
                        {
                            r1.Add(new RsGraficoLineas(rx,Opcion));
                        }
                    }
                    return r1;
                }
            }
            catch (Exception ex) { }
            return null;
        }
    }
}
