/*
 * Drives one basin simulation as a fixed-point loop around a network flow solver. iniciaSistema
 * runs once: it builds the flood, return and other iterators from the data, caches their counts
 * and initializes the solver, and it throws on an error code. Each call to Calcula1 reloads series
 * and bounds into the shared redflujo through nuevaOPT. It then repeats solve, revisaLimites and
 * actualizaLimites until every rule complies, within Comm.MINITER and Comm.MAXITER. The iterator
 * lists must be filled before iniciaSistema, because the loops run over the counts it stores. Some
 * rules only join the loop after a few iterations.
 */
using MiraRa.CSV;
using aqtCargaSeriesTemporales;
using aqtRedFlujo;
using aqtComunes;
using aqtIteradores;
using aqtIteradores.ReglasOperacion;
using aqtIteradores.acuiferos;
using aqtIteradores.aqtSeguimiento;


namespace aqtOptimizador;

/// <summary>
/// Holds the flow network and the data controller that every iterator shares; each iterator reads
/// results from miRF and writes new bounds back into it.
/// </summary>
public class sim1cuenca
{
    #region Propiedades

    public Datos misDatos;
    private redflujo miRF;
    public List<it_evaporacion> EmbEvap;
    public List<it_crecidas> CondCrec;
    public List<it_tomaEmbalse> TomasEmb;
    /// <summary>
    /// These counts are cached by iniciaSistema, and the check and update loops run up to them
    /// rather than to the list sizes, so items added to a list afterwards are not visited.
    /// </summary>
    private int nCrec;
    private int nTomasEmb;
    private int nGrI;
    public List<it_retornos> misRetSup; // lista de retornos superficiales
    public List<it_aprh> misCH; // lista de condiciones aprh (Caudal Real, Plaza)
    public List<it_acuiferos> misAcuiferos;
    public List<it_filtracion> misFiltraciones;
    public List<it_grupoIsoprioritario> misGI;
    public List<RO_Indicador> misRO_Indic;
    public List<it_qMaxAnual> misQMaxAnu;
    public List<it_ConexionAcuifero> misTR3Acu; // Conexión río-acuífero
    public List<it_controlBombeo> misRO_ControlBombeos;
    /// <summary>
    /// Created only under the SIGES4VC model, and used only under the same check in nuevaOPT.
    /// </summary>
    private SG_ControlCambios MiControlCambios;
    private int nRet;
    private int nRO;
    private int nFilt;
    private int nCH;
    private int nAcu;
    private int nTR3;

    #endregion

    #region " Constructor "
    public sim1cuenca()
    {
        miRF = new redflujo();
        misDatos = new Datos(this);
        EmbEvap = new List<it_evaporacion>();
        CondCrec = new List<it_crecidas>();
        TomasEmb = new List<it_tomaEmbalse>();
        misRetSup = new List<it_retornos>();
        misGI = new List<it_grupoIsoprioritario>();
        misCH = new List<it_aprh>();
        misFiltraciones = new List<it_filtracion>();
        misAcuiferos = new List<it_acuiferos>();
        misRO_Indic = new List<RO_Indicador>();
        misQMaxAnu = new List<it_qMaxAnual>();
        misTR3Acu = new List<it_ConexionAcuifero>();
        misRO_ControlBombeos = new List<it_controlBombeo>();

        if (Comm.MiPrograma == ECodModelo.SIGES4VC) {
            MiControlCambios = new SG_ControlCambios();
        }
    }
    #endregion

    #region " Métodos privados "

    /// <summary>
    /// Reloads the time series and per-period bounds into the network and resets every rule
    /// iterator before a period is solved. A nonzero t0 marks a continuation, so each reservoir
    /// starts from the volume it held at step opt_num_pasos_salto - 1 of the previous solution.
    /// Always returns 0.
    /// </summary>
    private int nuevaOPT(int t0)
    {
        Ook mOOK = miRF.OOK;

        int i;

        // Dated changes of this step are applied to the data before the step's values are read.
        if (Comm.MiPrograma == ECodModelo.SIGES4VC) MiControlCambios.DefineCambios();

        // recogemos y definimos las nuevas opciones que ahora queremos optimizar
        int ik = misDatos.nElem((int) ETipoElemComportamiento.Aportacion);
        for (i = 0; i < ik; i++)
        {
            misDatos.def_aportacion(i, miRF);
        }

        if (misDatos.misRecargasAcu != null)
            foreach (aqtAportacion oTR3Acu_Filtracion in misDatos.misRecargasAcu)
            {
                // Each recharge series must exist; a missing one aborts the period with message
                // 102 followed by the element code.
                float[] vreal = misDatos.get_serie(oTR3Acu_Filtracion.CodElemento, Fechas.opt_num_pasos,
                    213,
                    oTR3Acu_Filtracion.XD.TipoDatoAportacion);
                if (vreal != null)
                    oTR3Acu_Filtracion.RF.def_Aportacion(vreal);
                else
                    throw new Exception(Comm.msg(102) + oTR3Acu_Filtracion.CodElemento);
            }

        // embalses
        int iNEmb = misDatos.nElem((int) ETipoElemComportamiento.Embalse);
        for (i = 0; i < iNEmb; i++)
        {
            rfEmbalse mEmb = miRF.get_Embalse(i);
            // When t0 is 0, the initial volume loaded from the data is kept.
            if (t0 != 0)
            {
                // en t0 ponemos el volumen del último paso de simulación
                var fV0 = Convert.ToSingle(mEmb.get_volumen(Fechas.opt_num_pasos_salto - 1));
                miRF.def_embalseV0(i, fV0);
            }
            // Necesitamos actualizar la cota y superficie de los embalses
            //   ya que esta sección se ejecuta también en cada iteración.
            misDatos.misEmbalses[i].Def_NivelesEmbalse(misDatos.misSeries);

            // Además generamos los valores de evaporación y filtración para los embalses que los necesitan.
            if (mEmb.arco1Evap > 0)
            {
                // Evaporation and filtration are set for every step, and only for reservoirs that
                // have the matching arc.
                for (int k = 0; k < Fechas.opt_num_pasos; k++)
                {
                    mEmb.def_evaporacion(0, k, mOOK);
                }
            }

            if (mEmb.arco1Filtr > 0)
            {
                for (int k = 0; k < Fechas.opt_num_pasos; k++)
                {
                    mEmb.def_filtracion(0, k, mOOK);
                }
            }
        }

        // reinicio  nuevaOPT() --- acuíferos
        int iNAcu = misDatos.nElem((int) ETipoElemComportamiento.Acuifero);
        for (i = 0; i < iNAcu; i++)
        {
            misAcuiferos[i].nuevaOPT(miRF, misDatos);
        }
        
        foreach (var oIndic in misRO_Indic) oIndic.nuevaOPT(mOOK);

        // conducciones
        int iNCond = misDatos.nElem((int) ETipoElemComportamiento.Conduccion);
        for (i = 0; i < iNCond; i++)
        {
            misDatos.def_conduccion_QMin(i, miRF);
            misDatos.def_conduccion_QMax(i, miRF);
            // A conduction's flow generator is reset here, but it is only checked and updated from
            // iteration 4 on.
            if (misDatos.misConducciones[i].ItcaudalGenerador != null)
                misDatos.misConducciones[i].ItcaudalGenerador.NuevaOpt();
            var iTipo = misDatos.misConducciones[i].CodTipoElem;
            // Conducciones con filtraciones (tipo 51)
            if (iTipo == (int) ETipoElemConduccion.Filtracion)
            {
                for (var k = 0; k < Fechas.opt_num_pasos; k++)
                    miRF.get_Conduccion(i).def_filtracion(0, k);
            }
        }

        //resetea las filtraciones por conducción acuifero
        foreach (var Item in misTR3Acu) Item.nuevaOpt();

        // csdemandas
        int iNDem = misDatos.nElem((int) ETipoElemComportamiento.Demanda);
        for (i = 0; i < iNDem; i++)
        {
            misDatos.def_demanda(i, miRF);
        }

        // retornos
        for (i = 0; i < nRet; i++)
        {
            misRetSup[i].nuevaOpt(misDatos, miRF);
        }

        foreach (var oCH in misCH) oCH.nuevaOPT(miRF, misDatos);
        foreach (var qMaxAnu in misQMaxAnu) qMaxAnu.nuevaOpt();

        // Control de bombeos
        foreach (var c in misRO_ControlBombeos)
        {
            c.nuevaOpt();
        }

        // Gauge assignment runs only under SIGES4VC, the same condition under which
        // MiControlCambios is created.
        if (Comm.MiPrograma == ECodModelo.SIGES4VC)
        {
            misDatos.misAforos.AsignaAforos();
        }

        return 0;
    } // Fin de nuevaOPT

    /// <summary>
    /// Verifica que se cumplan las limitaciones reglamentarias
    /// </summary>
    /// <param name="iter">Iteración</param>
    private bool revisaLimites(int iter)
    {
        // Returns true only when every rule that reports a verdict complies, since each cumple is
        // ANDed into iRes. Rules are staged by iteration. Evaporation, floods, intakes,
        // indicators, equal-priority groups, returns and APRH conditions are checked on every
        // iteration. Filtrations join from iteration 1. Aquifers, river-aquifer connections and
        // pumping control join from iteration 2.
        bool iRes;
        float Fallo_total, Fallo_embalse;
        int ik;
        int i;

        iRes = true;
        Fallo_total = 0;
        Fallo_embalse = 0;
        ik = misDatos.nElem((int) ETipoElemComportamiento.Embalse);
        foreach (var embEv in EmbEvap)
        {
            Fallo_embalse += Math.Abs(embEv.calcula(iter, misDatos, miRF));
            iRes = embEv.cumple() & iRes;
        }

        Fallo_total += Fallo_embalse;
        Fallo_embalse = 0;
        ik = nCrec;
        for (i = 0; i < ik; i++)
        {
            CondCrec[i].calcula(iter, miRF);
            iRes = CondCrec[i].cumple & iRes;
        }

        Fallo_total += Fallo_embalse;
        Fallo_embalse = 0;
        ik = nTomasEmb;
        for (i = 0; i < ik; i++)
        {
            TomasEmb[i].Calcula(iter, miRF);
            iRes = TomasEmb[i].cumple & iRes;
        }

        Fallo_total += Fallo_embalse;
        Fallo_embalse = 0;
        foreach (var Indic in misRO_Indic)
            Fallo_embalse += Indic.calcula(miRF.OOK);

        ik = nGrI;
        for (i = 0; i < ik; i++)
        {
            misGI[i].RevisaLimites(iter, miRF);
            iRes = misGI[i].cumple & iRes;
        }

        Fallo_total += Fallo_embalse;
        Fallo_embalse = 0;
        ik = nRet;
        for (i = 0; i < ik; i++)
        {
            Fallo_embalse += misRetSup[i].calcula(misDatos, miRF);
            iRes = misRetSup[i].cumple & iRes;
        }

        Fallo_total += Fallo_embalse;
        Fallo_embalse = 0;
        ik = nCH;
        for (i = 0; i < ik; i++)
        {
            Fallo_embalse += misCH[i].calcula(misDatos, miRF);
            iRes = misCH[i].cumple & iRes;
        }

        Fallo_total += Fallo_embalse;
        Fallo_embalse = 0;
        if (iter > 0)
        {
            ik = nFilt;
            for (i = 0; i < ik; i++)
            {
                Fallo_embalse += misFiltraciones[i].calcula(misDatos, miRF);
                iRes = misFiltraciones[i].cumple & iRes;
            }

            Fallo_total += Fallo_embalse;
            Fallo_embalse = 0;


            if (iter > 1)
            {
                ik = nAcu;
                for (i = 0; i < ik; i++)
                {
                    Fallo_embalse += misAcuiferos[i].calcula(misDatos, miRF);
                    iRes = misAcuiferos[i].cumple & iRes;
                }

                Fallo_total += Fallo_embalse;
                Fallo_embalse = 0;

                ik = nTR3;
                for (i = 0; i < ik; i++)
                {
                    Fallo_embalse += misTR3Acu[i].calcula();
                    iRes = misTR3Acu[i].cumple & iRes;
                }

                Fallo_total += Fallo_embalse;
                Fallo_embalse = 0;

                // Control de bombeos
                foreach (var c in misRO_ControlBombeos)
                {
                    Fallo_embalse += c.calcula();
                    iRes = c.cumple & iRes;
                }
                Fallo_total += Fallo_embalse;
                Fallo_embalse = 0;
            }

            // Flow generators are recalculated from iteration 4 on, without taking part in the
            // returned verdict.
            if (iter > 3)
            {
                foreach (var c in misDatos.misConducciones)
                {
                    if (c.ItcaudalGenerador != null)
                        c.ItcaudalGenerador.Calcula(iter);
                }
            }
        }

        Fallo_total += Fallo_embalse;
        Fallo_embalse = 0;
        foreach (var qMaxAnu in misQMaxAnu)
        {
            Fallo_embalse += qMaxAnu.calcula(miRF);
            iRes = qMaxAnu.cumple & iRes;
        }

        return iRes;
    }

    /// <summary>
    /// Pushes each rule's latest values into the network, using the same staging as revisaLimites
    /// but with later starts. Filtrations start at iteration 1, aquifers and pumping at 3, and
    /// river-aquifer connections at 4, and the connections only when aquifers exist. Pumping
    /// control and annual maximum rules are updated only while they fail. This must follow
    /// revisaLimites in the same iteration, because the updates send values that calcula has just
    /// computed. Always returns 0.
    /// </summary>
    private int actualizaLimites(int iter)
    {
        var nEm = misDatos.nElem((int) ETipoElemComportamiento.Embalse);

        foreach (var EvapH in EmbEvap)
            EvapH.actualiza(miRF);

        for (var i = 0; i < nCrec; i++)
            CondCrec[i].actualiza(miRF);

        for (var i = 0; i < nTomasEmb; i++)
            TomasEmb[i].actualiza(miRF);

        for (var i = 0; i < nGrI; i++)
            misGI[i].actualiza(miRF);

        var nDem = nRet;
        for (var i = 0; i < nDem; i++)
            misRetSup[i].actualiza(miRF);

        for (var i = 0; i < nCH; i++)
            misCH[i].actualiza(miRF);

        foreach (var Indic in misRO_Indic)
            Indic.actualiza(misDatos, miRF, this, iter);

        if (iter > 0)
        {
            for (var i = 0; i < nFilt; i++)
            {
                misFiltraciones[i].actualiza(miRF);
            }

            if (iter > 2)
            {
                for (var i = 0; i < nAcu; i++)
                {
                    misAcuiferos[i].actualiza(misDatos, miRF);
                }

                // solo en caso de haber acuíferos
                if (nAcu > 0 && iter > 3)
                {
                    foreach (var oR3 in misTR3Acu)
                    {
                        oR3.actualiza();
                    }
                }

                // Control de bombeos
                foreach (var c in misRO_ControlBombeos)
                {
                    if (!c.cumple) c.actualiza();
                }
            }
        }

        if (iter > 3)
        {
            foreach (var c in misDatos.misConducciones)
            {
                if (c.ItcaudalGenerador != null)
                {
                    c.ItcaudalGenerador.Actualiza(iter);
                }
            }
        }

        foreach (var qMaxAnu in misQMaxAnu)
            if (!qMaxAnu.cumple) qMaxAnu.actualiza(miRF, misDatos);

        return 0;
    } // actualizaLimites

    #endregion

    #region " Métodos públicos "
    /// <summary>
    /// Builds the iterators derived from the data, initializes the others and caches every count
    /// the loops use; it must run once before Calcula1. Flood iterators are made for conductions
    /// with a flood arc. Return iterators are made for demands with surface returns or filtrations.
    /// It ends by initializing the solver and returns 0.
    /// </summary>
    public int iniciaSistema()
    {
        int i, j;

        // This count comes from the data, while the intake loops index TomasEmb, so that list must
        // already hold at least this many items.
        nTomasEmb = misDatos.nElem((int) ETipoElemComportamiento.TomaEmbalse);
        var nCond = misDatos.nElem((int) ETipoElemComportamiento.Conduccion);

        nCrec = 0;
        for (i = 0; i < nCond; i++)
            if (miRF.get_Conduccion(i).arco1Crecidas > 0)
            {
                var crecidas = new it_crecidas();
                crecidas.inicia(misDatos, miRF, i);
                CondCrec.Add(crecidas);
                nCrec++;
            }

        if (nCrec > 0)
            miConsola.WriteLine(Comm.msg(32) + " " + nCrec);

        nGrI = misGI.Count();
        if (nGrI > 0)
        {
            miConsola.WriteLine(Comm.msg(32) + " " + nGrI);
            for (i = 0; i < nGrI; i++)
            {
                var gi = misGI[i];
                // Fills the group's demand and intake pairs and sets nDem by reference; the
                // group's inicia also needs nPasos and nPasosSalto already set.
                gi.DemsTomas = misDatos.get_Demandas_DemIsop(gi.nPrio, ref gi.nDem);
                gi.inicia();
            }
        }

        nRet = 0;
        var nDem = misDatos.nElem((int) ETipoElemComportamiento.Demanda);
        for (i = 0; i < nDem; i++)
            if (misDatos.misDemandas[i].nRetSup > 0 || misDatos.misDemandas[i].nFilt > 0)
            {
                var retornos = new it_retornos();
                retornos.inicia(misDatos, i);
                misRetSup.Add(retornos);
                nRet++;
            }

        if (nRet > 0)
        {
            miConsola.WriteLine(Comm.msg(56) + nRet);
        }


        nCH = misCH.Count();
        if (nCH > 0)
        {
            miConsola.WriteLine(Comm.msg(57) + nCH);
            for (i = 0; i < nCH; i++) misCH[i].inicia(misDatos);
        }

        nAcu = misAcuiferos.Count();


        // Each river-aquifer connection is bound to the aquifer iterator with the same element
        // code, and a negative result from its inicia aborts start-up.
        foreach (it_ConexionAcuifero oItem in misTR3Acu)
        {
            var itacuifero = misAcuiferos.FirstOrDefault(x => x.CodElem == oItem.CodElemAcu);
            if (itacuifero == null)
            {
                Console.WriteLine(oItem.CodElemCond);
            }
            else
            {
                if (oItem.inicia(itacuifero) < 0)
                    throw new Exception($@"Error en parámetro control connexión río {oItem.CodElemCond} - acuífero {itacuifero.CodElem}");
            }
        }



        nTR3 = misTR3Acu.Count();
        nFilt = misFiltraciones.Count();
        if (nFilt > 0)
            miConsola.WriteLine(Comm.msg(131) + " " + nFilt);
        for (i = 0; i < nFilt; i++)
        {
            misFiltraciones[i].inicia(misDatos);
        }

        nRO = misRO_Indic.Count;
        if (nRO > 0)
            miConsola.WriteLine(Comm.msg(130) + nRO);
        for (i = 0; i < nRO; i++) misRO_Indic[i].inicia(miRF, misRO_Indic);

        miConsola.WriteLine(Comm.msg(129));
        j = miRF.OOK.inicia();
        if (j != 0)
        {
            miConsola.WriteLine(Comm.msg(45));
            // The band of hundred millions picks the message and the remainder is printed; for
            // example, 300000012 prints message 47 followed by 12. The network and problem are
            // then dumped to the redflujo_error files before throwing.
            if (j > 400000000)
                miConsola.WriteLine(Comm.msg(46) + " " + (j - 400000000));
            else if (j > 300000000)
                miConsola.WriteLine(Comm.msg(47) + " " + (j - 300000000));
            else if (j > 200000000)
                miConsola.WriteLine(Comm.msg(49) + " " + (j - 200000000));
            else if (j > 100000000)
                miConsola.WriteLine(Comm.msg(48) + " " + (j - 100000000));
            miRF.escribe("redflujo_error.map", 0);
            miRF.OOK.escribe("redflujo_error.txt");
            throw new Exception(Comm.msg(45));
        }

        miConsola.WriteLine(Comm.msg(371));

        return 0;
    }

    /// <summary>
    /// (público) Calcula una solución 
    /// </summary>
    /// <param name="iOp">indica si actualiza las opciones</param>
    /// <param name="iEcoFobj"></param>
    /// <param name="siages4vcRepiteSimulacion"></param>
    /// <returns></returns>
    public int Calcula1(int iOp, int iEcoFobj, bool siages4vcRepiteSimulacion = false)
    {
        // Solves one period. iOp is passed to nuevaOPT as t0, so 0 keeps the data's initial
        // volumes and any other value carries them over from the previous solution. When
        // siages4vcRepiteSimulacion is true the reload is skipped and the loop restarts from the
        // current problem. Solver failures dump the network and problem to files and throw.
        var mOOK = miRF.OOK;

        miConsola.Write("    " + Comm.msg(18) + " "); // *** Empiezo a iterar

        int iStatus, i;
        if (!siages4vcRepiteSimulacion)
        {
            nuevaOPT(iOp);
            iStatus = mOOK.Actualiza();
            if (iStatus != 0)
            {
                miRF.escribe("rf.map", iStatus);
                miRF.OOK.escribe("rf.txt");
                throw new Exception(Comm.msg(45)+Fechas.strFecha());
            }
        }

        // The loop stops after the first iteration in which all rules comply, once at least
        // Comm.MINITER iterations have run, and reaching Comm.MAXITER forces an exit. For example,
        // with MINITER 3, iterations 0 to 2 always continue even if revisaLimites returns true.
        i = 0;
        bool bExito = false;
        while (!bExito)
        {
            miConsola.Write(Convert.ToString(i) + " ");

            iStatus = mOOK.calcula(); // calcula solución
            if (iStatus != 0)
            {
                miRF.escribe("rf_nsf.map", iOp);
                miRF.OOK.escribe("rf_nsf.txt");
                throw new Exception(Comm.msg(37));
            }

            // When iEcoFobj equals iOp, each iteration's problem is written to rf_it followed by
            // the iteration number, and the network map is written once at iteration 0.
            if (iEcoFobj == iOp)
            {
                if (i == 0) miRF.escribe("rf.map", i);
                miRF.OOK.escribe("rf_it" + i + ".txt");
            }

            bExito = revisaLimites(i); // revisa el estado de las variables en  cada iteración

            if (!(i < Comm.MAXITER))
                bExito = true;
            if (i < Comm.MINITER)
                bExito = false;

            // Updates also run on the final pass, so after the loop the problem holds bounds newer
            // than the last solution.
            actualizaLimites(i);

            iStatus = mOOK.Actualiza(); // actualiza problema para la nueva iteración
            if (iStatus != 0)
            {
                miRF.escribe("rf.map", iStatus);
                miRF.OOK.escribe("rf.txt");
                throw new Exception(Comm.msg(37));
            }

            i++;
        }

        miConsola.WriteLine(""); // añade un intro para la consola
        return 0;
    } // Calcula1

    public redflujo RF
    {
        get { return miRF; }
    }

	#endregion
} // fin  de sim1cuenca
