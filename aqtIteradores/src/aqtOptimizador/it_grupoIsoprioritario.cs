/*
 * Shares shortage evenly among demands of equal priority. RevisaLimites measures each intake's
 * utilisation per step. For each subperiod of nPasosSalto steps it compares the best and worst
 * served demands and sets a common reduction. actualiza scales each intake's allotment by its
 * subperiod's reduction. DemsTomas, nDem, nPasos and nPasosSalto must be set before inicia.
 */
using aqtComunes;
using aqtIteradores.Datos;
using aqtRedFlujo;
using MiraRa.CSV;

namespace aqtOptimizador;

public class it_grupoIsoprioritario
{
    #region " Atributos "

    private bool activo;
    public int nPrio;
    public int nDem; // número de demandas aguas debajo de un embalse en un grupo de la misma prioridad
    public int nPasos;
    public int nPasosSalto;
    public int numSubPeriodos;
    public int[] DemsTomas; //vector de (nDem) demandas y sus tomas (nDem*2)
    private float[] reduccion; //tantos como subperiodos de un año
    public bool cumple;

    #endregion

    #region " Métodos "

    /// <summary>
    /// todas las demandas de un gr-isoP deben tener el mismo nºpaos
    /// </summary>
    /// <param name="n">prioridad del grupo isoprioritario</param>
    public it_grupoIsoprioritario(int n = 0)
    {
        nPrio = n;
        activo = false;
    }

    public void inicia()
    {
        // The subperiod count is rounded up: 30 steps with nPasosSalto 12 give 3 subperiods, the
        // last of 6 steps.
        numSubPeriodos = nPasos / nPasosSalto;
        if (nPasos % nPasosSalto > 0) numSubPeriodos++;
        reduccion = new float[numSubPeriodos];
    }

    /// <summary>
    /// Comprueba las reducciones asignadas a cada demanda para que todas sean lo más similares posible entre sí
    /// dentro de su grupo isoprioritario
    /// </summary>
    public float RevisaLimites(int iter, redflujo aRF)
    {
        // Both arrays are indexed j * nDem + i, step-major. Entries marked 1 have no deficit or a
        // near-zero allotment and are left out of the spread.
        var utilizacion = new float[nPasos * nDem];
        var defDem = new int[nPasos * nDem];
        for (var i = 0; i < nDem; i++)
        {
            var oRF_Dem = aRF.get_Demanda(DemsTomas[2 * i]);
            var nToma = DemsTomas[2 * i + 1];

            for (var j = 0; j < nPasos; j++)
            {
                var fSum_todas_tomas = Convert.ToSingle(oRF_Dem.get_sumToma(j, nToma, nPasos));
                var fDotDda = Convert.ToSingle(oRF_Dem.get_Dotaccion(j));

                var fDeficit = Convert.ToSingle(oRF_Dem.get_Deficit(j));
                var fDot_Toma = Convert.ToSingle(oRF_Dem.get_DotacionToma(j, nToma));
                if (fDotDda > 0.0001f && fDot_Toma > 0.0001f)
                {
                    if (fDeficit < 0.0001f)
                    {
                        defDem[j * nDem + i] = 1; // no optimizable
                        continue;
                    }

                    // Utilisation is the value from get_sumToma divided by this intake's
                    // allotment.
                    utilizacion[j * nDem + i] = fSum_todas_tomas / fDot_Toma;
                    defDem[j * nDem + i] = 0;
                }
                else
                {
                    defDem[j * nDem + i] = 1; // no optimizable
                }
            }
        }

        var max_Diferencia = 0f;
        for (var sub = 0; sub < numSubPeriodos; sub++)
        {
            var iPaso_ini = sub * nPasosSalto;
            var iPaso_fin = Math.Min(nPasos, (sub + 1) * nPasosSalto);

            // min starts at 1 and max at 0, so a subperiod with no usable entries gives a negative
            // spread and a reduction of 1.
            var min_AviMaximo = 1f;
            var max_AviMaximo = 0f;

            for (var i = 0; i < nDem; i++)
            for (var j = iPaso_ini; j < iPaso_fin; j++)
                if (defDem[j * nDem + i] == 0)
                {
                    if (utilizacion[j * nDem + i] > max_AviMaximo) max_AviMaximo = utilizacion[j * nDem + i];
                    if (utilizacion[j * nDem + i] < min_AviMaximo) min_AviMaximo = utilizacion[j * nDem + i];
                }

            var diff = max_AviMaximo - min_AviMaximo;
            if (diff > 0.0001f)
            {
                // The reduction is the midpoint: utilisations of 0.9 and 0.5 give 0.7.
                reduccion[sub] = (max_AviMaximo + min_AviMaximo) / 2;
            }
            else
            {
                reduccion[sub] = 1;
                diff = 0;
            }

            max_Diferencia = Math.Max(max_Diferencia, diff);
        }

        // The group complies when no subperiod spreads by 0.05 or more.
        if (max_Diferencia < 5e-2)
            cumple = true;
        else
            cumple = false;

        return max_Diferencia;
    }

    public void actualiza(redflujo aRF)
    {
        var cem1 = new float[nPasos];
        for (var i = 0; i < nDem; i++)
        {
            var oRF_Dem = aRF.get_Demanda(DemsTomas[2 * i]);
            var nToma = DemsTomas[2 * i + 1];
            var oOk = aRF.OOK;
            // j advances once n + 1 reaches the end of the current subperiod. With nPasosSalto 12,
            // steps 0 to 11 use reduccion[0] and step 12 starts reduccion[1].
            for (int j = 0, n = 0; n < nPasos; n++)
            {
                cem1[n] = Convert.ToSingle(oRF_Dem.get_DotacionToma(n, nToma)) * reduccion[j];
                if (n + 1 >= (j + 1) * nPasosSalto) j++;
            }

            aRF.def_demandaTomaSup(DemsTomas[2 * i], nToma, cem1);
        }
    }
    #endregion
}
