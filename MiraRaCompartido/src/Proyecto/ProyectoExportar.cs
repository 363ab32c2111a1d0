/*
 * Builds a web-publication copy of a project that keeps the source scenario and loads the source
 * archive's simulation results. AddResultados then marks which saved simulations go into the
 * copy's archive and writes that list, and GuardaCopia writes the copy's table files.
 */
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraRa.Compartido.Proyecto
{
    public class ProyectoExportar
    {
        public ProyectoExportar(Compartido.Proyecto.Proyecto proy)
        {
            Copia = new Compartido.Proyecto.Proyecto();
            var version = Listas.XdVersion;
            Copia.ArchivoZip = new ArchivoZip("PublicacionWeb.mirara");
            Listas.XdVersion = version;
            Copia.Escenario = proy.Escenario;
            Resultados= new MiraRa.CSV.resultados.GestorResultados(proy.ArchivoZip);
        }
        Compartido.Proyecto.Proyecto Copia { get; set; }
        GestorResultados Resultados { get; set; }
        public void AddResultados(List<Rs_SimulacionesPreviasGuardadas2> aZip)
        {
            try
            {
                if (aZip!=null && aZip.Any()) {
                    // Flags are matched by position, so aZip[i] must describe the same simulation
                    // as Resultados.Simulaciones[i]; a null or empty list leaves the copy's
                    // archive untouched.
                    for (int i = 0; i < aZip.Count; i++)
                    {
                        Resultados.Simulaciones[i].EnZip = aZip[i].EnZip;
                    }
                    ArchivosCSVExtenos.SaveSimulacionesGuardadasAZip(Copia.ArchivoZip.FileNameDB, Resultados.Simulaciones);
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        public void GuardaCopia()
        {
            Copia.CSVGuardar();
        }
    }
}
