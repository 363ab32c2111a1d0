/*
 * Adjusts one conduction's flood-control target across iterations until no excess spill remains.
 * calcula reads the excess per step from the network and derives a new target from the mean spill
 * up to the peak. actualiza sends that target back to the conduction.
 */
using aqtComunes;
using aqtRedFlujo;

namespace aqtOptimizador;

public class it_crecidas
{
    private int miCond;
    private int nPasos;
    private float vertidoCERO;
    private bool iniciado;
    public bool cumple;
    private float[] vertidoAnterior;
    private float nuevoObjetivo;
    private float ObjetivoAnterior;

    public int inicia(Datos aDat, redflujo aRF, int iCond)
    {
        miCond = iCond;
        nPasos = Fechas.opt_num_pasos;
        vertidoAnterior = new float[nPasos + 2];
        nuevoObjetivo = 0;
        ObjetivoAnterior = 0;
        for (var i = 0; i < nPasos + 2; i++) vertidoAnterior[i] = 0;
        // The spill threshold follows the solver's rounding: a Redondeo of 4 gives 0.001.
        vertidoCERO = Convert.ToSingle(Math.Pow(10.0, -1 * (aRF.OOK.Redondeo - 1)));

        return 0;
    }

    public float calcula(int iter, redflujo aRF)
    {
        var vertidosRespecto = new float[nPasos + 2];
        var fVertido = aRF.get_Conduccion(miCond).get_excesoCrecida(nPasos, vertidosRespecto, aRF.OOK);
        cumple = false;
        if (fVertido < vertidoCERO)
        {
            cumple = true;
            for (var i = 0; i < nPasos; i++) vertidoAnterior[i] = 0;
            return 0;
        }

        // Máximo vertido respecto a la generación
        var vertidoMaximo = Comm.Max(vertidosRespecto, nPasos);

        // Nº de pasos que vierte lo mismo que el máximo
        var sumaVertidos = 0f;
        // Averages the spill from step 0 up to the first step within vertidoCERO of the peak. For
        // example, spills of 1, 3, 5 and 2 give a peak of 5 and a mean of 9 / 3 = 3.
        var numPasos = nPasos;
        for (var j = 0; j < nPasos; j++)
        {
            sumaVertidos += vertidosRespecto[j];
            if (!(vertidosRespecto[j] > vertidoMaximo - vertidoCERO)) continue;
            numPasos = j + 1;
            break;
        }

        // Medio de vertido por paso
        var media = sumaVertidos / numPasos;


        // Si en la iteración anterior el MÁXIMO se mantiene y aun así la media baja, reducimos
        // MÁXIMOS pero evitando que baje menos de la MEDIA anterior
        if (iter > 6 && vertidoMaximo > ObjetivoAnterior + vertidoCERO)
            if (media < (ObjetivoAnterior + vertidoCERO))

            {
                // ObjetivoAnterior here holds the target from two calls earlier, because it is
                // shifted only after this check.
                media = ObjetivoAnterior + Math.Max(vertidoMaximo - ObjetivoAnterior, 0) / numPasos;
            }

        ObjetivoAnterior = nuevoObjetivo;
        nuevoObjetivo = media;
        // The return value is the peak minus the figure get_excesoCrecida leaves in the last slot.
        var sobrante = vertidoMaximo - vertidosRespecto[nPasos + 1];
        for (var i = 0; i < nPasos; i++) vertidoAnterior[i] = vertidosRespecto[i];
        vertidoAnterior[nPasos] = fVertido;
        vertidoAnterior[nPasos + 1] = sobrante;
        return sobrante;
    }

    public void actualiza(redflujo aRF)
    {
        aRF.get_Conduccion(miCond).def_CCrecidas(nPasos, nuevoObjetivo,aRF.OOK);
    }

    public it_crecidas()
    {
        iniciado = false;
        cumple = false;
    }
}
