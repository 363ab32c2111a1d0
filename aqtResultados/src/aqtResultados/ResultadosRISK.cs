/*
 * Turns the per-step results of many synthetic series into risk statistics for reservoirs,
 * demands, the X2 and X3 types, and alarm indicators. The constructor picks the elements that have
 * risk statistics requested and sizes a value table. rk_acumulaResult must then be called for
 * every step of every series to fill that table. Once all series have run, rk_calculaEstadisticos
 * builds empirical distribution functions per element and step. From them it derives the requested
 * storage and deficit probabilities and writes the rkFDist and rkRisk text files. When the
 * database option is on, it also fills and saves a database table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using aqtOptimizador;
using aqtComunes;
using aqtResultados.definiciones;

using MiraRa.CSV;

// Cálculo de funciones de distribución
namespace aqtResultados
{
    // ****************************************************************************
    // ****************************************************************************
    public class ResultadosRISK
    {

        /// <summary>
        /// Results object that is shared with the simulation; it supplies the column indices and
        /// series values that are read here, and the constructor changes its output flags.
        /// </summary>
        private aqtOptimizador.Resultados unResultado;

        // Datos de resultados de esta clase
        private List<Rs_risk> rkElem;
        private int rk_nElementos;
        /// <summary>
        /// Static, so every instance shares it and a later construction overwrites it; it is the
        /// stride for steps in both value tables.
        /// </summary>
        internal static int rk_nPasosTiempo;
        private int rk_nSeries;
        /// <summary>
        /// Raw values indexed as element + step * nElements + series * nSteps * nElements, so the
        /// element varies fastest, then the step, then the series.
        /// </summary>
        private decimal [] rk_tabla;
        /// <summary>
        /// Distribution quantiles laid out like rk_tabla, but with the quantile level in the place
        /// of the series index.
        /// </summary>
        private decimal[] rk_tablaRes;
        private List<rk_titulos> rkInfoTitsDetall, rkInfoTitsFDistrib;
        private bool opcionBD;
        private aqtOptimizador.TablaFtoBaseDatos miBD;

        // ****************************************************************************
        public ResultadosRISK(Resultados rs)
        {

            // Number of steps in one series: the total step count divided by the accumulated step
            // count that Fechas gives for month 0.
            rk_nPasosTiempo = Fechas.Pasos_total / Fechas.acum_PasosEnMes(0);

            unResultado = rs;
            // The risk run writes its own files, so the usual table file is switched off and the
            // shared database object is marked as holding a risk summary.
            unResultado.escribeArchTabla = false;
            unResultado.miBD.EsResumenRisk = true; ;
            opcionBD = unResultado.opcionBD;

            rkElem = new List<Rs_risk>();
            foreach (XDElemento e in Listas.ListaElementos)
            {
                switch (e.CodTipoElem)
                {
                    case eTipoElemento.Embalse:
                    case eTipoElemento.Demanda:
                    case eTipoElemento.X2:
                    case eTipoElemento.X3:
                    case eTipoElemento.indicadorAlarma:
                        if (Listas.Rk_Estadisticas.Any(o => o.CodElemento == e.CodElemento))
                        {
                            // LINQ OrderBy is stable, so the second OrderBy makes TipoDato the
                            // main key and keeps the Valor order within each type; the band
                            // differences later rely on thresholds rising within a type.
                            rkElem.Add(new Rs_risk(e, Listas.Rk_Estadisticas
                                .Where(o => o.CodElemento == e.CodElemento)
                                .OrderBy(o => o.Valor)
                                .OrderBy(o => o.TipoDato)
                                .ToList())
                            );
                        }
                        break;
                }
            }
            int q = 0;
            foreach (Rs_risk rs1 in rkElem)
            {
                // miColumna is the element's position in rkElem and is the element offset used in
                // both tables.
                rs1.miColumna = q++;
                eTipoElemento te = rs1.TipoElem;
                switch (te)
                {
                    // X2, X3 and demands read the sum column here, but rk_acumulaResult reads the
                    // deficit column for them instead.
                    case eTipoElemento.Embalse: rs1.ColumnaLee = rs.misEmbalses.FirstOrDefault(o=> o.CodElemento == rs1.CodElem).vFin; break;
                    case eTipoElemento.Demanda:
                    case eTipoElemento.X2:
                    case eTipoElemento.X3: rs1.ColumnaLee = rs.misDemandas.FirstOrDefault(o => o.CodElemento == rs1.CodElem).sum; break;
                    case eTipoElemento.indicadorAlarma: rs1.ColumnaLee = rs.misRO.FirstOrDefault(o => o.CodElemento == rs1.CodElem).vol; break;
                    // Only the five types admitted by the filter above can reach this switch.
                    default: throw new Exception(Comm.msg(405) + te.ToString() );
                }
            }
            rk_nElementos = q;
            rk_nSeries = Fechas.rkNSeries;

            // One cell per element, step and series, all filled by rk_acumulaResult before the
            // statistics are computed.
            rk_tabla = new decimal[rk_nElementos * rk_nPasosTiempo * rk_nSeries];
            
            if (opcionBD)
            {
                miBD = new TablaFtoBaseDatos();
                miBD.ResultadosRISK = true;
                miBD.inicia(unResultado.SeleccionResult);
                // The database table starts either at the first date or at the first year and
                // step, depending on OpcFechas.
                if (miBD.OpcFechas) miBD.fecha = Fechas.fecha_1;
                else
                {
                    miBD.annio = Fechas.fecha_annio1;
                    miBD.paso = Fechas.paso_1_Annio;
                }
            }

        }

        // ****************************************************************************
        internal void rk_acumulaResult( int iPaso )
        {
            int j = iPaso;
            // The current series comes from Fechas and not from a parameter, so the caller must
            // update Fechas.rkiSerie before each series.
            int i = Fechas.rkiSerie;

            for (int k = 0; k < rk_nElementos; k++)
            {
                int col;
                // Reservoirs store final volume and alarm indicators store volume; demand-like
                // elements store the deficit column, so their distribution is a deficit
                // distribution.
                if (rkElem[k].TipoElem == eTipoElemento.Embalse) col = unResultado.misEmbalses.FirstOrDefault(o => o.CodElemento == rkElem[k].CodElem).vFin;
                else if( rkElem[k].TipoElem == eTipoElemento.indicadorAlarma) col = unResultado.misRO.FirstOrDefault(o => o.CodElemento == rkElem[k].CodElem).vol;
                else col = unResultado.misDemandas.FirstOrDefault(o => o.CodElemento == rkElem[k].CodElem).def;

                // Each call writes exactly one cell per element; a step or series outside the
                // sized ranges throws IndexOutOfRangeException.
                rk_tabla[k + j * rk_nElementos + i * rk_nPasosTiempo * rk_nElementos] = unResultado.SeriesTodasValor(col, iPaso);

            }

            foreach (Rs_risk e in rkElem
                .Where( o => o.TipoElem == eTipoElemento.X2
                || o.TipoElem == eTipoElemento.X3
                || o.TipoElem == eTipoElemento.Demanda))
            {
                int cel = e.CodElem;
                int coldem = unResultado.misDemandas.FirstOrDefault(o => o.CodElemento == cel).dot;
                // The dot column is summed over all series for each step; rk_calculaEstadisticos
                // divides it by rk_nSeries to get the mean demand. For example, 10 series of 50
                // give 500, then a mean of 50.
                e.sumaDemanda[iPaso] += unResultado.SeriesTodasValor(coldem, iPaso);

            }

        }

        // ****************************************************************************
        public void rk_calculaEstadisticos( Datos aD )
        {
            int i, j;
            int serie, paso;
            decimal[] cuenta, fraccion, q;
            decimal r;
            decimal[] v;
            decimal[] items;
            int n;
            string cabecera;
            string str;

            // Balances are written first, with the same step and series counts as the table.
            unResultado.escribeBalances(rk_nPasosTiempo, rk_nSeries);


            serie = Fechas.rkNSeries;
            paso = Fechas.acum_pasosTotal();

            cuenta = new decimal[serie];
            // Plotting positions (i+1)/(N+1) of the sorted values. For N = 9 they are 0.1, 0.2, …,
            // 0.9.
            for (i = 0; i < serie; i++) cuenta[i] = (decimal)(i + 1) / ((decimal)serie + 1);

            n = Comm.RKnDatFuncDistrib;
            // There cannot be more quantile levels than series.
            if (n > serie) n = serie;
            fraccion = new decimal[n+1];
            for (i = 0; i < n; i++) fraccion[i] = (decimal)(i + 1) / ((decimal)n + 1);
            // The extra fraction of 1 pairs with an upper bound that is added later (capacity or
            // mean demand), so interpolation has a top end.
            fraccion[n] = 1;

            rk_tablaRes = new decimal[n * paso * rk_nElementos];

            foreach (Rs_risk e in rkElem)
            {
                int col = e.miColumna;
                for (j = 0; j < Fechas.acum_pasosTotal(); j++)
                {
                    items = new decimal[serie];
                    for (i = 0; i < serie; i++) items[i] = rk_tabla[col + j * rk_nElementos + i * rk_nPasosTiempo * rk_nElementos];
                    // The values are sorted ascending, so item i has non-exceedance position
                    // cuenta[i].
                    items = items.OrderBy(o => o).ToArray();
                    int l = 0;
                    for (i = 0; i < serie; i++)
                    {
                        // Each level l takes the first sorted value whose position reaches it. For
                        // 9 series and n = 4 the levels 0.2, 0.4, 0.6 and 0.8 take items 1, 3, 5
                        // and 7.
                        if (cuenta[i] >= fraccion[l])
                        {
                            int posi = col + j * rk_nElementos + l++ * rk_nPasosTiempo * rk_nElementos;

                            // i-- makes the same value be tested again against the next level, so
                            // one value can fill several levels when the levels are closer
                            // together than the positions.
                            rk_tablaRes[posi] = items[i--];
                            if (l == n) break;  // para acabar el bucle sin recorrer todas las series
                        }
                    }
                }
            }

            //Descomprimimos en Archivo
            var s = Resultados.archivo("rkFDist");
            aqtOptimizador.aqtEscritura a = new aqtOptimizador.aqtEscritura(s);

            rkInfoTitsFDistrib = new List<rk_titulos>();


            // The header has one column per element and step, named by a type prefix, the element
            // name and the step index.
            cabecera = "P%;";
            for (i = 0; i < rk_nElementos; i++)
            {
                str = "";
                switch (rkElem[i].TipoElem)
                {
                    case eTipoElemento.Embalse: str = "Em_v_"; break;
                    case eTipoElemento.indicadorAlarma: str = "IA_V_"; break;
                    case eTipoElemento.X2:
                    case eTipoElemento.X3:
                    case eTipoElemento.Demanda: str = "Dc_d_"; break;
                }
                var u = Listas.ListaElementos.FirstOrDefault(x => x.CodElemento == rkElem[i].CodElem);
                str += u.NomElem + "_";

                for (j = 0; j < rk_nPasosTiempo; j++)
                {
                    rk_titulos t = new rk_titulos();
                    t.t1 = tipoElemento((int)u.CodTipoElem);
                    t.t2 = u.NomElem;
                    t.t3 = "paso" + j.ToString();
                    t.n1 = ((int)u.CodTipoElem).ToString();
                    t.n2 = rkElem[i].CodElem.ToString();
                    t.n3 = j.ToString();
                    rkInfoTitsFDistrib.Add(t);

                    cabecera += str + t.n3;
                    // A separator goes after every column except the last element's last step.
                    if (i != rk_nElementos - 1 || j != rk_nPasosTiempo - 1)
                    {
                        cabecera += ";";
                    }
                }
            }
            a.WriteLine(cabecera);
            for (i = 0; i < n; i++)
            {
                a.Write(fraccion[i], 0);
                a.escribe(";", 0);
                // In the database each quantile level is a range, and each element's row has
                // result type 700 with one value per step.
                if (opcionBD)
                {
                    miBD.Rango = fraccion[i].ToString();
                }
                for (j = 0; j < rk_nElementos; j++)
                {
                    if (opcionBD)
                    {
                        miBD.CodElemento = rkElem[j].CodElem;
                        miBD.NomElem = rkElem[j].NomElem;
                        miBD.TipoElem((int)rkElem[j].TipoElem);
                        miBD.tipoResultado(700);

                    }
                    for (int k = 0; k < rk_nPasosTiempo; k++)
                    {
                        // An index error for a cell is written to the console and the cell is
                        // skipped; the row goes on, so the columns can shift.
                        try
                        {
                            int po = rkElem[j].miColumna + k * rk_nElementos + i * rk_nPasosTiempo * rk_nElementos;
                            a.Write(rk_tablaRes[po], 0);
                            if (j != rk_nElementos - 1 || k != rk_nPasosTiempo - 1)
                            {
                                a.escribe(";", 0);
                            }
                            if (opcionBD)
                                miBD.Add(rk_tablaRes[po], k);
                        }
                        catch (Exception)
                        {
                            miConsola.WriteLine("Error en función de ditribución. Elemento " + j.ToString()
                                + " Paso " + k.ToString() + " intervalo " + i.ToString());
                        }
                    }
                }
                a.Write_crlf();
            }
            a.cierra();

            int ne, conta;
            rkInfoTitsDetall = new List<rk_titulos>();
            ne = 0;
            conta = 0;
            foreach (Rs_risk o in rkElem)
            {
                // ne is the total number of requested statistic values over all elements, and so
                // the number of columns of rkRisk.
                ne += o.nValores();
            }
            // Indexed as column + step * ne; conta moves to the next column after each statistic,
            // in element order and then in order 701, 702, 703, 704.
            v = new decimal[ne * paso];
            foreach (Rs_risk ele in rkElem)
            {
                if (ele.nValores() > 0)
                {
                    string str2 = ele.NomElem;

                    if (opcionBD)
                    {
                        miBD.CodElemento = ele.CodElem;
                        miBD.NomElem = ele.NomElem;
                        miBD.TipoElem((int) ele.TipoElem);

                    }
                    decimal capacidad = 0;
                    if (ele.e_nNR > 0 || ele.e_npV > 0) 
                    {
                        // Capacity is looked up only for elements with storage statistics, and it
                        // is the upper bound that goes with fraction 1.
                        capacidad = (decimal)aD.misEmbalses.Find(x => x.CodElemento == ele.CodElem).cap;
                    }


                    // ***  701 -> PROBABILIDAD DE NO ALMACENAR  *********************
                    if (ele.e_nNR > 0)
                    {
                        decimal actual;

                        actual = 0;
                        if (opcionBD)
                        {

                            miBD.tipoResultado(701);
                        }
                        decimal Vnoalmacena;
                        decimal[] sumaAnt = new decimal[paso] ;
                        for (i = 0; i < ele.e_nNR; i++)
                        {
                            // The requested value is a percentage of capacity. For capacity 200
                            // and a value of 25, the threshold is 50 hm3.
                            Vnoalmacena = capacidad * Convert.ToDecimal(ele.Val(701, i) / 100f);
                            rk_titulos c = new rk_titulos();
                            c.t1 = Comm.msg(75);
                            c.t2 = str2;
                            c.t3 = Comm.msg(104);
                            // The label gives the volume band from the previous threshold to this
                            // one, for example 0a50hm3 and then 50a100hm3.
                            c.tx = actual.ToString("0", Cultura.culturaInfo) + "a" +  Vnoalmacena.ToString("0", Cultura.culturaInfo) + "hm3";
                            c.n1 = "12";
                            c.n2 = ele.CodElem.ToString();
                            c.n3 = "712";
                            rkInfoTitsDetall.Add(c);
                            actual = Vnoalmacena;
                            if (opcionBD)
                                miBD.Rango = c.tx;

                            for ( j = 0; j < paso; j++)
                            {
                                q = new decimal[n + 1];
                                for (int k = 0; k < n; k++) q[k] = rk_tablaRes[ele.miColumna + j * rk_nElementos + k * paso * rk_nElementos];
                                q[n] = capacidad;
                                // The quantile volumes and their fractions go to Comm.interpola to
                                // turn the threshold volume into a non-exceedance fraction.
                                r = Comm.interpola(q, fraccion, Vnoalmacena, n + 1);

                                int posi = conta + j * ne;
                                // The cumulative fraction is turned into the probability of the
                                // band. If the cumulative fractions are 0.1 and then 0.4, the
                                // stored values are 0.1 and 0.3.
                                v[posi] = r - sumaAnt[j];
                                if (opcionBD)
                                    miBD.Add(v[posi], j);
                                sumaAnt[j] = r;

                            }
                            conta++;

                        }
                    }

                    // ***  702 -> VOLUMEN PROBLB NO SUPERAR  *********************
                    if (ele.e_npV > 0)
                    {
                        if (opcionBD)
                        {
                            miBD.tipoResultado(702);
                        }
                        for (i = 0; i < ele.e_npV; i++)
                        {
                            rk_titulos c = new rk_titulos();
                            c.t1 = Comm.msg(75);
                            c.t2 = str2;
                            c.t3 = Comm.msg(105);
                            c.tx = ele.Val(702, i).ToString("0");
                            c.n1 = "12";
                            c.n2 = ele.CodElem.ToString();
                            c.n3 = "711";
                            rkInfoTitsDetall.Add(c);
                            if (opcionBD)
                            {
                                miBD.Rango = c.tx;
                            }

                            // The percentage is divided in float and then converted to decimal, so
                            // 90 gives 0.9 as a fraction.
                            decimal prob = Convert.ToDecimal(ele.Val(702, i) / 100f);
                            for (j = 0; j < paso; j++)
                            {
                                decimal[] xx;
                                decimal uu;
                                int posi;

                                xx = new decimal[n + 1];
                                for (int k = 0; k < n; k++) xx[k] = rk_tablaRes[ele.miColumna + j * rk_nElementos + k * paso * rk_nElementos];
                                xx[n] = capacidad;
                                // The arguments are swapped compared with 701: the fraction goes
                                // in and the volume that is not exceeded with that probability
                                // comes out; there are no band differences here.
                                uu = Comm.interpola(fraccion, xx, prob, n + 1);

                                posi = conta + j * ne;
                                v[posi] = uu;
                                if (opcionBD)
                                {
                                    miBD.Add(v[posi], j);
                                }
                            }
                            conta++;
                        }
                    }

                    if (ele.d_nNR > 0)
                    {
                        // ***  703 -> PROBABILIDAD DE DEFICIT  *********************
                        if (opcionBD)
                        {
                            miBD.tipoResultado(703);
                        }
                        decimal actual = 0;
                        decimal[] sumaAnt = new decimal[paso] ;

                        for (i = 0; i < ele.d_nNR; i++)
                        {
                            // The value is a deficit percentage of demand, and it is used
                            // cumulatively like the storage thresholds.
                            decimal deficypp = Convert.ToDecimal(ele.Val(703, i));
                            rk_titulos c = new rk_titulos();
                            c.t1 = Comm.msg(77);
                            c.t2 = str2;
                            c.t3 = Comm.msg(106);
                            c.tx =  actual.ToString("00", Cultura.culturaInfo) + "-" + deficypp.ToString("00", Cultura.culturaInfo) ;
                            c.n1 = "30";
                            c.n2 = ele.CodElem.ToString();
                            c.n3 = "714";
                            rkInfoTitsDetall.Add(c);
                            actual = deficypp;
                            if (opcionBD)
                            {
                                miBD.Rango = c.tx;
                            }

                            for (j = 0; j < paso; j++)
                            {

                                decimal dmd = (ele.sumaDemanda[j] / (decimal)(rk_nSeries));
                                // Threshold deficit = mean demand * percentage / 100. With a mean
                                // demand of 50 and 20 %, the threshold is 10.
                                decimal deficit = dmd * (deficypp / 100);
                                decimal[] xx;
                                decimal uu;
                                int posi;

                                xx = new decimal[n + 1];
                                for (int i2 = 0; i2 < n; i2++)
                                    xx[i2] = rk_tablaRes[ele.miColumna + j * rk_nElementos + i2 * paso * rk_nElementos];
                                // The deficit cannot exceed the demand, so the mean demand is the
                                // upper bound that goes with fraction 1.
                                xx[n] = dmd;
                                uu = Comm.interpola(xx, fraccion, deficit, n + 1);
                                posi = conta + j * ne;
                                // As in 701, the stored value is the probability of the band
                                // between the previous deficit percentage and this one.
                                v[posi] = uu - sumaAnt[j] ;
                                if (opcionBD)
                                {
                                    miBD.Add(v[posi], j);
                                }
                                sumaAnt[j] = uu;
                            }
                            conta++;
                        }
                    }

                    if (ele.d_npD > 0)
                    {
                        // ***  704 -> DEFICIT PROBLB  *********************
                        if (opcionBD)
                        {
                            miBD.tipoResultado(704);
                        }
                        for (i = 0; i < ele.d_npD; i++)
                        {
                            rk_titulos c = new rk_titulos();
                            c.t1 = Comm.msg(77);
                            c.t2 = str2;
                            c.t3 = Comm.msg(107);
                            c.tx = ele.Val(704, i).ToString() + "%";
                            c.n1 = "30";
                            c.n2 = ele.CodElem.ToString();
                            c.n3 = "713";
                            if (opcionBD)
                            {
                                miBD.Rango = c.tx;
                            }

                            var porc = ele.Val(704, i) / 100f;
                            var porcDec = Convert.ToDecimal(porc);
                            decimal[] xx;
                            decimal uu;
                            int posi;

                            for (j = 0; j < paso; j++)
                            {
                                xx = new decimal[n + 1];
                                for (int k = 0; k < n; k++)
                                {
                                    xx[k] = rk_tablaRes[ele.miColumna + j * rk_nElementos + k * paso * rk_nElementos];
                                }
                                // The deficit cannot exceed the demand, so, as in 703, the mean
                                // demand is the upper bound that goes with fraction 1.
                                xx[n] = ele.sumaDemanda[j] / (decimal)(rk_nSeries);
                                uu = Comm.interpola(fraccion, xx, porcDec, n + 1);
                                posi = conta + j * ne;
                                v[posi] = uu;
                                if (opcionBD)
                                {
                                    miBD.Add(v[posi], j);
                                }
                            }

                            conta++;
                        }
                    }
                }
            }

            s = Resultados.archivo("rkRisk");
            a = new aqtOptimizador.aqtEscritura(s);

            // rkRisk has one row per step, with ne values in each row, in the column order set by
            // conta.
            for (j = 0; j < paso; j++)
            {
                for (i = 0; i < ne; i++)
                {
                    a.Write(v[i + j * ne], 2);
                }
                a.Write_crlf();
            }
            a.cierra();

            if (opcionBD)
            {
                // The shared results object summarises its risk table first, and then this class's
                // own table is saved to aqtBDRisk.csv.
                unResultado.miBD.ResumeTablaResultadosRisk( );
                miBD.SaveTablaResultados("aqtBDRisk.csv");
            }

        }
        //*******************************************************************
        private string tipoElemento(int tipo)
        {
            // Only reservoirs, demands and alarm indicators have a text; X2, X3 and any other type
            // give an empty string.
            switch (tipo)
            {
                case (int)eTipoElemento.Embalse: return Textos.TX.Embalses;
                case (int)eTipoElemento.Demanda: return Textos.TX.Demanda;
                case (int)eTipoElemento.indicadorAlarma: return Textos.TX.Indicadoralarma;
            }
            return "";
        }
        //*******************************************************************
        private void DefineEncabezadosTablas()
        {
        }


        /// <summary>
        /// Title record: t1 to t3 and tx are display texts and the range label, and n1 to n3 are
        /// the matching codes as strings.
        /// </summary>
        private class rk_titulos
        {
            public string t1, t2, t3, tx;
            public string n1, n2, n3;
        }

    }
}
