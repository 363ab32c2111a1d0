/*
 * Wraps a run of arcs in a shared Ook graph, one per optimisation step starting at arco1grafOpt,
 * plus an optional run starting at arco1Obj. Upper limits are set on each step and flows are read
 * back.
 */
namespace aqtRedFlujo;

public class rfCHidro
{
    /// <summary>Primer arco en el grafo de optimización.</summary>
    public int arco1grafOpt;
    public int arco1Obj;
    public rfSeguimiento Aforo { get; set; }

    private Ook aOOK; int nOp;

    public int def_QMax(float aQM)
    {
        for (int i = 0; i < nOp; i++) aOOK.ed_max(arco1grafOpt + i, aQM);
        return 0;
    }
    public int def_QMax(ref float[] aQM)
    {
        for (int i = 0; i < nOp; i++) aOOK.ed_max(arco1grafOpt + i, aQM[i]);
        return 0;
    }

    public void def_QObj(ref float [] aQ)
        {
        if (arco1Obj < 0) return;
        for (int i = 0; i < nOp; i++)
            aOOK.ed_max(arco1Obj + i, aQ[i]);
    }
    public void def_QObj(float q, int i1 = 0)
    {
        if (arco1Obj >0)
            aOOK.ed_max(arco1Obj + i1, q);
    }
    public decimal get_Valor(int iPaso)
    {
        return aOOK.get_flujo(arco1grafOpt+iPaso);
    }
    public rfCHidro(Ook aaOOK)
    {
        // -1 means there are no objective arcs, so the array overload of def_QObj does nothing.
        arco1Obj = -1;
        aOOK = aaOOK;
        // The step count is read once here.
        nOp = aqtOptimizador.Fechas.opt_num_pasos;
    }
}
