/*
 * Checks a river-basin model's water-quality inputs, one element or all of them, and collects
 * readable messages. RevisaModeloAsync first compares the scenario of the last external
 * flow-volume run with the current one. It then awaits RevisaElementoAsync for each relevant
 * element, which dispatches by element type to RevisaAportacion, RevisaConduccion or
 * RevisaEmbalse. Those private checks take no parameters: they read proyecto and CodElemento, so
 * those fields must be set first. Each series is validated through rvSeriesTiempo, with the
 * pollutant code written into Cod2TipoDato before every call. This class only ever sets
 * HayIncidenciasFatales to true, so the flag carries over from one review to the next on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using MiraRa.Compartido.Proyecto;
using Textos;

namespace MiraRa.RevisionDatos.Calidad
{
    /// <summary>
    /// Revisa datos calidad
    /// </summary>
    public class RevisaDatosCalidad
    {
        #region Propiedades

        /// <summary>
        /// Indica si se ha encontrado una incidencia fatal en el elemento revisado.
        /// </summary>
        private bool IncidenciaFatalEncontrada;

        /// <summary>
        /// Proyecto.
        /// </summary>
        private Proyecto? proyecto { get; set; }

        /// <summary>
        /// Elemento.
        /// </summary>
        private XDElemento? elemento { get; set; } = null;

        /// <summary>
        /// CodElemento del elemento.
        /// </summary>
        private int CodElemento { get; set; }

        
        #endregion
        #region AuxiliaresPrivados

        /// <summary>
        /// Revisa datos aportacion, calidad.
        /// </summary>
        private List<string> RevisaAportacion()
        {
            // Collects one message per problem; an empty list means the inflow passed.
            List <string> mensajes=new ();
            string resultado=string.Empty;
            
            // The inflow's source row is looked up by element code. A missing row, or a source
            // whose enum value is zero or negative, counts as undefined, and then no pollutant is
            // checked.
            Q_Apo? Fuente = Listas.QFuenteApoCal.FirstOrDefault(o => o.CodElemento == CodElemento);
            if (Fuente == null || (int)Fuente.Fuente <= 0)
            {
                mensajes.Add(TX.CalidadAportacionSinDefinir);
                IncidenciaFatalEncontrada = true;
            }
            else
            {
                eTipoDatoSerie tipoFuente = Fuente.Fuente;
                //Hay fuente asociada.
                rvSeriesTiempo rDatos = new (new RevisaDatos(proyecto!){CodElemento2 = CodElemento});

                // Pollutant code 1 is skipped here; the reach and reservoir checks use code 1 for
                // temperature. Each code is written into Cod2TipoDato before validation so the
                // shared checker reads that pollutant's series.
                foreach (Q_Contaminantes Cont in Listas.QContaminantes.Where(o=>o.CodContaminante > 1))
                {
                    int cod = Cont.CodContaminante;
                    rDatos.RD.Cod2TipoDato = cod;
                    try
                    {
                        // OK_SerieValores returns an empty string when the series passes,
                        // otherwise the problem text, which becomes a message prefixed with the
                        // pollutant's name. Inflow series are checked in maximum mode against a
                        // zero bound.
                        if ((resultado=rDatos.OK_SerieValores(tipoFuente,eTipoValor.Max, /*mayor que */decimal.Zero, null, null, cod))!.Length > 0)
                            mensajes.Add($"{TX.DatosCalidadAportacion} {Cont.NombreContaminante}: {resultado}.");
                    }
                    catch (Exception)
                    {
                        // A failure on one pollutant is reported and the loop moves on, so one bad
                        // series does not hide problems in the others.
                        mensajes.Add($"{TX.DatosCalidadAportacion} {Cont.NombreContaminante}: {TX.ErrorInesperado}.");
                    }
                }
            }
            return mensajes;
        }

        /// <summary>
        /// Marks that a fatal problem was found; nothing in this class resets it to false.
        /// </summary>
        public bool HayIncidenciasFatales { get; set; } = false;

        /// <summary>
        /// Revisa datos calidad de la conduccion.
        /// </summary>
        private List<string> RevisaConduccion()
        {
            List<string> mensajes = new();
            string resultado = string.Empty;

            // Only reaches that have a row and whose Simulacion flag is set are checked; otherwise
            // the empty list is returned with no message.
            Q_Conducc? cond = Listas.QConducciones.FirstOrDefault(o => o.CodElemento == CodElemento);
            if (cond != null && cond.Simulacion)
            {
                try
                {
                    // One checker instance serves every series of this reach. Errors outside the
                    // per-series try blocks land in the outer catch, which ends the reach review
                    // early.
                    rvSeriesTiempo rDatos = new (new RevisaDatos(proyecto!){CodElemento2 = CodElemento});
                    if (cond.SimulaContaminacionDifusa)
                    {
                        // A reach with no diffuse-pollution type set is validated as a fixed
                        // value.
                        eTipoDatoSerie tipoDifusa = cond.TipoContaminacionDifusa ?? eTipoDatoSerie.ValorFijo;
                        foreach (Q_Contaminantes Cont in Listas.QContaminantes.Where(o => o.CodContaminante > 1))
                        {
                            int cod = Cont.CodContaminante;
                            rDatos.RD.Cod2TipoDato = cod;
                            try
                            {
                                // Diffuse loads are checked in multiplier mode against zero, one
                                // pollutant at a time.
                                if ((resultado = rDatos.OK_SerieValores(tipoDifusa,eTipoValor.Multiplica, /*mayor que */decimal.Zero, null, null, cod))!.Length > 0)
                                    mensajes.Add($"{TX.DatosCalidadcontDifusa} {Cont.NombreContaminante}: {resultado}.");
                            }
                            catch (Exception)
                            {
                                mensajes.Add($"{TX.DatosCalidadcontDifusa} {Cont.NombreContaminante}: {TX.ErrorInesperado}.");
                            }
                        }
                    }

                    //temperatura
                    try
                    {
                        // Temperature uses code 1 both in Cod2TipoDato and as the last argument,
                        // and is checked in additive mode.
                        rDatos.RD.Cod2TipoDato = 1;
                        if ((resultado = rDatos.OK_SerieValores(cond.TipoTemperatura,eTipoValor.Suma, /*mayor que */decimal.Zero, null, null, 1))!.Length>0)
                            mensajes.Add(TX.DatosTemperaturaTramoRio + ": "+ resultado + ".");
                    }
                    catch (Exception)
                    {
                        mensajes.Add(TX.DatosTemperaturaTramoRio + ": " + TX.ErrorInesperado + ".");
                    }

                    // Only pollutants with code 10 or higher need a QArb row for this element.
                    // Each missing element-and-pollutant pair adds one message naming the
                    // pollutant.
                    foreach (Q_Contaminantes Cont in Listas.QContaminantes.Where(o => o.CodContaminante >= 10))
                    {
                        int cont = Cont.CodContaminante;
                        Q_Arb? arb = Listas.QArb.FirstOrDefault(o => o.CodElemento == CodElemento && o.CodContaminante == cont);
                        if (arb != null)
                        {
                        }
                        else
                            mensajes.Add(TX.SinDatosCtmteArb + ": " + Cont.NombreContaminante);
                    }

                    //Si OD:
                    if (Listas.QContaminantes.Find(o=>o.CodContaminante == 2)!=null)
                    {
                        // Runs only when pollutant code 2 is in the model's list; the reach then
                        // needs its own QOD row.
                        Q_OD? _OD = Listas.QOD.FirstOrDefault(o => o.CodElemento == CodElemento);
                        if (_OD == null)
                            mensajes.Add(TX.FaltaDatosOD);
                    }


                }
                catch (Exception)
                {
                    // Messages collected before the failure are kept, and this one is appended
                    // after them.
                    mensajes.Add(TX.DatosCalidadConduccionSinDefinir + ": " +TX.ErrorInesperado + ".");
                }
            }
            return mensajes;
        }
        #endregion
        #region publicos

        /// <summary>
        /// Devuelve la información de la última simulación de volumen.
        /// </summary>
        public string RevisaSimulacionVolumen()
        {
            // Reads the scenario saved with the last external flow-volume run. If it or its
            // last-run value is missing, the report is only a notice and the review is fatal.
            XDEscenario? xd = ArchivosCSVExtenos.DameXdEscenarioExt();

            // The report is built as HTML fragments for display.
            StringBuilder info = new();

            if (xd != null && xd.UltimaSimulacionVolumen != null)
            {
                info.Append($"<h3><b>{TX.UltimaSimulacionHidro}</b></h3> <br>");
                info.Append($"{TX.ModeloCalculo}: <b>{xd!.CodModelo}</b><br>");
                // CodTiempo 0 means an annual run measured in steps per year, bounded by year and
                // step. Any other value means a daily run bounded by start and end dates.
                info.Append($"{TX.TipoSimulacion}: <b>{((xd.CodTiempo == 0)?TX.fraccionesannio:TX.Dias)}</b><br>");
                info.Append($"{TX.TamanyoPaso}: <b>{xd.Escala} {(xd.CodTiempo == 0 ? TX.Pasos + "/" + TX.Anyo : TX.Dias)}</b><br>");
                info.Append($"{TX.InicioSimulacion} ");
                if (xd.CodTiempo == 0)
                    info.Append($"<b>{TX.Anyo} {xd.AnyoIni} {TX.Paso} {xd.PasoIni}</b><br>");
                else
                    info.Append($"<b>{xd.FechaIni}</b><br>");
                info.Append($"{TX.FinSimulacion} ");
                if (xd.CodTiempo == 0)
                    info.Append($"<b>{TX.Anyo} {xd.AnyoFin} {TX.Paso} {xd.PasoFin}</b><br>");
                else
                    info.Append($"<b>{xd.FechaFin}</b><br>");
                string resultado = string.Empty;
                // Only whether the comparison text is non-empty matters here: a fixed mismatch
                // notice is appended. The comparison itself also raises the fatal flag.
                if ((resultado=comparaSimulacionVolumen()).Length > 0)
                {
                    info.Append($"<br><br>{TX.ErrorNoCoincideSimulacion}<br><br>");
                }

            }
            else
            {
                info.Append(TX.SinResultadosSimulacionVolumen);
                HayIncidenciasFatales = true;
            }
            return info.ToString();
        }

        /// <summary>
        /// Revisa que no ha cambiado el escenario empleado en la última simulación de volumen.
        /// Devuelve el texto de la incidencia encontrada, vacío si coinciden.
        /// </summary>
        private string comparaSimulacionVolumen()
        {
            // Compares the saved run's scenario with the current one in Listas.XdEscenario, which
            // must be non-null whenever a saved run exists.
            XDEscenario? xd = ArchivosCSVExtenos.DameXdEscenarioExt();//los el preoyecto en curso
            StringBuilder cadena=new();

            // The checks go from coarse to fine: a missing run, then time type and scale, then the
            // bounds that apply to that time type. For example, two annual runs with the same
            // scale whose AnyoFin differ by one produce the mismatch text.
            if (xd == null || xd.UltimaSimulacionVolumen == null)
                cadena.Append(TX.SinResultadosSimulacionVolumen);
            else if (xd.CodTiempo != Listas.XdEscenario!.CodTiempo || xd.Escala != Listas.XdEscenario!.Escala)
                cadena.Append(TX.ErrorNoCoincideSimulacion);
            else
            {
                // For annual runs only years and steps are compared, and dates are ignored.
                if (xd.CodTiempo == 0)
                {
                    if (xd.AnyoIni != Listas.XdEscenario.AnyoIni||
                        xd.AnyoFin != Listas.XdEscenario.AnyoFin ||
                        xd.PasoIni != Listas.XdEscenario.PasoIni ||
                        xd.PasoFin != Listas.XdEscenario.PasoFin)
                    {
                        cadena.Append(TX.ErrorNoCoincideSimulacion);
                    }
                }
                else
                {
                    // For daily runs only the start and end dates are compared.
                    if (xd.FechaIni != Listas.XdEscenario.FechaIni ||
                        xd.FechaFin != Listas.XdEscenario.FechaFin)
                    {
                        cadena.Append(TX.ErrorNoCoincideSimulacion);
                        HayIncidenciasFatales = true;
                    }
                }
            }
            // Any text at all marks the review fatal, which covers every branch above.
            if(cadena.Length>0)
                HayIncidenciasFatales = true;
            return cadena.ToString();
        }
        #endregion
        #region Publicos comprobaciones

        /// <summary>
        /// Revisa datos del elemento
        /// </summary>
        public async Task<List<string>> RevisaElementoAsync(XDElemento? aElemento, Proyecto value, bool soloUnElemento = true)
        {
            // Stays empty for element types with no quality check, and when the project or element
            // is null.
            List<string> mensaje = new ();

            // The dispatch runs on a thread-pool thread. The caller gets the list only after it
            // finishes.
            await Task.Run(() =>
            {
                if (value != null)
                {
                    // Fields are set before dispatch because the private checks read proyecto and
                    // CodElemento instead of taking parameters. Concurrent calls on one instance
                    // would overwrite them.
                    proyecto = value;
                    if (aElemento != null)
                    {
                        elemento = aElemento;
                        eTipoElemento tipo = elemento.CodTipoElem;
                        CodElemento = elemento.CodElemento;
                        switch (tipo)
                        {
                            // Urban inflows get the same check as ordinary inflows.
                            case eTipoElemento.Aportacion:
                            case eTipoElemento.APHUrbana:
                                mensaje = RevisaAportacion();
                                break;
                            case eTipoElemento.Conduccion:
                                mensaje = RevisaConduccion();
                                break;
                            case eTipoElemento.Embalse:
                                mensaje = RevisaEmbalse();
                                break;
                            // These types are accepted but produce no messages.
                            case eTipoElemento.PFijo:
                            case eTipoElemento.PVariable:
                            case eTipoElemento.PQmq:
                            case eTipoElemento.ImpactoAmb:
                            case eTipoElemento.ImpactoAguas:
                                break;
                            case eTipoElemento.DemandaAgrIni:
                            case eTipoElemento.DemandaMunicipio:
                                break;
                        }
                    }
                }
            });
            return mensaje;
        }


        public async Task<List<RevisaDatos.InfoRevisaModelo>> RevisaModeloAsync(Proyecto value)
        {
            // Holds one entry per element that produced messages, plus one for a scenario mismatch
            // or an interrupted review.
            List<RevisaDatos.InfoRevisaModelo> resultados = new();
            
            await Task.Run(async () =>
            {
                if (value != null)
                {
                    proyecto = value;

                    string hayErrorreDoble=string.Empty;
                    try
                    {
                        // A scenario mismatch is added first as a fatal entry under the
                        // management-simulation heading, and the element review still continues.
                        if ((hayErrorreDoble = comparaSimulacionVolumen()).Length > 0)
                            resultados.Add(new RevisaDatos.InfoRevisaModelo(TX.SimulacionGestion, true)
                            {
                                resultados = new List<string>() { hayErrorreDoble },
                                HayIncidenciasFatales = true
                            });

                        // Selects inflows, reservoirs, reaches, both demand types and type codes
                        // above 110 up to 117. Elements whose review returns no messages add no
                        // entry.
                        foreach (XDElemento Elem in Listas.ListaElementos.Where(o=>o.CodTipoElem== eTipoElemento.Aportacion||
                            o.CodTipoElem == eTipoElemento.Embalse ||
                            o.CodTipoElem == eTipoElemento.Conduccion ||
                            o.CodTipoElem == eTipoElemento.DemandaAgrIni ||
                            o.CodTipoElem == eTipoElemento.DemandaMunicipio ||
                            (int)o.CodTipoElem > 110 && (int)o.CodTipoElem <= 117))
                        {
                            // Reset before each element and copied into that element's entry.
                            IncidenciaFatalEncontrada = false;
                            // Elements are awaited one by one, so they never run concurrently
                            // against the shared fields.
                            List<string> resultado = await RevisaElementoAsync(Elem, proyecto, false);
                            if (resultado.Count>0)
                                resultados.Add(new RevisaDatos.InfoRevisaModelo(Elem.NomElem, true)
                                {
                                resultados = resultado,
                                HayIncidenciasFatales =IncidenciaFatalEncontrada
                                }); ;
                        }
                        // Any fatal entry makes the whole review fatal.
                        foreach (var item in resultados)
                        {
                            if (item.HayIncidenciasFatales)
                            {
                                HayIncidenciasFatales = true;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // An exception ends the loop; entries already added remain, and this entry
                        // marks the review as unfinished.
                        resultados.Add(new RevisaDatos.InfoRevisaModelo(TX.Revisiónnofinalizada, true));
                    }
                    // Repeated after the try so that the flag is also raised when an exception
                    // skipped the earlier loop.
                    foreach (var item in resultados)
                    {
                        if (item.HayIncidenciasFatales)
                        {
                            HayIncidenciasFatales = true;
                            break;
                        }
                    }

                }
            });
            return resultados;
        }

        /// <summary>
        /// Revisa datos calidad del embalse.
        /// </summary>
        private List<string> RevisaEmbalse()
        {
            List<string> mensajes = new();
            string resultado = string.Empty;

            // A reservoir with no quality row is reported at once, and nothing else is checked.
            Q_Emb? embalse = Listas.QEmbalses.FirstOrDefault(o => o.CodElemento == CodElemento);
            if (embalse==null)
            {
                mensajes.Add(TX.DatosCalidadEmbalseSinDefinir);
                IncidenciaFatalEncontrada = true;
            }
            else
            {
                try
                {
                    // As for reaches, one checker serves every series, and the outer catch ends
                    // the review early on an error outside the per-series try blocks.
                    rvSeriesTiempo rDatos = new (new RevisaDatos(proyecto!) { CodElemento2 = CodElemento });
                    if (embalse.SimulaFlujoSedimentos)
                    {
                        // When sediment flux is simulated it is checked per pollutant in sediment
                        // mode, and an unset type counts as a fixed value.
                        eTipoDatoSerie tipoDifusa = embalse.TipoFlujoSedimentos ?? eTipoDatoSerie.ValorFijo;
                        foreach (Q_Contaminantes Cont in Listas.QContaminantes.Where(o => o.CodContaminante > 1))
                        {
                            int cod = Cont.CodContaminante;
                            rDatos.RD.Cod2TipoDato = cod;
                            try
                            {
                                if ((resultado = rDatos.OK_SerieValores(tipoDifusa,eTipoValor.Sedimentos, /*mayor que */decimal.Zero, null, null, cod))!.Length > 0)
                                    mensajes.Add($"{TX.DatosCalidadSedimentos} {Cont.NombreContaminante}: {resultado}.");
                            }
                            catch (Exception)
                            {
                                mensajes.Add($"{TX.DatosCalidadSedimentos} {Cont.NombreContaminante}: {TX.ErrorInesperado}.");
                            }
                        }
                    }

                    //Concentraciones iniciales
                    eTipoDatoSerie tipoInicial = embalse.TipoConcentracionesIniciales ?? eTipoDatoSerie.ValorFijo;
                    // Initial concentrations are checked for every pollutant above code 1 whatever
                    // else is simulated, and an unset type counts as a fixed value.
                    foreach (Q_Contaminantes Cont in Listas.QContaminantes.Where(o => o.CodContaminante > 1))
                    {
                        //Le pasa siempre OHPermisivo1 para que solo de error si es =0
                        int cod = Cont.CodContaminante ;
                        rDatos.RD.Cod2TipoDato = cod;
                        try
                        {
                            if ((resultado=rDatos.OK_SerieValores(tipoInicial,eTipoValor.OHPermisivo1, /*mayor que */decimal.Zero, null, null, cod))!.Length > 0)
                                mensajes.Add($"{TX.DatosCalidadInicialEmbalse} {Cont.NombreContaminante}: {resultado}.");
                        }
                        catch (Exception)
                        {
                            mensajes.Add($"{TX.DatosCalidadInicialEmbalse} {Cont.NombreContaminante}: {TX.ErrorInesperado}.");
                        }
                    }

                    //temperatura
                    try
                    {
                        // Temperature follows the reach rule: code 1, additive mode, zero bound.
                        rDatos.RD.Cod2TipoDato = 1;
                        if ((resultado = rDatos.OK_SerieValores(embalse.TipoTemperatura, eTipoValor.Suma, /*mayor que */decimal.Zero, null, null, 1))!.Length > 0)
                            mensajes.Add(TX.DatosTemperaturaEmbalse + ": " + resultado + ".");
                    }
                    catch (Exception)
                    {
                        mensajes.Add(TX.DatosTemperaturaEmbalse + ": " + TX.ErrorInesperado + ".");
                    }
                    
                    // As for reaches, every pollutant with code 10 or more needs a QArb row for
                    // this reservoir.
                    foreach (Q_Contaminantes Cont in Listas.QContaminantes.Where(o => o.CodContaminante >= 10))
                    {
                        int cont = Cont.CodContaminante;
                        rDatos.RD.Cod2TipoDato = cont;
                        Q_Arb? arb = Listas.QArb.FirstOrDefault(o => o.CodElemento == CodElemento && o.CodContaminante == cont);
                        if (arb != null)
                        {
                        }
                        else
                            mensajes.Add(TX.SinDatosCtmteArb + ": " + Cont.NombreContaminante);
                    }

                    //Si OD: El 2 es OD y 4 OD en presa
                    if (Listas.QContaminantes.Find(o => o.CodContaminante == 2 || o.CodContaminante == 4) != null)
                    {
                        // If pollutant 2 or 4 is in the model, the reservoir needs a QOD row; one
                        // missing row gives one message.
                        Q_OD? _OD = Listas.QOD.FirstOrDefault(o => o.CodElemento == CodElemento);
                        if (_OD == null)
                            mensajes.Add(TX.FaltaDatosOD);
                    }
                }
                catch (Exception)
                {
                    // Messages collected before the failure are kept, and this one is appended
                    // after them.
                    mensajes.Add(TX.DatosCalidadEmbalseSinDefinir + ": " + TX.ErrorInesperado + ".");
                }
            }
            return mensajes;
        }

        #endregion
    }
}
