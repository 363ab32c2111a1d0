/*
 * Models an aquifer as a set of states, one per eigenvalue cell. Each state is scaled per step by
 * its decay factor eAlfa and fed by the elementary actions through coefficient matrix B_AE, and
 * the control parameters are weighted sums of the states through B_PC. ValidaDatos must run first:
 * it counts cells, actions and parameters, allocates every array and reads the coefficients. Then
 * Def_R converts the action series, def_VolIni or Def_V0 sets the starting states L0, calcula1
 * fills L, and get_PC and get_PCF read the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using aqtComunes;
using MiraRa.CSV;

namespace aqtIteradores.acuiferos;

public class autovalores
{
    public int tipoAcuifero;
    public int CodElemento;
    int TamOpt;
    int pasosEnMes;

    /// <summary>
    /// Flat layouts: L is cell·TamOpt + step, AE is action·TamOpt + step, B_AE is cell·numAE +
    /// action, B_PC is cell·numPC + parameter, and B_PCF is cell·numPCF + flow parameter.
    /// </summary>
    public double[] alfa, eAlfa, B_AE, B_PCF, B_PC, L, L0, AE, PCF;

    public int  nCeldas { get; internal set; } 
    public int numAE { get; internal set; }
    public int numPC { get; internal set; }
    public int numPCF { get; internal set; }

    /// <summary>
    /// iPCF maps each flow control parameter to its 0-based control-parameter index. iAEPCFDI maps
    /// it to the 0-based elementary action that carries its impossible detractions.
    /// </summary>
    public int[] iPCF;
    public int[] iAEPCFDI;  

    public List<XD_AcuifAlfas> xdAlfas { get;  internal set; }
    public List<XD_AcuifParCont> xdPC { get;  internal set; }
    public List<XD_AcuifParCont> xdPCF { get; private set; }
    public List<XD_AcuifAccElem> xdAE { get;  internal set; }
    public List<XD_AcuifMatrizCoef> xdMatrixB { get;  internal set; }

    internal void ValidaDatos()
    {
        this.nCeldas = xdAlfas.Count ;
        this.numAE = xdAE.Count;
        this.numPC = xdPC.Count;
        // A control parameter counts as a flow parameter only when it has an elementary action
        // assigned (IAEDI > 0), and at least one is required.
        xdPCF = xdPC.FindAll(o => o.IAEDI  > 0 );
        this.numPCF = xdPCF.Count;
        if (nCeldas <= 0)
        {
            miConsola.WriteLine(
                $"Error en parámetros alfa de acuífero autovalores {CodElemento}");
            throw new Exception("Error cargando datos acuíferos.");
        }
        if (numAE <= 0)
        {
            miConsola.WriteLine(
                $"Error en definición de acciones elementales de acuífero autovalores {CodElemento}");
            throw new Exception("Error cargando datos acuíferos.");
        }
        if (numPC <= 0)
        {
            miConsola.WriteLine(
                $"Error en definición de parámetros de control de acuífero autovalores {CodElemento}");
            throw new Exception("Error cargando datos acuíferos.");
        }
        if (numPCF <= 0)
        {
            miConsola.WriteLine(
                $"Error no se ha definido acción elemental para detracciones imposibles de acuífero autovalores {CodElemento}");
            throw new Exception("Error cargando datos acuíferos.");
        }
        alfa = new Double[nCeldas];
        eAlfa = new Double[nCeldas];
        B_AE = new Double[nCeldas * numAE];
        B_PCF = new Double[nCeldas * numPCF];
        B_PC = new Double[nCeldas * numPC];
        L0 = new Double[nCeldas];
        L = new double[TamOpt * nCeldas];
        AE = new double[TamOpt * numAE];
        PCF = new double[TamOpt * numPCF];
        this.iPCF = new int[numPCF];
        this.iAEPCFDI = new int[numPCF];

        for (int i = 0; i < numPCF; i++)
        {
            iPCF[i] = xdPCF[i].CodParCont-1; 
            iAEPCFDI[i] = xdPCF[i].IAEDI.Value-1; 
        }

        double dAlfaPaso = aqtOptimizador.Fechas.DiasPaso;

        for (int i = 0; i< nCeldas; i++)
        {
            alfa[i] = xdAlfas[i].Valor;
            // Decay factor over one step: alfa 0.01 per day over 30 days gives exp(−0.3) ≈ 0.741.
            eAlfa[i] = Math.Exp(-alfa[i]*dAlfaPaso);

            var ls = xdMatrixB.FindAll(o => o.IndiceAutovalor == i + 1 && o.esAE0PC1 == CodAEoPC.AE).ToList();
            // Coefficients are ordered by CodAEoPC so that position j matches action or parameter
            // j.
            ls = ls.OrderBy(o => o.CodAEoPC).ToList();
            if (ls.Count < numAE)
            {
                miConsola.WriteLine(
                $"Error en datos acciones elementales de acuífero autovalores {CodElemento} celda {i + 1}");
                throw new Exception("Error cargando datos acuíferos.");
            }

            for (int j = 0; j < numAE; j++)
            {
                B_AE[i * numAE + j] = ls[j].Valor;
            }

            ls = xdMatrixB.FindAll(o => o.IndiceAutovalor == i + 1 && o.esAE0PC1 == CodAEoPC.PC).ToList();
            ls = ls.OrderBy(o => o.CodAEoPC).ToList();
            if (ls.Count < numPC)
            {
                miConsola.WriteLine(
                $"Error en datos parámetros de control flujo de acuífero autovalores {CodElemento} celda {i + 1}");
                throw new Exception("Error cargando datos acuíferos.");
            }
            for (int j = 0; j < numPCF; j++)
            {
                // A flow parameter's coefficient is taken at the position of its control-parameter
                // code, so B_PCF repeats entries of B_PC.
                B_PCF[i * numPCF + j] = ls[iPCF[j]].Valor;
            }
            for (int j = 0; j < numPC; j++)
            {
                B_PC[i * numPC + j] = ls[j].Valor;
            }
        }
    }

    public autovalores(int CodE)
    {
        this.CodElemento = CodE;
        this.tipoAcuifero = 117;
        TamOpt = aqtOptimizador.Fechas.opt_num_pasos;

    }

    /// <summary>
    /// Restarts from the state at step ipaso, so calcula1 must have run. Each flow parameter's
    /// value for that step in di is negated, converted to m3/day and added to cell i, weighted by
    /// the coefficient of its tied action.
    /// </summary>
    public void Def_V0(int ipaso, float[] di)
    {
        for (int i = 0; i < nCeldas; i++)
        {
            double sumPCF = 0;
            for(int j = 0; j < numPCF; j++)
            {
                sumPCF += Comm.Hm3_a_m3dia(-di[j * TamOpt + ipaso]) * B_AE[i * numAE + iAEPCFDI[j]];
            }
            L0[i] = L[i * TamOpt + ipaso];
            L0[i] += sumPCF;
        }
    }

    public void Def_R(float[] aR)
    {

        for (int i = 0; i < TamOpt; i++)
        {

            for (int j = 0; j < numAE; j++)
            {
                // The action series are stored in m3/day.
                AE[j * TamOpt + i] = Comm.Hm3_a_m3dia(aR[j * TamOpt + i]);
            }
        }
    }

    public void calcula1()
    {
        for (int k = 0; k < TamOpt; k++)
        {
            for (int i = 0; i < nCeldas; i++)
            {
                int indice = i * TamOpt + k;
                int indice2 = i * TamOpt + k - 1;
                if (k > 0)
                    L[indice] = L[indice2] * eAlfa[i];
                else
                    L[indice] = L0[i] * eAlfa[i];
            }

            for (int i = 0; i < nCeldas; i++)
            {
                double sum = 0;
                for (int j = 0; j < numAE; j++)
                        sum += AE[j * TamOpt + k] * B_AE[i * numAE + j];
                // The actions' contribution is added only after every cell's decayed value for
                // step k is set.
                L[i * TamOpt + k] += sum;
            }
        }
    }

    public double[] get_PCF(int i_PCF)
    {
        // Flow parameters are returned in hm3, converted from the m3/day values of get_PC.
        double[] PCF = get_PC(iPCF[i_PCF] );
        for(int i=0; i < TamOpt; i++)
            PCF[i] = Comm.m3dia_a_Hm3(PCF[i]) ;
        return PCF;
    }

    public double[] get_PC(int i_PC)
    {
        double[] paso = new double[TamOpt];

        // An index at or past numPC throws before any sum is formed.
        if(i_PC >= numPC)
        {
            throw new Exception("Error parámetro control erróneo " + i_PC + " en acuífero " + CodElemento);
        }

        for (int k = 0; k < TamOpt; k++)
        {
            double sum = 0;

            for (int i = 0; i < nCeldas; i++)
            {
                var ind = i * numPC + i_PC;
                var ind2 = i * TamOpt + k;
                try
                {
                    // An exception here is printed and that cell's term is left out, so the sum
                    // covers the remaining cells.
                    sum += B_PC[ind] * L[ind2];
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }

            }

            paso[k] = sum;
        }
        return paso;
    }

    /// <summary>
    /// Returns the position of a control parameter among the flow parameters, or −1 when it is not
    /// one. A null argument never matches.
    /// </summary>
    public int iParContFlujo(int? iPC1)
    {
        for(int i = 0; i < numPCF; i++)
        {
            if ( iPC1 == iPCF[i] )
            {
                return i;
            }
        }
        return -1;
    }

    internal void def_VolIni(float[] aV)
    {
        // A length mismatch leaves L0 unchanged without any error.
        if (aV.Length != L0.Length)
            return;
        for (int i = 0; i < nCeldas; i++)
            L0[i] = aV[i];
    }

    /// <summary>
    /// Always returns 0, because the model keeps no volume series.
    /// </summary>
    internal float get_V(int t)
    {
        return 0;
    }
}
