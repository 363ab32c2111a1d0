/*
 * Turns a state indicator into monthly volume allocations for a conduit and lowers its minimum
 * flow wherever delivery falls short of the allocation. Once per optimization run, NuevaOpt
 * carries over the volume delivered in the last period. ActualizaAsignaciones then looks up an
 * allocation per step from the month and the indicator state, which it does only for EstadoD
 * indicators. AsignaElementos passes the conduit to calculaAsignacionVolumenMinimoPeriodos, which
 * reads ValoresAsignar. So ActualizaAsignaciones must have filled that array first, or the read
 * fails on a null array.
 */
namespace aqtIteradores.ReglasOperacion
{
    using aqtDatos;

    using aqtOptimizador;

    using aqtRedFlujo;

    using aqtComunes;

    using MiraRa.CSV;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Definición de restricciones dependientes de indicadores.
    /// </summary>
    internal class RO_AsignacionesCalculos
    {
        private RO_Indicador MiIndicador { get; set; }
        private RO_IARestricciones MiAsignador { get; set; }
        internal RO_AsignacionesCalculos(RO_IARestricciones r)
        {
            this.MiAsignador = r;
            this.MiIndicador = r.MiIndicador;
            // Allocation rows are the monthly series rows whose element code equals the
            // restriction's correction code and whose data type is ASIGNACIONES; Cod2TipoDato
            // holds the state number.
            Asignaciones = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == MiAsignador.XD.CodCorreccion && o.TipoDato == eTipoValor.ASIGNACIONES).ToList();
            // The scale is forced to at least 1 so that the division by it below never divides by
            // zero.
            EscalaAcumulados = Math.Max(1, (int)MiIndicador.XD.EscalaCalculo);
            // Asignación en número de meses
            this.MesesOpt = MiIndicador.TamOptimizacion / Fechas.pasosEnMes() + 1;
            this.VolumenPasosOpt = new float[MiIndicador.TamOptimizacion];
            this.nPeriodosTratar = MesesOpt / EscalaAcumulados + 1;
            this.VolumenEntregado = new float[nPeriodosTratar];
            this.VolumenAsignado = new float[MiIndicador.TamOptimizacion];
        }
        /// <summary>
        /// Holds the allocated volume at the steps that close a month and zero at every other step.
        /// </summary>
        internal float[] VolumenAsignado { get; set; }

        /// <summary>
        /// Número de meses acumulado en los periodos de asignación.
        /// </summary>
        private int EscalaAcumulados { get; set; }
        private float[] VolumenPasosOpt { get; set; }
        /// <summary>
        /// Volumen a entregar acumulado en el periodo en el que está asignado. Puede ser positivo o negativo.
        /// </summary>
        private float[] VolumenEntregado { get; set; }
        /// <summary>
        /// Valor inicial del periodo con la optimización.
        /// </summary>
        /// <remarks>
        /// Valor erroneo porque le llegan los índices fijos.
        /// </remarks>
        private float VolumenEntregado0 { get; set; }
        private int MesesOpt { get; set; }
        private int nPeriodosTratar { get; set; }
        private int nPeriodosUsados { get; set; }
        private List<XDSeriesMensualMedio> Asignaciones { get; set; }

        /// <summary>
        /// Valores a asignar en cada paso de la optimización.
        /// </summary>
        internal double?[] ValoresAsignar { get; set; }

        /// <summary>
        /// Previo a las optimizaciones previas.
        /// </summary>
        internal void NuevaOpt()
        {
            // The last period slot from the previous calculation becomes the starting delivered
            // volume for the new run. It is reset to 0 when the month has rolled over and the
            // month just left is one of the indicator's calculation months.
            VolumenEntregado0 = VolumenEntregado[nPeriodosTratar - 1];

            // Al principio del segundo año puede no estar asignado.
            int[] m = MiIndicador.XD.MesesCalculo();
            if (m != null)
            {
                int mesAnt = aqtOptimizador.Fechas.fecha_mes(-1);
                int mesAct = aqtOptimizador.Fechas.fecha_mes(0);
                // Ha avanzado el mes y no se había asignado
                if (mesAct != mesAnt && m.Any(o => o == mesAnt))
                {
                    VolumenEntregado0 = 0;
                }
            }
        }

        /// <summary>
        /// Obtiene los valores de asignación.
        /// </summary>
        /// <param name="estados"> Estado h en cada periodo de asignación. </param>
        internal void ActualizaAsignaciones(int[] estados)
        {
            int n = MiIndicador.TamOptimizacion;
            switch (MiIndicador.XD.TipoCalculo)
            {
                case eIATipoIndicador.EstadoH:
                case eIATipoIndicador.EstadoE:
                    break;
                case eIATipoIndicador.EstadoD:
                    // Only EstadoD indicators fill the allocations. For each step, the row for
                    // that step's month and the state given in estados[i] supplies the value, and
                    // null is stored when no row exists, which later skips that month.
                    ValoresAsignar = new double?[n];
                    for (int i = 0; i < n; i++)
                    {
                        int mes = Fechas.fecha_mes(i);
                        XDSeriesMensualMedio a = Asignaciones.FirstOrDefault(o => o.Mes == mes && o.Cod2TipoDato == estados[i]);
                        if (a == null)
                            ValoresAsignar[i] = null;
                        else
                            ValoresAsignar[i] = a.Valor;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary> Actualiza los elementos y sus asignaciones.
        /// </summary>
        /// <remarks>
        /// Las asignaciones están previstas para más tipos de elementos, solo se ha implementado para las
        /// conducciones y porcentaje de asignación a elementos.
        /// </remarks>
        /// <param name="elem">
        /// Conducción a limitar.
        /// </param>
        internal void AsignaElementos(ElementosAplica elem)
        {
            // Only the minimum-flow change action is handled; every other action leaves the
            // element untouched.
            switch (elem.Accion)
            {
                case eIAAplicaReglaOperacion.CamabiaQMin:
                    calculaAsignacionVolumenMinimoPeriodos(elem, MiIndicador.miRF);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Cambia el caudal mínimo para conseguir la asignación en el periodo.
        /// </summary>
        /// <remarks>
        /// Se estima un 10% mayor.
        /// </remarks>
        /// <param name="elem"></param>
        /// <param name="aRF"></param>
        internal void calculaAsignacionVolumenMinimoPeriodos(ElementosAplica elem, redflujo aRF)
        {
            // Se puede estudiar la iteración.
            if (elem.tipoElem != 50) return;

            Ook aOOK = aRF.OOK;
            int pasos = Fechas.opt_num_pasos; ;
            // Modifica el caudal mínimo
            rfConduccion dato = aRF.get_Conduccion(elem.IdRF);
            // The allocated volumes are cleared and each step's outflow is read from the conduit,
            // so allocation is compared against the flow the current optimization actually
            // produced.
            for (int i = 0; i < Fechas.opt_num_pasos; i++)
            {
                VolumenAsignado[i] = 0;
                VolumenPasosOpt[i] = (float)dato.get_Qsale(i);
            }
            for (int i = 0; i < nPeriodosTratar; i++) VolumenEntregado[i] = 0;

            // El volumen entregado en el primer periodo puede tener volumen entregado extraordinario 
            // si se ha superado el volumen de entrega esta semana.
            VolumenEntregado[0] = VolumenEntregado0;
            for (int i = 1; i < nPeriodosTratar; i++) VolumenEntregado[i] = 0;

            float[] volumenAsignar = new float[nPeriodosTratar];
            float[] reduccion = new float[nPeriodosTratar];
            bool[] cumple = new bool[nPeriodosTratar];
            for (int i = 0; i < nPeriodosTratar; i++) cumple[i] = true;
            int[] mesesAsignacion = new int[nPeriodosTratar];
            int pasoMes = Fechas.fecha_mes(0);
            int nAsignaciones = 0;

            // Each step's outflow is added to the current period. When the month changes, or on
            // the last step, the allocation for that step is checked against what the period has
            // delivered. For example, an allocation of 10 against 7 delivered marks the period as
            // failing with a shortfall of 3. The period index advances only on a real month
            // change, so the final step does not open an empty period.
            for (int i = 0, mesAnt = pasoMes; i < pasos; i++)
            {
                int mesSiguiente = Fechas.fecha_mes(i);
                if (mesSiguiente != mesAnt || i == pasos - 1)
                {
                    // Cambio de mes. No calcula el primer mes de la simulación porque entra cuando se calculan los índices.
                    if (ValoresAsignar[i] != null)
                    {
                        VolumenAsignado[i] = (float)ValoresAsignar[i];
                        volumenAsignar[nAsignaciones] = (float)ValoresAsignar[i];
                        mesesAsignacion[nAsignaciones] = mesAnt;
                        if (volumenAsignar[nAsignaciones] > VolumenEntregado[nAsignaciones])
                        {
                            cumple[nAsignaciones] = false;
                            reduccion[nAsignaciones] = volumenAsignar[nAsignaciones] - VolumenEntregado[nAsignaciones];
                        }
                        else
                            cumple[nAsignaciones] = true;

                        // Pasa al siguiente periodo
                        if (mesSiguiente != mesAnt)
                        {
                            VolumenEntregado[nAsignaciones] = 0;
                            nAsignaciones++;
                        }
                    }
                    mesAnt = mesSiguiente;
                }
                VolumenEntregado[nAsignaciones] += VolumenPasosOpt[i];
            }
            // The last period is counted even when it was not closed by a month change.
            nPeriodosUsados = nAsignaciones + 1;

            // The flag becomes true as soon as any used period misses its allocation, and only
            // then is the minimum flow changed.
            bool cumpleTodo = false;
            for (int i = 0; i < nPeriodosUsados; i++)
            {
                if (cumple[i] == false)
                {
                    cumpleTodo = true;
                    break;
                }
            }

            if (cumpleTodo)  // proceso de control


            {

                // Reducción del caudal mínimo.
                for (int i = 0, mesAnt = pasoMes, j = 0; i < Fechas.opt_num_pasos; i++)
                {
                    int mesSiguiente = Fechas.fecha_mes(i);
                    if (mesSiguiente != mesAnt)
                    {
                        if (mesAnt == mesesAsignacion[j]) j++;
                        mesAnt = mesSiguiente;
                    }
                    if (mesAnt == mesesAsignacion[j])
                    {
                        if (!cumple[j])
                        {
                            int pasosDelMes = Fechas.PasosRestoMes(i);
                            // The shortfall is spread over the steps left in the month and raised
                            // by 10%; for example, a shortfall of 3 with 4 steps left gives 3/4 ×
                            // 1.1 = 0.825 at each step.
                            float valorCambioQMin = reduccion[j] / pasosDelMes * 1.1f;
                            dato.def_ReduccionCaudalMinimo(i, valorCambioQMin);
                        }
                    }
                }
            }
        }
    }
}
