/*
 * Holds the data of one conduit in the flow network and passes its limits to the rfConduccion
 * instance in miRF. The maximum flow comes from QMax scaled by monthly factors. The minimum flow
 * comes from a nodal series and is stored in QMin so single steps can be corrected later. The
 * element type reported depends on the filtration and aquifer connection flags.
 */
using System.Collections.Generic;
using aqtOptimizador;
using aqtRedFlujo;
using MiraRa.CSV;

namespace aqtIteradores.Datos
{
    /// <summary>
    /// Lo trata todo igual que un sistema de consumo
    /// Tiene caudales mínimos definidos
    /// Y además, como puede no extraer (se está quieto) se define que tiene que ser mayor o igual que 0 (si ponemos límites 0,0,  los optimizadores, da igual cual, si no tiene derivada ya se atascan de forma irremediable, pero con esos límties ellos solos se quedan quietos y ya toman valor 0)
    /// Los de consumo a los derivados de miRF no se les incluye esto, porque no se les puede meter a 0
    /// En cada iteración se comprueba a ver si los caudales mínimos proporcionados por el río son menores que los mínimos del atudal ecológico, en cuyo caso se cambian a 0 y se opta (en semiparalelo)
    /// En las optimiazicones tal cual vienen en el archivo.
    /// </summary>
    public class aqtConduccion:Elemento
    {
        public aqtConduccion(XDElemento e): base(e)
        {
        }
        /// <summary>
        /// Keeps only the level rows that belong to this conduit's element code.
        /// </summary>
        public aqtConduccion(Elemento Elem, XDConduccion Elem2, List<XD_CoducDemNiveles> Dats3) : base(Elem.DatElem)
        {
            XD = Elem2;
            DatNiv = Dats3.FindAll(o => o.CodElemento == XD.CodElemento);
        }
        public int CodTipoElem
        {
            get
            {
                // Filtration takes precedence over aquifer connection, and a conduit with neither
                // flag is a plain conduit.
                if (XD.DefFiltracion == true) return (int)eTipoElemento.Filtracion;
                if (XD.DefConexionAcuifero == true) return (int)eTipoElemento.ConexionAcuifero;
                return (int)eTipoElemento.Conduccion;
            }
        }
        public XDConduccion XD { get; set; }
        public List<XD_CoducDemNiveles> DatNiv { get; set; }
        public List<XD_CoducDemNiveles> Niveles { get; set; }
        public int reglaOperacion;
        public int reglaOperacionAplicaA;
        public float[] OptNqm()
        {
            // Returns the Niveles values in list order when there are any, otherwise the buffered
            // optNqm. Niveles must be assigned before this is called.
            if (Niveles.Count > 0)
            {
                float[] aux = new float[Niveles.Count];
                int i = 0;
                foreach (var o in Niveles)
                {
                    aux[i++] = (float)o.Valor;
                }
                return aux;
            }
            else return optNqm;
        }
        public float[] optNqm; // buffeado de DatNiv
        public float coefAcu
        {
            get
            {
                // Reading .Value on an empty nullable throws, so this is only valid when the
                // reparto coefficient is set.
                return (float)XD.CoefRepartoConexion.Value; // accede solo si hay acuífero
            }
        }
        public it_ConexionAcuifero conexionAcuifero { get; set; }
        public rfConduccion miRF { get; set; }
        /// <summary>
        /// Para que pueda haber cambio de unidades, diarias y anuales, el valor se guarda cada vez que se llama a la optimización en float[]
        /// Antes habí a con XDElemento here, y se buscaba allí en cada iterador, pero en la versión nueva se quita aquella variable, el XD ya se limpia en la memoria porque es un TemporalList, y hay que usar la instancia directa de la optimización, QMax
        /// </summary>
        public float[] QMax { get; set; }
        /// <summary>
        /// Install path al cambiar los meses, uso la posibilidad de poner máximos mínimos
        /// </summary>
        /// <param name="factores"></param>
        public void revisaQmax(float[] factores)
        {
            // Step i gets QMax[i] times factores[i], so factores needs at least as many entries as
            // QMax. For example, a QMax of 10 and a factor of 0.5 set a maximum of 5.
            int n = QMax.Length;
            for (int i = 0; i < n; i++)
            {
                float Q = QMax[i] * factores[i];
                miRF.def_CaudalMaximo(i, Q);
            }
        }
        internal it_CaudalGenerador ItcaudalGenerador { get; set; } // Para CorrigeCaudalMinimo
        public void DefineCaudalMinimo(float[] v)
        {
            // Conduits without a defined minimum flow keep whatever minimum miRF already has.
            if (XD.DefCaudalMinimo != true) return;
            int n = Fechas.opt_num_pasos;
         
            miRF.def_CaudalMinimo(optNqm, v);
            // QMin keeps a reference to the array passed in, not a copy, so changes made by
            // CorrigeCaudalMinimo show through that array.
            QMin = v;
        }
        /// <summary>
        /// Método para corregir los caudales mínimos en casos externos a la demanda
        /// </summary>
        /// <param name="i2"></param>
        /// <param name="caudal"></param>
        internal void CorrigeCaudalMinimo(int i2, decimal caudal)
        {
            // Sets the generator flow for step i2 and mirrors the value in QMin.
            // DefineCaudalMinimo must have run first, or QMin is null.
            miRF.def_CaudalGenerador(i2, caudal);
            QMin[i2] = (float)caudal;
        }
        public float[] QMin { get; set; }

    }
}
