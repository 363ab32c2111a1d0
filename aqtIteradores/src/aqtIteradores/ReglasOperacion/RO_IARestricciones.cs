/*
 * Turns an indicator volume into a scaling coefficient for each optimization step and applies it
 * to the elements that a correction rule targets. For slope and monthly stored-volume indicators,
 * actualiza reads the rule's volume-coefficient points, chooses them by calculation type, and
 * either interpolates between them or takes a step value, carrying the previous coefficient
 * forward on steps that have no points. It then scales intake or demand allocations, conduit
 * capacities, minimum-flow reductions, annual maximum-flow factors or hydropower targets in the
 * flow network. For the priority-supplied-demand indicator it hands the work to
 * RO_AsignacionesCalculos. ElementosAplica records each target element and the action chosen for
 * it.
 */
using aqtComunes;
using aqtIteradores.Datos;
using aqtOptimizador;
using aqtRedFlujo;
using MiraRa.CSV;

namespace aqtIteradores.ReglasOperacion
{
    public class RO_IARestricciones
    {
        public float[] coeficiente; //Coef para aplicar en el paso de tiempo
        public float[] coeficiente0; //Coef para aplicar en el paso de tiempo de la iteración N-1 para evitar oscilaciones
        /// <summary>
        /// The indicator that decides which branch actualiza takes.
        /// </summary>
        internal RO_Indicador MiIndicador { get; set; } = null;
        /// <summary>
        /// The elements the coefficient is applied to, filled after construction.
        /// </summary>
        public List<ElementosAplica> aplicaA; 
        public XD_IARestricciones XD { get; set; }
        /// <summary>
        /// Selects how curve points are chosen and whether they are interpolated; the comment
        /// inside actualiza lists the values.
        /// </summary>
        public int tipoRO { get => (int)XD.Calculo; }
        private int TamOptimizacion;
        internal RO_AsignacionesCalculos CalculoAsignaciones {get;set;}
        /// <summary>
        /// Clases de volumen - coeficiente para aplicar en relación al indicador
        /// </summary>
        public List<XD_IAVolCoef> XDVolumenCoeficiente { get; set; }

        /// <summary>
        /// Returns the allocated volume at index i; the constructor creates CalculoAsignaciones
        /// only for the priority-supplied-demand indicator.
        /// </summary>
        public float AsignacionD(int i)
        {
            return CalculoAsignaciones.VolumenAsignado[i];
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RO_IARestricciones(XD_IARestricciones R, RO_Indicador r)
        {

            XD = R;
            MiIndicador = r;
            aplicaA = new();
            // The points are sorted by ascending volume, and the search in actualiza depends on
            // that: it stops at the first point above the current volume.
            XDVolumenCoeficiente = Listas.XDIAVolCoefs.FindAll(o => o.CodCorreccion == XD.CodCorreccion).OrderBy(o=>o.Volumen).ToList();
            TamOptimizacion = Fechas.opt_num_pasos;
            if (MiIndicador.XD.TipoCalculo == eIATipoIndicador.DemandaAbastecidaPorPrioridad)
            {
                CalculoAsignaciones = new RO_AsignacionesCalculos(this);
                
            }

        }

        /// <summary>
        /// Lee los datos de un indicador y actualiza la restricción para su uso en la siguiente iteración.
        /// </summary>
        public void actualiza(aqtOptimizador.Datos aD, redflujo aRF, sim1cuenca miSim, int iter, float[] V)
        {
            // V gives one volume per step, matched to the step index i.
            try
            {
                switch (MiIndicador.XD.TipoCalculo)
                {
                    case eIATipoIndicador.Pendiente:
                    case eIATipoIndicador.RHS_VolEmbasadoMes:
                        for (int i = 0; i < TamOptimizacion ; i++)
                        {
                            int mes = Fechas.fecha_mes(i);
                            bool es1demes = Fechas.es1demes(i);
                            // Types 1 to 3 get points only on the first step of a month, and types
                            // 2 and 3 keep only that month's points; types 4 and 5 get points on
                            // every step. On a step with no points, the coefficient is carried
                            // forward.
                            List<XD_IAVolCoef> xdVC = new();
                            //1 interanual
                            //2 mensual-sencillo
                            //3 mensual compleja
                            //4 trimestral-sencillo
                            //5 trimestral-complejo
                            switch (tipoRO)
                            {
                                case 1:
                                    if (es1demes) xdVC = XDVolumenCoeficiente;
                                    break;
                                case 2:
                                case 3:
                                    if (es1demes) xdVC= XDVolumenCoeficiente.FindAll(x =>x.Mes==mes );
                                    break;
                                case 4:
                                    xdVC = XDVolumenCoeficiente;
                                    break;
                                case 5:
                                    xdVC = XDVolumenCoeficiente.FindAll(x => x.Mes == mes);
                                    break;
                                default:
                                    xdVC = XDVolumenCoeficiente;
                                    break;
                            }
                            if (xdVC.Count > 0)
                            {
                                // The segment starts at volume 0 with coefficient 0, so a volume
                                // below the first point is interpolated from the origin. Example:
                                // first point (10, 0.5) and V=5 give 0.25.
                                float v1 = 0, ct1 = 0;
                                float v0 = 0;
                                float coef0 = 1;

                                for (int pos = 0; pos < xdVC.Count; pos++)
                                {
                                    v0 = (float)xdVC[pos].Volumen;
                                    coef0 = (float)xdVC[pos].Coeficiente;

                                    // At the first point above V, interpolating types take the
                                    // straight-line value between the previous and current points;
                                    // types 4 and 5 take the point's coefficient as a step.
                                    // Example: points (10,0.5) and (30,1.0) with V=20 give
                                    // 0.5+10*0.5/20 = 0.75.
                                    if (v0 > V[i])
                                    {
                                        if (tipoRO < 4 || tipoRO > 5)
                                        {
                                            // If two points share a volume, the point's
                                            // coefficient is used, which avoids dividing by zero.
                                            if (Math.Abs(v0 - v1) <= 1e-4) coeficiente[i] = coef0;
                                            else coeficiente[i] = ct1 + (V[i] - v1) * (coef0 - ct1) / (v0 - v1);
                                        }
                                        else coeficiente[i] = coef0;
                                        break;
                                    }
                                    else if (pos == xdVC.Count - 1)
                                    {
                                        // When V is at or above every point, interpolating types
                                        // extend the last segment and clamp the result to between
                                        // 0 and 1; types 4 and 5 use 1.
                                        if (tipoRO <4 || tipoRO > 5)
                                        {
                                            if (Math.Abs(v0 - v1) <= 1e-4) coeficiente[i] = coef0;
                                            else coeficiente[i] = Math.Min(1, Math.Max(0, ct1 + (V[i] - v1) * (coef0 - ct1) / (v0 - v1)));
                                        }
                                        else coeficiente[i] = 1;
                                    }

                                    v1 = v0;
                                    ct1 = coef0;
                                }
                                // From the fourth iteration on, types 4 and 5 average the new
                                // coefficient with the last one.
                                if (iter > 2 && (tipoRO == 4 || tipoRO == 5))
                                {

                                    coeficiente[i] = (coeficiente[i] + coeficiente0[i]) / 2;
                                }
                            }
                            else
                            {
                                // Repeats the previous step's coefficient; step 0 takes it from
                                // index opt_num_pasos_salto-1.
                                if (i > 0)
                                {
                                    coeficiente[i] = coeficiente[i - 1];
                                }
                                else
                                {
                                    coeficiente[0] = coeficiente[Fechas.opt_num_pasos_salto - 1];
                                }
                            }
                            float valor;
                            // The coefficient is always stored for the next iteration, even when
                            // the check below skips applying it.
                            valor = coeficiente0[i] = coeficiente[i];
                            if(Comm.CodPrograma != 1 || OpcionesEspeciales.UsoROenOpt)//En SS, en el optimizador, en assembly, sólo se recoge la información
                            {
                                Ook OOK = aRF.OOK;
                                foreach (ElementosAplica ele in aplicaA)
                                {
                                    try
                                    {
                                        switch (ele.tipoElem)
                                        {
                                            // Type 40 works on an intake found by element code
                                            // among the demand's surface intakes.
                                            case 40:
                                                rfDemanda rfDem = aRF.get_Demanda(ele.IdRF);
                                                aqtDemanda miDem = aD.misDemandas[ele.IdRF];
                                                int posDem = miDem.misTomasSup.FindIndex(x => x.CodElemento == ele.CodElem);
                                                if (ele.Accion == eIAAplicaReglaOperacion.LimQMaxDotacionRestriccionRO)
                                                {
                                                    // Scales the intake's QMax for this step; any other
                                                    // action sets coefRed on that element's annual
                                                    // maximum-flow iterator instead.
                                                    float q0 = aD.misTomas.FirstOrDefault(o => o.CodElemento == ele.CodElem).QMax[i];
                                                    rfDem.def_DotacionToma(posDem, i, q0 * valor);
                                                }
                                                else
                                                {
                                                    it_qMaxAnual miQ = miSim.misQMaxAnu.Find(x => x.CodElemento == ele.CodElem);
                                                    if (miQ != null) miQ.coefRed = valor;
                                                }
                                                break;
                                            case 30:
                                                rfDemanda rfDem30 = aRF.get_Demanda(ele.IdRF);
                                                // Type 30 scales the demand's gross demand series,
                                                // read with its own source type, for this step and
                                                // sets it as the allocation.
                                                float[] serieDot = aD.get_serie(ele.CodElem, TamOptimizacion, 216, aD.misDemandas[ele.IdRF].XD.TipoDemandaBruta);
                                                float q0Dot = valor * serieDot[i];
                                                rfDem30.def_dotacion(i, q0Dot);
                                                break;
                                            case 50:
                                            case 51:
                                            case 52:
                                            case 53:
                                            case 54:
                                                aqtConduccion miCon = aD.misConducciones.FirstOrDefault(o => o.CodElemento == ele.CodElem);
                                                rfConduccion rfCon = aRF.get_Conduccion(ele.IdRF);
                                                XDConduccion xdConduccion = Listas.XdConducciones.FirstOrDefault(o => o.CodElemento == ele.CodElem);

                                                // Conduit actions can combine: LimQMaxYReduccionQMin
                                                // sets both the scaled step capacity and the annual
                                                // reduction factor.
                                                if (ele.Accion == eIAAplicaReglaOperacion.LimQMaxRestriccionRO || ele.Accion == eIAAplicaReglaOperacion.LimQMaxYReduccionQMinRestriccionRO)
                                                {
                                                    // The capacity base is the series chosen by the
                                                    // conduit's TipoCapacidad.
                                                    float[] serieTipoCapacidad = aD.get_serie(ele.CodElem, TamOptimizacion, 219, xdConduccion.TipoCapacidad);
                                                    float q0TipoCapacidad = valor * serieTipoCapacidad[i];
                                                    rfCon.def_CaudalMaximo(i, q0TipoCapacidad);
                                                }
                                                if (ele.Accion == eIAAplicaReglaOperacion.ReduceQMaxAnualRestriccionRO || ele.Accion == eIAAplicaReglaOperacion.LimQMaxYReduccionQMinRestriccionRO)
                                                {
                                                    it_qMaxAnual miQ = miSim.misQMaxAnu.Find(x => x.CodElemento == miCon.CodElemento);
                                                    if (miQ != null) miQ.coefRed = valor;
                                                }
                                                // Reduces the minimum flow by the coefficient; if
                                                // the conduit or its QMin cannot be found, a message
                                                // is written and the step continues.
                                                if (ele.Accion == eIAAplicaReglaOperacion.LimQMaxDotacionRestriccionRO)
                                                {
                                                    if (miCon != null && miCon.QMin != null)
                                                    {
                                                        float q0QMin = valor * miCon.QMin[i];
                                                        rfCon.def_ReduccionCaudalMinimo(i, q0QMin);
                                                    }
                                                    else
                                                    {
                                                        miConsola.WriteLine($"Error: se ha definido restricción sobre caudal mínimo no definido. Conducción: {miCon?.DatElem.NomElem ?? ele.CodElem.ToString()}");
                                                    }
                                                }
                                                break;
                                            case 80://Central hidroeléctrica
                                                rfCHidro rfCH = aRF.get_CH (ele.IdRF);
                                                if (rfCH != null)
                                                {
                                                    aqtAprHidro aqtCH = aD.misCH[ele.IdaqtDat];
                                                    if (aqtCH != null) //no debería ser null
                                                    {
                                                        // The step's target flow is scaled by the
                                                        // coefficient; the lookup uses IdaqtDat, not IdRF.
                                                        float qObj0 = aqtCH.QObj[i];
                                                        rfCH.def_QObj(qObj0 * valor, i);
                                                    }
                                                }
                                                break;

                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure on one element is logged and rethrown with its
                                        // code, and the outer catch then adds the correction code,
                                        // its name and the date.
                                        miConsola.WriteLine($"{Comm.msg(149)} {ele.CodElem}");
                                        throw new Exception($"{Comm.msg(149)} {ele.CodElem}");
                                    }
                                }
                            }
                        }
                        break;
                    case eIATipoIndicador.DemandaAbastecidaPorPrioridad:
                        // Updates the allocations from the paired indicator's final state before
                        // assigning them to each element.
                        CalculoAsignaciones.ActualizaAsignaciones(MiIndicador.IndicadorDoble.EstadoFinal);

                        foreach (ElementosAplica ele in aplicaA)
                        {
                            CalculoAsignaciones.AsignaElementos(ele);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                string msg0 = $"{Comm.msg(148)} {XD.CodCorreccion}.{Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == XD.CodCorreccion).NomElem}" +
                    $"{Textos.TX.Fecha}{Fechas.fecha_i.ToString()}\n{ex.ToString()}";
                miConsola.WriteLine(msg0);
                throw new Exception(msg0);
            }
        }
    }
    /// <summary>
    /// The action stored depends on the element type; for type 50 it is the caller's action, so
    /// conduit actions are passed in as numbers.
    /// </summary>
    public struct ElementosAplica {
        public eIAAplicaReglaOperacion Accion { get; set; }
        public int CodElem;
        public int IdRF;
        public int IdaqtDat;
        public int CodDem;
        public int tipoElem;

        /// <param name="aCodElem">Código de elemento</param>
        /// <param name="aCodTipoElem">Tipo de elemento (Punto de control se traduce en Conducción)</param>
        /// <param name="aAccion">Acción solicitada del ajuste del indicador</param>
        /// <param name="aCrf">Código en la RF o... (depende)</param>
        /// <param name="aCdat">Código en aqtDatos o...(depende)</param>
        /// <param name="aCodD">Código en aqtDatos de la demanda cuando el elemento aplica sobre una toma, que puede ser una parcela</param>
        public ElementosAplica(int aCodElem, int aCodTipoElem, int aAccion, int aCrf = -1, int aCdat = -1, int aCodD = -1)
        {
            // Resets every field to its default before assigning, as a struct constructor must
            // assign all fields.
            this = new ElementosAplica();
            CodElem = aCodElem;
            tipoElem = aCodTipoElem;
            // Types 30 and 80 get a fixed action. Other types map 0 and 1 to the intake and
            // instantaneous-flow actions, and any other value keeps the enum's default.
            if (tipoElem==50) Accion=(eIAAplicaReglaOperacion) aAccion;
            else if (tipoElem == 30) Accion = eIAAplicaReglaOperacion.ReduceDotacion;
            else if (tipoElem == 80) Accion = eIAAplicaReglaOperacion.AumentoQObjetivoPH;
            else if (aAccion == 0) Accion=eIAAplicaReglaOperacion.LimDotacionTomaRestriccionRO;
            else if (aAccion == 1) Accion=eIAAplicaReglaOperacion.ReduceQMaxInstantaneoRestriccionRO;            
            IdRF = aCrf;
            IdaqtDat = aCdat;
            CodDem = aCodD;
        }
    }
}
