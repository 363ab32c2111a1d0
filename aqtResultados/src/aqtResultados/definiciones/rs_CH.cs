/*
 * Prepares and fills up to three series for a hydropower plant: turbined flow, head, and
 * production. The constructor reserves a column for each series it keeps; head is only kept for
 * plants marked EsPieDePresa in Listas.XdCentralHidro. Before Add_Datos runs, the it property must
 * be set, because Add_Datos reads the plant's parameters and head from it. Add_Datos writes the
 * kept series in the same order as the columns, and production is computed from the flow and head
 * arrays it fills.
 */
using aqtOptimizador;
using MiraRa.CSV;
using aqtRedFlujo;
using aqtIteradores;
using aqtComunes;
using System.Linq;

namespace aqtResultados.definiciones
{
    public class rs_CH : rs_Elemento
    {
        /// <summary>
        /// Column indexes for flow, head and production; -1 means the series has no column.
        /// </summary>
        public int sum = -1;
        public int alt = -1;
        public int prod = -1;
        aqtRedFlujo.rfCHidro MisDatosRF = null;
        aqtOptimizador.it_aprh It = null;
        /// <summary>
        /// Result type codes sent to miBD for flow, head and production, in that order.
        /// </summary>
        public string[] cTipoDat = { "391", "392", "393" };
        bool[] SeEscribe1 = new bool[3];
        int t=(int)eTipoElemento.CentralHidroelectrica;

        public rs_CH(int codElem, Resultados RS, Datos arf, ref int nCol, int iOrden) : base(codElem)
        {
            n = 3;
            sum = alt =prod = -1;
            // Setup only runs when the element has not been switched off; a null SeEscribe counts
            // as allowed.
            if (SeEscribe is not false)
            {
                aqtAprHidro MisCH = arf.misCH.FirstOrDefault(o => o.CodElemento == codElem);
                if (MisCH != null)
                {
                    // An element ticked in the selection writes all its series; otherwise each
                    // follows its type option.
                    bool elegido = SeEscribe is true;
                    SeEscribe = true;
                    string[] a = new string[] { Textos.TX.Caudalturbinado, Textos.TX.Alturasalto, Textos.TX.Produccion };
                    MisDatosRF = MisCH.RF;
                    bool EscCond = true;
                    // Turbined flow is gated by the Conducciones option, which defaults to true
                    // when absent.
                    eTipoResultado T = eTipoResultado.Conducciones;
                    if (RS.SeleccionResult.OpcGrafTipo.ContainsKey(T))
                        EscCond = RS.SeleccionResult.OpcGrafTipo[T];
                    if (EscCond is true || elegido)
                    {
                        SeEscribe1[0] = true;
                        sum = nCol++;
                        RS.misTitulosCSV += "\"CH_Qt_" + nombre + "\";";
                        RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Central_Hidroeléctrica, nombre, a[0], t, CodElemento, (int)T, null));
                    }

                    // The head series depends on the plant's static data, which is looked up by
                    // code, not on the flow-network data.
                    var MiCentral = Listas.XdCentralHidro.FirstOrDefault(o => o.CodElemento == CodElemento);
                    if (MiCentral != null)
                    {
                        if (MiCentral.EsPieDePresa == true)
                        {
                            T = eTipoResultado.AltSalto;
                            EscCond = RS.SeleccionResult.OpcGrafTipo.ContainsKey(T) ? RS.SeleccionResult.OpcGrafTipo[T] : true;
                            if (EscCond is true || elegido)
                            {
                                SeEscribe1[1] = true;
                                alt = nCol++;
                                RS.misTitulosCSV += "\"CH_al_" + nombre + "\";";
                                RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Central_Hidroeléctrica, nombre, a[1], t, CodElemento, (int)T, null));
                            }
                        }
                    }
                    T = eTipoResultado.Hidroelectricidad;
                    // A missing option key means the series is shown.
                    EscCond = RS.SeleccionResult.OpcGrafTipo.ContainsKey(T) ? RS.SeleccionResult.OpcGrafTipo[T] : true;
                    if (EscCond is true || elegido)
                    {
                        SeEscribe1[2] = true;
                        prod = nCol++;
                        RS.misTitulosCSV += "\"CH_Pr_" + nombre + "\";";
                        RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Central_Hidroeléctrica, nombre, a[2], t, CodElemento, (int)T, null));
                    }
                }
            }
        }
        public aqtOptimizador.it_aprh it
        {
            get { return It; }
            set { It = value; }
        }
        /// <summary>
        /// Calls with SeEscribe not true do nothing and leave iPos0 unchanged.
        /// </summary>
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            if (SeEscribe == true)
            {
                decimal[] q = new decimal[nDat];
                decimal[] h = new decimal[nDat];
                decimal cb = (decimal)It.XD.SaltoBrutoCotaBase;

                RS.miBD.TipoElem(t);
                RS.miBD.CodElemento = CodElemento;
                RS.miBD.NomElem = nombre;
                // q is filled for every step even when flow has no column, because production
                // needs it below.
                for (int i = 0; i < nDat; i++)
                {
                    q[i] = (decimal)(MisDatosRF.get_Valor(i));
                    if (sum > 0)
                    {

                        RS.miBD.tipoResultado(cTipoDat[0]);
                        RS.seriesTodas[iPos0 + i] = q[i];
                        // seriesTodas keeps the raw turbined value, while miBD receives it
                        // converted by Comm.Hm3_a_m3s.
                        RS.miBD.Add(Comm.Hm3_a_m3s(q[i]), i);
                    }
                }
                // iPos0 only moves past a block that was actually written, so the next series
                // takes the next column's block.
                if (sum > 0) iPos0 += nFilas;
                for (int i = 0; i < nDat; i++)
                {
                    // Head is read from the iterator for every step, whether or not its own column
                    // exists.
                    h[i] = (decimal)It.get_hsalto(i);
                    if (alt > 0)
                    {
                        RS.miBD.tipoResultado(cTipoDat[1]);
                        RS.seriesTodas[iPos0 + i] = h[i];
                        RS.miBD.Add(h[i], i);
                    }
                }
                if (alt > 0) iPos0 += nFilas;
                if (prod > 0)
                {
                    decimal pr;
                    // Production uses the raw q values, not the converted ones. For example,
                    // Rendimiento 0.9 gives fact = 0.0024498, and with q=10 and h=50, pr = 10 × 50
                    // × 0.0024498 = 1.2249.
                    decimal fact = 0.002722M * It.XD.Rendimiento;
                    RS.miBD.tipoResultado(cTipoDat[2]);
                    for (int i = 0; i < nDat; i++)
                    {
                        pr = q[i] * h[i] * fact;
                        RS.seriesTodas[iPos0 + i] = pr;
                        RS.miBD.Add(pr, i);
                    }
                    iPos0 += nFilas;
                }
            }
        }
    }
}
