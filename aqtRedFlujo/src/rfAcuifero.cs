/*
 * Connects an aquifer to the optimisation graph. add_conexiones builds arcs from the aquifer's
 * per-step nodes for each fixed capture point (PCF) and each dependent element (AE). Later calls
 * fix the initial volume and extraction limits and read back volumes, extractions and deficits.
 * arco1grafOpt and TamOpt must be set before add_conexiones, and every getter needs add_conexiones
 * to have run.
 */
namespace aqtRedFlujo;

using System;
using aqtComunes;

public class rfAcuifero
{
    Ook aOok;
    public int arco1grafOpt;
    public int TamOpt;

    public int CodElem;
    public int tipoAcu;     // De XDElemento.
    public int nPCF;      // nº total de Puntos Captación Fijos
    public int nAE;       // nº elementos dependientes del acuífero (sólo salidas)
    public bool usaVolumenInicial = true; // Datos lo apaga: el V0 lo fija def_V0 con el volumen inicial cargado

    private int [] Auto_iAEPCFDI;

    /// <summary>
    /// Primer arco de los grafos de PCF, AE1, ...
    /// </summary>
    public int[] arco1pcfae;
    /// <summary>
    /// Filled only for tipoAcu 117. It holds external capture-point codes in arco1pcfae order, and
    /// validaAE_PC uses it to turn a code into a position.
    /// </summary>
    private int[] Auto_iPCF;

    public rfAcuifero(Ook aO)
    {
        aOok=aO;
    }

    /// <summary>
    /// Construye la conexión de Rf con los Grafos de Optimo para extracciones.
    /// </summary>
    public int add_conexiones(int aT, int anAE, int anPCF, int [] aPCF=null, int [] aPCAEDI = null)
    {
        tipoAcu = aT;
        nPCF = anPCF;
        nAE = anAE;
        int p;

        // Step j's node is n1 + j, counting from the end node of the aquifer's first arc.
        int n1=aOok.get_ifinNodo(arco1grafOpt);

        if (nPCF + nAE == 0) return 0;  // Tipo NO, Elemento de paso
        arco1pcfae = new int[nPCF + nAE];
        // PCFs come first and AEs after them, so AE k is at arco1pcfae[nPCF + k]. A PCF adds three
        // arcs per step and an AE adds two, which matches the 3*t and 2*t strides in the getters.
        for (int i = 0; i < nPCF+nAE; i++)
        {
            for (int j = 0; j < TamOpt; j++)
            {
                    p = aOok.add(n1 + j, true);
                    if (j==0)
                        arco1pcfae[i] = p;
                    p = aOok.add(n1 + j, false);
                    if (i < nPCF)
                    {
                        aOok.ed_cost(p, KsRF.KACU3DI);

                        // The third PCF arc goes to node j + 1 with cost Knsf, and get_qSalida
                        // sums its flow.
                        p = aOok.add(j + 1, false);
                        aOok.ed_cost(p, KsRF.Knsf);
                    }
                    else   // si es un acuífero emplazado dependiente extrayendo
                    {
                        aOok.ed_cost(p, 1.0f);
                    }
            }
        }

        // aPCF and aPCAEDI are read only for type 117, and then they need at least nPCF entries.
        if (tipoAcu == 117)
        {
            Auto_iAEPCFDI = new int[nPCF];
            Auto_iPCF = new int[nPCF];

            for (int ip = 0; ip < nPCF; ip++)
            {
                Auto_iAEPCFDI[ip] = aPCAEDI[ip];
                Auto_iPCF[ip] = aPCF[ip];
            }
        }

        return 0;
    }

    public int def_V0(float v0)
    {
        int a = arco1grafOpt + 1;
        // The volume is a pair of arcs. A positive v0 fixes the first arc to v0, and a negative v0
        // fixes the second to -v0. So v0 = -5 gives 0 and 5, and the other arc is held at zero.
        if (v0 >= 0)
        {
            aOok.ed_min(arco1grafOpt, v0);
            aOok.ed_max(arco1grafOpt, v0);
            // el flujo por el segundo arco y su máximo es 0
            aOok.ed_min(a, 0f);
            aOok.ed_max(a, 0f);
        }
        else
        {
            aOok.ed_min(arco1grafOpt, 0f);
            aOok.ed_max(arco1grafOpt, 0f);
            aOok.ed_min(a, -v0);
            aOok.ed_max(a, -v0);
        }
        return 0;
    }

    public decimal get_V(int t)
    {
        // Step t's pair comes after the initial pair, at offsets 2t+2 and 2t+3. For t = 0 these
        // are arcs +2 and +3, and the result is their difference.
        decimal v0 = aOok.get_flujo(arco1grafOpt + 2 * t + 2);
        decimal v1 = aOok.get_flujo(arco1grafOpt + 2 * t + 3);
        return v0 - v1;
    }

    /// <summary>
    /// Asignación de extracciones (AE) al Acuífero desde el elemento nodo
    /// </summary>
    /// <param name="iAE">Iden. del Acuífero Explotación</param>
    /// <param name="t">timestep</param>
    public decimal get_AE(int iAE, int t)
    {
        decimal valor;
        // Any failure, such as an index out of range, is printed and reported as zero extraction.
        try
        {
            int id = arco1pcfae[iAE + nPCF] + 2 * t;
            decimal vod = aOok.get_flujo(id);
            decimal vdo = aOok.get_flujo(id + 1);
            valor = vod - vdo;
        }
        catch (Exception ex)
        {
            System.Console.WriteLine($"Error. rfAcuifero.get_AE en elem{CodElem}.ae{iAE}: {ex.ToString()}");
            return 0;
        }

        return valor;
    }

    public decimal get_PC(int ipc, int t)
    {
        // Indices past the PCFs are AEs: with nPCF = 2, ipc = 3 reads AE 1.
        if (ipc < nPCF)
            return aOok.get_flujo(arco1pcfae[ipc] + 3 * t) - aOok.get_flujo(arco1pcfae[ipc] + 3 * t + 1);
        else
            return get_AE(ipc - nPCF, t);
    }

    /// <summary>
    /// Acumula los caudales de salida de los PCF.
    /// </summary>
    public decimal get_qSalida(int t)
    {
        decimal qdef;
        qdef = 0;

        for (int i = 0; i < nPCF; i++)
            qdef += aOok.get_flujo(arco1pcfae[i] + 3 * t + 2);

        return qdef;
    }
        /// <summary>
        /// Calcula el déficit, diferencia de lo máximo menos lo extraído,
        /// de un Punto de Captación Fijo (PCF)
        /// </summary>
        /// <param name="t">zero based</param>
        /// <param name="ipc">zero based</param>
        /// <returns></returns>
    public decimal get_DI(int ipc, int t)
    {
        decimal mx = aOok.get_max(arco1pcfae[ipc] + 3 * t + 1);
        decimal ex = aOok.get_flujo(arco1pcfae[ipc] + 3 * t + 1);
        // A gap of 0.0001 or less counts as no deficit, so mx = 10 and ex = 9.99995 gives 0.
        if (mx > ex + 0.0001m) return mx - ex;
        return 0;
    }

    /// <summary>
    /// Fija los límites mínimo y máximo reales del mínimo y máximo a extraer
    /// </summary>
    /// <param name="ipc"></param>
    /// <param name="t"></param>
    /// <param name="valor"></param>
    public void def_PCf(int ipc, int t, double valor)
    {
        int ia = arco1pcfae[ipc] + 3 * t;
        int ib = arco1pcfae[ipc] + 3 * t + 1;
        // A positive value fixes arc ia exactly. A negative value only caps arc ib at -valor with
        // a minimum of 0.
        if (valor >= 0)
        {
            aOok.ed_max(ia, (float)valor);
            aOok.ed_min(ia, (float)valor);
            aOok.ed_max(ib, 0f);
            aOok.ed_min(ib, 0f);
        }
        else
        {
            aOok.ed_max(ib, (float)-valor);
            aOok.ed_min(ib, 0f);
            aOok.ed_max(ia, 0f);
            aOok.ed_min(ia, 0f);
        }
    }

    public void def_PCfMax(int t, double valor, Ook aOok)
    {
        int ipc = 0;
        // Only the first capture point is changed, and the graph passed in is the one written to.
        int ib = arco1pcfae[ipc] + 3 * t + 1;   // PCF-AE
        aOok.ed_max(ib, (float)valor);
    }

    public int get_nudoAE(int iae)
    {
        // The AE index is first normalised for the aquifer type and then offset past the PCFs.
        return aOok.get_ifinNodo(arco1pcfae[nPCF + validaAE_PC(iae, true)]);
    }

    public int get_nudoPC(int ipc = 0)
    {
        return aOok.get_ifinNodo(arco1pcfae[validaAE_PC(ipc, false)]);
    }

    ///<summary>Returns the actual AEs index or the actual PCF index</summary>
    private int validaAE_PC(int idado, bool esAE = true)
    {
        int iae = idado;
        int ipc = idado;
        // The type code decides which indices can be addressed, and other indices are clamped or
        // forced to 0. For example, type 114 with ipc = 7 gives 3, and type 111 with iae = 5 gives
        // 1.
        switch (tipoAcu)
        {
            case 111:
                ipc = 0;
                if (iae > 1) iae = 1;
                if (iae < 0) iae = 0;
                break;
            case 112:
                iae = 0;
                ipc = 0;
                break;
            case 110:
                iae = 0;
                break;
            case 113:
                ipc = 0;
                break;
            case 114:
                iae = 0;
                if (ipc > 3) ipc = 3;
                if (ipc < 0) ipc = 0;
                break;
            case 117:
                // Type 117 checks the range instead of clamping. A PC index is treated as an
                // external code and looked up in Auto_iPCF. A code that is not found is returned
                // unchanged if it is below nPCF, and otherwise an exception is thrown.
                if (esAE && iae >= nAE) throw new Exception(Comm.msg(151));
                if (!esAE)
                {
                    for (int ip = 0; ip < nPCF; ip++)
                        if (Auto_iPCF[ip] == ipc) { ipc = ip; break; }
                    if (ipc >= nPCF) throw new Exception(Comm.msg(150));
                }
                break;
            default:
                throw new Exception("Tipo de acuífero no implementado en rfAcuifero.validaAE_PC");
        }
        if (esAE)
            return iae;
        else
            return ipc;
    }

    /// <param name="cerrar">unidimensional, con (this.TamOpt) valores</param>
    public void def_bombeo0(bool[] cerrar)
    {
        for (int iAE = 0; iAE < nAE; iAE++)
        {
            for (int j = 0; j < TamOpt; j++)
            {
                int id = arco1pcfae[iAE + nPCF] + 2 * j;
                // cerrar needs TamOpt entries. A closed step caps the AE's first arc at zero, and
                // an open step caps it at a very large bound.
                if (cerrar[j])
                {
                    aOok.ed_max(id, (decimal)0);
                }
                else
                {
                    aOok.ed_max(id, (decimal)long.MaxValue - 1);
                }
            }
        }
    }
}
