/*
 * Decides whether there are results to plot, reading the external CSV results and the scenario
 * saved with the last simulation. PuedoGraficarAlgo gates management plots: for a named database,
 * saved zipped simulations are enough. Otherwise the last run needs a date, must match the current
 * scenario in Listas.XdEscenario through CambiaEscenarioSimulado, and must have left
 * aqtBDCaudal.csv. PuedoGraficarGestion then asks TengoResultados for the element's series.
 * Quality and probability checks skip this gate and only scan their own result files.
 */
using MiraRa.CSV;
using MiraRa.CSV.resultados;

namespace MiraRa.RevisionDatos.Resultados
{
    public static class RevisaResultados
    {
        /// <summary>
        /// Revisa si existen resultados de simulaciones para representar
        /// </summary>
        /// <param name="archivoBd">si está vacío comprueba si hay resultados de última simulación</param>
        public static bool PuedoGraficarAlgo(string archivoBd = "")
        {
            // A non-empty name with at least one saved simulation returns true before the last run
            // is checked; with none saved, it falls through to those checks.
            if (archivoBd.Length>0 && ArchivosCSVExtenos.DameListaSimulacionesPreviasGuardadasZip(archivoBd).Count()>0) return true; 
            if (FechaUltimaSimulacion() == null) return false;
            if (CambiaEscenarioSimulado() == true) return false;
            // The relative name resolves against the current working directory.
            if (!File.Exists("aqtBDCaudal.csv")) return false;
            return true;
        }

        public static bool PuedoGraficarGestion(int codElemento, eTipoValor? tipoValor = null, int? cod2tipoDato = null)
        {
            if (PuedoGraficarAlgo() == true) return TengoResultados(codElemento, tipoValor, cod2tipoDato);
            return false;
        }
        public static bool PuedoGraficarCalidad(int codElemento)
        {
            List<int> Lst = ArchivosCSVExtenos.DameListaSeriesResultadosCalidad("QS_Calidad.csv");
            if (Lst.Any(o => o == codElemento)) return true;
            return false;
        }
        public static bool PuedoGraficarProbabilidad(int codElemento)
        {
            List<int> Lst = ArchivosCSVExtenos.DameListaSeriesResultados("aqtBDRisk.csv");
            if (Lst.Any(o => o == codElemento)) return true;
            return false;
        }
        public static DateTime? FechaUltimaSimulacion()
        {
            XDEscenario? aux = ArchivosCSVExtenos.DameXdEscenarioExt();
            if (aux == null) return null;
            return aux.UltimaSimulacionVolumen;
        }
        /// <summary>
        /// True means the stored results no longer fit the current scenario, and a missing stored
        /// scenario counts as changed. CodTiempo 0 compares year and step bounds, while any other
        /// value compares start and end dates. For example, equal CodTiempo 0 and Escala but a
        /// different PasoFin gives true.
        /// </summary>
        public static bool CambiaEscenarioSimulado()
        {
            XDEscenario? aux = ArchivosCSVExtenos.DameXdEscenarioExt();
            if (aux == null) return true; ;
            if (aux.CodTiempo != Listas.XdEscenario.CodTiempo || aux.Escala != Listas.XdEscenario.Escala) return true;
            if (aux.CodTiempo == 0)
            {
                if (aux.AnyoIni != Listas.XdEscenario.AnyoIni || aux.AnyoFin != Listas.XdEscenario.AnyoFin || aux.PasoIni != Listas.XdEscenario.PasoIni || aux.PasoFin != Listas.XdEscenario.PasoFin) return true;
            }
            else
            {
                if (aux.FechaIni != Listas.XdEscenario.FechaIni || aux.FechaFin != Listas.XdEscenario.FechaFin) return true;
            }
            return false;
        }
        /// <summary>
        /// Filters go from most to least specific. Passing cod2tipoDato also requires tipoValor,
        /// because its Value is read in that branch. With neither filter, any series for the
        /// element is enough.
        /// </summary>
        public static bool TengoResultados(int codElemento, eTipoValor? tipoValor = null, int? cod2tipoDato = null)
        {
            List<ListaSeriesResultados> Lst = ArchivosCSVExtenos.DameListaSeriesResultados();
            if (cod2tipoDato != null)
            {
                if (Lst.Any(o => o.CodElemento==codElemento && o.CodTipoDato == (int)tipoValor.Value && o.Cod2TipoDato==cod2tipoDato)) return true;
            }
            else if (tipoValor != null)
            {
                if (Lst.Any(o => o.CodElemento == codElemento && o.CodTipoDato == (int)tipoValor.Value)) return true;
            }
            else
            {
                if (Lst.Any(o => o.CodElemento == codElemento)) return true;
            }
            return false;
        }
    }
}
