using aqtOptimizador;
using aqtComunes;
using CsvHelper;
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using System;
using System.Collections.Generic;
using System.Linq;
using Textos;

namespace aqtResultados
{
    internal class AcumuladoMensual
    {
        internal TablaFtoBaseDatos BD { get; set; }
        public AcumuladoMensual(TablaFtoBaseDatos bD)
        {
            this.BD = bD;
        }
        /// <summary>
        /// Replaces the shared monthly list on every call, so records from an earlier call are
        /// dropped before the new ones are built and written to arch.
        /// </summary>
        public void SaveBDMensual(string arch)
        {
            Listas.TodosResultadosMensual = new List<TablaResultadosFecha>();
            // True reads dated records from LResultadosF; otherwise it reads per-step records from
            // LResultadosP.
            if (BD.OpcFechas==true) //BD diario
            {
                List<int> listaElem = BD.LResultadosF.Select(o => o.CodElemento).Distinct().ToList();  //Lista de elementos de la red
                foreach (int ele in listaElem)
                {
                    List<TablaResultadosFecha> resultadosDireccion = BD.LResultadosF.Where(o => o.CodElemento == ele).ToList(); //Resultados del enlace
                    List<eTipoResultado> listaResultado = resultadosDireccion.Select(o => o.CodTipoResultado).Distinct().ToList();  //Lista de resultados en el enlace
                    foreach (eTipoResultado tr in listaResultado)
                    {
                        List<TablaResultadosFecha> resultadosDir = resultadosDireccion.Where(o => o.CodTipoResultado == tr).ToList(); ;
                        // Distinct on int? keeps a null secondary code as a group of its own,
                        // separate from every numeric code.
                        List<int?> lista2res = resultadosDir.Select(o => o.Cod2Resultado).Distinct().ToList(); //Puntero a la lista de usos.
                        foreach (int? r2 in lista2res)
                        {
                            List<TablaResultadosFecha> resultados = resultadosDir.Where(o => o.Cod2Resultado==r2).ToList();
                            List<int> listaMeses = resultados.Select(o => o.FechaMes).Distinct().ToList();
                            foreach (int m in listaMeses)
                            {
                                List<TablaResultadosFecha> resMes = resultados.Where(o => o.FechaMes == m).ToList();
                                // The month's last record in list order is the template, so for
                                // non-summed types its value becomes the monthly value.
                                TablaResultadosFecha TR = resMes.Last();
                                TablaResultadosFecha res = new TablaResultadosFecha(TR);
                                // Every monthly record is dated on day 1, e.g. any March 2023
                                // record becomes 1 March 2023.
                                res.Fecha = new DateTime(TR.Fecha.Year, TR.Fecha.Month, 1);
                                if(DebeSumar(tr))
                                    res.Valor = Comm.m3s_a_Hm3(resMes.Average(o => o.Valor), System.DateTime.DaysInMonth(TR.Fecha.Year, TR.Fecha.Month));
                                res.Unidades= this.UnidadesMes(tr);
                                // A further copy is stored, so later changes to res never reach
                                // the list.
                                Listas.TodosResultadosMensual.Add(new TablaResultadosFecha(res));
                            }
                        }
                    }
                }
            }
            else //BD mensual
            {
                List<int> listaElem = BD.LResultadosP.Select(o => o.CodElemento).Distinct().ToList();  //Lista de elementos de la red
                // Static step count per month: Escala 24 gives 2, a null Escala gives 12/12 = 1,
                // and integer division makes any Escala below 12 give 0.
                TablaResultadosPaso.NumeroPasosMes = (Listas.XdEscenario.Escala ?? 12) / 12;
                foreach (int ele in listaElem)
                {
                    List<TablaResultadosPaso> resultadosElemento = BD.LResultadosP.Where(o => o.CodElemento == ele).ToList(); //Resultados del elemento
                    List<eTipoResultado> listaResultado = resultadosElemento.Select(o => o.CodTipoResultado).Distinct().ToList();  //Lista de resultados en el enlace
                    foreach (eTipoResultado tr in listaResultado)
                    {
                        List<TablaResultadosPaso> resultadosDir = resultadosElemento.Where(o => o.CodTipoResultado == tr).ToList(); ;
                        List<int?> lista2res = resultadosDir.Select(o => o.Cod2Resultado).Distinct().ToList(); //Puntero a la lista de usos.
                        foreach (int? r2 in lista2res)
                        {
                            List<TablaResultadosPaso> resultados = resultadosDir.Where(o => o.Cod2Resultado == r2).ToList();
                            List<int> listaMeses = resultados.Select(o => o.FechaMes).Distinct().ToList();
                            foreach (int m in listaMeses)
                            {
                                List<TablaResultadosPaso> resMes = resultados.Where(o => o.FechaMes == m).ToList();
                                TablaResultadosPaso TR = resMes.Last();
                                TablaResultadosFecha res = new TablaResultadosFecha(TR);
                                // Per-step records carry year and month as separate fields instead
                                // of a DateTime.
                                res.Fecha = new DateTime(TR.Annio, TR.Mes, 1);
                                if (DebeSumar(tr))
                                    res.Valor = Comm.m3s_a_Hm3(resMes.Average(o => o.Valor), 30);
                                res.Unidades = this.UnidadesMes(tr);
                                Listas.TodosResultadosMensual.Add(new TablaResultadosFecha(res));
                            }
                        }
                    }
                }
            }
            // Any failure while opening or writing the file becomes a new exception that only
            // names the path; the original exception is not attached.
            try
            {
                // The StreamWriter overwrites an existing file, and Cultura.culturaInfo sets the
                // number and date format of the CSV.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(arch))
                using (var csvExport = new CsvWriter(sw, Cultura.culturaInfo))
                    csvExport.WriteRecords(Listas.TodosResultadosMensual);
            }
            catch (Exception)
            {
                throw new Exception("Se ha producido un error al escribir resultados en " + arch);
            }
        }

        /// <summary>
        /// Returns false for exploitation volume, concentration and final reservoir volume, which
        /// keep the month's last value; every other type is averaged and converted.
        /// </summary>
        private bool DebeSumar(eTipoResultado t)
        {
            switch (t)
            {
                case eTipoResultado.NUDO_VOLUMEN_EXPLOTACION:
                case eTipoResultado.NUDO_CALIDAD_CONCENTRACION:
                case eTipoResultado.DEPOSITO_VOLUMEN_FINAL: //los depositos son acumulados finales que se guardan como si fueran un flujo.
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Exploitation and final reservoir volumes get HM3, concentration gets MGL and
        /// NUDO_VOLUMEN_HUM gets MW; all other types are converted to volume and fall to HM3.
        /// </summary>
        private eResultadosUnidades UnidadesMes(eTipoResultado t)
        {
            switch (t)
            {
                case eTipoResultado.NUDO_VOLUMEN_EXPLOTACION:
                case eTipoResultado.DEPOSITO_VOLUMEN_FINAL: //los depositos son acumulados finales que se guardan como si fueran un flujo.                
                    return eResultadosUnidades.HM3;
                case eTipoResultado.NUDO_CALIDAD_CONCENTRACION:
                    return eResultadosUnidades.MGL;
                case eTipoResultado.NUDO_VOLUMEN_HUM:
                    return eResultadosUnidades.MW;
                default:
                    return eResultadosUnidades.HM3;
            }
        }
    }
}
