/*
 * Tracks a soil-moisture store for one demand: the constructor turns Hmax into a capacity, and
 * Calcula, called once per step in step order, carries the stored moisture Ht from one call to the
 * next and splits each step's water between evapotranspiration, storage and overflow Ft.
 */
using System;

namespace aqtIteradores.Datos;

public class ModeloBalanceSuelo
{
    private aqtDemanda MiDemanda { get; set; }
    private float Hmax { get; set; } = 0;
    internal ModeloBalanceSuelo(aqtDemanda miDemanda)
    {
        MiDemanda = miDemanda;
        if (miDemanda != null && MiDemanda.XD != null && MiDemanda.XD.Superficie != null && MiDemanda.XD.Hmax != null)
        {
            // For example, Hmax 100 and Superficie 50 give 100 × 50 × 1e-5 = 0.05 of capacity; Ht
            // starts at 0, so the store begins empty.
            Hmax = (float)MiDemanda.XD.Hmax * (float)MiDemanda.XD.Superficie * (float)1.0E-5; //metemos en hm3
        }
        else throw new Exception("Falta datos para simulación demanda " + MiDemanda?.NomElem);
        DeficitAgronomico = new decimal[aqtOptimizador.Fechas.opt_num_pasos];
        HumedadSuelo_mm = new decimal[aqtOptimizador.Fechas.opt_num_pasos];
    }
    internal float Ht { get; private set; }
    internal float ETt { get; private set; }
    internal float Ft { get; private set; }
    internal void Calcula(int iPaso, float riego)
    {
        float NetEvap = MiDemanda.V_DemandaNeta[iPaso];
        float S = Ht + riego - NetEvap;
        // For example, with Ht 0.02, riego 0.01 and NetEvap 0.04, S is -0.01, so ETt falls to 0.03
        // and the deficit stored for the step is 0.01.
        if (S < 0)
        {
            ETt = NetEvap + S;
            S = 0;
            Ft = 0;
        }
        else
        if (S > Hmax)
        {
            Ft = S - Hmax;
            S = Hmax;
            ETt = NetEvap;
        }
        else
        {
            Ft = 0;
            ETt = NetEvap;
        }
        Ht = S;
        DeficitAgronomico[iPaso] = ((decimal)(NetEvap - ETt));
        HumedadSuelo_mm[iPaso] = (decimal) (S * 1e5f / (float)MiDemanda.XD.Superficie); //metemos en mm
    }
    public decimal[] DeficitAgronomico { get; set; }
    public decimal[] HumedadSuelo_mm { get; set; }
}
