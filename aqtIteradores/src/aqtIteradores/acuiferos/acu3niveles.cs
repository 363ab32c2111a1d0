/*
 * Simulates an aquifer as one stored volume that drains through up to three linear outlets. The
 * upper two outlets open only above the volume thresholds VolAB[0] and VolAB[0]+VolAB[1].
 * ValidaDatos sizes the arrays and scales the rates to one step. The caller then sets V0 and the
 * recharge R, and calcula1 fills the volumes V and the three outflow series packed into Q, which
 * get_PC reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using aqtComunes;
using MiraRa.CSV;

namespace aqtIteradores.acuiferos;

public class acu3niveles
{
    public int tipoAcuifero;
    public int CodElemento;
    public List<XD_AcuifAlfas> xdAlfas { get; internal set; }
    public List<XD_AcuifMatrizCoef> xdMatrixB { get; internal set; }

    int TamOpt, pasosEnMes;

    public double V0;
    private double[] V, Q, R, alfa;
    public double[] VolAB;

    internal void ValidaDatos()
    {
        if (xdAlfas.Count < 2 || xdMatrixB.Count < 2)
            throw new Exception($"Error datos acuífero {CodElemento}");
        // The rates are multiplied by the step length in days, so each exponent in calcula1 is a
        // whole-step decay: 0.01 per day over a 30-day step gives 0.3.
        alfa[0] = xdAlfas[0].Valor * aqtOptimizador.Fechas.DiasPaso;
        alfa[1] = xdAlfas[1].Valor * aqtOptimizador.Fechas.DiasPaso;
        VolAB[0] = xdMatrixB[0].Valor;
        VolAB[1] = xdMatrixB[1].Valor;
        // Q holds three series back to back: [0,TamOpt) is the base outflow, then the second
        // level, then the third. Q, R and V are created here, so this must run before Def_R or
        // calcula1.
        Q = new Double[TamOpt * 3];
        R = new Double[TamOpt];
        V = new Double[TamOpt];
        for (int i = 0; i < TamOpt; i++)
        {
            R[i] = Q[i] = Q[i + TamOpt] = Q[i + 2 * TamOpt] = V[i] = 0;
        }
    }
    public acu3niveles()
    {
        tipoAcuifero = 114;
        TamOpt = aqtOptimizador.Fechas.opt_num_pasos;
        VolAB = new Double[2];
        // Entries 0 and 1 are the fixed level rates. Entry 2+i is the third-level rate for step i,
        // set by DefAlfaEv and 0 until then.
        alfa = new Double[2 + TamOpt];
    }

    public void DefAlfaEv(int iC, double aAlfa)
    {
        alfa[2 + iC] = aAlfa;
    }

    public void calcula1()
    {
        double VAnterior, Vt;

        Vt = V0;

        double ab = VolAB[0] + VolAB[1];
        for (int i = 0; i < TamOpt; i++)
        {
            VAnterior = Vt;
            // The regime is chosen from the volume at the start of the step. With VolAB = {10, 5}
            // and a previous volume of 20, 20 exceeds 15, so all three outlets act.
            if (VAnterior > ab)
            {
                double aa = alfa[0] + alfa[1] + alfa[2 + i];
                double eaa = Math.Exp(-aa);
                // One-step solution of dV/dt = R − a0·V − a1·(V − VolAB[0]) − a2·(V − ab), taking
                // the step as the time unit.
                Vt = VAnterior * eaa + (R[i] + alfa[2 + i] * ab + alfa[1] * VolAB[0]) / aa * (1 - eaa);
                Q[i + 2 * TamOpt] = (Vt - ab) * alfa[2 + i];
                Q[i + TamOpt] = (Vt - VolAB[0]) * alfa[1];
                Q[i] = Vt * alfa[0];
            }
            else if (VAnterior > VolAB[0])
            {
                double b = alfa[0] + alfa[1];
                double eb = Math.Exp(-b);
                Vt = VAnterior * eb + (R[i] + alfa[1] * VolAB[0]) / b * (1 - eb);

                Q[i + 2 * TamOpt] = 0;
                Q[i + TamOpt] = (Vt - VolAB[0]) * alfa[1];
                Q[i] = Vt * alfa[0];
            }
            else
            {
                double ea = Math.Exp(-alfa[0]);
                Vt = VAnterior * ea + (alfa[0] != 0 ? R[i] / alfa[0] * (1 - ea) : R[i]);
                Q[i + 2 * TamOpt] = 0;
                Q[i + TamOpt] = 0;
                Q[i] = Vt * alfa[0];
            }
            V[i] = Vt;
        }
    }
    /// <summary>
    /// Restarts from the volume computed at step aT, reduced by vdi.
    /// </summary>
    public void Def_V0(int aT, float vdi) { V0 = V[aT] - vdi; }
    public void Def_R(float[] aR)
    {
        for (int i = 0; i < TamOpt; i++)
        {
            R[i] = aR[i];
        }
    }
    public double[] get_PC(int iPCF)
    {
        double[] ret = new double[TamOpt];
        // Codes 0–2 pick an outflow series and 3 picks the volume; any other code returns zeros.
        if (iPCF == 0)
        {
            for (int i = 0; i < TamOpt; i++)
                ret[i] = Q[i];
        }
        else if (iPCF == 1)
        {
            for (int i = 0; i < TamOpt; i++)
                ret[i] = Q[i + TamOpt];
        }
        else if (iPCF == 2)
        {
            for (int i = 0; i < TamOpt; i++)
                ret[i] = Q[i + 2 * TamOpt];
        }
        else if (iPCF == 3)
        {
            for (int i = 0; i < TamOpt; i++)
                ret[i] = V[i];
        }
        return ret;
    }
    internal void def_VolIni(float[] aV)
    {
        this.V0 = aV[0];
    }

    internal double get_V(int t)
    {
        return this.V[t];
    }
}
