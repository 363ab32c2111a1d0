/*
 * Validates a water-resources model's data before it is calculated and returns readable messages
 * that flag blocking problems. RevisaModeloAsync first checks the start and end dates and the
 * scenario settings. It then sends every element through RevisaElementoAsync to a checker for its
 * type, and finally checks that the network is connected. Each element's messages are wrapped in
 * an InfoRevisaModelo. The checkers share state through the owning RevisaDatos instance: the
 * project, the current element and its codes, one lazily created rvSeriesTiempo, and the
 * IncidenciaFatalEncontrada flag, which the model pass clears before each element and reads after
 * it. Because this state is shared, calls on one instance must not run concurrently, and quality
 * models are handed entirely to RevisaDatosCalidad.
 */
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.RevisionDatos.Calidad;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Textos;

namespace MiraRa.RevisionDatos;

/// <summary>
/// Holds mutable per-element state, so one instance checks one element at a time. The nested rv*
/// checkers receive this instance and read and write its fields directly instead of getting
/// arguments.
/// </summary>
public class RevisaDatos
{
    #region internal properies
    /// <summary>
    /// Project under review. It is set by the constructor, and again from the argument of each
    /// async entry point before any check runs.
    /// </summary>
    internal Proyecto proyecto { get; set; }
    /// <summary>
    /// Code of the element being checked. Nearly every checker finds its data rows by matching this
    /// value, and the connectivity loop also reuses it while scanning nodes.
    /// </summary>
    internal int CodElemento { get; set; }
    /// <summary>
    /// Reset to CodElemento at every dispatch. RevisaDemanda points it at the demand node only
    /// while that node's demand series is checked, and then restores it.
    /// </summary>
    internal int CodElemento2 { get; set; }
    internal int? Cod2TipoDato { get; set; }
    /// <summary>
    /// Element being dispatched. Checkers read its type, name, origin node and destination node
    /// from here rather than from the project lists.
    /// </summary>
    internal XDElemento elemento { get; set; }
    /// <summary>
    /// True only when the call comes from the full model pass, where soloUnElemento is false.
    /// Together with OpcionRecortarTiempo it makes OK_SerieValores skip every series check.
    /// </summary>
    private bool RevisandoEsquemaCompleto { get; set; }
    #endregion

    #region public properies
    /// <summary>
    /// Selects the validation path. When it is Calidad, both entry points create a new
    /// RevisaDatosCalidad and return its result without touching any state of this class.
    /// </summary>
    public ECodModelo CodModelo { get; set; } = ECodModelo.CalculoTemporal;

    /// <summary>
    /// When true, RevisaElementoAsync ignores the element it is given and checks only the external
    /// series files.
    /// </summary>
    public bool RevisaDatosExternos { get; set; } = false;

    /// <summary>
    /// For quality models this returns the quality checker's flag, or true if no quality check has
    /// run yet on this instance. For other models it returns the flag set at the end of
    /// RevisaModeloAsync.
    /// </summary>
    public bool HayIncidenciasFatales
    {
        get
        {
            if (CodModelo == ECodModelo.Calidad)
            {
                if (RevisaCalidad != null) return RevisaCalidad.HayIncidenciasFatales;
                else return true;
            }
            else
                return hayIncidenciasFatales;
        }
    }

    public bool OpcionRecortarTiempo { get; set; } = false;
    #endregion

    #region internal properties

    /// <summary>
    /// Set to true, and never back to false, by RevisaModeloAsync when any result entry is fatal.
    /// Once set, it stays true for the rest of the instance's life.
    /// </summary>
    internal bool hayIncidenciasFatales { get; set; } = false;
    /// <summary>
    /// Fatal flag for the element currently being checked. Checkers set it for problems that must
    /// block calculation, and the model pass copies it into that element's entry. Messages from a
    /// checker that never sets it are reported as non-fatal.
    /// </summary>
    internal bool IncidenciaFatalEncontrada { get; set; } = false;
    #endregion

    /// <summary>
    /// Replaced by a new instance on every quality check, so HayIncidenciasFatales always reflects
    /// the latest quality run.
    /// </summary>
    public RevisaDatosCalidad RevisaCalidad;
    public RevisaDatos() { }

    public RevisaDatos(Proyecto p)
    {
        proyecto = p;
    }

    /// <summary>
    /// Checks one element and returns its messages, or an empty list when there is nothing to
    /// report. Precedence is fixed: external-file mode wins over everything, then quality mode,
    /// then the dispatch by element type. The full model pass calls this with soloUnElemento false.
    /// </summary>
    public async Task<List<string>> RevisaElementoAsync(XDElemento aElemento, Proyecto value, bool soloUnElemento = true)
    {

        if (RevisaDatosExternos)
        {
            return await RevisaDatosExternosAsync();
        }

        if (CodModelo == ECodModelo.Calidad)
        {
            RevisaCalidad = new RevisaDatosCalidad();
            return await RevisaCalidad.RevisaElementoAsync(aElemento, value);
        }

        // Stays empty when the project or element is null, or when the element type has no case
        // below (for example simple nodes or sea outlets). In those cases the caller gets no
        // messages at all.
        List<string> mensaje = new List<string>();

        // The checks run on a thread-pool thread. The list assigned inside the delegate is read
        // only after the await, so the caller sees the checker's result.
        await Task.Run(delegate
        {
            if (value != null)
            {
                proyecto = value;
                // Recorded before dispatch so that OK_SerieValores can tell a full-model pass from
                // a single-element check.
                RevisandoEsquemaCompleto = !soloUnElemento;

                if (aElemento != null)
                {
                    elemento = aElemento;
                    eTipoElemento candidatoLLamada = elemento.CodTipoElem;
                    CodElemento = elemento.CodElemento;
                    // Resets the secondary code so that changes a previous demand check made to it
                    // do not carry over to this element.
                    CodElemento2 = CodElemento;

                    // Element types with no case here produce no messages, and their
                    // IncidenciaFatalEncontrada is left unchanged.
                    switch (candidatoLLamada)
                    {
                        case eTipoElemento.EMBALSE:
                            {
                                mensaje = RevisaEmbalse();
                                break;
                            }

                        case eTipoElemento.APORTACION:
                        case eTipoElemento.EVAPORACION:
                            {
                                mensaje = RevisaAportacion();
                                break;
                            }

                        case eTipoElemento.NUDODEMANDA:
                        case eTipoElemento.NUDODEFICIT:
                        case eTipoElemento.NUDOCONSUMO:
                        case eTipoElemento.TOMA:
                        case eTipoElemento.ENTREGATRANSFERENCIA:
                            {
                                mensaje = RevisaDemanda();
                                break;
                            }

                        case eTipoElemento.ARCOSIMPLE:
                        case eTipoElemento.ARCOBOMBEO:
                        case eTipoElemento.ARCORESERVA:
                        case eTipoElemento.ARCOAGUAS:
                        case eTipoElemento.CONDUCCION:
                            {
                                mensaje = RevisaConduccion();
                                break;
                            }

                        case eTipoElemento.BOMBEOAD:
                            {
                                mensaje = RevisaBombeo();
                                break;
                            }

                        // Artificial recharge reuses the pumping checker with esBombeo false. That
                        // takes the aquifer from the destination node instead of the origin node
                        // and changes the message prefix.
                        case eTipoElemento.RECARGAART:
                            {
                                mensaje = RevisaBombeo(false);
                                break;
                            }

                        case eTipoElemento.CENTRALHIDRO:
                            {
                                mensaje = RevisaCH();
                                break;
                            }

                        case eTipoElemento.NUDORETORNO:
                            {
                                mensaje = RevisaRetorno();
                                break;
                            }

                        case eTipoElemento.INDICADORALARMA:
                            {
                                mensaje = RevisaAlarma();
                                break;
                            }

                        case eTipoElemento.LIMITERESTR:
                            {
                                mensaje = RevisaRestriccion();
                                break;
                            }

                        case eTipoElemento.ACUIFEROCONTROLVOLUMEN:
                        case eTipoElemento.MANANTIALACUIFERO:
                        case eTipoElemento.MANANTIALSIMPLEMEDIDO:
                        case eTipoElemento.ACUIFEROCONTROLACOTAS:
                        case eTipoElemento.PARCONTROL:
                        case eTipoElemento.ACUIFEROGESTIONEXPLOTACION:
                            {
                                mensaje = RevisaAcuifero();
                                break;
                            }

                        case eTipoElemento.TOMAEMBALSE:
                            mensaje = RevisaTomaEmbalse();
                            break;
                    }
                }
            }
        });

        return mensaje;
    }

    /// <summary>
    /// One entry of the model report: a section or element name, its messages, whether the entry
    /// should be shown, and whether it blocks calculation.
    /// </summary>
    public class InfoRevisaModelo
    {
        public string NomElemento;
        public List<string> resultados;
        public bool hayMensajes;

        public bool HayIncidenciasFatales { get; set; } = false;

        public InfoRevisaModelo(string nomElemento, bool mostrar = false)
        {
            NomElemento = nomElemento;
            hayMensajes = mostrar;
            resultados = new List<string>();
        }
    }

    /// <summary>
    /// Runs the whole model check and returns one entry per section or element with problems. The
    /// order matters: dates first, and if they fail nothing else is checked. Otherwise come the
    /// scenario settings, every element, and then connectivity. When it finishes, the instance-wide
    /// fatal flag is raised if any entry is fatal.
    /// </summary>
    public async Task<List<InfoRevisaModelo>> RevisaModeloAsync(Proyecto value)
    {
        if (CodModelo == ECodModelo.Calidad)
        {
            RevisaCalidad = new RevisaDatosCalidad();
            List<InfoRevisaModelo> r = await RevisaCalidad.RevisaModeloAsync(value);
            return r;
        }

        List<InfoRevisaModelo> resultados = new List<InfoRevisaModelo>();
        // Task.Run unwraps the task returned by the async lambda, so awaiting it waits for every
        // awaited element check inside, not just for the lambda to start.
        await Task.Run(async () =>
        {
            if (value != null)
            {
                proyecto = value;
                string resultadoConfig = "";

                try
                {
                    // Creates a fresh series checker for each model pass, so the date check and
                    // any cached series state start over instead of coming from an earlier
                    // single-element check.
                    rvST = new rvSeriesTiempo(this);
                    // A date problem stops the pass. Only this configuration entry is returned,
                    // marked with whatever value IncidenciaFatalEncontrada currently holds.
                    if ((resultadoConfig = rvST.OK_FechasInicioFin()).Length > 0)
                    {
                        InfoRevisaModelo info = new InfoRevisaModelo(TX.Configuraciongeneral, true)
                        {
                            resultados = new List<string> { resultadoConfig },
                            HayIncidenciasFatales = IncidenciaFatalEncontrada
                        };
                        resultados.Add(info);
                    }
                    else
                    {
                        // A scenario message, such as external series being enabled, is added as
                        // an entry that is shown but not fatal.
                        if ((resultadoConfig = RevisaEscenario()).Length > 0)
                        {
                            InfoRevisaModelo info = new InfoRevisaModelo(TX.Configuraciongeneral, true)
                            {
                                resultados = new List<string> { resultadoConfig }
                            };
                            resultados.Add(info);
                        }

                        foreach (var Elem in proyecto.Escenario.ListaElementos)
                        {
                            // Cleared before each element so that the fatal flag copied below
                            // belongs to this element alone.
                            IncidenciaFatalEncontrada = false;
                            List<string> resultado = await RevisaElementoAsync(Elem, proyecto, false);

                            // Elements with no messages get no entry, so an empty result list
                            // means the element checks found nothing.
                            if (resultado.Count > 0)
                            {
                                InfoRevisaModelo info = new InfoRevisaModelo(Elem.NomElem, true)
                                {
                                    resultados = resultado,
                                    HayIncidenciasFatales = IncidenciaFatalEncontrada
                                };
                                resultados.Add(info);
                            }
                        }

                        // Connectivity pass: node-like elements need incoming elements, some also
                        // need outgoing ones, and at least one sea outlet must exist.
                        bool hayNudoFinal = false;
                        InfoRevisaModelo conInfo = new InfoRevisaModelo(TX.Conectividadmodelo, false);
                        foreach (var Elem in proyecto.Escenario.ListaElementos)
                        {
                            eTipoElemento tipo = Elem.CodTipoElem;
                            // The filters below read CodElemento when they are evaluated. Because
                            // ToList evaluates them at once, each filter uses this element's code.
                            CodElemento = Elem.CodElemento;
                            CodElemento2 = CodElemento;
                            switch (tipo)
                            {
                                case eTipoElemento.SALIDAMAR:
                                case eTipoElemento.NUDOSIMPLE:
                                case eTipoElemento.EMBALSE:
                                case eTipoElemento.NUDODEMANDA:
                                case eTipoElemento.NUDODEFICIT:
                                case eTipoElemento.NUDOCONSUMO:
                                    {
                                        if (tipo == eTipoElemento.SALIDAMAR)
                                            hayNudoFinal = true;
                                        // Every node-like element, including sea outlets and
                                        // demand nodes, needs at least one element whose
                                        // NudoDestino is this node. For example, a reservoir that
                                        // no element flows into gets a fatal message.
                                        List<XDElemento> arcosEntrada = proyecto.Escenario.ListaElementos.Where(o => o.NudoDestino == CodElemento).ToList();
                                        if (!(arcosEntrada.Any()))
                                        {
                                            if (!(conInfo.hayMensajes))
                                                conInfo.hayMensajes = true;
                                            conInfo.resultados.Add($"{tipo.ToString()}: {Elem.NomElem} {TX.sinarcosdeentrada}. ");
                                            conInfo.HayIncidenciasFatales = true;
                                        }
                                        // Only simple nodes and reservoirs must also have an
                                        // element leaving them. Demand, deficit and consumption
                                        // nodes and sea outlets may be pure sinks.
                                        if (tipo == eTipoElemento.NUDOSIMPLE || tipo == eTipoElemento.EMBALSE)
                                        {
                                            List<XDElemento> arcosSalida = proyecto.Escenario.ListaElementos.Where(o => o.NudoOrigen == CodElemento).ToList();
                                            if (!(arcosSalida.Any()))
                                            {
                                                if (!(conInfo.hayMensajes))
                                                    conInfo.hayMensajes = true;
                                                conInfo.resultados.Add($"{tipo.ToString()}: {Elem.NomElem} {TX.sinarcosdesalida}. ");
                                                conInfo.HayIncidenciasFatales = true;
                                            }
                                        }
                                        break;
                                    }
                            }

                        }

                        // With no SALIDAMAR element anywhere in the scenario, the model has no end
                        // node, and this is fatal even if every node is otherwise connected.
                        if (!hayNudoFinal)
                        {
                            conInfo.resultados.Add(TX.Nosehadefinidonudofinalsistema + ".");
                            conInfo.hayMensajes = true;
                            conInfo.HayIncidenciasFatales = true;
                        }

                        // The connectivity entry is reported only when some message was added to
                        // it.
                        if (conInfo.hayMensajes) resultados.Add(conInfo);
                    }
                }
                catch (Exception)
                {
                    // Any exception during the pass adds a shown but non-fatal entry with no
                    // messages. Entries collected before the failure are kept.
                    resultados.Add(new InfoRevisaModelo(nomElemento: TX.Revisiónnofinalizada, mostrar: true));
                }

                // The first fatal entry is enough to raise the instance-wide flag, so the loop
                // stops there.
                foreach (var item in resultados)
                {
                    if (item.HayIncidenciasFatales)
                    {
                        hayIncidenciasFatales = true;
                        break;
                    }
                }
            }
        });

        return resultados;
    }

    private List<string> RevisaAcuifero()
    {
        rvAcuifero r = new rvAcuifero(this);
        return r.Revisa();
    }

    /// <summary>
    /// Inflow elements are checked against the gross inflow series and evaporation elements against
    /// the applied evaporation series, both with a lower bound of 0. Evaporation also has its
    /// aquifer action checked against the destination node. Any message here, including an error
    /// caught below, marks the element fatal.
    /// </summary>
    private List<string> RevisaAportacion()
    {
        List<string> mensaje = new List<string>();
        string resultado = "";

        try
        {
            XDAportacion aportacion = proyecto.Escenario.XdAportaciones.FirstOrDefault(o => o.CodElemento == CodElemento);
            eTipoValor candidato = elemento.CodTipoElem == eTipoElemento.APORTACION ? eTipoValor.APORTACIONBRUTA : eTipoValor.EVAPORACIONAPLICADA;
            if (aportacion == null)
            {
                mensaje.Add(TX.Aportacionnodefinida);
            }
            else
            {
                // A missing series type is treated as constant (CTE), so absent data is still
                // checked as a constant value instead of being reported as missing.
                if ((resultado = OK_SerieValores(aportacion.TipoDatoAportacion ?? eTipoDatoSerie.CTE, candidato, min: 0, max: null)).Length > 0)
                    mensaje.Add(TX.Datosaportacion + ": " + resultado + ".");

                // chequeo filtración fines
                if (candidato == eTipoValor.EVAPORACIONAPLICADA)
                {
                    // Both values are cast from nullable to int. A null node or action makes the
                    // cast throw, and the catch turns that into the generic inflow error plus the
                    // exception text.
                    if ((resultado = Ok_datoAccElemFiltracion((int)elemento.NudoDestino, (int)aportacion.AccionElemental)).Length > 0)
                        mensaje.Add(TX.Aportacionacuifero + ": " + resultado + ".");
                }
            }
        }
        catch (Exception ex)
        {
            mensaje.Add(TX.errornoidentificadovalidacionaportacion);
            mensaje.Add(ex.ToString());
        }

        if (mensaje.Count > 0)
        {
            IncidenciaFatalEncontrada = true;
        }

        return mensaje;
    }

    /// <summary>
    /// Returns an empty string when the elemental action chosen for the aquifer is acceptable, and
    /// otherwise a message. A MANANTIALACUIFERO accepts only 1 or 2 and requires a value.
    /// Management and level-control aquifers accept 1 up to their number of AcuifAccElem rows.
    /// Other aquifer types accept any value. Example: an aquifer with 3 action rows accepts 1 to 3
    /// and rejects 4.
    /// </summary>
    private string Ok_datoAccElemFiltracion(int CodAcuifero, int? CodAccElem)
    {
        string resultado = "";

        try
        {
            // An aquifer code that ListaAcuiferos() does not return is reported as not defined,
            // and the action is not examined.
            XDElemento Acuifero = proyecto.Escenario.ListaAcuiferos().FirstOrDefault(o => o.CodElemento == CodAcuifero);
            if (Acuifero == null)
            {
                resultado = TX.Acuiferonodefinido;
                return resultado;
            }

            eTipoElemento tipo = Acuifero.CodTipoElem;
            if (tipo == eTipoElemento.MANANTIALACUIFERO)
            {
                if (CodAccElem == null)
                {
                    resultado = TX.Accionelementalacuiferonodefinida;
                    return resultado;
                }
                else if (CodAccElem < 1 || CodAccElem > 2)
                {
                    resultado = TX.Accionelementalacuiferoincorrecta;
                    return resultado;
                }
            }
            else if (tipo == eTipoElemento.ACUIFEROGESTIONEXPLOTACION || tipo == eTipoElemento.ACUIFEROCONTROLACOTAS)
            {
                var elemsAcuifAccElem = proyecto.Escenario.AcuifAccElem.FindAll(o => o.CodElemento == CodAcuifero);
                // With a null action, both lifted comparisons are false, so management and
                // level-control aquifers pass this check without a value.
                if (CodAccElem < 1 || CodAccElem > elemsAcuifAccElem.Count)
                {
                    resultado = $"{TX.Error} {TX.seleccionadaaccionelementalincorrectaacuífero} {CodAcuifero}";
                    return resultado;
                }
            }
        }
        catch (Exception)
        {
            resultado = $"{TX.Errorinesperadocomprobandofiltracionesen} {CodAcuifero} ";
            return resultado;
        }

        resultado = "";
        return resultado;
    }

    /// <summary>
    /// Returns an empty string when the control parameter chosen for an aquifer is acceptable. A
    /// null or non-positive parameter skips every range check, but the aquifer must still exist.
    /// PCF true, used for conduction connections, adds type-specific range checks and requires the
    /// connection coefficients to sum to 1. After that, the parameter must lie between 1 and a
    /// maximum that depends on the aquifer type.
    /// </summary>
    private string Ok_datoParametroControl(int CodAcuifero, int? CodParCont, bool PCF = false)
    {
        string resultado = "";

        try
        {
            XDElemento Acuifero = proyecto.Escenario.ListaAcuiferos().FirstOrDefault(o => o.CodElemento == CodAcuifero);
            if (Acuifero != null)
            {
                eTipoElemento tipo = Acuifero.CodTipoElem;
                if (CodParCont != null && CodParCont > 0)
                {
                    if (PCF)
                    {
                        if (tipo == eTipoElemento.ACUIFEROGESTIONEXPLOTACION)
                        {
                            // For a management aquifer, the valid parameters are 1 up to the
                            // number of its AcuifParCont rows.
                            var elemsAcuifPtoControl = proyecto.Escenario.AcuifParCont.FindAll(o => o.CodElemento == CodAcuifero);
                            if (CodParCont < 0 || CodParCont > elemsAcuifPtoControl.Count)
                            {
                                resultado = $"{TX.Seleccionadoparametrocontrolincorrectoacuifero} {CodAcuifero}";
                                return resultado;
                            }
                        }
                        else if (tipo == eTipoElemento.PARCONTROL)
                        {
                            if (CodParCont < 1 || CodParCont > 2)
                            {
                                resultado = $"{TX.Seleccionadoparametrocontrolincorrectoacuifero} {CodAcuifero}";
                                return resultado;
                            }

                        }

                        // Adds the distribution coefficients of every conduction connected to this
                        // aquifer through this same parameter. A missing coefficient counts as 0.
                        var ConCaudal = proyecto.Escenario.XdConducciones.Where(o =>
                        o.DefConexionAcuifero == true && o.CodAcuifero == CodAcuifero && o.CodParametroControl == CodParCont)
                        .ToList();
                        decimal suma = 0;
                        foreach (var ConduccionCaudal in ConCaudal)
                            suma += (decimal)(ConduccionCaudal.CoefRepartoConexion ?? 0);
                        // Accepts sums from 0.999 to 1.001. For example, 0.6 + 0.4 = 1.0 passes,
                        // while 0.6 + 0.3 = 0.9 is rejected and the sum 0.9 is shown in the
                        // message.
                        if (suma < 0.999m || suma > 1.001m)
                        {
                            resultado = $"{TX.Conexionesconacuiferosuma} {suma}, {TX.debensumar} 1.";
                            return resultado;
                        }
                    }
                    // Upper bound for the parameter by aquifer type: 1 for volume control, 2 for
                    // springs and level control, 4 for PARCONTROL, and the row count for
                    // management aquifers. For example, PARCONTROL accepts 3 here and rejects 5.
                    // Any other element type is reported as not being an aquifer.
                    int ErrmaxControl = 0;
                    switch (tipo)
                    {
                        case eTipoElemento.ACUIFEROCONTROLVOLUMEN:
                            ErrmaxControl = 1;
                            break;

                        case eTipoElemento.MANANTIALACUIFERO:
                        case eTipoElemento.MANANTIALSIMPLEMEDIDO:
                        case eTipoElemento.ACUIFEROCONTROLACOTAS:
                            ErrmaxControl = 2;
                            break;

                        case eTipoElemento.PARCONTROL:
                            ErrmaxControl = 4;
                            break;

                        case eTipoElemento.ACUIFEROGESTIONEXPLOTACION:
                            var elemsAcuifPtoControl = proyecto.Escenario.AcuifParCont.FindAll(o => o.CodElemento == CodAcuifero);
                            ErrmaxControl = elemsAcuifPtoControl.Count;
                            break;

                        default:
                            resultado = TX.Acuíferonoseleccionado;
                            return resultado;
                    }

                    if (CodParCont < 1 || CodParCont > ErrmaxControl)
                    {
                        resultado = $"{TX.Seleccionadoparametrocontrolincorrectoacuifero} {CodAcuifero}";
                        return resultado;
                    }
                }
            }
            else
            {
                // A missing aquifer is the only case in this method that marks the element fatal
                // directly. Every other message is left for the caller to classify.
                IncidenciaFatalEncontrada = true;
                resultado = TX.Acuiferonodefinido;
                return resultado;
            }
        }
        catch (Exception ex)
        {
            resultado = "Error inesperado en ok_datoParametroControl: " + ex.ToString();
            return resultado;
        }

        resultado = "";
        return resultado;
    }

    private List<string> RevisaAlarma()
    {
        rvAlarmaRestriccion DR = new rvAlarmaRestriccion();
        return DR.RevisaAlarma(this);    
    }

    /// <summary>
    /// Checks a pumping element (esBombeo true) or an artificial recharge element (false). Without
    /// a row in XdBombeos nothing is reported. Messages from this method set no fatal flag
    /// themselves, except through Ok_datoParametroControl for a missing aquifer.
    /// </summary>
    private List<string> RevisaBombeo(bool esBombeo = true)
    {
        List<string> mensaje = new List<string>();
        string resultado = "";
        string mensBom = esBombeo ? TX.Bombeoadicional : TX.Recargaartificial;

        try
        {
            XD_Bombeo Bombeo = proyecto.Escenario.XdBombeos.FirstOrDefault(o => o.CodElemento == CodElemento);
            if (Bombeo != null)
            {
                // Pumping draws from the aquifer at the origin node, and recharge feeds the one at
                // the destination node. A null node becomes code 0 and is looked up as that code.
                int codAcu = (esBombeo ? elemento.NudoOrigen : elemento.NudoDestino) ?? 0;
                if ((resultado = Ok_datoAccElemFiltracion(codAcu, Bombeo.CodAccionElemental)).Length > 0)
                    mensaje.Add(mensBom + " " + resultado);
                // When pumping is controlled by an aquifer parameter, the parameter must be in
                // range and a control threshold must also be given.
                if (Bombeo.ControlBombeoParametro != null)
                {
                    if ((resultado = Ok_datoParametroControl(codAcu, Bombeo.ControlBombeoParametro)).Length > 0)
                        mensaje.Add(mensBom + " " + resultado);
                    if (Bombeo.ControlBombeoUmbral == null) { mensaje.Add(TX.Umbralcontrolbombeosnodefinido); }
                }

            }
        }
        catch (Exception ex)
        {
            mensaje.Add(TX.Errorinesperadovalidandobombeoadicional);
            mensaje.Add(ex.ToString());
        }

        return mensaje;
    }
    /// <summary>
    /// Series checker shared by all checkers of this instance. Whoever needs it first creates it,
    /// and that first creation also runs the start and end date check.
    /// </summary>
    private rvSeriesTiempo rvST { get; set; }

    /// <summary>
    /// Checks one value series of the current element, with optional bounds min and max, an
    /// optional number of steps, and an optional sub-index tipo2. Returns an empty string when the
    /// series is acceptable. A null type means no data. In a full-model pass with time cutting
    /// enabled, every series is accepted without checking.
    /// </summary>
    internal string OK_SerieValores(eTipoDatoSerie? Tipo, eTipoValor aTipoDato,
        decimal? min = 0, decimal? max = null, int? nPasos = null, int? tipo2 = null)
    {
        string resultado = null;

        if (Tipo == null) return TX.Sindatos;

        if (RevisandoEsquemaCompleto && OpcionRecortarTiempo) return "";

        // Creating the checker here also validates the dates. Only the call that creates it can
        // return the date message, and later calls go straight to the series check.
        if (rvST == null)
        {
            rvST = new rvSeriesTiempo(this);
            if ((resultado = resultado = rvST.OK_FechasInicioFin()).Length > 0)
                return resultado;
        }
        return rvST.OK_SerieValores((eTipoDatoSerie)Tipo, aTipoDato, min, max, nPasos, tipo2);
    }

    /// <summary>
    /// Checks that one series of the current element stays above another, such as maximum over
    /// minimum. Each side is wrapped in a single-element list, and the optional indices select
    /// sub-series such as a numbered target volume. It returns the date message instead if the
    /// checker had to be created and the dates are wrong.
    /// </summary>
    private string OK_Compara2series(eTipoDatoSerie aTipoValorMayor, eTipoDatoSerie aTipoValorMenor,
        eTipoValor aTipoDatoMayor, eTipoValor aTipoDatoMenor, int? aCod2TD_Max = null, int? aCod2TD_Min = null)
    {
        if (rvST == null)
        {
            rvST = new rvSeriesTiempo(this);
            string resultado = "";
            if ((resultado = resultado = rvST.OK_FechasInicioFin()).Length > 0)
                return resultado;
        }
        List<rvSeriesTiempo.Serie> mayores = new List<rvSeriesTiempo.Serie>();
        mayores.Add(new rvSeriesTiempo.Serie(aTipoValorMayor, aTipoDatoMayor, CodElemento, aCod2TD_Max));
        List<rvSeriesTiempo.Serie> menores = new List<rvSeriesTiempo.Serie>();
        menores.Add(new rvSeriesTiempo.Serie(aTipoValorMenor, aTipoDatoMenor, CodElemento, aCod2TD_Min));
        return rvST.ok_Compara2Series(mayores, menores);
    }

    private List<string> RevisaCH()
    {
        rvDatosCH rvch = new rvDatosCH(this);
        return rvch.RevisaCH();
    }

    private List<string> RevisaConduccion()
    {
        rvConduccion rvC = new rvConduccion();
        return rvC.RevisaConduccion(this);
    }

    /// <summary>
    /// Checks every file listed in Listas.ArchivosExternos: it must exist, and it must parse to at
    /// least one row for its declared series type. Reservoir-tracking files are only checked for
    /// existence, and any other type is reported as the wrong format. These messages never touch
    /// the fatal flags.
    /// </summary>
    public async Task<List<string>> RevisaDatosExternosAsync()
    {
        List<string> mensaje = new List<string>();

        await Task.Run(delegate
        {
            foreach (var aV in Listas.ArchivosExternos)
            {
                if (!File.Exists(aV.Archivo))
                {
                    mensaje.Add(TX.ArchivoNoEncontrado + ": " + aV.Archivo);
                }
                else
                {
                    switch (aV.TipoDatos)
                    {
                        case eTipoDatoSerie.CTE:
                            {
                                List<XDSeriesCtte> s = ArchivosCSVExtenos.DameXdSeriesCttes_Externo(aV.Archivo
                                  );
                                if (s.Count == 0)
                                    mensaje.Add(TX.ArchivoIncorrectoVacio + ": " + aV.Archivo);
                                break;
                            }

                        case eTipoDatoSerie.MENSUAL_MEDIO:
                            {
                                List<XDSeriesMensualMedio> s = ArchivosCSVExtenos.DameXdSeriesMensualMedio_Externo(aV.Archivo
                                    );
                                if (s.Count == 0)
                                    mensaje.Add(TX.ArchivoIncorrectoVacio + ": " + aV.Archivo);
                                break;
                            }

                        case eTipoDatoSerie.MEDIO:
                            {
                                List<XDSeriesMedio> s = ArchivosCSVExtenos.DameXdSeriesMedio_Externo(aV.Archivo
                                    );
                                if (s.Count == 0)
                                    mensaje.Add(TX.ArchivoIncorrectoVacio + ": " + aV.Archivo);
                                break;
                            }

                        case eTipoDatoSerie.TEMPORAL:
                        case eTipoDatoSerie.Temporal_Mensual_Externo:
                            {
                                List<XDSeriesTiempo> s = ArchivosCSVExtenos.DameXdSeriesTiempo_Externo(aV.Archivo);
                                if (s.Count == 0)
                                    mensaje.Add(TX.ArchivoIncorrectoVacio + ": " + aV.Archivo);
                                break;
                            }

                        case eTipoDatoSerie.SEGUIMIENTO_EMBALSE:
                            break;

                        default:
                            mensaje.Add(TX.FormatoIncorrecto + ": " + aV.Archivo);
                            break;
                    }
                }
            }
        });

        return mensaje;
    }

    private List<string> RevisaDemanda()
    {
        rvDemanda rvD = new rvDemanda();
        return rvD.RevisaDemanda(this);
    }

    private List<string> RevisaEmbalse()
    {
        rvEmbalse rvE = new rvEmbalse();
        return rvE.RevisaEmbalse(this);
    }

    /// <summary>
    /// Reads the global scenario settings in Listas rather than the project. It returns a message
    /// when external series are switched on or when there are no scenario settings at all, and an
    /// empty string otherwise.
    /// </summary>
    private string RevisaEscenario()
    {
        StringBuilder mensaje = new System.Text.StringBuilder();

        var escena = MiraRa.CSV.Listas.XdEscenario;

        if (escena != null)
        {
            if (escena.SeriesExternas == true) mensaje.Append(TX.DatosExternosActivados);
        }
        else
        {
            mensaje.Append("Sin datos");
        }

        return mensaje.ToString();
    }

    private List<string> RevisaRestriccion()
    {
        rvAlarmaRestriccion DR = new rvAlarmaRestriccion();
        return DR.RevisaRestriccion(this);
    }

    /// <summary>
    /// A return node is valid only if at least one intake names it through CodElemRetorno.
    /// Otherwise it is reported as unused, without being marked fatal.
    /// </summary>
    private List<string> RevisaRetorno()
    {
        List<string> mensaje = new List<string>();
        string resultado = "";

        try
        {
            List<XD_DemandaToma> Retorno = proyecto.Escenario.XdTomas.Where(o => o.CodElemRetorno == CodElemento).ToList();
            if (!(Retorno.Any()))
                mensaje.Add(TX.Elementoretornonoutilizado);
        }
        catch (Exception ex)
        {
            mensaje.Add(TX.Errorinesperadovalidandoelementoderetorno);
            mensaje.Add(ex.ToString());
        }

        return mensaje;
    }

    private List<string> RevisaTomaEmbalse()
    {
        rvDatosTomaEmbalse rvTE = new rvDatosTomaEmbalse(this);
        return rvTE.RevisaTomaEmbalse();
    }

    /// <summary>
    /// Checks aquifer and spring elements of the current element code: initial volumes, alpha
    /// parameters, elemental actions, control parameters and, for springs, the natural-flow series.
    /// </summary>
    private class rvAcuifero
    {
        private RevisaDatos RD { get; set; }

        internal rvAcuifero(RevisaDatos aRD)
        {
            RD = aRD;
        }

        internal List<string> Revisa()
        {
            List<string> mensaje = new List<string>();
            string resultado = "";

            try
            {
                XDAcuiferos Manantial = RD.proyecto.Escenario.XdAcuiferos.FirstOrDefault(o => o.CodElemento == RD.CodElemento);
                eTipoElemento tipo = RD.elemento.CodTipoElem;
                // Alpha rows are ordered by IndiceAutovalor, so position i − 1 in the list matches
                // cell i in the loop below.
                List<XD_AcuifAlfas> AAlfaSerie = RD.proyecto.Escenario.AcuifAlfas.Where(o => o.CodElemento == RD.CodElemento)
                  .OrderBy(o => o.IndiceAutovalor).ToList();

                // Type codes are compared as numbers. Codes below 113, and management aquifers,
                // are checked as a single cell with one initial volume over one step. Codes above
                // 110 in this branch also need their first alpha value strictly between 0 and 1,
                // so both 0 and 1 are rejected.
                if ((int)tipo < 113 || tipo == eTipoElemento.ACUIFEROGESTIONEXPLOTACION)
                {
                    if ((resultado = RD.OK_SerieValores(Manantial.TipoVolumenInicial ?? eTipoDatoSerie.CTE, eTipoValor.VOLUMENINICIALACUIFERO, null, null, 1, null)).Length > 0)
                        mensaje.Add($" {TX.Error}. {TX.Volumeninicial}: {resultado}");
                    if ((int)tipo > 110)
                    {
                        if (AAlfaSerie[0].Valor <= 0 || AAlfaSerie[0].Valor >= 1)
                            mensaje.Add(TX.Parametroalfaentre + " (0 - 1]: " + resultado);
                    }
                }
                else
                {
                    // Multi-cell aquifers get one initial-volume check per alpha row, with
                    // sub-index i starting at 1. For example, three alpha rows check sub-series 1,
                    // 2 and 3. Each cell's alpha must also be strictly between 0 and 1, except for
                    // management aquifers.
                    int i = 1;
                    foreach (var AAlfa in AAlfaSerie)
                    {
                        if ((resultado = RD.OK_SerieValores(Manantial.TipoVolumenInicial ?? eTipoDatoSerie.CTE, eTipoValor.VOLUMENINICIALACUIFERO, 
                            null, null, 1, i)).Length > 0)
                            mensaje.Add($" \n\t {TX.Errorvalorinicialcelda} {i}: {resultado}");

                        if (tipo != eTipoElemento.ACUIFEROGESTIONEXPLOTACION)
                        {
                            if (AAlfaSerie[i - 1].Valor <= 0 || AAlfaSerie[i - 1].Valor >= 1)
                                mensaje.Add($"{TX.Parametroalfacelda} {i}  (0 - 1]: {resultado}");
                        }

                        i++;
                    }
                }

                // Level-control and management aquifers must have at least one elemental action.
                if (tipo == eTipoElemento.ACUIFEROCONTROLACOTAS || tipo == eTipoElemento.ACUIFEROGESTIONEXPLOTACION)
                {
                    var Acuifer = RD.proyecto.Escenario.AcuifAccElem.FindAll(o => o.CodElemento == RD.CodElemento);
                    if (!(Acuifer.Any())) mensaje.Add(TX.Accionelementalacuiferonodefinida);

                    if (tipo == eTipoElemento.ACUIFEROCONTROLACOTAS)
                    {
                        foreach (var acuif in Acuifer)
                        {
                            // For a level-control aquifer, the matrix coefficients of each action,
                            // excluding rows marked PC, must sum to 1 within 0.0001. For example,
                            // 0.5 + 0.5 passes and 0.5 + 0.4 is reported.
                            var coeficientesMatriz = MiraRa.CSV.Listas.AcuifMatrizCoef.Where(o =>
                            o.CodElemento == RD.CodElemento && o.IndiceAutovalor == acuif.CodAcElem
                            && o.esAE0PC1 != CodAEoPC.PC).ToList();
                            double sumaCoefMatriz = 0;

                            foreach (var coef in coeficientesMatriz)
                                sumaCoefMatriz += coef.Valor;

                            if (sumaCoefMatriz < 0.9999f || sumaCoefMatriz > 1.0001f)
                                mensaje.Add(TX.Accionelementalacuiferoincorrecta);
                        }
                    }
                }

                // A management aquifer needs control parameters, and at least one of them with
                // IAEDI set. If none has it, the element is marked fatal.
                if (tipo == eTipoElemento.ACUIFEROGESTIONEXPLOTACION)
                {
                    var ptosControl = RD.proyecto.Escenario.AcuifParCont.FindAll(o => o.CodElemento == RD.CodElemento);
                    if (!(ptosControl.Any())) mensaje.Add(TX.parametrocontrolnodefinido);

                    var detracciones = ptosControl.FindAll(o => o.IAEDI != null);
                    if (!(detracciones.Any()))
                    {
                        mensaje.Add(TX.enunaaccionelementalparametrocontroldetraccionesimposibles);
                        RD.IncidenciaFatalEncontrada = true;
                    }
                }

                // The element's own pumping-control parameter is checked with PCF false, so only
                // the type-based range check applies, not the coefficient sum.
                if ((resultado = RD.Ok_datoParametroControl(RD.CodElemento, Manantial.ControlBombeoParametro, false)).Length > 0)
                    mensaje.Add(resultado);
                if (tipo == eTipoElemento.MANANTIALACUIFERO)
                {
                    if ((resultado = RD.OK_SerieValores(Manantial.ManantialDatosAforado ?? eTipoDatoSerie.CTE, eTipoValor.CAUDALREGIMENNATURAL,
                        min: 0, max: null, nPasos: null, tipo2: null)).Length > 0)
                        mensaje.Add(" " + TX.Datoscaudalregimennatural + " " + resultado);
                }

            }
            catch (Exception ex)
            {
                mensaje.Add(TX.Errorinesperadorevisandoacuifero);
                mensaje.Add(ex.ToString());
            }

            return mensaje;
        }

    }

    #region clases internas para revisar en detalle los datos

    /// <summary>
    /// Checks a hydroelectric plant. It needs a plant row and an equipped flow above zero. With
    /// that flow, the efficiency must be strictly between 0 and 1. A dam-toe plant is then checked
    /// against its reservoir, and any other plant needs a positive gross head base.
    /// </summary>
    private class rvDatosCH
    {
        private RevisaDatos RD { get; set; }

        internal rvDatosCH(RevisaDatos aRD)
        {
            RD = aRD;
        }

        internal List<string> RevisaCH()
        {
            var mensaje = new List<string>();
            string resultado = "";

            try
            {
                var cent = RD.proyecto.Escenario.XdCentralHidro.FirstOrDefault(o => o.CodElemento == RD.CodElemento);
                if (cent == null) mensaje.Add(TX.Error + ", " + TX.sindatosdemandahidroelectrica + ". ");
                else
                {
                    if (cent.CaudalMaximo > 0)
                    {
                        if (cent.Rendimiento <= 0 || cent.Rendimiento >= 1)
                            mensaje.Add(TX.Reviserendimientocentral + " 0 < r < 1.");

                        if (cent.EsPieDePresa)
                        {
                            // A dam-toe plant must name a reservoir with a positive code that
                            // exists in XdEmbalses.
                            if (cent.CodEmbalsePie == null || cent.CodEmbalsePie <= 0)
                                mensaje.Add(TX.Seleccioneembalseasociado);
                            else
                            {
                                var embalse = RD.proyecto.Escenario.XdEmbalses.FirstOrDefault(o => o.CodElemento == cent.CodEmbalsePie);
                                if (embalse == null)
                                    mensaje.Add(TX.Seleccioneembalseasociado);
                                else
                                {
                                    var embGeom = RD.proyecto.Escenario.XD_EmbGeometrias.Where(o => o.CodElemento == cent.CodEmbalsePie).OrderBy(o => o.Cota).ToList();
                                    if (!(embGeom.Count > 0))
                                        mensaje.Add(TX.Definacurvacotavolumenenembalse);
                                    else
                                    {
                                        // Uses the highest cota among the geometry rows as the
                                        // reservoir's top. The minimum turbining cota and
                                        // the head base cota must not exceed it.
                                        decimal cota = (decimal)embGeom.Last().Cota;
                                        if (cota < cent.CotaMinimaTurbinado)
                                            mensaje.Add($"{TX.Definacotaminimabajocotamaximaembalse} {cota} ");
                                        if (cent.SaltoBrutoCotaBase > cota)
                                            mensaje.Add($"{TX.Definacotabasebajocotamaximaembalse} {cota} ");
                                    }
                                }
                            }
                            if (cent.CaudalMinimoTurbinado > cent.CaudalMaximo)
                                mensaje.Add(TX.Revisecaudalminimoturbinado);
                            // For temporal or decadal target flows, the series is checked between
                            // 0 and the plant's maximum flow.
                            if (cent.DefCaudalObjetivo == true && (cent.TipoCaudalObjetivo == eTipoDatoSerie.TEMPORAL ||
                                cent.TipoCaudalObjetivo == eTipoDatoSerie.DECADAL))
                            {
                                if ((resultado = RD.OK_SerieValores(cent.TipoCaudalObjetivo ?? eTipoDatoSerie.CTE, eTipoValor.CAUDALOBJETIVOCH,
                                    0, cent.CaudalMaximo)).Length > 0)
                                    mensaje.Add(TX.DefCaudalObjetivo + ": " + resultado);
                            }
                        }
                        else if (cent.SaltoBrutoCotaBase <= 0)
                            mensaje.Add(TX.Revisesaltobrutocentral + " h>0");
                    }
                    else
                        mensaje.Add(TX.Nodefinidocaudalequipado);
                    // A missing minimum turbined flow is reported for every plant, whether or not
                    // its equipped flow is valid.
                    if (cent.CaudalMinimoTurbinado == null)
                    {
                        mensaje.Add(TX.CaudalMinimoTurbinado + " " + TX.Sindatos);

                    }
                    // Whenever a target flow is defined, its series is also checked with only the
                    // lower bound of 0. A dam-toe plant with a temporal target series therefore
                    // has its series checked twice.
                    if (cent.DefCaudalObjetivo == true)
                    {
                        if ((resultado = RD.OK_SerieValores(cent.TipoCaudalObjetivo ?? eTipoDatoSerie.CTE, eTipoValor.CAUDALOBJETIVOCH,
                            0, null)).Length > 0)
                            mensaje.Add(TX.hidroelectrica + ": " + resultado + ".");
                    }
                }
            }
            catch (Exception)
            { }



            return mensaje;
        }
    }

    /// <summary>
    /// Checks a conduction: its minimum flow and capacity series, filtration or aquifer connection,
    /// and the operating rule assigned to it. No message here sets the fatal flag.
    /// </summary>
    private class rvConduccion
    {
        internal List<string> RevisaConduccion(RevisaDatos RD)
        {
            List<string> mensaje = new List<string>();
            string resultado = "";
            // A date problem is added as a message, but unlike in OK_SerieValores the remaining
            // checks still run.
            if (RD.rvST == null)
            {
                RD.rvST = new rvSeriesTiempo(RD);
                if ((resultado = resultado = RD.rvST.OK_FechasInicioFin()).Length > 0)
                    mensaje.Add(resultado);

            }

            // Without a row in XdConducciones, only a possible date message is returned.
            XDConduccion conduccion = RD.proyecto.Escenario.XdConducciones.FirstOrDefault(o => o.CodElemento == RD.CodElemento);
            if (conduccion != null)
            {
                if (conduccion.DefCaudalMinimo == true)
                {
                    if ((resultado = RD.rvST.OK_SerieValores(conduccion.TipoCaudalMinimo ?? eTipoDatoSerie.CTE,
                        eTipoValor.CAUDALMINIMOCONDUCCION, 0, null)).Length > 0)
                        mensaje.Add(TX.Caudalminimo + ": " + resultado + ".");
                }
                // The minimum flow is compared against the capacity only when the capacity series
                // itself passed, so both series are known to be usable.
                if (conduccion.DefCapacidad == true)
                {
                    if ((resultado = RD.rvST.OK_SerieValores(conduccion.TipoCapacidad ?? eTipoDatoSerie.CTE,
                        eTipoValor.CAUDALMAXIMOCONDUCCION, 0, null)).Length > 0)
                        mensaje.Add(TX.CaudalMaximo + ": " + resultado + ".");
                    else
                    {
                        if (conduccion.DefCaudalMinimo == true)
                        {
                            if ((resultado = RD.OK_Compara2series(conduccion.TipoCapacidad ?? eTipoDatoSerie.CTE, conduccion.TipoCaudalMinimo ?? eTipoDatoSerie.CTE,
                                eTipoValor.CAUDALMAXIMOCONDUCCION, eTipoValor.CAUDALMINIMOCONDUCCION)).Length > 0)
                                mensaje.Add($"{TX.CaudalMaximo}/{TX.Caudalminimo}: {resultado}.");
                        }
                    }
                }

                resultado = "";
                // Filtration and aquifer connection are exclusive here: the connection is checked
                // only when filtration is off. The three filtration coefficients must be present,
                // and if an aquifer is named its elemental action is also checked.
                if (conduccion.DefFiltracion == true)
                {
                    if (conduccion.FiltracionCoeficienteA == null)
                        resultado += $"{TX.Sindefinirparametrofiltraciones} A.";
                    if (conduccion.FiltracionCoeficienteB == null)
                        resultado += $"{TX.Sindefinirparametrofiltraciones} B.";
                    if (conduccion.FiltracionCoeficienteC == null)
                        resultado += $"{TX.Sindefinirparametrofiltraciones} C.";

                    if (conduccion.CodAcuifero > 0)
                        resultado += RD.Ok_datoAccElemFiltracion((int)conduccion.CodAcuifero, conduccion.CodAccionElemental);
                    if (resultado.Length > 0)
                        mensaje.Add($"{TX.Fitraciones}: {resultado}");
                }
                else
                {
                    if (conduccion.DefConexionAcuifero == true)
                    {
                        // Null codes become 0. A parameter of 0 skips the range checks but still
                        // requires the aquifer to exist. An aquifer code of 0 therefore yields the
                        // not-defined message and marks the element fatal.
                        resultado = RD.Ok_datoParametroControl(conduccion.CodAcuifero ?? 0, conduccion.CodParametroControl ?? 0, true);
                        if (resultado.Length > 0)
                            mensaje.Add($"{TX.Conexionacuifero}: {resultado}");
                    }
                }

                resultado = "";
                // A positive rule ID must match a restriction row in Listas.XDIARestricciones. If
                // none matches, checking stops and the messages so far are returned.
                if (conduccion.ReglaOperacionID > 0)
                {
                    var regla = Listas.XDIARestricciones.FirstOrDefault(o => o.CodCorreccion == conduccion.ReglaOperacionID);
                    if (regla == null)
                    {
                        mensaje.Add($"{TX.ReglaoperacionNoDefinida} ");
                        return mensaje;
                    }
                    // The rule's option must name a limit the conduction actually enables. When it
                    // does not, the message is added and ReglaOperacionID is set to null on the
                    // project's conduction object. This changes the model, so checking again will
                    // no longer report that rule.
                    if (conduccion.ReglaOperacionOpcion != null && conduccion.ReglaOperacionOpcion >= 0)
                    {
                        if (conduccion.ReglaOperacionOpcion == eIAAplicaConduccion.CAUDALMINIMO && conduccion.DefCaudalMinimo != true)
                        {
                            mensaje.Add($"{TX.ReglaoperacionMalAsignada}: {TX.Caudalminimo}. \n {TX.EliminadoError}");
                            conduccion.ReglaOperacionID = null;
                        }
                        else
                        {
                            if (conduccion.ReglaOperacionOpcion == eIAAplicaConduccion.CAUDALMAXIMO && conduccion.DefCapacidad != true)
                            {
                                mensaje.Add($"{TX.ReglaoperacionMalAsignada}: {TX.CaudalMaximo}. \n {TX.EliminadoError} ");
                                conduccion.ReglaOperacionID = null;
                            }
                            else
                            {
                                if (conduccion.ReglaOperacionOpcion == eIAAplicaConduccion.VOLUMENMAXIMO && conduccion.VolumenMaximoAnualLimitado != true)
                                {
                                    mensaje.Add($"{TX.ReglaoperacionMalAsignada}: {TX.Volumenmaximo}. \n {TX.EliminadoError} ");
                                    conduccion.ReglaOperacionID = null;
                                }
                                else
                                {
                                    // The maximum-volume-or-capacity option is rejected only when
                                    // both the annual volume limit and the capacity are switched
                                    // off.
                                    if (conduccion.ReglaOperacionOpcion == eIAAplicaConduccion.VOLUMENMAXIMOCAPACIDAD && conduccion.VolumenMaximoAnualLimitado != true
                                        && conduccion.DefCapacidad != true)
                                    {
                                        mensaje.Add($"{TX.ReglaoperacionMalAsignada}: {TX.Volumenmaximo}. \n {TX.EliminadoError} ");
                                        conduccion.ReglaOperacionID = null;
                                    }
                                }
                            }
                        }
                    }
                    else mensaje.Add($"{TX.ReglaoperacionNoDefinida} ");
                }
            }
            return mensaje;
        }
    }
    /// <summary>
    /// Checks demand-type elements. These fields hold per-call working values, and a new instance
    /// is created for every check.
    /// </summary>
    private class rvDemanda
    {
        eTipoElemento DemandaTipoElementoLlamada;
        eTipoElemento DemandaTipoElemento;
        int DemandaCodElem;
        internal List<string> RevisaDemanda(RevisaDatos RD)
        {
            List<string> mensaje = new List<string>();
            string resultado = "";

            try
            {
                DemandaTipoElementoLlamada = RD.elemento.CodTipoElem;
                // For intakes and deliveries, the demand being checked is the node they feed, and
                // the element itself is the link. Other demand types check themselves. NudoDestino
                // is cast, so a null destination throws and is reported through the catch.
                if (DemandaTipoElementoLlamada == eTipoElemento.TOMA || DemandaTipoElementoLlamada == eTipoElemento.ENTREGATRANSFERENCIA)
                    DemandaCodElem = (int)RD.elemento.NudoDestino;
                else
                    DemandaCodElem = RD.CodElemento;

                DemandaTipoElemento = RD.proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == DemandaCodElem).CodTipoElem;

                XDDemanda demanda = RD.proyecto.Escenario.XdDemandas.FirstOrDefault(o => o.CodElemento == DemandaCodElem);
                // A demand with no XdDemandas row is fatal, and nothing else is checked.
                if (demanda == null)
                {
                    mensaje.Add($"{TX.Error}: {TX.sindatosdemanda} {RD.elemento.NomElem}.");
                    RD.IncidenciaFatalEncontrada = true;
                    return mensaje;
                }

                // All elements that end at the demand node. They are used both to test connection
                // and to add up supply capacity.
                List<XDElemento> Arcos = RD.proyecto.Escenario.ListaElementos.Where(o => o.NudoDestino == DemandaCodElem).ToList();
                eTipoValor tipValSer;
                eTipoDatoSerie tipDatSer;
                // Consumption nodes are checked on their net consumption series and all other
                // demand nodes on their gross demand series. A missing series type is treated as
                // constant.
                if (DemandaTipoElemento == eTipoElemento.NUDOCONSUMO)
                {
                    tipValSer = eTipoValor.CONSUMONETO;
                    tipDatSer = demanda.TipoDatoConsumoNeto ?? eTipoDatoSerie.CTE;
                }
                else
                {
                    tipValSer = eTipoValor.DEMANDABRUTA;
                    tipDatSer = demanda.TipoDemandaBruta ?? eTipoDatoSerie.CTE;
                }

                // CodElemento2 points at the demand node only while its series is checked. It is
                // restored immediately so later checks refer to the element itself.
                RD.CodElemento2 = DemandaCodElem;
                if ((resultado = RD.OK_SerieValores(tipDatSer, tipValSer, min: 0, max: null, null, tipo2: null)).Length > 0)
                {
                    mensaje.Add(TX.Datosdemanda + ": " + resultado + ".");
                    RD.IncidenciaFatalEncontrada = true;
                }

                RD.CodElemento2 = RD.CodElemento;
                // When the element is the demand node itself, its own data and supply are checked.
                // When it is an intake or delivery, only that link's data is checked in the else
                // branch.
                if (RD.CodElemento == DemandaCodElem)
                {
                    if (demanda.AcuiferoRecargaId != null && demanda.AcuiferoRecargaId > 0)
                    {
                        if ((resultado = RD.Ok_datoAccElemFiltracion((int)demanda.AcuiferoRecargaId,
                            demanda.AcuiferoRecargaAccElem ?? 0)).Length > 0)
                            mensaje.Add(TX.Acuiferorecarga + ": " + resultado + ".");
                    }
                    // For consumption nodes the application efficiency must lie strictly between 0
                    // and 1.
                    if (RD.elemento.CodTipoElem == eTipoElemento.NUDOCONSUMO)
                    {
                        if (demanda.CoefConsumoEfAplicacion <= 0 || demanda.CoefConsumoEfAplicacion >= 1)
                            mensaje.Add(TX.Error + " " + TX.Eficienciaaplicacion + " ");
                        else if (demanda.CoefConsumoEfAplicacion < 0 || demanda.CoefConsumoEfAplicacion > 1)
                            mensaje.Add(TX.Error + " " + TX.Coeficienteconsumo + " ");
                    };

                    if (Arcos.Count < 1)
                    {
                        mensaje.Add(TX.Demandadesconectada);
                    }
                    else
                    {
                        // The supply-versus-demand comparison runs only when the start and end
                        // dates are valid.
                        if (RD.rvST == null)
                            RD.rvST = new rvSeriesTiempo(RD);
                        if (RD.rvST.OK_FechasInicioFin().Length <= 0)
                        {
                            bool hayDatos = false;
                            List<rvSeriesTiempo.Serie> Ms = new List<rvSeriesTiempo.Serie>();
                            decimal sumCapTomas = 0;
                            // Supply capacity comes from every element feeding the demand. Any
                            // intake without data, or without an assignment limit, means supply is
                            // unlimited, so the comparison is skipped. Non-intake feeders are
                            // looked up as pumping rows, and their maximum flows are summed.
                            foreach (var Elem in Arcos)
                            {
                                if (Elem.CodTipoElem == eTipoElemento.TOMA)
                                {
                                    XD_DemandaToma tom = RD.proyecto.Escenario.XdTomas.FirstOrDefault(o => o.CodElemento == Elem.CodElemento);
                                    if (tom == null)
                                    {
                                        hayDatos = true;
                                        break;
                                    }
                                    if (!(tom.LimitaAsignacion))
                                    {
                                        hayDatos = true;
                                        break;
                                    }
                                    else
                                    {
                                        Ms.Add(new rvSeriesTiempo.Serie(tom.TipoDatoAsignacionToma.GetValueOrDefault(), eTipoValor.ASIGNACION, Elem.CodElemento));
                                    }
                                }
                                else
                                {
                                    XD_Bombeo bom = RD.proyecto.Escenario.XdBombeos.FirstOrDefault(o => o.CodElemento == Elem.CodElemento);
                                    sumCapTomas += (decimal)bom.CaudalMaximo;
                                }
                            }
                            // Compares the intakes' assignment series, passed together with the
                            // summed pumping capacity, as the larger side against the demand's
                            // gross series. A message means the supply cannot cover the demand.
                            if (!hayDatos)
                            {
                                List<rvSeriesTiempo.Serie> Md = new List<rvSeriesTiempo.Serie>();
                                Md.Add(new rvSeriesTiempo.Serie(demanda.TipoDemandaBruta.GetValueOrDefault(), eTipoValor.DEMANDABRUTA, DemandaCodElem));
                                if ((resultado = RD.rvST.ok_Compara2Series(Ms, Md, sumCapTomas)).Length > 0)
                                    mensaje.Add(TX.Verficandocapacidadtomas + ": " + resultado);
                            }
                        }
                    }
                }
                else
                {
                    // Si no es el mismo//
                    if (RD.elemento.CodTipoElem == eTipoElemento.TOMA)
                    {
                        // An intake without an XdTomas row is checked using a newly constructed
                        // row with default values and the intake's code.
                        var toma = RD.proyecto.Escenario.XdTomas.FirstOrDefault(o => o.CodElemento == RD.CodElemento);
                        if (toma == null)
                        {
                            toma = new XD_DemandaToma();
                            toma.CodElemento = RD.CodElemento;
                        }
                        if (toma.LimitaAsignacion)
                        {
                            // The assignment series of an intake is checked only if the intake
                            // limits its assignment.
                            if ((resultado = RD.OK_SerieValores(toma.TipoDatoAsignacionToma ?? eTipoDatoSerie.CTE, eTipoValor.ASIGNACION,
                                min: 0, max: null, null, tipo2: null)).Length > 0)
                                mensaje.Add(TX.Datostoma + ": " + resultado + ".");
                        }

                        // validación de suma de rendimiento por coeficiente y consumo

                        if (DemandaTipoElemento != eTipoElemento.NUDOCONSUMO)
                        {
                            decimal efAp = (decimal)demanda.CoefConsumoEfAplicacion;
                            decimal? efDist = toma.CoefRetornoEfDistribucion;
                            // The addition happens before ??, so a null distribution coefficient
                            // makes the whole sum 0 and nothing is reported. For example, 0.7 +
                            // 0.4 = 1.1 exceeds 1.0001 and is reported.
                            decimal eficiencias = efAp + efDist ?? 0;
                            if (eficiencias > 1.0001m)
                                mensaje.Add($"{TX.Sumacoefconsumoretornoincorrect}: {eficiencias} ");
                        }
                        // Validación de elemento de retorno   

                        if (toma.CodElemRetorno > 0)
                        {
                            // The return element is searched in the global Listas element list and
                            // must be a NUDORETORNO. If it is missing, or of another type, the
                            // element is marked fatal.
                            var elemRetorno = MiraRa.CSV.Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == toma.CodElemRetorno
                              && o.CodTipoElem == eTipoElemento.NUDORETORNO);
                            if (elemRetorno == null)
                            {
                                mensaje.Add(TX.Noexisteretornoasignado);
                                RD.IncidenciaFatalEncontrada = true;
                            }
                        }
                    }
                    else if (RD.elemento.CodTipoElem == eTipoElemento.ENTREGATRANSFERENCIA)
                    {
                        // A delivery or transfer needs a pumping row with its own code. Its
                        // aquifer action is checked against the origin node.
                        var datosBom = RD.proyecto.Escenario.XdBombeos.FirstOrDefault(o => o.CodElemento == RD.CodElemento);
                        if (datosBom == null)
                            mensaje.Add($"{TX.Elementobombeodemanda} {RD.CodElemento} ");
                        else
                        {
                            if ((resultado = RD.Ok_datoAccElemFiltracion((int)RD.elemento.NudoOrigen,
                                datosBom.CodAccionElemental)).Length > 0)
                                mensaje.Add(resultado);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mensaje.Add(TX.errornoidentificadovalidacion);
                mensaje.Add(ex.ToString());
            }

            return mensaje;
        }
    }

    /// <summary>
    /// Checks a reservoir: capacity, volume limits and targets, evaporation, the bathymetry curve
    /// and filtration. Only a missing reservoir row is fatal.
    /// </summary>
    private class rvEmbalse
    {
        internal List<string> RevisaEmbalse(RevisaDatos RD)
        {
            List<string> mensaje = new List<string>();
            string resultado = "";

            try
            {
                XDEmbalses embalse = RD.proyecto.Escenario.XdEmbalses.FirstOrDefault(o => o.CodElemento == RD.CodElemento);
                if (embalse != null)
                {
                    if (embalse.Capacidad > 0)
                    {
                        decimal Cap = (decimal)embalse.Capacidad;
                        // A null dead volume is written back as 0 on the project's reservoir
                        // object, so the check also fills in this value.
                        embalse.VolumenMuerto = embalse.VolumenMuerto ?? (double)(0m);
                        if (embalse.VolumenMuerto > embalse.Capacidad)
                            mensaje.Add(TX.Embalsemuertoencimacapacidad);

                        decimal Mue = (decimal)embalse.VolumenMuerto;
                        // A priority outside −10 to 10 gives only a warning, not an error.
                        if (embalse.Prioridad < -10 || embalse.Prioridad > 10)
                            mensaje.Add($" {TX.Aviso}. {TX.Numeroprioridadpuedealterarfuncionamientonormaloptimizacion}.");

                        var valBatiVol = (eTipoDatoSerie)(embalse.TipoVolumenInicial ?? eTipoDatoSerie.CTE);

                        // The initial volume must lie between 0 and the capacity, checked over one
                        // step.
                        if ((resultado = RD.OK_SerieValores(valBatiVol, eTipoValor.VOLUMENINICIALEMBALSE, 0, (decimal)embalse.Capacidad, 1, null)).Length > 0)
                            mensaje.Add($" \n\t {TX.Error}.{TX.Volumeninicial}: {resultado}");

                        // The maximum-volume series must have passed before maximum and minimum
                        // are compared. A failed maximum series switches that comparison off.
                        bool puedeEvaluarVoltVol = true;
                        if (embalse.DefVolumenMaximo == true)
                        {
                            valBatiVol = embalse.TipoVolumenMaximo == null ? eTipoDatoSerie.CTE : (eTipoDatoSerie)embalse.TipoVolumenMaximo;
                            if ((resultado = RD.OK_SerieValores(valBatiVol, eTipoValor.VOLUMENMAXIMOEMBALSE, Mue, Cap, null, null)).Length > 0)
                            {
                                mensaje.Add($" {TX.Error}. {TX.Volumenmaximo}: {resultado}");
                                puedeEvaluarVoltVol = false;
                            }
                        }
                        if (embalse.DefVolumenMinimo == true)
                        {
                            valBatiVol = embalse.TipoVolumenMinimo == null ? eTipoDatoSerie.CTE : (eTipoDatoSerie)embalse.TipoVolumenMinimo;
                            if ((resultado = RD.OK_SerieValores(valBatiVol, eTipoValor.VOLUMENMINIMOEMBALSE, Mue, Cap, null, null)).Length > 0)
                                mensaje.Add($" {TX.Error}. {TX.Volumenminimo}: {resultado}");
                            else
                            {
                                if (embalse.DefVolumenMaximo == true && puedeEvaluarVoltVol)
                                {
                                    // Checked in order: maximum above minimum, then the target
                                    // volumes nested between them. A failure at any stage skips
                                    // the stages after it.
                                    if ((resultado = RD.OK_Compara2series(embalse.TipoVolumenMaximo ?? eTipoDatoSerie.CTE, valBatiVol,
                                        eTipoValor.VOLUMENMAXIMOEMBALSE, eTipoValor.VOLUMENMINIMOEMBALSE)).Length > 0)
                                        mensaje.Add($" {TX.Error}. {TX.Volumenminimo}/{TX.Volumenmaximo}: {resultado}");
                                    else
                                    {
                                        if (embalse.VolumenesObjetivo > 0)
                                        {
                                            valBatiVol = embalse.TipoVolumenObjetivo ?? eTipoDatoSerie.CTE;
                                            // Each target volume i + 1 must be non-negative.
                                            // Target 1 is compared with the maximum, and later
                                            // targets with the next sub-series. The last target is
                                            // compared with the minimum. Example with three
                                            // targets: the pairs compared are maximum/1, 1/2 and
                                            // 3/minimum. With a single target, both the maximum
                                            // and the minimum comparisons apply to it.
                                            for (int i = 0; i < embalse.VolumenesObjetivo; i++)
                                            {
                                                if ((resultado = RD.OK_SerieValores(valBatiVol, eTipoValor.VOLUMENOBJETIVOEMBALSE, 0, null, null, i + 1)).Length > 0)
                                                    mensaje.Add($"t \n\t {TX.Error}. {TX.Volumenobjetivo} {i}: {resultado}");
                                                else
                                                {
                                                    if (i == 0)
                                                    {
                                                        if ((resultado = RD.OK_Compara2series(embalse.TipoVolumenMaximo ?? eTipoDatoSerie.CTE, valBatiVol,
                                                            eTipoValor.VOLUMENMAXIMOEMBALSE, eTipoValor.VOLUMENOBJETIVOEMBALSE, null, i + 1)).Length > 0)
                                                            mensaje.Add($" {TX.Error}. {TX.Volumenobjetivo} {i}/{TX.Volumenmaximo}: {resultado}");
                                                    }
                                                    else
                                                    {
                                                        if (i < embalse.VolumenesObjetivo - 1)
                                                        {
                                                            if ((resultado = RD.OK_Compara2series(valBatiVol, valBatiVol,
                                                                eTipoValor.VOLUMENOBJETIVOEMBALSE, eTipoValor.VOLUMENOBJETIVOEMBALSE, i, i + 1)).Length > 0)
                                                                mensaje.Add($"{TX.Error}. {TX.Volumenobjetivo} {i}/{TX.Volumenmaximo}: {resultado}");
                                                        }
                                                    }

                                                    if (i == embalse.VolumenesObjetivo - 1)
                                                    {
                                                        if ((resultado = RD.OK_Compara2series(valBatiVol, embalse.TipoVolumenMinimo ?? eTipoDatoSerie.CTE,
                                                            eTipoValor.VOLUMENOBJETIVOEMBALSE, eTipoValor.VOLUMENMINIMOEMBALSE, i + 1)).Length > 0)
                                                            mensaje.Add($"{TX.Error}. {TX.Volumenminimo} {i}/{TX.Volumenobjetivo} {i}: {resultado}");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The evaporation rate series must be non-negative when evaporation is
                        // enabled.
                        if (embalse.DefEvaporacion == true)
                        {
                            valBatiVol = (eTipoDatoSerie)(embalse.TipoEvaporacion ?? eTipoDatoSerie.CTE);
                            if ((resultado = RD.OK_SerieValores(valBatiVol, eTipoValor.TASAEVAPORACION, 0, null, null, null)).Length > 0)
                                mensaje.Add($" {TX.Error}. {TX.Tasaevaporacion}: {resultado}");
                        }
                        resultado = "";
                        // With rows sorted by volume, volumes must strictly increase while surface
                        // and cota must not decrease. sVol starts at −1, so a first volume of 0 is
                        // accepted. Example: volumes 0, 10, 10 report the repeated 10.
                        var Bati = RD.proyecto.Escenario.XD_EmbGeometrias.Where(o => o.CodElemento == RD.CodElemento).OrderBy(o => o.Volumen).ToList();
                        double sVol = -1, sSup = 0, sCot = 0;
                        foreach (var batime in Bati)
                        {
                            if (batime.Volumen <= sVol)
                                resultado += $"{TX.Serievolumencreciente}. {TX.revise} v={batime.Volumen} . ";
                            sVol = batime.Volumen;
                            if (batime.Superficie < sSup)
                                resultado += $"{TX.Seriesuperficiecreciente}. {TX.revise} s={batime.Superficie} . ";
                            sSup = batime.Superficie;
                            if (batime.Cota < sCot)
                                resultado += $"{TX.Seriecotacreciente}. {TX.revise} c={batime.Cota} . ";
                            sCot = batime.Cota;
                        }
                        // The curve must reach the capacity. With no geometry rows, sVol stays at
                        // −1 and this is always reported.
                        if (sVol < embalse.Capacidad)
                            resultado += TX.Datoscurvavolumennoalcanzacapacidad;

                        if (resultado.Length > 0) mensaje.Add($" {TX.Seriebatimetrias} ({Bati.Count} {TX.datos}): {resultado}");

                    }
                    else
                    {
                        mensaje.Add(TX.Embalsesincapacidadalmacenamiento);
                    }
                    resultado = "";
                    // With filtration on, coefficients A, B and C must be present. If an aquifer
                    // is named, its elemental action is checked too, and a null action makes the
                    // cast throw and reaches the catch.
                    if (embalse.DefFiltracion == true)
                    {
                        if (embalse.FiltracionCoeficienteA == null) resultado += $"{TX.Sindefinirparametrofiltraciones} A.";
                        if (embalse.FiltracionCoeficienteB == null) resultado += $"{TX.Sindefinirparametrofiltraciones} B.";
                        if (embalse.FiltracionCoeficienteC == null) resultado += $"{TX.Sindefinirparametrofiltraciones} C.";

                        if (embalse.CodAcuifero > 0)
                            resultado += RD.Ok_datoAccElemFiltracion((int)embalse.CodAcuifero, (int)embalse.CodAccionElemental);
                    }

                    if (resultado.Length > 0) mensaje.Add($"{TX.Fitraciones}: {resultado}");

                }
                else
                {
                    // A reservoir element with no XdEmbalses row is fatal, and nothing else is
                    // checked.
                    mensaje.Add($"{TX.Nodefinidodatospara} {TX.Embalse}{RD.elemento.NomElem}");
                    RD.IncidenciaFatalEncontrada = true;
                    return mensaje;
                }
            }
            catch (Exception ex)
            {
                mensaje.Add(TX.Informacioninsuficienteparavalidaciondatos);
                mensaje.Add(ex.ToString());
            }

            return mensaje;
        }
    }

    /// <summary>
    /// Checks alarm indicators and restriction limits using the global Listas tables. RD is set at
    /// the start of each call, not in a constructor.
    /// </summary>
    private class rvAlarmaRestriccion
    {
        private RevisaDatos RD { get; set; }

        internal List<string> RevisaAlarma(RevisaDatos r)
        {
            RD = r;
            List<string> mensaje = new List<string>();
            string resultado = "";

            try
            {
                int Elemento = RD.elemento.CodElemento;
                // The indicator is matched by CodIndicador equal to the element code. Without a
                // match, only the undefined-indicator message is returned.
                XDIndicAlarma indica = MiraRa.CSV.Listas.XDIndicadoresAlarma.FirstOrDefault(o => o.CodIndicador == Elemento);
                if (indica != null)
                {
                    eIATipoIndicador tipIndi = indica.TipoCalculo;

                    // A mixed indicator needs components in both groups, 0 and 1. A missing group
                    // is reported as A for group 0 and B for group 1.
                    if (tipIndi == eIATipoIndicador.MIXTO)
                    {
                        var ElemOperaComp = MiraRa.CSV.Listas.XDIAElementos
                          .Where(o => o.CodIndicador == Elemento &&
                          o.GrupoEnTipoMixto == 0).ToList();
                        if (!ElemOperaComp.Any()) mensaje.Add(TX.NoDefinidoElementosIndicador + " A");

                        ElemOperaComp = MiraRa.CSV.Listas.XDIAElementos.Where(o => o.CodIndicador == Elemento &&
                          o.GrupoEnTipoMixto == 1).ToList();
                        if (!ElemOperaComp.Any()) mensaje.Add(TX.NoDefinidoElementosIndicador + " B");
                    }

                    var ElemOpCo = MiraRa.CSV.Listas.XDIAElementos.Where(o => o.CodIndicador == Elemento).ToList();
                    if (ElemOpCo.Any())
                    {
                        foreach (var operaComp in ElemOpCo)
                        {
                            // Every component must name an existing element. Reservoirs, inflows
                            // and storage parameters are always accepted. Any other type must fall
                            // within the enum range from ACUIFEROCONTROLVOLUMEN to NODONUMERICO.
                            if (operaComp.CodElementoSuma > 0)
                            {
                                int aux2 = operaComp.CodElementoSuma;
                                XDElemento EI = MiraRa.CSV.Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == aux2);

                                if (EI != null)
                                {
                                    switch (EI.CodTipoElem)
                                    {
                                        case eTipoElemento.EMBALSE:
                                        case eTipoElemento.APORTACION:
                                        case eTipoElemento.PARALMACENAMIENTO:
                                            break;

                                        default:
                                            if (EI.CodTipoElem < eTipoElemento.ACUIFEROCONTROLVOLUMEN ||
                                            EI.CodTipoElem > eTipoElemento.NODONUMERICO)
                                            {
                                                mensaje.Add($"{TX.TipoElementoenIndicadorErroneo}: {RD.elemento.NomElem} --> {EI.NomElem} : {TX.Tipo} {EI.CodTipoElem}");
                                            }
                                            break;
                                    }

                                    // An inflow component must accumulate at least one month.
                                    if (EI.CodTipoElem == eTipoElemento.APORTACION &&
                                    operaComp.MesesAcumula < 1)
                                    {
                                        mensaje.Add($"{TX.FaltaMesesenIndicador}: {RD.elemento.NomElem} --> {EI.NomElem}");
                                    }
                                }
                                else mensaje.Add($"{TX.ElementoNoDefinidoIndicador}: {RD.elemento.NomElem} --> {aux2}");
                            }
                            else mensaje.Add(TX.ElementoNoDefinidoIndicador + ": " + RD.elemento.NomElem);
                        }
                    }
                    else
                    {
                        mensaje.Add($"{TX.NoDefinidoElementosIndicador}");
                    }
                }
                else
                {
                    mensaje.Add(TX.IndicadorSinDefinir);
                }
            }
            catch (Exception ex)
            {

                mensaje.Add(TX.ErrorinesperadorevisandoAlarma);
                mensaje.Add(ex.ToString());

            }

            return mensaje;
        }

        /// <summary>
        /// The restriction row is matched by CodCorreccion equal to the element code, and without a
        /// match nothing is reported. The indicator it names must exist. Non-mixed indicators also
        /// need a calculation type above 1 and at least one volume-coefficient row.
        /// </summary>
        internal List<string> RevisaRestriccion(RevisaDatos r)
        {
            RD = r;
            List<string> mensaje = new List<string>();
            string resultado = "";

            try
            {
                int Elemento = RD.elemento.CodElemento;
                XD_IARestricciones resInd = MiraRa.CSV.Listas.XDIARestricciones.FirstOrDefault(o => o.CodCorreccion == Elemento);
                if (resInd != null)
                {
                    XDIndicAlarma indica = MiraRa.CSV.Listas.XDIndicadoresAlarma.FirstOrDefault(o => o.CodIndicador == resInd.CodIndicador);
                    if (indica == null)
                    {
                        mensaje.Add($"{TX.NoDefinidoElementosIndicador} {TX.para} {RD.elemento.NomElem}");
                        return mensaje;
                    }

                    if ((int)resInd.Calculo <= 1 && indica.TipoCalculo != eIATipoIndicador.MIXTO)
                        mensaje.Add($"{TX.NoDefinidoTipoRestriccion} {TX.para} {RD.elemento.NomElem}");

                    var CorvedCodCorre = MiraRa.CSV.Listas.XDIAVolCoefs.Where(o => o.CodCorreccion == Elemento ).ToList();
                    if (!CorvedCodCorre.Any())
                    {
                        if (indica.TipoCalculo != eIATipoIndicador.MIXTO ) mensaje.Add(TX.SinDatosRestriccion + ": " + RD.elemento.NomElem);
                    }
                }
            }
            catch (Exception ex)
            {

                mensaje.Add(TX.ErrorinesperadorevisandoAlarma);
                mensaje.Add(ex.ToString());
            }

            return mensaje;
        }
    }

    /// <summary>
    /// Checks a reservoir intake by its intake cota, using the global Listas tables rather than the
    /// project.
    /// </summary>
    private class rvDatosTomaEmbalse
    {
        private RevisaDatos RD { get; set; }

        internal rvDatosTomaEmbalse(RevisaDatos aRD)
        {
            RD = aRD;
        }

        internal List<string> RevisaTomaEmbalse()
        {
            List<string> mensaje = new List<string>();

            try
            {
                var TE = Listas.XdTomasDeEmbalse.FirstOrDefault(o => o.CodElemento == RD.CodElemento);
                // The element is found only when the intake row exists. Without both the row and
                // the element, the no-data message is returned.
                XDElemento ETE = Listas.ListaElementos.FirstOrDefault(o => TE != null && o.CodElemento == TE.CodElemento);

                if (TE != null && ETE != null)
                {
                    // The intake's origin node must be a reservoir.
                    var Embalse = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == ETE.NudoOrigen);
                    if (Embalse != null && Embalse.CodTipoElem == eTipoElemento.EMBALSE)
                    {
                        // Geometry is sorted by cota, so the first and last rows give the lowest
                        // and highest cota. The intake cota Cota0 must lie between them, ends
                        // included.
                        var Batimetria = Listas.XD_EmbGeometrias.Where(o => o.CodElemento == Embalse.CodElemento)
                        .OrderBy(o => o.Cota).ToList();
                        if (Batimetria.Count > 0)
                        {
                            if (TE.Cota0 > Batimetria.Last().Cota || TE.Cota0 < Batimetria.First().Cota)
                            {
                                mensaje.Add(TX.CotaFueraRango);
                            }
                        }
                        else
                            mensaje.Add(TX.EmbalseSinBatimetria);
                    }
                    else
                        mensaje.Add(TX.TomaSinEmbalse);
                }
                else
                    mensaje.Add(TX.Sindatos);
            }
            catch (Exception)
            { }
            return mensaje;
        }
    }
    #endregion
}
