/*
 * Holds the data of water demands and of their surface intakes, and works out agricultural demand
 * series. DefDemandaAgricola takes a gross series when one is given. Otherwise it builds the gross
 * series from the net series through the application efficiency and the mean distribution
 * coefficient of the intakes, and it keeps net, plot and gross as separate arrays. aqtToma holds
 * one intake's priority, return coefficient and maximum allocation, and passes the scaled maxima
 * to the rfDemanda network object at the intake index.
 */
using aqtOptimizador;
using aqtComunes;
using System;
using System.Collections.Generic;
using System.Linq;
using aqtRedFlujo;
using static aqtComunes.Comm;
using MiraRa.CSV;

namespace aqtIteradores.Datos
{
    /// <summary>
    /// nieve no tiene Tomas de agua superf
    /// </summary>
    public class aqtDemanda : Elemento
    {
        public aqtDemanda(XDElemento e, XDDemanda xdDem) : base(e)
        {
            misTomasSup = new List<aqtToma>();
			XD = xdDem;
			// The soil balance model is created only for elements of type Demanda with
			// SimulaModeloBalanceSuelo set to true.
			if (e.CodTipoElem == eTipoElemento.Demanda && xdDem.SimulaModeloBalanceSuelo== true) MiModeloBalance = new ModeloBalanceSuelo(this);
		}
        /// <summary>
        /// false demanda bruta, true demanda neta, de entrada,en principio todas brutas
        /// </summary>
		public bool DemandaNeta { get; set; } = false;
		public XDDemanda XD { get; set; }
        public int AcuiferoRecargaAccElem { get { return XD.AcuiferoRecargaAccElem ?? 0; } }
        public List<XDElemento> xdElemBombeos { get; set; }
        public List<XD_Bombeo> xdElemBombeosDatos { get; set; }
        public rfDemanda RF { get; set; }
        public int nTomasSup;
        public int nTomasSub; // en real
        public int nRetSup;
        public int nFilt;
        public List<aqtToma> misTomasSup;
        public int reglaOperacion;
        public List<XD_CoducDemNiveles> Niveles { get; internal set; }
        /// <summary>
        /// Definición de demandas agrarias, se conocen dos de entre bruta, neta parcelaria y neta neta (de entrada)
        /// En caso de que se conozcan más de dos, elige las dos siguientes de las que tenga... Pero es muy recomendable solo dos
        /// Las necesarias para calcular las tres, neta parcelaria, bruta y neta (de entrada).
        /// Si solo se conoce una, deberá llamare a esta función con bruta como segundo argumento
        /// "Bruta" es la calculada en base a una demanda ficticia (de la que se da la neta) con la eficiencia de aplicación y los retornos.
        /// En aforo2016 y superiores, "Bruta" y "Neta" indican, "neta" la ficticia de entrada, para sacar luego la real dividiendo por la eficiencia de aplicación, y "bruta" la ficticia igual a la real multiplicada por el coeficitente de retorno
        /// </summary>
        /// <param name="d"></param>
        public float[] V_DemandaNeta;
        public float[] V_DemandaParcela;
        public float[] V_DemandaBruta;
        /// <summary>
        /// En repeticiones, aquí se está en el segundo paso
        /// No se hace distinción en caso de que haya de consumo neto en bloque
        /// </summary>
        /// <returns></returns>
        internal float[] DefDemandaAgricola(aqtOptimizador.Datos d)
        {
            int n = Fechas.opt_num_pasos;
            float[] V_demanda = null;
            // The gross series is read only when a gross data type is set; otherwise V_demanda
            // stays null.
            if (XD.TipoDemandaBruta > 0)
            {
                V_demanda = d.get_serie(this.CodElemento, n, 216, XD.TipoDemandaBruta);
            }
            V_DemandaBruta = new float[n];
            bool hayDemandaBruta = false;
            if (V_demanda != null)
            {
                for (int i = 0; i< n; i++) V_DemandaBruta[i]=V_demanda[i];
                // When a gross series is given, it is the result as it stands, and the net series
                // only fills V_DemandaNeta and V_DemandaParcela.
                hayDemandaBruta = true;
            }
            if(XD.TipoDatoConsumoNeto > 0) {
                V_DemandaNeta=d.get_serie(this.CodElemento, n, 221,XD.TipoDatoConsumoNeto);
                V_DemandaParcela = new float[n];
                // Se cumplirán los signos, porque signo() vetará el negativo
                if (V_DemandaNeta != null)
                {
                    float efAplica = (float)XD.CoefConsumoEfAplicacion;
                    // The plot demand is net divided by the application efficiency, so an
                    // efficiency below 0.0001 stops the calculation with an exception.
                    if (efAplica < 0.0001f) throw new Exception("Dato eficiencia no válido");
                    for (int i = 0; i < n; i++) V_DemandaParcela[i] = V_DemandaNeta[i] / efAplica;
                    if (!hayDemandaBruta) {
                        // The gross series is the plot demand divided by the mean distribution
                        // coefficient of the intakes, where a null coefficient counts as 1 and a
                        // mean outside (0.0001, 1] becomes 1. For example, a net of 8 with an
                        // efficiency of 0.8 gives a plot demand of 10. With intakes at 0.5 and 1.0
                        // the mean is 0.75, which gives a gross of 13.33.
                        float s = 0.0f; foreach (var o in misTomasSup) s += (float)  (o.XD.CoefRetornoEfDistribucion ?? 1) ; if (misTomasSup.Count > 0) s /= misTomasSup.Count; if (s < 0.0001f || s > 1) s = 1;
                        V_demanda = new float[n]; for (int i = 0; i < n; i++) V_demanda[i]= V_DemandaParcela[i] / s;
                    }
                }
            }
			// Copies the gross series built from the net series into V_DemandaBruta.
			if (V_demanda != null && !hayDemandaBruta) { for (int i = 0; i < n; i++) V_DemandaBruta[i]=V_demanda[i];}

            // With neither series present, the result is an all-zero array of opt_num_pasos steps.
            return V_DemandaBruta;
        }
        public ModeloBalanceSuelo MiModeloBalance { get; set; }
    }
    public class aqtToma: Elemento
    {
        private int _nPri;
        public aqtToma(XDElemento e, XDElemento d): base(e)
        {
            miDemanda = d;
        }
        public XD_DemandaToma XD { get; set; }
        private XDElemento miDemanda { get; set; }
        public int nPri
        {
            get
            {
                return _nPri;
            }
            set
            {
                // A priority above 100 only writes a warning to the console; the value is stored
                // anyway.
                if (value > 100) miConsola.WriteLine(Comm.msg(173) + " " + Comm.msg(76) + CodElemento.ToString() + Comm.msg(172) + " " + value.ToString());
                _nPri = value;
            }
        }
        public float coefRet
        {
            get
            {
                // For intakes of a Demanda, the stored value is a distribution efficiency and is
                // turned into a return share of 1 minus it, floored at 0. So 0.7 gives 0.3 and 1.2
                // gives 0. For other element types the value is returned as stored, and reading
                // .Value throws if it is null.
                if (miDemanda.CodTipoElem == eTipoElemento.Demanda)
                {
                    // aparece como distribución, para que este invertida se la va a llamar retorno
                    return Math.Max(0.0f, 1.0f-(float)XD.CoefRetornoEfDistribucion.Value);
                }else return (float)XD.CoefRetornoEfDistribucion.Value;
            }
        }
        public int codRet { get; set; } = -1;
        public int reglaOperacion;
        public int reglaOperacionAplicaA;
        public rfDemanda miRF { get; set; }
        public int iTomaDemanda { get; set; }
        /// <summary>
        /// Para que pueda haber cambio de unidades, diarias y anuales, el valor se guarda cada vez que se llama a la optimización en float[]
        /// Antes había XDElemento here, y se buscaba allí en cada iterador, pero en la versión nueva se quita aquella variable, el XD ya se limpia en la memoria porque es un TemporalList, y hay que usar la instancia directa de la optimización, QMax
        /// </summary>
        public float[] QMax { get; set; }
        /// <summary>
        /// Install path al cambiar los meses
        /// </summary>
        /// <param name="factores"></param>
        public void revisaQmax(float[] factores)
        {
            // Loops over opt_num_pasos steps, so QMax and factores both need at least that many
            // entries. Each step's allocation for intake iTomaDemanda is QMax[i] times
            // factores[i].
            int n = aqtOptimizador.Fechas.opt_num_pasos;
            for (int i = 0; i < n; i++)
            {
                float Q = QMax[i] * factores[i];
                miRF.def_DotacionToma(iTomaDemanda, i, Q);
            }
        }
    }
}
