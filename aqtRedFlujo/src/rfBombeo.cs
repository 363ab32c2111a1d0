/*
 * Represents a pumping or recharge link as a run of arcs in a shared Ook graph, one per
 * optimisation step starting at arco1grafOpt. def_QMax caps every step, and get_Valor reads one
 * step's flow.
 */
namespace aqtRedFlujo;

using MiraRa.CSV;

/// <summary>
/// Características hidráulicas de una recarga o un binomio pozo conducción
/// </summary>
public class rfBombeo
{
    //---------------------
    //Definición de variables
    //    ---------------------

    /// <summary>
    /// Primer arco del bombeo en el grafo de optimización.
    /// </summary>
    public int arco1grafOpt;

    private Ook miOOK;

    private int acu1;   // indirectamente n1
    private int nudoDest;   // Destino indirecto n2
    int nOp;

    public rfBombeo(int a1, int nf, Ook aOOK)
    {
        acu1 = a1;
        nudoDest = nf;
        miOOK = aOOK;
        // The step count is taken once at construction, and acu1 and nudoDest are only stored.
        nOp = aqtOptimizador.Fechas.opt_num_pasos;
    }

    public decimal get_Valor(int iPaso)
    {
        return miOOK.get_flujo(arco1grafOpt + iPaso);
    }
    /// <summary>
    /// Fija el caudal máximo en todos los pasos de optimización.
    /// </summary>
    public void def_QMax(float aQM)
    {
        for (int i = 0; i < nOp; i++)
            miOOK.ed_max(arco1grafOpt + i, aQM);
    }
}
