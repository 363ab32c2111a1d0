/*
 * Registers the output columns one water demand contributes to the results table, copies their
 * per-step values into a shared series array, and evaluates supply guarantees from the allocation
 * and deficit series. The constructor gives each present series the next column number from the
 * shared counter nCol and appends its CSV header and a metadata entry. Add_Datos must then write
 * the series blocks in that same order, so that block k of seriesTodas matches column k. Garantias
 * is called once per simulated year, in chronological order, and feeds monthly and annual totals
 * into counters and rolling windows kept on the instance. valoresGarantia and ResumenGarantias
 * read those counters to build a table row and a text summary, while rs_Elemento supplies the
 * element record and the three-state write flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using aqtOptimizador;

using MiraRa.CSV;
using CsvHelper;

using aqtRedFlujo;
using aqtIteradores.Datos;
using aqtComunes;

using Textos;
using static MiraRa.CSV.Cultura;
using static aqtRedFlujo.rfDemanda;

namespace aqtResultados.definiciones
{
    /// <summary>
    /// Result columns and guarantee state for one demand element. Each column field holds the
    /// column number assigned in the constructor, or its initial value when that series was not
    /// registered.
    /// </summary>
    public class rs_Demanda : rs_Elemento
    {
        /// <summary>
        /// Column numbers for allocation, supply and deficit, -1 until registered. Garantias uses
        /// dot and def as block indexes into seriesTodas, so both must be registered before it
        /// runs.
        /// </summary>
        public int dot;
        public int sum;
        public int def;
        /// <summary>
        /// bom and filt start at 0 rather than -1. Add_Datos writes filtration when filt &gt; 0 but
        /// aggregate pumping only when bom &gt; 1.
        /// </summary>
        public int bom;
        public int filt;
        /// <summary>
        /// Agricultural-only series (plot supply, net demand, agronomic deficit, soil moisture),
        /// each -1 until registered.
        /// </summary>
        public int sumParc;
        public int dETP;
        public int DefAgro;
        public int HumS;
        /// <summary>
        /// Counts of surface intakes and pumps. Each entry of tomas and TomasBombeo keeps its own
        /// column number in sum.
        /// </summary>
        public int nTomas;
        public int nTomasSub;
        public List<rs_TomaDem> tomas;
        public List<rs_TomaDem> TomasBombeo;

        /// <summary>
        /// Result type codes passed to miBD.tipoResultado, indexed by series position: allocation,
        /// supply, deficit, pumping, filtration, plot supply, net demand, agronomic deficit, soil
        /// moisture. Abrev follows the same order.
        /// </summary>
        public string[] cTipoDat = new string[] { "304", "300", "303", "301", "305", "306", "221", "307", "308" };
        public string[] Abrev = new string[] { "Dt_", "Sm_", "Df_", "Bb_", "Fl_", "Sp_", "De_", "ep_", "hs_" };

        /// <summary>
        /// One flag per series position, set when the constructor registers that series; the local
        /// SeEscribe1 inside the constructor shadows this array, hence the this. prefix there.
        /// </summary>
        private bool[] SeEscribe1 = new bool[9];

        /// <summary>
        /// Flow-network results for this demand, taken from MisDatosDem.RF. Add_Datos reads every
        /// per-step value through it.
        /// </summary>
        private aqtRedFlujo.rfDemanda MisDatosRF;
        private aqtIteradores.Datos.aqtDemanda MisDatosDem;

        /// <summary>
        /// Thresholds are compared against deficit divided by demand, and their defaults are
        /// assigned at the end of the constructor.
        /// </summary>
        public decimal g_umb_mensual;      // 2%
        public decimal g_umb_anualA;       // 10%
        public decimal g_umb_anualM;       // 15% 

        public decimal g_iphA_umb_1a;      // 0,5 
        public decimal g_iphA_umb_2a;      // 0.75 
        public decimal g_iphA_umb_10a;     // 1     en anuales 
        public decimal g_iphU_umb_m;       // 0,1   en mensuales IPH+ hasta 2 meses cada 10 años 

        public decimal g_iphU_umb_a;       // 0,08  en mensuales IPH+ hasta 1 año cada 10 años 

        /// <summary>
        /// Running maxima: the first two are absolute monthly and two-month deficits, the last
        /// three are relative annual, two-year and ten-year ratios. All start at 0 and only ever
        /// grow.
        /// </summary>
        public decimal g_maxDef1m;          // en hm3  
        public decimal g_maxDef2m;          // en hm3  máx. def en mensuales acum 2
        public decimal g_maxDefA;           // Crit. agrícolas:  deficit anual
        public decimal g_maxDef2A;          // Crit. agrícolas: deficits acum 2 años
        public decimal g_maxDef10A;         // Crit. agrícolas: deficits acum 10 años
        /// <summary>
        /// Failure counters, raised by g_actualizaMensuales and g_actualizaAnuales and read by both
        /// report methods.
        /// </summary>
        public int g_nFallM;
        public int g_nFallA;
        public int g_nFallIPHA1a;
        public int g_nFallIPHA2a;
        public int g_nFallIPHA10a;
        public int g_nFallIPHUM;
        public int g_nFallIPHUA;
        /// <summary>
        /// Deficit of the previous month, kept between calls so the two-month sum also spans year
        /// boundaries.
        /// </summary>
        private decimal g_defM_1;
        /// <summary>
        /// Totals over all evaluated years, used for the volumetric guarantee and the mean annual
        /// demand.
        /// </summary>
        private decimal g_sumaDef;
        private decimal g_sumaDem;
        /// <summary>
        /// Ten-year windows of annual demand and deficit; index 0 holds the most recent completed
        /// year.
        /// </summary>
        private decimal[] g_DemA;
        private decimal[] g_defA;
        /// <summary>
        /// Set when a month of the current year exceeds g_umb_anualM, and cleared after the year is
        /// closed.
        /// </summary>
        private bool fallaM;

        //PH8 fijan los siguientes intervalos de garantía:
        // cumple: Interv. Dt_IPH- “En el conjunto de los años disponibles, habrá 1 año con IPH superior a 0,50, 2 años con IPH superior a 0,75 y 10 años con IPH superior a 1,00.”
        //        Interv. Dt_IPHU- “En cada bloque de 10 años habrá 2 meses con IPH superior a 0,10 y 1 año con IPH superior a 0,80.”
        // cumple: criterios en rs_Demanda.ResumenGarantias(...)
        //Garanta de suministro agrícola
        // criterio 10%/15% (max deficit a 2m y 2 años consecutivos)

        public rs_Demanda(int codElem, Resultados RS, aqtOptimizador.Datos arf, ref int nCol, int iOrden) : base(codElem)
        {
            // n starts at the nine possible series and is reduced below for each optional series
            // this demand cannot have.
            n = 9;
            dot = -1;
            sum = -1;
            def = -1;
            nTomas = 0;
            bom = 0;
            filt = 0;
            sumParc = -1;
            dETP = -1;
            DefAgro = -1;
            HumS = -1;

            // SeEscribe is null when the element has no selection entry, so only an explicit false
            // skips registration; inside this branch it is then set to true.
            if (SeEscribe != false)
            {
                SeEscribe = true;   // demanda presente en la selección

                // When no demand record matches, no column is registered and every column field
                // keeps its initial value.
                MisDatosDem = arf.misDemandas.FirstOrDefault(o => o.CodElemento == codElem);
                if (MisDatosDem != null)
                {
                    // rf_demanda
                    MisDatosRF = MisDatosDem.RF;

                    // Display names in series order. i walks this array and has to stay aligned
                    // with the series position, which is why skipped optional blocks still advance
                    // it.
                    string[] nomsDatos = {
                TX.dotacion,
                TX.suministro,
                TX.deficit,
                TX.SumSubterraneo,
                 TX.filtracion,
                 TX.Suministroparcela,
                TX.DemandaNeta,
                TX.DcDefCultivo,
                TX.HumedadSuelo
            };
                    int i = 0;

                    // Si interesa, aquí empiezan las magnitudes a suministrar
                    bool SeEscribe1 = true;
                    // Every series below follows this pattern. A result type missing from
                    // OpcGrafTipo counts as selected. A registered series takes the next column
                    // from nCol, a quoted header with its prefix and the element name, and a
                    // metadata entry with the next iOrden.
                    var tr = eTipoResultado.Dotacion;
                    SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true; if (SeEscribe1 || SeEscribe == true)
                    {
                        this.SeEscribe1[i] = true;
                        dot = nCol++;
                        RS.misTitulosCSV += "\"Dc_Dt_" + nombre + "\";";
                        RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i++], 30, CodElemento,
                            (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                    }

                    tr = eTipoResultado.Suministro;
                    SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true;
                    if (SeEscribe1 || SeEscribe == true)
                    {
                        this.SeEscribe1[i] = true;
                        sum = nCol++;
                        RS.misTitulosCSV += "\"Dc_Sm_" + nombre + "\";";
                        RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i++], 30, CodElemento,
                            (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                    }

                    tr = eTipoResultado.Deficit;
                    SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true;
                    if (SeEscribe1 || SeEscribe == true)
                    {
                        this.SeEscribe1[i] = true;
                        def = nCol++;
                        RS.misTitulosCSV += "\"Dc_Df_" + nombre + "\";";
                        RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i++], 30, CodElemento,
                            (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                    }

                    // Aggregate pumping is registered only when there is more than one underground
                    // intake; otherwise its position is removed from n. i advances after the block
                    // either way, so the name index lands on the filtration entry next.
                    if (MisDatosDem.nTomasSub > 1)    // puede no tener demandas subterraneas
                    {
                        tr = eTipoResultado.Bombeo;
                        SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true;
                        if (SeEscribe1 || SeEscribe == true)
                        {
                            this.SeEscribe1[i] = true;
                            bom = nCol++;
                            RS.misTitulosCSV += "\"Dc_sB_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i], 30, CodElemento,
                                (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                        }
                    }
                    else
                        n--;

                    i++;

                    // Filtration is registered only when MisDatosDem.nFilt is positive.
                    if (MisDatosDem.nFilt > 0)      // puede no tener demandas con filtraciones
                    {
                        tr = eTipoResultado.filtraciones;
                        SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true;
                        if (SeEscribe1 || SeEscribe == true)
                        {
                            this.SeEscribe1[i] = true;
                            filt = nCol++;
                            RS.misTitulosCSV += "\"Dc_Fl_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i], 30, CodElemento,
                                (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                        }
                    }
                    else
                        n--;

                    i++;

                    // Plot supply and net demand exist only for agricultural elements. For other
                    // types both positions are removed from n and skipped in i.
                    if (XD.CodTipoElem == eTipoElemento.Agricola)    // puede no tener demandas parcela
                    {
                        tr = eTipoResultado.SumParc;
                        SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true;
                        if (SeEscribe1 || SeEscribe == true)
                        {
                            this.SeEscribe1[i] = true;
                            sumParc = nCol++;
                            RS.misTitulosCSV += "\"Dc_Sp_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i++], 30, CodElemento,
                                (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                        }


                        SeEscribe1 = true;
                        tr = eTipoResultado.DemandaNeta;
                        SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true;
                        if (SeEscribe1 || SeEscribe == true)
                        {
                            this.SeEscribe1[i] = true;
                            dETP = nCol++;
                            RS.misTitulosCSV += "\"Dc_dn_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i++], 30, CodElemento,
                                (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                        }
                    }
                    else
                    {
                        n -= 2;
                        i += 2;
                    }


                    // Agronomic deficit and soil moisture also need the soil balance model to be
                    // simulated for this demand.
                    if (XD.CodTipoElem == eTipoElemento.Agricola && MisDatosDem.XD.SimulaModeloBalanceSuelo == true)    // puede no tener demandas parcela
                    {
                        tr = eTipoResultado.DeficitesAgronomico;
                        SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true;
                        if (SeEscribe1 || SeEscribe == true)
                        {
                            this.SeEscribe1[i] = true;
                            DefAgro = nCol++;
                            RS.misTitulosCSV += "\"Dc_de_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i++], 30, CodElemento,
                                (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                        }

                        tr = eTipoResultado.HumedadSuelo;
                        SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)tr) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)tr] : true;
                        if (SeEscribe1 || SeEscribe == true)
                        {
                            this.SeEscribe1[i] = true;
                            HumS = nCol++;
                            RS.misTitulosCSV += "\"Dc_hs_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Demanda, nombre, nomsDatos[i++], 30, CodElemento,
                                (int)tr));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                        }
                    }
                    else
                    {
                        n -= 2;
                        i += 2;
                    }
                    //
                    // rs_Toma 

                    //      suministros parciales por toma
                    nTomas = MisDatosDem.nTomasSup;
                    // One column per surface intake, in misTomasSup order, so tomas[j] matches
                    // index j passed to get_sumToma in Add_Datos.
                    if (nTomas > 0)
                    {
                        var t = eTipoResultado.Toma;
                        SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)t) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)t] : true;
                        if (SeEscribe1 || SeEscribe == true)
                        {
                            tomas = new List<rs_TomaDem>();
                            for (int j = 0; j < nTomas; j++)
                            {
                                rs_TomaDem t1 = new rs_TomaDem(MisDatosDem.misTomasSup[j].CodElemento);
                                t1.sum = nCol++;
                                tomas.Add(t1);
                                RS.misTitulosCSV += "\"Dc_Tm_" + tomas[j].nombre + "\";";
                                RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Tomademanda, tomas[j].nombre, TX.Toma, 40, tomas[j].CodElemento,
                                    (int)t));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                            }
                        }
                    }


                    //      suministros de bombeos -> a rs_Dotacion
                    nTomasSub = MisDatosDem.nTomasSub;
                    // One column per entry of xdElemBombeosDatos, in that order, so TomasBombeo[j]
                    // matches get_bombeo(i, j) in Add_Datos. These need nTomasSub > 0, while the
                    // aggregate pumping column above needs more than one.
                    if (nTomasSub > 0)
                    {
                        var t = eTipoResultado.Bombeo;
                        SeEscribe1 = RS.SeleccionResult.OpcGrafTipo.ContainsKey((eTipoResultado)t) ? RS.SeleccionResult.OpcGrafTipo[(eTipoResultado)t] : true;
                        if (SeEscribe1 || SeEscribe == true)
                        {
                            TomasBombeo = new List<rs_TomaDem>();
                            for (int j = 0; j < nTomasSub; j++)
                            {
                                rs_TomaDem t1 = new rs_TomaDem(MisDatosDem.xdElemBombeosDatos[j].CodElemento);
                                t1.sum = nCol++;
                                TomasBombeo.Add(t1);
                                RS.misTitulosCSV += "\"Dc_B__" + TomasBombeo[j].nombre + "\";";
                                RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Bombeoadicional, TomasBombeo[j].nombre, TX.Bombeodemanda, 40, TomasBombeo[j].CodElemento,
                                    (int)t));  // Nombre, Tipo Elemento, Nombre Resultado, Num. Elementos, Tipo resultado
                            }
                        }
                    }
                }
            }


            // valores por defecto
            g_umb_mensual = new decimal(0.02);   // demanda urbana      
            // The defaults are assigned whether or not any column was registered, so the guarantee
            // methods always start from these thresholds and zeroed counters.
            g_umb_anualA = new decimal(0.10);    //                                                                                                                        
            g_umb_anualM = new decimal(0.15);    //                                                                                                                        

            g_iphA_umb_1a = new decimal(0.5);    // Garanttía m.a. (IPH) 1 año en 10 (demanda urbana)                                                                      
            g_iphA_umb_2a = new decimal(0.75);   // Garanttía m.a. (IPH) 2 años consecutivos en 10 (demanda urbana)                                                         
            g_iphA_umb_10a = new decimal(1);    // Garantía d.a. (IPH) 10 años                                                                                            

            g_iphU_umb_m = new decimal(0.1);   // Garantía m.a. (IPH) hasta dos meses  consecutivos en 10 años (demanda urbana)                                          
            g_iphU_umb_a = new decimal(0.08);  // Garanttía m.a. (IPH) hasta un año  consecutivo en 10 años (demanda urbana)                                            

            // Maxima and failure counters start at zero, so a demand with no deficit reports 0 and
            // a full guarantee.
            g_maxDef1m = (decimal)0;   // en hm3   
            g_maxDef2m = (decimal)0;   // en hm3  
            g_maxDefA = (decimal)0;
            g_maxDef2A = (decimal)0;
            g_maxDef10A = (decimal)0;
            g_nFallM = 0;
            g_nFallA = 0;
            g_nFallIPHA1a = 0;
            g_nFallIPHA2a = 0;
            g_nFallIPHA10a = 0;
            g_nFallIPHUM = 0;
            g_nFallIPHUA = 0;

            // valor inicial
            g_defM_1 = 0;

            fallaM = false;

            // The windows start at zero, so during the first nine years the two- and ten-year
            // ratios include empty years.
            g_defA = new decimal[10];
            g_DemA = new decimal[10];
            for (int i = 0; i < 10; i++)
            {
                g_DemA[i] = (decimal)0;
                g_defA[i] = (decimal)0;
            }
        }

        /// <summary>
        /// Writes one block of nFilas rows per registered series into RS.seriesTodas from iPos0,
        /// filling the first nDat rows. The same values, converted by Comm.Hm3_a_m3s, go to
        /// RS.miBD. The blocks follow the constructor's registration order, which keeps block
        /// position equal to column number. iPos0 is left past the last block for the next element.
        /// </summary>
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            if (SeEscribe == true)
            {
                // Element identity is set once for all demand series. The intake and pump blocks
                // below overwrite it with their own code and name.
                RS.miBD.TipoElem((int)eTipoElemento.Demanda);
                RS.miBD.CodElemento = CodElemento;
                RS.miBD.NomElem = nombre;

                // Each block stores the raw value in seriesTodas, which Garantias later reads, and
                // sends the converted value to miBD under the type code set just before.
                if (dot > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[0]);
                    for (int i = 0; i < nDat; ++i)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_Dotaccion(i);
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                if (sum > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[1]);
                    for (int i = 0; i < nDat; ++i)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_Suministro(i);
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                if (def > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[2]);
                    for (int i = 0; i < nDat; ++i)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_Deficit(i);
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                // This block passes -1 as intake index, where the per-pump loop below passes j. It
                // also sets the result type by text rather than by a cTipoDat code.
                if (bom > 1)    // bombeo inicial tiene el código de demanda, no se considera
                {
                    RS.miBD.TipoResultado = TX.SumSubterraneo;
                    for (int i = 0; i < nDat; ++i)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_bombeo(i, -1);
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                if (filt > 0)      // puede no tener demandas filtraciones
                {
                    RS.miBD.tipoResultado(cTipoDat[4]);
                    for (int i = 0; i < nDat; ++i)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_filtracion(i);
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                if (sumParc > 0)    // puede no tener parcelas
                {
                    RS.miBD.tipoResultado(cTipoDat[5]);
                    for (int i = 0; i < nDat; ++i)
                    {
                        // Plot supply is supply minus return, capped by the plot demand. For
                        // example, supply 5, return 1 and plot demand 3 give min(3, 4) = 3.
                        decimal v = MisDatosRF.get_Suministro(i) - MisDatosRF.get_retorno(i);
                        decimal demp = (decimal)MisDatosDem.V_DemandaParcela[i];
                        v = Math.Min(demp, v);
                        RS.seriesTodas[iPos0 + i] = v;
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                if (dETP > 0)    // puede no tener parcelas
                {
                    RS.miBD.tipoResultado(cTipoDat[6]);
                    for (int i = 0; i < nDat; ++i)
                    {
                        // Net demand is copied from the demand record without any cap.
                        decimal v = (decimal)MisDatosDem.V_DemandaNeta[i];
                        RS.seriesTodas[iPos0 + i] = v;
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                if (DefAgro > 0)    // puede no tener datos agronómicos
                {
                    RS.miBD.tipoResultado(cTipoDat[7]);
                    for (int i = 0; i < nDat; ++i)
                    {
                        // Agronomic deficit and soil moisture come from the demand's soil balance
                        // model, indexed by the same step i.
                        var aux = MisDatosDem.MiModeloBalance.DeficitAgronomico[i];
                        RS.seriesTodas[iPos0 + i] = aux;
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                if (HumS > 0)    // puede no tener datos agronómicos
                {
                    RS.miBD.tipoResultado(cTipoDat[8]);
                    for (int i = 0; i < nDat; ++i)
                    {
                        var aux = MisDatosDem.MiModeloBalance.HumedadSuelo_mm[i];
                        RS.seriesTodas[iPos0 + i] = aux;
                        RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                    }
                    iPos0 += nFilas;
                }
                // rs_Toma 

                if (nTomas > 0)
                {
                    // Intake series are filed under the demand element type, but each carries its
                    // own intake code and name.
                    RS.miBD.TipoElem((int)eTipoElemento.Demanda);
                    RS.miBD.TipoResultado = TX.Toma;
                    for (int j = 0; j < nTomas; j++)
                    {
                        // Only intakes with a positive column number get a block and advance
                        // iPos0. get_sumToma also receives Fechas.opt_num_pasos.
                        if (tomas[j].sum > 0)
                        {
                            RS.miBD.CodElemento = tomas[j].CodElemento;
                            RS.miBD.NomElem = tomas[j].nombre;
                            for (int i = 0; i < nDat; ++i)
                            {
                                RS.seriesTodas[iPos0 + i] = MisDatosRF.get_sumToma(i, j, Fechas.opt_num_pasos);
                                RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                            }
                            iPos0 += nFilas;
                        }
                    }
                }

                if (nTomasSub > 0)
                {
                    // Pump series are filed under the pumping element type, one block per pump
                    // with its own code and name.
                    RS.miBD.TipoElem((int)eTipoElemento.Bombeo);
                    RS.miBD.TipoResultado = TX.Bombeo;
                    for (int j = 0; j < nTomasSub; j++)
                    {
                        if (TomasBombeo[j].sum > 0)
                        {
                            RS.miBD.CodElemento = TomasBombeo[j].CodElemento;
                            RS.miBD.NomElem = TomasBombeo[j].nombre;
                            for (int i = 0; i < nDat; ++i)
                            {
                                RS.seriesTodas[iPos0 + i] = MisDatosRF.get_bombeo(i, j);
                                RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                            }
                            iPos0 += nFilas;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Closes one year. It adds the year's totals, updates the annual, two-year and ten-year
        /// relative-deficit counters and maxima, shifts the ten-year window and clears the monthly
        /// flag. It must run after that year's monthly updates, because a monthly failure marked by
        /// fallaM counts here.
        /// </summary>
        private void g_actualizaAnuales(decimal demA, decimal defA)
        {
            g_sumaDef += defA;
            g_sumaDem += demA;

            // Years whose demand is at or below 0.0001 still add to the totals but never count as
            // failures.
            if (demA > (decimal)0.0001)
            {
                decimal defRel = defA / demA;
                // A year fails when its deficit exceeds g_umb_anualA of its demand or when any
                // month set fallaM. For example, demand 10 and deficit 1.2 give 0.12 > 0.10, a
                // failure.
                if (defRel > g_umb_anualA || fallaM)    // 15 % en un mes o 10% anual es falla
                {
                    g_nFallA++;
                }
                if (defRel > g_iphA_umb_1a)
                    g_nFallIPHA1a++;
                if (defRel > g_maxDefA)
                    g_maxDefA = defRel;
            }
            // g_DemA[0] still holds last year here. The two-year ratio divides the two-year
            // deficit by the mean annual demand. For example, deficits 3 and 2 on demands of 10
            // each give 5 / 10 = 0.5, under the 0.75 default.
            if (demA + g_DemA[0] > (decimal)0.0001)
            {
                decimal defRel = (defA + g_defA[0]) / ((demA + g_DemA[0]) / (decimal)2);
                if (defRel > g_iphA_umb_2a)
                    g_nFallIPHA2a++;
                if (defRel > g_maxDef2A)
                    g_maxDef2A = defRel;
            }

            // corrimiento
            decimal auxDef = defA;
            decimal auxDem = demA;
            // Copying indexes 8..0 into 9..1 drops the oldest year and sums the current year with
            // the nine before it. Index 0 is overwritten with the current year only after the
            // loop.
            for (int i = 9; i > 0; i--)
            {
                g_DemA[i] = g_DemA[i - 1];
                g_defA[i] = g_defA[i - 1];
                auxDef += g_defA[i];
                auxDem += g_DemA[i];
            }
            if (auxDem > (decimal)0.0001)
            {
                // Ten-year deficit over mean annual demand. For example, a deficit of 12 on a
                // demand of 100 over ten years gives 12 / 10 = 1.2, above the default 1 and
                // counted as a failure.
                decimal defRel = auxDef / (auxDem / (decimal)10);  // Criterio suministro agrícola (10 años) 
                if (defRel > g_iphA_umb_10a)
                    g_nFallIPHA10a++;
                // The urban annual check divides that ratio again by the ten-year demand and by 10
                // before comparing it with g_iphU_umb_a.
                if (defRel / auxDem / (decimal)10 > g_iphU_umb_a)
                    g_nFallIPHUA++;
                if (defRel > g_maxDef10A)
                    g_maxDef10A = defRel;
            }
            g_DemA[0] = demA;
            g_defA[0] = defA;

            // Cleared so a monthly failure affects only the year in which it happened.
            fallaM = false;
        }

        /// <summary>
        /// Updates the monthly counters from one month's demand and deficit. The absolute maxima
        /// are tracked for every month, including months with no demand.
        /// </summary>
        private void g_actualizaMensuales(decimal demM, decimal defM)
        {
            // max def en C.Básico Sostenible o máx def Cota Mínima Instantánea pueden tenerlo de baja prioridad, sólo mirar 2 mensuales

            if (g_maxDef1m < defM)
                g_maxDef1m = defM;
            if (g_maxDef2m < defM + g_defM_1)
                g_maxDef2m = defM + g_defM_1;
            g_defM_1 = defM;

            // Relative checks run only when demand is above 0.0001. For example, demand 10 and
            // deficit 1.2 give 0.12. That counts a monthly failure (> 0.02) and an urban monthly
            // failure (> 0.1), but does not set fallaM (not > 0.15).
            if (demM > (decimal)0.0001)
            {
                decimal defRel = defM / demM;
                if (defRel > g_umb_mensual)    // 2%
                    g_nFallM++;
                if (defRel > g_umb_anualM)    // en un mes mas del 15% es falla
                    fallaM = true;
                if (defRel > g_iphU_umb_m)
                    g_nFallIPHUM++;
            }
        }

        /// <summary>
        /// Evaluates the year whose rows end just before iFilaF, reading the allocation and deficit
        /// blocks of seriesTodas at columns dot and def. Steps are grouped in runs of
        /// Fechas.pasosEnMes(). Each full run is one month, passed to g_actualizaMensuales and
        /// added to the annual totals, which then go to g_actualizaAnuales. Calls must come one per
        /// year, in chronological order, since the windows and previous-month deficit carry over.
        /// </summary>
        public void Garantias(int iFilaF, int nFilas, ref decimal[] seriesTodas)
        {
            // f garantias anuales, mensuales con deficits
            // x: fallo si (dm + defm_1)/dem > umbM  ¡sólo sirve para meses 2 a 2!¡.
            // x: dam > umbA; 

            int iFilaI = iFilaF - Fechas.PasosEnAnnio;

            decimal demM = (decimal)0;
            decimal defM = (decimal)0;
            decimal dem = (decimal)0;
            decimal def = (decimal)0;

            int contC = 0;
            int num = Fechas.pasosEnMes();
            // If PasosEnAnnio is not a multiple of num, the trailing steps are added to neither
            // the monthly nor the annual totals.
            for (int i = iFilaI; i < iFilaF; i++)
            {
                demM += seriesTodas[i + nFilas * dot];
                defM += seriesTodas[i + nFilas * this.def];
                if (++contC == num)
                {
                    contC = 0;
                    g_actualizaMensuales(demM, defM);

                    def += defM;
                    dem += demM;
                    demM = (decimal)0;
                    defM = (decimal)0;
                }
            }

            g_actualizaAnuales(dem, def);
        }
        /// <summary>
        /// Builds one table row with the culture's list separator: name, mean annual demand, then
        /// volumetric, annual and monthly guarantees. Next come the maximum one- and two-month
        /// deficits and the maximum relative annual, two-year and ten-year deficits, then the urban
        /// and agricultural criterion results. Any exception, such as a decimal division by zero
        /// when numAnnios is 0, ends the row with its message instead.
        /// </summary>
        public string valoresGarantia()
        {
            int nA = Fechas.numAnnios;
            int nM = Fechas.acum_PasosAnnio;
            string sep = culturaInfo.TextInfo.ListSeparator;

            string st;
            st = nombre + sep;
            try
            {
                st += (g_sumaDem / (decimal)Fechas.numAnnios).ToString("0.00", culturaInfo) + sep;
                // Volumetric guarantee is one minus total deficit over total demand, or "-" when
                // total demand is negligible.
                if (g_sumaDem > (decimal)0.0001)
                    st += ((decimal)1 - g_sumaDef / g_sumaDem).ToString("0.0%", culturaInfo) + sep;
                else
                    st += "-" + sep;

                // Annual guarantee: for example, 3 failing years in 40 give 1 - 3/40 = 92.5%.
                st += ((decimal)1 - (decimal)g_nFallA / nA).ToString("0.0%", culturaInfo) + sep;
                // Monthly guarantee divides the failing months by nA and then by nM. For example,
                // with nA 40 and nM 12, 24 failures give 1 - 24/480 = 95.0%.
                st += ((decimal)1 - (decimal)g_nFallM / nA / nM).ToString("0.0%", culturaInfo) + sep;
                st += g_maxDef1m.ToString("0.00", culturaInfo) + sep;
                st += g_maxDef2m.ToString("0.00", culturaInfo) + sep;
                st += g_maxDefA.ToString("0.0%", culturaInfo) + sep;
                st += g_maxDef2A.ToString("0.0%", culturaInfo) + sep;
                st += g_maxDef10A.ToString("0.0%", culturaInfo) + sep;
                // The urban criterion fails on any ten-year IPH failure or any month above
                // g_iphU_umb_m.
                if (g_nFallIPHA10a + g_nFallIPHUM > 0)
                    st += TX.NOcumple + sep;
                else
                    st += TX.CUMPLE + sep;

                // The agricultural criterion fails on any one-, two- or ten-year IPH failure.
                if (g_nFallIPHA1a + g_nFallIPHA2a + g_nFallIPHA10a > 0)
                    st += TX.NOcumple;
                else
                    st += TX.CUMPLE;
            }
            catch (Exception e)
            {
                st += e.Message;
            }

            return st;
        }
        /// <summary>
        /// Multi-line text version of the same figures, headed by the index i right-aligned in five
        /// characters and the name padded to 40. Guarantee lines appear only when total demand
        /// exceeds 0.0001, and both criterion lines are left out for ecosystem elements.
        /// </summary>
        public string ResumenGarantias(int i)
        {
            int nA = Fechas.numAnnios;
            int nM = Fechas.acum_PasosAnnio;

            StringBuilder sb = new StringBuilder();
            sb.Append($"{i,5}. ");
            sb.Append($"{nombre,-40} . {TX.Volumendemanda}: {g_sumaDem / (decimal)Fechas.numAnnios,8:f2} {TX.hm3año}\n");

            if (g_sumaDem > (decimal)0.0001)
            {
                // {' ',15} pads a single space to 15 characters, which indents every detail line.
                sb.Append($"{' ',15} {TX.GarantiaVolumetrica}: ");
                sb.Append(((decimal)1 - g_sumaDef / g_sumaDem).ToString(" 0.0%", culturaInfo));
                sb.Append($"\n{' ',15} {TX.Garantiaanual}:");
                // Annual and monthly guarantees are computed here in floating point, where a zero
                // number of years gives infinity or NaN rather than an exception.
                sb.Append(((double)1 - (float)g_nFallA / (float)nA).ToString(" 0.0%", culturaInfo));
                sb.Append($"\n{' ',15} {TX.Garantiamensual}: ");
                sb.Append(((double)1 - (float)g_nFallM / (float)nA / nM).ToString(" 0.0%", culturaInfo));
                sb.Append($"\n{' ',15} {TX.Maximodeficitenunmes}: ");
                sb.Append($"{g_maxDef1m.ToString(" 0.00", culturaInfo)} hm3/{TX.Mes}");
                sb.Append($"\n{' ',15} {TX.Maximodeficitendosmeses}: ");
                sb.Append($"{g_maxDef2m.ToString(" 0.00", culturaInfo)} hm3/{TX.Mes}");

                if (XD.CodTipoElem != eTipoElemento.Ecosistema)
                {
                    // Lists the three relative maxima, then marks the result by the same rule as
                    // the agricultural column of valoresGarantia.
                    sb.Append($"\n{' ',15} {TX.CriteriogarantiaPH08agricolas} (máx.def. 1, 2, 10 {TX.años}): ");
                    sb.Append($"{g_maxDefA.ToString(" 0.0%", culturaInfo)}, ");
                    sb.Append($"{g_maxDef2A.ToString(" 0.0%", culturaInfo)}, ");
                    sb.Append($"{g_maxDef10A.ToString(" 0.0%", culturaInfo)} ");

                    if (g_nFallIPHA1a + g_nFallIPHA2a + g_nFallIPHA10a > 0)
                        sb.Append($" <{TX.NOcumple}>");
                    else
                        sb.Append($" <{TX.CUMPLE}>");
                }

                if (XD.CodTipoElem != eTipoElemento.Ecosistema)
                {
                    // Uses the same urban rule as valoresGarantia: any ten-year IPH failure or
                    // monthly IPH failure fails it.
                    sb.Append($"\n{' ',15} {TX.CriteriogarantiaPH08urbanas}: ");
                    if (g_nFallIPHA10a + g_nFallIPHUM > 0)
                        sb.Append($" <{TX.NOcumple}>");
                    else
                        sb.Append($" <{TX.CUMPLE}>");
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Base for result elements. It looks up the element record and its chart-selection entry by
    /// code.
    /// </summary>
    public class rs_Elemento
    {
        /// <summary>
        /// Number of series the element writes, set by the derived class.
        /// </summary>
        public int n;

        /// <summary>
        /// CodElemento and nombre read through XD, so both throw NullReferenceException when no
        /// element with that code was found.
        /// </summary>
        public int CodElemento
        { get { return XD.CodElemento; } }

        public string nombre { get { return XD.NomElem; } }

        public XDElemento XD { get; set; }

        /// <summary>
        /// Three-state flag: null when the element has no selection entry, otherwise that entry's
        /// Ver value.
        /// </summary>
        internal bool? SeEscribe { get; set; }

        /// <summary>
        /// Desplazamiento que se suma al código base del tipo de dato (c3) en los encabezados de la tabla
        /// </summary>
        public int PosicionDenteTabla = 0;
        /// <summary>
        /// Longitud de los encabezados de la tabla al añadir la serie del elemento (bg/ed y dg/dd)
        /// </summary>
        public int bg, ed, dd, dg;

        /// <summary>
        /// Banderas de escritura del elemento: "1" se escribe, "0" no se escribe, "" sin selección
        /// </summary>
        public string Banderas()
        {
            if (SeEscribe == null) return "";
            return SeEscribe.Value ? "1" : "0";
        }

        public rs_Elemento(int codElem)
        {
            XD = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == codElem);
            MiraRa.CSV.resultados.RS_SeleccionGraficosElemento resE = Listas.Rs_SeleccionGraficosElementos.FirstOrDefault(o => o.CodElemento == codElem);
            if (resE == null)
                SeEscribe = null;
            else
                SeEscribe = resE.Ver;
        }
    }
}
