/*
 * Estimates each step's reservoir evaporation, and also rainfall when a precipitation series is
 * set, as mean surface area times the series value times a fixed scale factor. The area comes from
 * the volume-area curve at the start and end of each step. inicia sizes the arrays. calcula
 * rebuilds the values from the latest solution and measures how far they moved from those last
 * applied. actualiza writes them into the network and keeps them for the next comparison.
 */
using aqtComunes;
using aqtRedFlujo;
using MiraRa.CSV;

namespace aqtOptimizador;

public class it_evaporacion
{
    #region Atributos

    /// <summary>
    /// Código del embalse en el fichero .dat
    /// </summary>
    public int miEmb;
    private bool iniciado;
    /// <summary>
    /// Scale factor applied to area times series value; it is fixed in the parameterless
    /// constructor.
    /// </summary>
    private float pasoSAaV;

    /// <summary>
    /// Número de pasos 
    /// </summary>
    public int nPasos;

    private float[] evap0; // valores del anterior paso
    private float[] evapT; // valores del paso actual
    /// <summary>
    /// Net change of total evaporation, indexed by iteration, so it holds Comm.MAXITER + 1 entries.
    /// </summary>
    private float[] evapTotIter; // diferencias
    private bool precip;
    private float[] PrecipT;
    private float falloRel;
    private aqtEmbalse Emb;

    #endregion

    #region Métodos

    public void inicia(aqtEmbalse e)
    {
        Emb = e;
        nPasos = Fechas.opt_num_pasos;
        evapTotIter = new float[Comm.MAXITER + 1];
        evap0 = new float[nPasos];
        for (var i = 0; i < nPasos; i++) evap0[i] = 0;
        evapT = new float[nPasos];
        iniciado = true;
        precip = false;
    }

    public int inicia(Datos aDat, int i)
    {
        miEmb = i;
        Emb = aDat.misEmbalses[i];
        nPasos = Fechas.opt_num_pasos;
        evapTotIter = new float[Comm.MAXITER + 1];
        evap0 = new float[nPasos];
        for (var j = 0; j < nPasos; j++) evap0[j] = 0;
        evapT = new float[nPasos];
        iniciado = true;
        if (Emb.XD.PrecipitacionEmbalse > 0)
            precip = true;
        else
            precip = false;
        if (precip) PrecipT = new float[nPasos];
        return 0;
    } // iniciale

    public float calcula(int iter, Datos aDat, redflujo aRF)
    {
        // The first step starts from the flow on the reservoir's arco1grafOpt arc, and each later
        // step starts at the previous step's final volume.
        var fVol_PasoAnterior = Convert.ToSingle(aRF.OOK.get_flujo(aRF.get_Embalse(miEmb).arco1grafOpt));
        var fSup_Inicio = Comm.interpola(Emb.vol, Emb.sup, fVol_PasoAnterior, Emb.nDatCSV);

        var vals_evap =
            aDat.get_serie(Emb.CodElemento, nPasos, 124,
                Emb.XD.TipoEvaporacion);
        
        var fvalsPrecip = new float[nPasos];
        
        if (precip) fvalsPrecip =
            aDat.get_serie(
                Emb.CodElemento, nPasos, 
                123,
                Emb.XD.PrecipitacionEmbalse);

        for (var i = 0; i < nPasos; i++)
        {
            var fVol_Final = Convert.ToSingle(aRF.get_Embalse(miEmb).get_volumen(i));
            var fSup_Final = Comm.interpola(Emb.vol, Emb.sup, fVol_Final, Emb.nDatCSV);
            var fSup_Media = (fSup_Inicio + fSup_Final) / 2; // M2
            evapT[i] = fSup_Media * vals_evap[i] * pasoSAaV; // pasamos a H3, pmm/año a m/h
            evapT[i] = Math.Min(evapT[i],
                fVol_Final); // El valor no puede ser superior al volumen del embalse al final del paso.
            fSup_Inicio = fSup_Final; // preparamos para tramo siguiente

            if (precip) PrecipT[i] = fSup_Media * fvalsPrecip[i] * pasoSAaV; // pasamos a H3, pmm/año a m/h
        }

        var dif = new float[nPasos];
        evapTotIter[iter] = 0;
        for (var i = 0; i < nPasos; i++)
        {
            dif[i] = evapT[i] - evap0[i];
            evapTotIter[iter] += dif[i];
            dif[i] = Math.Abs(dif[i]);
        }

        // falloRel is the summed absolute change divided by the largest step value. For example, a peak of
        // 200 with changes summing to 0.0001 gives 5e-7, which is below the 1e-6 cumple requires.
        // A peak of at most 1e-7 is kept as is, and that also passes.
        falloRel = Comm.Max(evapT, nPasos);
        if (falloRel > 0.0000001f)
            falloRel = Comm.Suma(dif, nPasos) / falloRel;
        return evapTotIter[iter];
    }

    public int actualiza(redflujo aRF)
    {
        // evap0 is replaced only here, so calcula compares against what was last sent to the
        // network.
        aRF.def_embalseEvap(miEmb, evapT);
        for (var i = 0; i < nPasos; i++) evap0[i] = evapT[i];
        if (precip)
            aRF.def_embalseP(miEmb, PrecipT);
        return 0;
    }

    public bool cumple()
    {
        if (falloRel < 1e-6f)
            return true;
        else
            return false;
    }

    public it_evaporacion()
    {
        iniciado = false;
        pasoSAaV = 0.00001f;
    }

    /// <summary>
    /// Constuctor con parámetros 
    /// </summary>
    /// <param name="i">Código del embalse</param>
    public it_evaporacion(int i) : this()
    {
        miEmb = i;
    }

    #endregion
}
