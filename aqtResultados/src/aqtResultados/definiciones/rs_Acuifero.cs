/*
 * Builds the result columns for one aquifer and later copies its simulated series into the shared
 * result store. The constructor finds the aquifer's data by element code. It reserves one global
 * column for each control parameter, elemental action and flow control parameter, plus a system
 * outflow column for every aquifer that is not annexed or simple. For each column it appends a CSV
 * title and a descriptor. Add_Datos must write the series in that same order, because it walks
 * nomRes with a single counter and moves iPos0 on by one block per series.
 */
using aqtOptimizador;
using System;
using MiraRa.CSV;
using aqtComunes;
using aqtRedFlujo;
using aqtIteradores;
using System.Linq;

namespace aqtResultados.definiciones
{
    public class rs_Acuifero : rs_Elemento
    {
        eTipoElemento tipoAcuifero = new eTipoElemento();
        //-------- Columnas (0 Based)
        public int[] pc = null;
        public int[] ae = null;
        public int[] pcfDI = null;
        /// <summary>
        /// qSal keeps -1 when the aquifer type has no system outflow column.
        /// </summary>
        public int qSal = -1;   public int nPC = 0;   
        public int nPCF = 0;       public int nAE = 0;    
        public string[] nomRes = null;   
        public string[] Abrev = null;
        public string[] cTipoDat = null;
        //--------
        aqtAcuifero MisDat = null;

        public rs_Acuifero(int codElem, Resultados RS, Datos arf, ref int nCol, int iOrden) : base(codElem)
        {
            try
            {
                MisDat = arf.misAcu.FirstOrDefault(o => o.CodElemento == codElem);
                if (MisDat != null)
                {
                    XD = MisDat.DatElem;//el XD especifico del elemento
                    tipoAcuifero = XD.CodTipoElem; 
                    nPC = MisDat.XD.ParametrosControlNumero;
                    nPCF = MisDat.XD.ParametrosControlFlujoNumero;
                    nAE = MisDat.XD.AccionesElementalesNumero;
                    // One slot per series plus one for system outflow; for example nPC=2, nAE=1,
                    // nPCF=1 gives n=5.
                    n = nPC + nAE + nPCF + 1;//Total:
                    //
                    pc = new int[nPC];
                    ae = new int[nAE];
                    pcfDI = new int[nPCF];
                    //
                    nomRes = new string[n];
                    Abrev = new string[n];
                    cTipoDat = new string[n];
                    //
                    for (int i = 0; i < nPC; i++) pc[i] = -1;
                    for (int i = 0; i < nAE; i++) ae[i] = -1;
                    for (int i = 0; i < nPCF; i++) pcfDI[i] = -1;
                    //
                    for (int i = 0; i < nPC; i++)
                    {
                        nomRes[i] = $"{Textos.TX.ValorParControl} {i + 1}. {MisDat.XD.ParametrosControlNombre(i)}";
                        cTipoDat[i] = "422";        Abrev[i] = "PC_";
                        // nCol is shared by all elements, so each series takes the next free
                        // column; with nCol=10 and the example above, pc gets 10 and 11, ae gets
                        // 12, pcfDI gets 13 and qSal gets 14.
                        pc[i] = nCol++;
                    }
                    for (int i=0;i<nAE;i++)
                    {
                        nomRes[i + nPC] = $"{Textos.TX.ValorAccElem} {i + 1}. {MisDat.XD.AccionesElementalesNombre(i)}";
                        cTipoDat[i + nPC] = "423";          Abrev[i + nPC] = "AE_";
                        ae[i] = nCol++;
                    }
                    for (int i = 0; i < nPCF; i++)
                    {
                        int q = i + nPC + nAE;
                        nomRes[q] = $"{Textos.TX.Detraccionimposible} {i + 1}. {MisDat.XD.ParametrosControlFlujoNombre(i)}";
                        cTipoDat[q] = "425";                Abrev[q] = "DI_";
                        pcfDI[i] = nCol++;
                    }
                    // Annexed and simple aquifers drop the extra slot, so the loop below writes
                    // only n-1 titles and qSal stays -1.
                    if (tipoAcuifero == eTipoElemento.Acuifero_Anexo || tipoAcuifero == eTipoElemento.Acuifero_Subterraneo_Simple) n -= 1;
                    else
                    {
                        nomRes[n - 1] = Textos.TX.Salidasistema;   cTipoDat[n - 1] = "424";  Abrev[n - 1] = "SS_";
                        qSal = nCol++;
                    }
                    //
                    for (int i = 0; i < n; i++)
                    {
                        // Titles have the form "Aq_PC_<name>", "Aq_AE_<name>" and so on, each
                        // quoted and ending with a semicolon.
                        RS.misTitulosCSV += "\"Aq_" + Abrev[i] + nombre + "\";";
                        // iOrden is passed by value, so this increment only numbers this element's
                        // entries; the caller's counter does not move.
                        RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Acuifero, nombre, nomRes[i], 110, CodElemento, int.Parse(cTipoDat[i])));
                    }
                }
                else throw new Exception("Error, sin datos");
            }
            catch
            {
                // When no aquifer matches codElem, the thrown exception ends up here, only a
                // console message is written, and the column arrays stay null.
                miConsola.WriteLine($"error preparando graficos resultados acuifero {codElem}");
            }
        }
        /// <summary>
        /// Writes each series as a block of nFilas rows starting at iPos0, filling only the first
        /// nDat rows, and sends every value to miBD under the current result name.
        /// </summary>
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            RS.miBD.TipoElem((int)eTipoElemento.Acuifero_Subterraneo_Con_Red_De_Flujos);
            RS.miBD.NomElem = XD.NomElem;
            RS.miBD.CodElemento = XD.CodElemento;
            RS.miBD.CodTipoResultado = 0;
            //---------
            int i, c = 0;
            for (int j = 0; j < nPC; j++)
            {
                RS.miBD.TipoResultado = nomRes[c++];
                // Control parameter values come from the iterator model and are stored without
                // unit conversion.
                var MyD = MisDat.IT.miModelo.get_PC(j);
                for (i = 0; i < nDat; i++)
                {
                    RS.seriesTodas[iPos0 + i] = (decimal)MyD[i];
                    RS.miBD.Add(RS.seriesTodas[iPos0 + i],i);
                }
                iPos0 += nFilas;
            }
                for (int j = 0; j < nAE; j++)
                {
                    RS.miBD.TipoResultado = nomRes[c++];
                    for (i = 0; i < nDat; i++)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDat.RF.get_AE(j,i);
                        RS.miBD.Add(RS.seriesTodas[iPos0 + i], i);
                    }
                    iPos0 += nFilas;
                }
            for (int j = 0; j < nPCF; j++)
            {
                RS.miBD.TipoResultado = nomRes[c++];
                for (i = 0; i < nDat; i++)
                {
                    RS.seriesTodas[iPos0 + i] = MisDat.RF.get_DI(j,i);
                    RS.miBD.Add(RS.seriesTodas[iPos0 + i], i);
                }
                iPos0 += nFilas;
            }
               //------------------------------------------
            if (tipoAcuifero != eTipoElemento.Acuifero_Anexo && tipoAcuifero!= eTipoElemento.Acuifero_Subterraneo_Simple)
            {
                // c now points at the last slot, which holds the system outflow title.
                RS.miBD.TipoResultado = nomRes[c];
                for (i = 0; i < nDat; i++)
                {
                    RS.seriesTodas[iPos0 + i] = MisDat.RF.get_qSalida(i);
                    RS.miBD.Add(RS.seriesTodas[iPos0 + i], i);
                }
                iPos0 += nFilas;
            }
        }
        /// <summary>
        /// Sets flags indexed by global column, so both arrays must be at least as long as the
        /// final nCol; only control parameter columns are flagged here.
        /// </summary>
        internal void DefineCambioUnidades(ref bool[] esVolumen, ref bool[] esNoSe)
        {
            for (int i = 0; i < nPC; i++)
            {
                eTipoValorPCAcuifero TV = MisDat.XD.ParametrosControlTipoValor(i);
                if (TV == eTipoValorPCAcuifero.Calculo_ParControles_Volumen) esVolumen[pc[i]] = true;
                else if (TV == eTipoValorPCAcuifero.Sin_ParControles) esNoSe[pc[i]] = true;
            }
        }
    }
}
