/*
 * Computes an intake's maximum flow for each step from the reservoir level and feeds it back as a
 * bound. Calcula takes the mean of each step's start and end levels from the volume-level curve,
 * then applies a times the height above cota0 raised to b. actualiza writes qMax to the intake.
 */
using aqtComunes;
using aqtRedFlujo;
using MiraRa.CSV;

namespace aqtOptimizador;

public class it_tomaEmbalse
{
    #region Atributos

    private XD_TomaDeEmbalse XD;
    private float cota0 => (float)XD.Cota0;

    private float a => (float)XD.ParametroA;

    private float b => (float)XD.ParametroB;
    public int miTomaE;
    public int miEmb;
    public int nPasos;
    public float[] qMax;
    public aqtEmbalse Emb;
    public rfTomaEmbalse RF;
    public bool cumple;

    #endregion

    #region Métodos

    /// <summary>
    ///     Prepara el algoritmo, cargando los datos del embalse a partir de los datos del controlador
    /// </summary>
    /// <param name="iEmb">código SIMGES del embalse</param>
    /// <param name="aD">controlador de datos</param>
    /// <returns>0: correcto</returns>
    public int inicia(int iEmb, Datos aD)
    {
        miEmb = iEmb;
        Emb = aD.misEmbalses[iEmb];
        return 0;
    }

    public float Calcula(int iter, redflujo aRF)
    {
        cumple = false;
        var QMaxtab = new float[nPasos];
        var diff = 0f;
        var fVol_PasoAnterior = Convert.ToSingle(aRF.OOK.get_flujo(aRF.get_Embalse(miEmb).arco1grafOpt));
        var XVol_0 = Comm.interpola(Emb.vol, Emb.cota, fVol_PasoAnterior, Emb.nDatCSV);
        for (var i = 0; i < nPasos; i++)
        {
            var fVol_Final = Convert.ToSingle(aRF.get_Embalse(miEmb).get_volumen(i));
            var XVol_f = Comm.interpola(Emb.vol, Emb.cota, fVol_Final, Emb.nDatCSV);
            var xVol_m = (XVol_0 + XVol_f) / 2;
            // For example, a = 2, b = 1.5 and a mean level 4 above cota0 give 2 × 4^1.5 = 16, and
            // at or below cota0 the bound is 0.
            if (xVol_m > cota0) QMaxtab[i] = Convert.ToSingle(Math.Pow(xVol_m - cota0, b) * a);
            else QMaxtab[i] = 0f;
            diff += Math.Abs(QMaxtab[i] - qMax[i]);
            XVol_0 = XVol_f;
            qMax[i] = QMaxtab[i];
        }

        // diff sums the absolute change from the previous call's qMax. The first two iterations
        // never comply, and later ones comply once diff is below 0.0001.
        if (iter < 2) return 0;
        if (diff < 0.0001f) cumple = true;
        return diff;
    }

    public void actualiza(redflujo aRF)
    {
        aRF.get_tomaEmbalse(miTomaE).def_QMax(nPasos, ref qMax, aRF.OOK);
    }

    public it_tomaEmbalse(XD_TomaDeEmbalse x)
    {
        XD = x;
        nPasos = Fechas.opt_num_pasos;
        qMax = new float[nPasos];
        for (var i = 0; i < nPasos; i++) qMax[i] = 0;
    }

    #endregion
}
