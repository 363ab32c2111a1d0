/*
 * Ties an artificial recharge, with its element and pumping record, to a run of per-step arcs in
 * the optimisation graph starting at arco1grafOpt. get_Valor reads the flow for step iPaso.
 */
namespace aqtRedFlujo;

using MiraRa.CSV;

/// <summary>
/// Representa una recarga artificial del grafo de optimización.
/// </summary>
public class rfRecargaArtificial
{
    //---------------------
    //Definición de variables

    /// <summary>
    /// Elemento del que depende la recarga artificial.
    /// </summary>
    public XDElemento XdElemento { get; set; }

    /// <summary>
    /// Registro de bombeo de la recarga artificial.
    /// </summary>
    public XD_Bombeo Xd_Bombeo { get; set; }

    /// <summary>
    /// Primer arco de la recarga en el grafo de optimización.
    /// </summary>
    public int arco1grafOpt;

    private Ook miOOK;
    private int nOp;

    public rfRecargaArtificial(XDElemento e, XD_Bombeo b, Ook aOok)
    {
        XdElemento = e;
        Xd_Bombeo = b;
        miOOK = aOok;
        nOp = aqtOptimizador.Fechas.opt_num_pasos;
    }

    public decimal get_Valor(int iPaso)
    {
        return miOOK.get_flujo(arco1grafOpt + iPaso);
    }

    /// <summary> Reset the max flow with argument value or Xd_Bombeo.CaudalMaximo
    /// </summary>
    /// <param name="aQM">max flow; si es null, el caudal máximo del bombeo</param>
    public void def_QMax(float? aQM = null)
    {
        for (int i = 0; i < nOp; i++)
            miOOK.ed_max(arco1grafOpt + i, aQM ?? (float)Xd_Bombeo.CaudalMaximo);
    }
}
