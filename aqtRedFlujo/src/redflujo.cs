/*
 * Builds one time-expanded min-cost flow network inside a single Ook optimizer, in which every
 * basin element becomes a run of arcs, usually one per time step, whose bounds and costs come from
 * the static KsRF parameters and from per-step data arrays. Each add_* method creates the arcs and
 * keeps only the first arc number in the element record, and the matching def_* method later finds
 * the other arcs by arithmetic on that number. TamanoOptimizacion (through inicia) must run first,
 * because it fixes TamOpt, the step nodes and the two balance nodes that every later arc builds
 * on. resuelve1 drives the whole sequence from a data file, solves it and writes the arc map
 * produced by escribe.
 */
using System;
using aqtOptimizador;
using aqtComunes;
using MiraRa.CSV;
using MiraRa.CSV.seguimiento;
using System.Collections.Generic;
using System.Linq;

namespace aqtRedFlujo {
  /// <summary>
  /// Holds the element records and counters for one network; the arc and node numbers it stores
  /// only make sense for the miOOK instance created in the constructor.
  /// </summary>
  public class redflujo{
    //estructura de datos para ser completada por las clases rf*
    Ook miOOK;
    /// <summary>
    /// Number of time steps in the network, fixed through TamanoOptimizacion; most elements add
    /// exactly TamOpt arcs or TamOpt nodes in a row, one per step.
    /// </summary>
    int TamOpt;
    /// <summary>
    /// Each list is paired with a counter; the counters, not List.Count, bound the loops here and
    /// give the index returned by the add methods, so a list and its counter must change together.
    /// </summary>
    public List<rfNudo> misNudos = new List<rfNudo>(); int nNudos = 0;
    public List<rfEmbalse> misEmbalses = new List<rfEmbalse>(); int nEmb = 0;
    public List<rfTomaEmbalse> misTomasEmbalse = new List<rfTomaEmbalse>(); int nTomasEmbalse = 0;
    public List<rfConduccion> misConducciones = new List<rfConduccion>(); int nCond = 0;
    public List<rfAportacion> misApoSup = new List<rfAportacion>(); int nApoS = 0;
    /// <summary>
    /// Filled by add_RecargaSubterr; the section for these inflows in escribe is bounded by
    /// nRecSub.
    /// </summary>
    public List<rfAportacion> misRecSub;
    int nRecSub = 0;
    public List<rfDemanda> misDemandas = new List<rfDemanda>(); int nDem = 0;
    List<rfRetorno> misRetornos = new List<rfRetorno>(); int nRet = 0;
    public List<rfCHidro> misCH = new List<rfCHidro>(); int nCH = 0;
    public List<rfAcuifero> misAcu = new List<rfAcuifero>(); int nAcu = 0;
    public List<rfBombeo> misBombeos = new List<rfBombeo>(); int nBomb = 0;
    /// <summary>
    /// Set by inicia to TamOpt + 2 and TamOpt + 3, e.g. 14 and 15 for 12 steps; reservoirs and
    /// aquifers take their initial volume from nBalV0 and deliver their final volume to nBalVf.
    /// </summary>
    int nBalV0, nBalVf; //arcos para el balance inicial (V0) y final (Vf)
    public List<rfRecargaArtificial> misRecargas = new List<rfRecargaArtificial>();

    /// <summary>
    /// Writes static KsRF cost parameters according to the running program, so the values stay in
    /// force for every network built afterwards; AQTGen and MITECO leave whatever KsRF already
    /// holds.
    /// </summary>
    public redflujo(){
      miOOK = new Ook();
      misRecSub = new List<rfAportacion>();
      switch(Comm.MiPrograma){
        case ECodModelo.AQTGen: break;
        case ECodModelo.WEAP: //parametros en la red de flujo WEAP
          KsRF.KEMB5P2 = 0;
        break;
        case ECodModelo.MITECO: break; //mantiene los defaults
        case ECodModelo.MITECO2019: //Parámetros
          KsRF.KEMB3MAX = -70;
          KsRF.KEMB5P = 1; KsRF.KEMB5P2 = 0; KsRF.KEMB6N = 0;
          KsRF.KEMB7VMAX = 90;
          KsRF.KEMB10SG1 = -110;
          KsRF.KEMB10SG2 = 90;

          KsRF.KCOND1 = -5;
          KsRF.KCOND2P = 0; KsRF.KCOND3N = 0;
          KsRF.KCOND6SG1 = -100;
          KsRF.KCOND6SG2 = 100;

          KsRF.KDEM1 = -100;
          KsRF.KDEM2T = 1;          
          KsRF.KDEM3N = 0;
          KsRF.KCH1MAX = -1;
          KsRF.KCH2OBJ = -2;
          KsRF.KCH3SG = -80;          
          break;
      }
    }
    /// <summary>
    /// añade un nudo si no existe se añaden TamOpt nodos en el grafo optimizador
    /// </summary>
    /// <param name="ainUs"></param>
    /// <returns></returns>
    int get_nudo(int ainUs){
      // Finds a user node by nudoUser1 with a linear search and returns its list index; a new node
      // gets TamOpt consecutive optimizer nodes, one from the rfNudo constructor and TamOpt - 1
      // here, so nudoGrafOpt1 + t addresses step t.
      rfNudo nu;
      for (int i = 0; i < nNudos; i++){
        if (misNudos[i].nudoUser1 == ainUs)
          return i;
      }
      nu = new rfNudo(ainUs, miOOK);
      misNudos.Add(nu);
      //en el grafo optimizador añade TamOpt -1 (el primero ya lo hizo rfNudo) más
      for (int i = 1; i < TamOpt; i++) miOOK.add_Nodo();
      // The post-increment returns the old count, which is the index of the node just appended.
      return nNudos++;
    }
    /// <summary>
    /// Linear search of return elements by codElem; gives -1 when none matches, which
    /// add_demanda2retorno turns into an exception.
    /// </summary>
    int get_ret(int aCodE) {
      for (int i = 0; i < nRet; i++) {
        if(misRetornos[i].codElem == aCodE) return i;
      }
      return -1;
    }
    /// <summary>
    /// Devuelve el tamaño actual de análisis o lo asigna por primer vez.
    /// no puede volverse a cambiar
    /// </summary>
    /// <param name="tam"></param>
    /// <returns></returns>
    public int TamanoOptimizacion(int tam= 0) {
      // A zero argument only reads TamOpt; any other value also runs inicia, which rebuilds the
      // node list and the base arcs, so it belongs before any element is added.
      if(tam == 0)
        return TamOpt;
      else {
        // The size changes only while no conductions or surface inflows are counted, yet inicia
        // still runs and resets those counters.
        if(nCond + nApoS == 0)
          TamOpt = tam;
        inicia();
        return TamOpt;
      }
    }
    /// <summary>
    /// A user number of 0 marks a surplus node: each of its TamOpt nodes, starting at nudoGrafOptF,
    /// gets an arc to step node j + 1.
    /// </summary>
    public int add_Nudo(int aCodElem, int aNumUser) {
      int i = get_nudo(aCodElem);
      if (aNumUser == 0) { //superavit
        int q = misNudos[i].nudoGrafOptF;
        for (int j = 0; j < TamOpt; j++){
          miOOK.add(q + j, j + 1);
        }
      }
      return i;
    }
    /// <summary>
    /// Lays out a reservoir as: the V0 arc from nBalV0, then TamOpt carry-over arcs (step to step,
    /// the last one into nBalVf), then TamOpt open pass arcs; later code reaches carry-over arc t
    /// as arco1grafOpt + 1 + t.
    /// </summary>
    public int add_embalse(int aCodElem, float aCapacidad = 0, int nPri = 1){
      int iu = get_nudo(aCodElem);
      int iv = misNudos[iu].nudoGrafOpt1;
      misNudos[iu].Embalse(TamOpt); //el grafico es el dle nudo de embalse
      var vem = new rfEmbalse(iu, aCodElem, misNudos[iu], miOOK); //columna hereda nudos.
      // The initial-volume arc enters the step-0 node and stays closed (max 0) until def_embalseV0
      // fixes its value.
      vem.arco1grafOpt = miOOK.add(nBalV0, iv);
      vem.capacidad = aCapacidad;
      vem.prioridad = nPri;
      vem.nBalVf = nBalVf;
      miOOK.ed_max(vem.arco1grafOpt, 0m);
      misEmbalses.Add(vem);
      //ahora añade arcos encadenados para recoger todo el volumen precedente:
      int i;
      // Carry-over between steps inside the horizon is bounded by capacity and costed with the
      // second-tier parameters KEMB3MAX2, KEMB6N2 and KEMB5P2.
      for (int j = 0; j < TamOpt -1; j++) {        
        i = miOOK.add(iv + j, iv + j + 1);
        miOOK.ed_max(i, aCapacidad);
        miOOK.ed_cost(i, KsRF.KEMB3MAX2
                       + KsRF.KEMB6N2
                       + KsRF.KEMB5P2 * nPri);
      }
      // The last carry-over arc uses the first-tier costs instead; with the MITECO2019 values
      // (KEMB3MAX -70, KEMB6N 0, KEMB5P 1) and nPri 2 its cost is -70 + 0 + 2 = -68.
      i = miOOK.add(iv + TamOpt - 1, nBalVf); //al final también va a Vf
      miOOK.ed_max(i, aCapacidad);
      miOOK.ed_cost(i, KsRF.KEMB3MAX
                       + KsRF.KEMB6N
                       + KsRF.KEMB5P * nPri);
      //y en paralelo arcos de paso de 0 a 0 para mas volumen ahorrado
      for (int j = 0; j < TamOpt; j++) {
        // One open pass arc per step node; these fill the positions from arco1grafOpt + TamOpt + 1
        // onward that add_aforo relies on.
        miOOK.add(iv + j, true);
      }
      return nEmb++;
    }
    /// <summary>
    /// Fixes the initial volume by setting min and max of the V0 arc to the same value, clamped to
    /// capacity: capacity 50 and v 60 give 50. Returns -1 for an index outside 0..nEmb-1.
    /// </summary>
    public int def_embalseV0(int iEmb, float v){
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      v = Math.Min(misEmbalses[iEmb].capacidad, v);
      //embalse lleno desde v0:
      int i = misEmbalses[iEmb].arco1grafOpt;
      miOOK.ed_max(i, v);
      miOOK.ed_min(i, v);
      return 0;
    }
    /// <summary>
    /// añade si no existe el arco de embalse de V mínimo
    /// </summary>
    /// <param name="iEmb"></param>
    /// <param name="V"></param>
    /// <returns></returns>
    int add_embalseVmin(int iEmb, float V) {
      // Adds one dead-volume arc pair per step (cost KEMB1, max V), closing at the next step node
      // or at nBalVf in the last step; each pair takes two arc numbers, and the first is kept in
      // arco1Vmin.
      if(iEmb < 0 || iEmb >= nEmb) return -1;
      var em = misEmbalses[iEmb];
      int i1 = misNudos[em.miNudo].nudoGrafOpt1; //origen de arcos
      int i2 = em.arco1grafOpt; //arco de llenado
      int j;
      for (int j1 = 0; j1 < TamOpt; j1++) {
        j = miOOK.add(i1 + j1, true); //pasa
        if (j1 == 0) //el de la precipitación
          em.arco1Vmin = j;
        miOOK.ed_max(j, V);
        miOOK.ed_cost(j, KsRF.KEMB1);
        if (j1 < TamOpt - 1)
          miOOK.add(i1 + j1 + 1, false);//llena siguiente
        else
          miOOK.add(nBalVf, false); //llena el final
        // The fill arc is capped at capacity minus dead volume, e.g. 100 - 20 = 80; the same value
        // is written on every pass of the loop.
        miOOK.ed_max(i2, em.capacidad - V);
      }
      // VM is the starting volume that def_embalseGest measures the flood tiers from.
      em.VM = V;
      return 0;
    }
    /// <summary>
    /// One evaporation arc per step, from the reservoir's step node to step node j1 + 1, left
    /// closed (max 0) until def_embalseEvap sets it; single-call arcs are consecutive, so step t is
    /// arco1Evap + t.
    /// </summary>
    public int add_embalseEvap(int iEmb) {
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      var em = misEmbalses[iEmb];
      int i1 = misNudos[em.miNudo].nudoGrafOpt1; //origen de arcos
      int j;
      for (int j1 = 0; j1 < TamOpt; j1++) {
        j = miOOK.add(i1 + j1,j1 + 1); 
        if (j1 == 0) //el de la precipitación
          em.arco1Evap = j;
        miOOK.ed_max(j, 0m); 
      }
      return 0;
    }
    /// <summary>
    /// Sets min and max of each evaporation arc to eva[j], making the loss compulsory;
    /// add_embalseEvap must come first, and eva needs at least TamOpt values.
    /// </summary>
    public int def_embalseEvap(int iEmb, float[] eva) {
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      int i = misEmbalses[iEmb].arco1Evap;
      for (int j = 0; j < TamOpt; j++) {
        miOOK.ed_max(i + j, eva[j]);
        miOOK.ed_min(i + j, eva[j]);
      }
      return 0;
    }
    /// <summary>
    /// Same layout as evaporation but in the opposite direction, from step node j1 + 1 into the
    /// reservoir; it stays closed until def_embalseP.
    /// </summary>
    public int add_embalseP(int iEmb) {
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      var em = misEmbalses[iEmb];
      int i1 = misNudos[em.miNudo].nudoGrafOpt1; //origen de arcos
      int j;
      for (int j1 = 0; j1 < TamOpt; j1++) {
        j = miOOK.add(j1 + 1, i1 + j1);
        if (j1 == 0) //el de la precipitación
          em.arco1P = j;
        miOOK.ed_max(j, 0m);
      }
      return 0;
    }
    /// <summary>
    /// Forces precipitation on each step to p[j] by setting min equal to max; p needs TamOpt
    /// values.
    /// </summary>
    public int def_embalseP(int iEmb, float[] p) {
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      int i = misEmbalses[iEmb].arco1P;
      for (int j = 0; j < TamOpt; j++) {
        miOOK.ed_max(i + j, p[j]);
        miOOK.ed_min(i + j, p[j]);
      }
      return 0;
    }
    /// <summary>
    /// añade arcos para gestión de las avenidas
    /// </summary>
    /// <param name="iEmb"></param>
    /// <param name="nFr">número de frentes máximo que se podrán alcanzar</param>
    public int add_embalseGest(int iEmb, int nFr) {
      // For each step, adds nFr open-and-close arc pairs from the reservoir node to the next step
      // node (nBalVf in the last step), giving 2 * nFr arc numbers per step in order, and recosts
      // that step's carry-over arc with KEMB9VM.
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      // Volume tiers are capped at 6.
      if (nFr > 6) nFr = 6;//no es posible controlar más en EA-2010
      var em = misEmbalses[iEmb];
      em.nTramosGestion = nFr;
      int i1 = misNudos[em.miNudo].nudoGrafOpt1; //origen de arcos
      int i2 = i1 + 1;//final de los arcos de desembalse
      int j;
      for (int j1 = 0; j1 < TamOpt; j1++) {
        // In the last step the tiers deliver to the final-volume node instead of a next step node.
        if(j1 == TamOpt - 1)
          i2 = nBalVf;
        for (int k = 0; k < nFr; k++) {
          j = miOOK.add(i1, true);
          if (j1 + k == 0) //el de V0, e siguientes en la definición son seguidos en el orden
            em.arco1Vges = j;
          miOOK.add(i2, false);
          // Tier 0 costs KEMB2MIN plus priority; higher tiers add KEMB6N per extra tier, with the
          // first-tier values in the last step and the second-tier values, clamped by Math.Min to
          // at most 0, in the others, so those tiers never get a positive cost.
          int costoi;
          if(k == 0)
            costoi = KsRF.KEMB2MIN
                   + KsRF.KEMB5P * em.prioridad;
          else {
            if(j1 == TamOpt - 1)//último mes
              costoi = KsRF.KEMB3MAX
                     + KsRF.KEMB6N * (k - 1)
                     + KsRF.KEMB5P * em.prioridad;
            else //no menos del tamaño del embalse
              costoi =Math.Min(0, KsRF.KEMB3MAX2 //no penalizar si menos volumen es máximo
                       + KsRF.KEMB6N2 * (k - 1) 
                       + KsRF.KEMB5P2 * em.prioridad);//no favorecer mucho la prioridad
          }
          miOOK.ed_cost(j, costoi);
        }
        i1++;
        i2++;
        // Carry-over arc t of add_embalse; this is the arc whose max def_embalseGest sets to the
        // room left above the last tier.
        j = em.arco1grafOpt + 1 + j1; //fijado sólo el VM, no V0 ni Vf
        miOOK.ed_cost(j, KsRF.KEMB9VM);
      }
      return 0;
    }
    /// <summary>
    /// Walks the tiers in the same step-major order they were created; vFr holds nTramosGestion
    /// cumulative volumes per step, and -2 means add_embalseGest was never called for this
    /// reservoir.
    /// </summary>
    public int def_embalseGest(int iEmb, float[] vFr) {
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      var em = misEmbalses[iEmb];
      if (em.arco1Vges == 0) return -2; //ha de incluirse antes como arco de optimización
      int k = 0; int i = em.arco1Vges;
      int nW = em.nTramosGestion;
      int j;
      float Vpre = em.VM;
      float cp = em.capacidad;
      float ValorConVal = 0;
      float vAn;
      for (int t = 0; t < TamOpt; t++) {
        vAn = Vpre;
        for (int fr = 0; fr < nW; fr++) {
          // Each tier admits only the part above the highest level reached so far: VM 10 and tiers
          // 30, 25 give 20 and then 0, with vAn staying at 30.
          ValorConVal = Math.Max(0f, vFr[k] - vAn); 
        //el mayor entre el valor aportado (que debe ser menor que el máximo del embalse para funcionar)
          vAn = Math.Max(vFr[k++], vAn);
          miOOK.ed_max(i, ValorConVal);
          i += 2; //cada avenida ocupa dos arcos en el orden optimizador
        }
        // The carry-over arc gets the rest of the capacity: capacity 100 with vAn 30 leaves 70.
        // vAn restarts from VM in every step.
        ValorConVal = Math.Max(0f, cp - vAn);
        j = em.arco1grafOpt + 1 + t;
        miOOK.ed_max(j, ValorConVal);
      }
      return 0;
    }
    /// <summary>
    /// Adds TamOpt spill arc pairs from the reservoir node, optionally capping one arc per step
    /// from aQmax; the first spill arc is kept in arco1Vert.
    /// </summary>
    public int add_embalseQmax(int iEmb, int? aNudoDestino, float[] aQmax = null) {
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      var em = misEmbalses[iEmb];
      int i1 = misNudos[em.miNudo].nudoGrafOpt1; //origen de arcos
      int i2; int j;
      int nS = em.CodElem;
      // With no destination the spill goes to the reservoir's own code, and a code of 0 or the
      // reservoir's own user node both select nudoGrafOptF.
      if (aNudoDestino != null) nS = (int)aNudoDestino;
      if (nS == 0 || nS == misNudos[em.miNudo].nudoUser1)
        i2 = misNudos[em.miNudo].nudoGrafOptF; //al comienzo del superavit o en el vertido pues entra al aire
      else
        i2 = misNudos[get_nudo(nS)].nudoGrafOpt1;
      for (int i3 = 0; i3 < TamOpt; i3++) {
        j = miOOK.add(i1 + i3, true);
        if (i3 == 0) //solo el primero, los demás son consecutivos en el orden
          em.arco1Vert = j;
        miOOK.add(i2 + i3, false);
        // The capped arc is found by arithmetic on arco1grafOpt: with 12 steps, i3 0 gives
        // arco1grafOpt + 13 and i3 1 gives arco1grafOpt + 38.
        if (aQmax != null)
          miOOK.ed_max(em.arco1grafOpt + TamOpt * 2 * i3 + TamOpt + i3 +1, aQmax[i3]);
      }          
      // Only the arc stored in arco1Vert receives the KEMB4VER cost.
      miOOK.ed_cost(em.arco1Vert, KsRF.KEMB4VER);
      return 0;
    }
    /// <summary>
    /// Returns -2 when add_embalseQmax has not run, detected by arco1Vert still being 0; otherwise
    /// uses the same index formula as add_embalseQmax, reading one value of aQmax per step.
    /// </summary>
    int def_embalseQmax(int iEmb, float[] aQmax) {
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      var em = misEmbalses[iEmb];
      if (em.arco1Vert == 0) return -2;
      for (int t = 0; t < TamOpt; t++) {
        miOOK.ed_max(em.arco1grafOpt + TamOpt * 2 * t + TamOpt + t + 1, aQmax[t]);
      }
      return 0;
    }
    /// <summary>
    /// añade varios arcos de distinto coste con un mismo arco a vertedero
    /// </summary>
    /// <param name="iEmb"></param>
    /// <param name="nQ"></param>
    /// <returns></returns>
    int add_embalseQVert(int iEmb, int nQ = 1) {
      // Adds nQ cost tiers per step, all between the origin and end nodes of the first spill arc;
      // the tiers are two arc numbers apart and start at arco1QMaxVert.
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      var em = misEmbalses[iEmb];
      em.nTramosQMaxVert = nQ;
      int j;
      int i = em.arco1Vert;
      int nI = miOOK.get_NodoOrigen(i);
      int nF = miOOK.get_ifinNodo(i);
      for (int t = 0; t < TamOpt; t++) {
        for (int k = 0; k < nQ; k++) {
          j = miOOK.add(nI, true);          
          if (t + k == 0) em.arco1QMaxVert = j;
          miOOK.add(nF, false);
          // Tier k costs KEMB7VMAX + k * KEMB8QM2; with the MITECO2019 KEMB7VMAX of 90, tier 0
          // costs 90.
          miOOK.ed_cost(j, KsRF.KEMB7VMAX + KsRF.KEMB8QM2 * k);
        }
      }
      return 0;
    }
    int def_embalseQVert(int iEmb, float[] Qm) {
      if (iEmb < 0 || iEmb >= nEmb) return -1;
      var em = misEmbalses[iEmb];
      int j;
      int i0 = em.arco1Vert;
      int i = em.arco1QMaxVert;
      int nQ = em.nTramosQMaxVert;
      for (int t = 0; t < TamOpt; t++) {
        for (int k = 0; k < nQ; k++) {
          // Reaches tier k of step t at two arc numbers per tier: nQ 3, t 1 and k 2 give
          // arco1QMaxVert + 6 + 4.
          j = i + 2 * t * nQ + 2 * k;          
          // Qm[0] caps the spill arc itself, each lower tier is capped by the next value, and the
          // top tier gets no max here.
          if (k < nQ - 1) miOOK.ed_max(j, Qm[k + 1]);
          miOOK.ed_cost(j, KsRF.KEMB7VMAX + KsRF.KEMB8QM2 * k);
        }
        miOOK.ed_max(i0 + t, Qm[0]);
      }
      return 0;
    }
    /// <summary>
    /// Links the reservoir's nudoGrafOptF nodes to the intake node's TamOpt nodes with one arc per
    /// step; the intake node is created if needed, and the method returns the intake's index.
    /// </summary>
    public int add_embalseToma(int aNudoUser, int iEmb) {
      int i = get_nudo(aNudoUser);
      i = misNudos[i].nudoGrafOpt1;
      var em = new rfTomaEmbalse(aNudoUser, miOOK);
      int j = misEmbalses[iEmb].miNudo;//indice de nudo
      j = misNudos[j].nudoGrafOptF;
      em.nudoGrafOpt1 = j; //inicio del arco el final
      int k;
      for (int t = 0; t < TamOpt; t++) {
        k = miOOK.add(j + t, i + t); //añade la toma de embalse de cada paso
        if (t == 0) {
          em.arco1grafOpt = k;
          em.nudoGrafOptF = i;
        }
      }
      misTomasEmbalse.Add(em);
      return nTomasEmbalse++;
    }
    /// <summary>
    /// añade un arco de conducción del grafo en el optimizador, incluso superior de TamOpt
    /// </summary>
    /// <param name="nOrig"></param>
    /// <param name="nFin"></param>
    /// <param name="aCodElem"></param>
    /// <returns></returns>
    public int add_conduccion(int nOrig, int nFin,int aCodElem = 0 ) {
      // Each step takes three arc numbers: an arc from the origin's surplus node, an unconnected
      // add() call and the closing arc to the destination; that is why later code uses the stride
      // j * 3.
      int i1 = get_nudo(nOrig); //crea TamOpt nodos si no existe
      int i2 = get_nudo(nFin);  //crea TamOpt nodos si no existe
      var co = new rfConduccion(aCodElem, i1, i2, TamOpt, miOOK);
      int i;
      for (int j = 0; j < TamOpt; j++) {
        int j1 = misNudos[i1].nudoGrafOptF;//final del nudo para superavit que tb afecta al transporte hidráulico
         i = miOOK.add(j1 + j, true ); //va de cada j a j+1, creando dimensión temporal
        if (j == 0)
          co.arco1grafOpt = i;//solo el primero de la cadena de TamOpt
        // This call only takes an arc number; later code counts it in the stride of 3.
        miOOK.add();//dummy que da la libertad de transporte
        int j2 = misNudos[i2].nudoGrafOpt1; //inferior del nudo destino
        miOOK.add(j2 + j, false);//a i x retardo
      }
      misConducciones.Add(co);
      return nCond++;
    }
    /// <summary>
    /// Caps the first arc of each step at aQmax[j], stepping by 3: first arc 40 gives 40, 43, 46
    /// and so on. Returns 1, not -1, for a bad index.
    /// </summary>
    public int def_conduccion_Qmax(int iCond,float[] aQmax) {
      if (iCond >= 0 && iCond < nCond) {
        int i = misConducciones[iCond].arco1grafOpt;
        for (int j = 0; j < TamOpt; j++) {//coste unitario en todos los pasos
          miOOK.ed_max(i + j * 3, aQmax[j]);
        }
        return 0;
      }
      else
        return 1;
    }
    /// <summary>
    /// une un nudo a los nudos del grafico y le da trayectorias entre t=0 y T 
    /// </summary>
    /// <param name="iCond"></param>
    /// <param name="aQMax"></param>
    /// <returns></returns>
    public int add_conduccion_CCrecidas(int iCond, float aQMax = 0) {
      // For each step adds two sink pairs from the conduction's origin to its end node (one
      // closed, costed KCOND5QM2, one costed KCOND4MAX); the end node advances by 2 per step.
      if (iCond >= 0 && iCond < nCond) {
        var koCo = misConducciones[iCond];
        int ixCond = koCo.arco1grafOpt;
        int iO = miOOK.get_NodoOrigen(ixCond);
        int iF = miOOK.get_ifinNodo(ixCond); //final del arco de conducción
        int i;
        for (int t = 0; t < TamOpt; t++) {
          i = miOOK.add(iO + t, true); //añade un sumidero en t=0 al mes t          
          if (t == 0) koCo.arco1Crecidas = i;
          miOOK.ed_max(i, 0m);
          miOOK.ed_cost(i, KsRF.KCOND5QM2);
          miOOK.add(iF + t * 2, false); //crea uncamino al sumidero desde i            
          i = miOOK.add(iO + t, true); //añade un sumidero para tomar agua desde t=0 hasta t
          miOOK.ed_cost(i, KsRF.KCOND4MAX);
          miOOK.add(iF + t * 2, false); //crea uncamino al sumidero desde i            
          // A cap of 0.0001 or less, including the default 0, leaves the conduction limits as they
          // were.
          if(aQMax > 0.0001F) miOOK.ed_max(ixCond + t * 3, aQMax);
        }
        return 0;
      }
      else
        return 1;
    }
    /// <summary>
    /// One closed arc per step from step node j + 1 into the destination node's step j;
    /// def_Aportacion on the record supplies the values later.
    /// </summary>
    public int add_aportacionSuperf(int nFin, int aCodElem = -1) {
      int i1 = get_nudo(nFin);
      var ap = new rfAportacion(i1, aCodElem, miOOK);
      int i2 = misNudos[i1].nudoGrafOpt1;
      int i;
      for (int j = 0; j < TamOpt; j++) {
        i = miOOK.add(j + 1, true); //va de cada fuente única a cada mes inmediato
        if (j == 0) ap.arco1grafOpt = i;
        miOOK.ed_max(i, 0m);
        miOOK.add(i2 + j, false); //crea uncamino a i x retardo
      }
      misApoSup.Add(ap);
      // Unlike the other add methods this returns the count after adding, i.e. the 1-based
      // position; resuelve1 reaches the record through misApoSup with a 0-based index.
      return ++nApoS;
    }
    /// <summary>
    /// Builds the same per-step inflow arcs as a surface inflow, but ends them at the end node of
    /// the aquifer's recharge action AccElem, counted after its nPCF entries in arco1pcfae.
    /// </summary>
    public rfAportacion add_RecargaSubterr(int CodAcuFin, int AccElem, int aCodElem = -1){
      // When no aquifer has that code, Find gives null and the next access throws.
      rfAcuifero acu = misAcu.Find(x => x.CodElem == CodAcuFin);
      var ap = new rfAportacion(CodAcuFin, aCodElem, miOOK);
      int ap1 = acu.arco1pcfae[acu.nPCF + AccElem]; //primera accion elemental de recarga
      int i2 = miOOK.get_ifinNodo(ap1);
      int i;
      for (int j = 0; j < TamOpt; j++) {
        i = miOOK.add(j + 1, true); //va de cada fuente única a cada mes inmediato
        if (j == 0) ap.arco1grafOpt = i;
        miOOK.ed_max(i, 0m);
        miOOK.add(i2 + j, false); //crea uncamino a i x retardo
      }
      misRecSub.Add(ap);
      nRecSub++;
      return misRecSub.Last();
    }
    public int add_demanda(XDElemento xd, int CodElem) {
      int i;
      var de = new rfDemanda(xd, miOOK);
      de.CodElemento = CodElem;
      // The demand gets TamOpt new nodes of its own, starting at i1.
      int i1 = miOOK.add_Nodo(); //el nodo derecho del arco optimizador de demanda
      for (int j = 1; j < TamOpt; j++)
        miOOK.add_Nodo();
      for (int j = 0; j < TamOpt; j++) {
        // Per step: the supply pair from demand node i1 + j to step node j + 1 with cost KDEM1
        // (MITECO2019: -100), then a closed arc back; three arc numbers per step, so offset 3j + 2
        // is the deferred or deficit arc.
        i = miOOK.add(i1 + j, true);
        if (j == 0) de.arco1grafOpt = i;
        miOOK.ed_cost(i, KsRF.KDEM1); //coste de la dotación
        miOOK.add(j + 1, false); //demanda en el paso actual, hipótesis semanal EA-2012
        //demanda diferida en los siguientes pasos o déficit en el paso actual
        i = miOOK.add(j + 1, i1 + j);
        miOOK.ed_max(i, 0m); //y ahora las demandas máximas se definen adicionalmente con la función def_demanda2        
      }
      misDemandas.Add(de);
      return nDem++;
    }
    /// <summary>
    /// añade tomas múltiples de una demanda
    /// </summary>
    /// <param name="iDem"></param>
    /// <param name="nT"></param>
    /// <param name="nOrig"></param>
    /// <param name="nPri"></param>
    /// <returns></returns>
    public int add_demandatomasSup(int iDem, int nT, int[]nOrig, int[]nPri) {
      // Adds nT intakes, each with TamOpt arcs from the source node's nudoGrafOptF into the demand
      // node, costed KDEM2T times that intake's priority; intake j0, step t sits at arco2TSup + j0
      // * TamOpt + t.
      if (iDem < 0 || iDem >= nDem) return -1;
      var de = misDemandas[iDem];
      de.nTSup = nT;
      int j1 = miOOK.get_NodoOrigen(de.arco1grafOpt); //una toma
      for (int j0 = 0; j0 < nT; j0++) {
        // Source nodes not yet in the network are created here.
        int j2 = misNudos[get_nudo(nOrig[j0])].nudoGrafOptF;//origen de toma 2 a nT
        for (int t = 0; t < TamOpt; t++) {
          int i = miOOK.add(j2 + t, j1 + t);
          miOOK.ed_cost(i, KsRF.KDEM2T * nPri[j0]);
          if (j0 == 0 && t == 0) de.arco2TSup = i; //el primer arco de la toma TSup
        }
      }
      //en el caso de tomas trianguladas, congela el arco 100% intenso
      for (int iDemand = 0; iDemand < nT; iDemand++) {
        int codToma = nOrig[iDemand];
        for(int iprev = 0; iprev < iDemand; iprev++) {
          if(nOrig[iprev] == codToma) {
            //divideix x 2 en este elemento ya definido
            for (int t = 0; t < TamOpt; t++)  miOOK.divide2(de.arco2TSup + iDemand * TamOpt + t);
            break;
          }
        }
      }
      return 0;
    }
    /// <summary>
    /// Caps each step of intake iT with aDot[t]; intake indices are 0-based, in the order passed to
    /// add_demandatomasSup.
    /// </summary>
    public int def_demandaTomaSup(int iDem, int iT, float [] aDot) {
      if (iDem < 0 || iDem >= nDem) return -1;
      int i = misDemandas[iDem].arco2TSup + iT * TamOpt;
      for (int t = 0; t < TamOpt; t++) {
        miOOK.ed_max(i + t, aDot[t]);
      }
      return 0;
    }
    /// <summary>
    /// Creates TamOpt new nodes for a return element and joins each to the destination node's step
    /// with cost KForz; the record is found later by its element code through get_ret.
    /// </summary>
    public int add_demandaElemRetorno(int CodE, int nDest) {
      int i2 = misNudos[get_nudo(nDest)].nudoGrafOpt1;
      int i1 = miOOK.add_Nodo();
      for (int j = 1; j < TamOpt; j++) {
        miOOK.add_Nodo();
      }
      rfRetorno re = new rfRetorno();
      re.codElem = CodE;
      int i;
      for (int j = 0; j < TamOpt; j++) {
        i = miOOK.add(i1 + j, i2 + j);
        miOOK.ed_cost(i, KsRF.KForz);
        if (j == 0)
          re.arco1grafOpt = i;
      }

      // TamOpt arcs from node 0 into the return nodes, all three values given as 0.
      for (int j = 0; j < TamOpt; j++) //los 1ºs arcos s-nudoConsumo para incorporar RetTurb
        miOOK.add(0, i1 + j, 0m, 0m, 0m);

      misRetornos.Add(re);
      return nRet++;
    }

    /// <summary>
    /// For each listed return code, adds TamOpt arcs from the demand's first end node to the return
    /// element's nodes, fixed at 0 by min = max; only the very first of them is kept in
    /// arco1RetSup.
    /// </summary>
    public int add_demanda2retorno(int iDem, int nR, int[] CodRet) {
      if (iDem < 0 || iDem >= nDem) return -1;
      var de = misDemandas[iDem];
      de.nRetSup = nR;
      int i2 = miOOK.get_ifinNodo(de.arco1grafOpt);
      for (int j = 0; j < nR; j++) {
        int iret = get_ret(CodRet[j]);
        // An unknown return code is written to the console and then raised as an exception, so
        // nothing after this point is built for the remaining codes.
        if(iret < 0) {
          string ms = Comm.msg(128) + ". " + Comm.msg(77)
                    + ": "+ iDem.ToString() + " "  + Comm.msg(80) + ": " + CodRet[j].ToString();
          miConsola.WriteLine(ms);
          throw new Exception(ms);
        }
        var rt = misRetornos[iret];
        int i1 = miOOK.get_NodoOrigen(rt.arco1grafOpt);
        int i;
        for (int t = 0; t < TamOpt; t++) {
          i = miOOK.add(i2 + t, i1 + t);
          miOOK.ed_min(i, 0f);
          miOOK.ed_max(i, 0f);
          if (t + j == 0) de.arco1RetSup = i; //en el segundo intento esto no se define dos veces
        }
      }
      return 0;
    }

    /// <summary>
    /// For each step adds nFr level arc pairs from the demand node, two arc numbers each; level k
    /// costs KDEM1 + (nFr - k) * KDEM3N, and the base supply arc is recosted at KDEM1 + nFr *
    /// KDEM3N, the same as level 0.
    /// </summary>
    public int add_demandaNiveles(int iDem, int nFr) {
      if (iDem < 0 || iDem >= nDem) return -1;
      var de = misDemandas[iDem];
      int i1 = miOOK.get_NodoOrigen(de.arco1grafOpt);
      int i;
      for (int j = 0; j < TamOpt; j++) {
        for (int k = 0; k < nFr; k++) {
          i = miOOK.add(i1 + j, true);
          miOOK.ed_cost(i, KsRF.KDEM1 + (nFr - k) * KsRF.KDEM3N);
          if (j + k == 0) de.arco1Niv = i;
          miOOK.add(i1 + j + TamOpt, false);
        }
        miOOK.ed_cost(de.arco1grafOpt + j * 3, KsRF.KDEM1 + nFr * KsRF.KDEM3N);
      }
      de.nNiveles = nFr;
      return 0;
    }
    /// <summary>
    /// Splits each step's demand D over cumulative fractions fr; D 100 with fr 0.5, 0.8, 1.0 gives
    /// level caps 50, 30 and 20, and the base arc receives what is left, here 0.
    /// </summary>
    public int def_demandaNiveles(int iDem, float[] fr, float[] aDem) {
      if (iDem < 0 || iDem >= nDem) return -1;
      var de = misDemandas[iDem];
      int i2, i;
      int i1 = de.arco1grafOpt;
      i = de.arco1Niv;
      int nFr = de.nNiveles;
      float Dr, dF, D;
      for (int j = 0; j < TamOpt; j++) {        
        dF = 0;
        D = aDem[j];
        for (int k = 0; k < nFr; k++) {
          // A fraction below the running total gives 0 instead of a negative cap: fr 0.5, 0.4
          // gives 50 and 0, leaving 50 for the base arc.
          Dr = Math.Max(0f, D * fr[k] - dF);
          i2 = i + j * nFr * 2 + k * 2;
          miOOK.ed_max(i2, Dr);
          dF = dF + Dr;
        }
        miOOK.ed_max(i1 + j * 3,
            Math.Max(0f, (D - dF))); //esta acción elemental es patrimonio de él mismo y del usuario = 1
      }
      //la demanda artificial (u1 = 1) define el tramo máximo a satisfacer consecutivo:
      //esto sólo pone el último escalón superior para el cálculo de las tomas múltiples.
      if (de.nTSup == 1) {
        // With exactly one extra intake, the deficit arc of each step is capped at the demand plus
        // 0.0001.
        for (int j = 0; j < TamOpt; j++) {
          //una tolerancia para evitar errores 
          miOOK.ed_max(i1 + j * 3 + 2, aDem[j] + 0.0001F);
        }
      }
      return 0;
    }
    /// <summary>
    /// lleva a un nodo grafo con Turbinado = 0 como primer arco (para zona retardo)
    /// el arco CH. el forzado de turbinado es en el arco 2 de ese nudo en todos los pasos,
    /// no en el primero
    /// </summary>
    /// <param name="ich"></param>
    /// <param name="nOrig"></param>
    /// <param name="nFin"></param>
    /// <param name="iPrio"></param>
    /// <returns></returns>
    public int add_CH(int ich, int nOrig, int nFin, int iPrio) {
      // Turbine arcs leave the origin's nudoGrafOptF nodes with cost KCH1MAX; a second run of
      // TamOpt arcs then goes from the end node of the first turbine arc, counting up by step,
      // into the destination's nodes.
      int i1 = get_nudo(nOrig);
      int i2 = get_nudo(nFin);
      var hi = new rfCHidro(miOOK);
      i1 = misNudos[i1].nudoGrafOptF; // final nudo superavit, pero entra en red directa. A sumidero de superavit sólo llega la energía superavitaria
      i2 = misNudos[i2].nudoGrafOpt1; // inicio del nudo de entrada a la red de conducciones con t=0
      int i;
      for (int j = 0; j < TamOpt; j++) {
        i = miOOK.add(i1 + j, true);//la limitante de caudal máximo en los años en que se aumenta el tamaño
        miOOK.ed_cost(i, KsRF.KCH1MAX);
        if (j == 0) hi.arco1grafOpt = i;
      }
      // The second loop starts from the end node the optimizer reports for the first turbine arc.
      i1 = miOOK.get_ifinNodo(hi.arco1grafOpt);
      for (int j = 0; j < TamOpt; j++)
        miOOK.add(i1 + j, i2 + j); //inferior del nudo destino depende del j
      misCH.Add(hi);
      return nCH++;
    }
    /// <summary>
    /// The objective arcs leave the end nodes of the turbine arcs and rejoin at the end node of the
    /// arc numbered arco1grafOpt + TamOpt; no range check is made on iCH.
    /// </summary>
    public int add_CHqObj(int iCH){
      /*constriñe el caudal de turbinado a un caudal pequeño (ARCO2) que estará
      comprendido entre 0 y el de objetivo. Esto garantiza siempre esa conexión y
      evita que el balance satisfaga su condición de EP con entejcaudidcoTurbinado,
      puesto que los nodos de salida sólo admitirán 0 o bien el máximo entre el Porcentaje
      y el valor PHNQ que se vea limitado por el turbinado máximo en el AP2*/
      var hi = misCH[iCH];
      int i1 = miOOK.get_ifinNodo(hi.arco1grafOpt); //salida del arco2 de Turbinado máx
      int i;
      for (int j = 0; j < TamOpt; j++) {
        i = miOOK.add(i1 + j, true); //el pequeño caudal en el arco Obj
        // With the MITECO2019 values the objective arc (-2) is cheaper than the maximum turbine
        // arc (-1).
        miOOK.ed_cost(i, KsRF.KCH2OBJ); //preferible por delante del turbinado máximo
        if (j == 0) hi.arco1Obj = i;
      }
      int in3 = miOOK.get_ifinNodo(hi.arco1grafOpt + TamOpt); //nudo origen del turbinado máx
      i1 = miOOK.get_ifinNodo(hi.arco1Obj); //el nudo destino del turbinado mínimo obj
      for (int j = 0; j < TamOpt; j++)
        miOOK.add(i1 + j, in3 + j); //inferior del nudo destino
      return 0;
    }
    /// <summary>
    /// Builds the aquifer's storage chain: an entry arc from nBalV0, TamOpt - 1 internal storage
    /// arcs each paired with a link arc, then an exit to nBalVf and a return arc back from it.
    /// </summary>
    public int add_acuifero(int aCodElem, int tipo) {
      rfAcuifero ac = new rfAcuifero(miOOK);
      ac.TamOpt = TamOpt;
      ac.CodElem = aCodElem;
      ac.arco1grafOpt = miOOK.add(nBalV0, true); //primer arco optimizador de la entrada al acuífero (V0)
      // The chain base is the end node of arc 0.
      int iI = miOOK.get_ifinNodo(0); //es 0 cuando sólo hay un arco asociado con el nudo cero
      miOOK.add(nBalV0, false); //el acceso a la salida de Vf es el último arco
      int i;
      for (int j = 0; j < TamOpt - 1; j++) {
        i = miOOK.add(); //el Almacenamiento interno en cada periodo
        miOOK.ed_cost(i, KsRF.KACU1V); //costo unitario de almacenamiento
        i = miOOK.add(iI + j, false); //el pasado del periodo da un almacenamiento inicial con una reducción de costo
        // The link arc costs 1 - KACU1V, so an internal arc plus its link add up to +1; with
        // KACU1V 5 that is 5 and -4.
        miOOK.ed_cost(i, -KsRF.KACU1V + 1);//el arco nudo pasado a nudo futuro admite un bonus
      }
      //el flujo hacia el valor final de almacenamiento acuifero Vf
      int iF = iI + TamOpt - 1;
      // The exit costs KACU2VF and the return arc below costs 1 - KACU2VF, so the loop last node →
      // Vf → last node always adds up to +1 and never forms a negative-cost cycle.
      i = miOOK.add(iF, nBalVf);
      miOOK.ed_cost(i, KsRF.KACU2VF);
      //el salto a la función del nivel en todos los periodos
      i = miOOK.add(nBalVf, iF);
      miOOK.ed_cost(i, -KsRF.KACU2VF + 1);

      misAcu.Add(ac);
      return nAcu++;
    }

    public int add_bombeo(int acuOrig, int ae, int nFin, int iPrio, int niv = 1) {
      // get_iAcu gives -1 for an unknown aquifer code, and the list access below then throws.
      int iA = get_iAcu(acuOrig);
      int i2 = get_nudo(nFin);
      var bb = new rfBombeo(iA, i2, miOOK);
      // el origen es el acuifero en el arco de AE señalado, destino on cota de sumidero
      int i1 = misAcu[iA].get_nudoAE(ae - 1); //1ª AE aguas abajo
      // The pump joins action node ae - 1 of the aquifer (ae is 1-based) to the destination node,
      // one arc per step.
      int i3 = misNudos[i2].nudoGrafOpt1;
      int i;
      // The cost is the negated demand cost for that level and priority: MITECO2019 values (KDEM1
      // -100, KDEM3N 0, KDEM2T 1) with iPrio 2 give -(-100 + 0 + 3) = 97.
      int cost = -(KsRF.KDEM1 + KsRF.KDEM3N * niv + KsRF.KDEM2T * (iPrio+1)) ;
      for (int j = 0; j < TamOpt; j++) {
        i = miOOK.add(i1 + j, i3 + j);
        if (j == 0)
          bb.arco1grafOpt = i;
        miOOK.ed_cost(i, cost);        
      }
      misBombeos.Add(bb);//si no se conectan será un arco libre
      return nBomb++;
    }
    /// <summary>
    /// Looks up the pump record with the element's code; without one, nothing is built and null is
    /// returned. Arcs go from the origin node to the aquifer's elemental action node, one per step.
    /// </summary>
    public rfRecargaArtificial add_recarga(XDElemento e) {
      XD_Bombeo xb = Listas.XdBombeos.FirstOrDefault(o => o.CodElemento == e.CodElemento);
      if(xb == null) return null; //error;
      var rc = new rfRecargaArtificial(e, xb, miOOK);
      int iA = get_iAcu((int)e.NudoDestino);//acuifero destino
      int iN = get_nudo((int)e.NudoOrigen); //nudo origen de la recarga
      int i1 = misNudos[iN].nudoGrafOpt1;
      int i2 = misAcu[iA].get_nudoAE(xb.CodAccionElemental.GetValueOrDefault()); //acceso a esa acción elemental concreta
      int i;
      // A cost of -1 per unit favours recharge over leaving the water in place.
      int recost = -1;//una bonificación para recargar
      for (int j = 0; j < TamOpt; j++) {
        i = miOOK.add(i1 + j, i2 + j);
        if (j == 0)
          rc.arco1grafOpt = i;
        miOOK.ed_cost(i, recost);
      }
      misRecargas.Add(rc);
      return rc;
    }

    /// <summary>
    /// Takes the first non-null element in the order conduction, reservoir, hydropower, demand,
    /// inflow and builds a tracking record on its arcs; null comes back when no arc is chosen, e.g.
    /// a reservoir without SimulaAforo.
    /// </summary>
    public rfSeguimiento add_aforo(SG_Elementos e, rfConduccion c = null, rfEmbalse em = null,rfCHidro ch = null, rfDemanda d = null, int itoma = 0,
                                          rfAportacion a = null){
      int iArco = 0, nArcos =0 ;
      eTipoElemento tel = 0;
      if(c != null){
        // Three arcs per step, matching the layout of add_conduccion.
        iArco = c.arco1grafOpt + 2; //el tercero siempre es el inferior (0 es N-N y 1 superavit)
        nArcos = 3;
        tel = eTipoElemento.Conduccion;
      }
      else if(em != null){
        if(e.SimulaAforo){
          iArco = em.arco1grafOpt + TamOpt + 1;//el 44i es el utilizado para canalizar la toma de embalse
          nArcos = 1;
          tel = eTipoElemento.Embalse;
        }
      }else if(ch != null){
        iArco = ch.arco1grafOpt + TamOpt;//el consumo el de desagüe el último
        nArcos = 1;
        tel = eTipoElemento.CentralHidroelectrica;
      }else if(d != null){
        // Uses intake itoma of the demand; tel stays at its zero value for demands.
        iArco = d.arco2TSup + itoma * TamOpt;//avisar si no existe este arco
        nArcos = 1;
      }else if(a != null){
        // For inflows the record is built at once on the closing arc of the first per-step pair,
        // arco1grafOpt + 1.
        rfSeguimiento sg = new rfSeguimiento(e, miOOK, TamOpt,eTipoElemento.Aportacion);
        sg.AmpliaRedAportacion(a.arco1grafOpt + 1);
        return sg;
      }

      rfSeguimiento s = null;
      if(iArco > 0){
        s = new rfSeguimiento(e, miOOK, TamOpt,tel);
        s.DefineRed(iArco, nArcos);
      }

      return s;
    }
    
    public rfSeguimiento add_aforoVolumenEmb(SG_Elementos e, rfEmbalse em) {
      rfSeguimiento s = null;
      if(em != null && e.SimulaAforoVolumen == true) {
        rfSeguimiento ape = new rfSeguimiento(e, miOOK, TamOpt, eTipoElemento.Embalse);
        // Watches carry-over arc 0, which holds the volume leaving step 0; the record is stored in
        // em.AforoVolumen.
        ape.DefineRed(em.arco1grafOpt + 1, 1);
        em.AforoVolumen = ape;

      }
      return s;
    }

    public Ook OOK {get {return miOOK;}}
    
    public rfAportacion get_Aportacion(int iApo) { return misApoSup[iApo]; }
    

    public rfEmbalse get_Embalse(int iemb) {
      return misEmbalses[iemb];
    }
    public rfTomaEmbalse get_tomaEmbalse(int iToma){
      return misTomasEmbalse[iToma];
    }
    public rfConduccion get_Conduccion(int i) {
      return misConducciones[i];
    }
    public rfDemanda get_Demanda(int i){
      return misDemandas[i];
    }
    public rfCHidro get_CH(int i) {
      return misCH[i];
    }
    public rfRetorno get_retorno(int i) {
      return misRetornos[i];
    }
    public rfAcuifero get_acuifero(int i) {
      return misAcu[i];
    }
    public rfAcuifero get_acuiferoPorCodE(int CodE) {
      // Returns null when no aquifer has the code.
      return misAcu.Find(x => x.CodElem == CodE);
    }
    public int get_iAcu(int aCodE) {
      // Linear search by element code; -1 when none matches.
      for (int i = 0; i < nAcu; i++) {
        if (misAcu[i].CodElem == aCodE) return i;
      }
      return -1;
    }
    public rfBombeo get_Bombeo(int i) {
      return misBombeos[i];
    }
    
    /// <summary>
    /// crea un mapa de texto con el solo propósito de verificar si el problema optimizador
    /// está correctamente equivalente a la realidad física
    /// </summary>
    /// <returns></returns>
    public int escribe(string archivo, int iOp) {
      // Writes the first arc number of every element group to a text file so the arc layout can be
      // checked by hand; file and iOp only affect the header and the destination.
      var kes = new aqtEscritura(archivo,0);
      kes.escribe("MAPA DE LA RED DE FLUJO INTERNA. Copia optimizacion numero ", 32);
      kes.escribe(iOp,1);
      kes.escribe("=============================================================================", 1);
      kes.escribe("Nudo1 / CodElemento en grafo de la red de Nudos de usuario",1);
      for (int i = 0; i < nNudos; i++) kes.escribe(misNudos[i].nudoGrafOpt1);
      kes.escribe("", 1);
      for (int i = 0; i < nNudos; i++) kes.escribe(misNudos[i].nudoUser1);
      kes.escribe("",1);
      kes.escribe("",1);
      kes.escribe("Número del arco 0 en grafo para cada elemento del esquema (i arcos en base 0)",1);
      kes.escribe("=============================================================================",1);
      if (nEmb > 0) {
        kes.escribe("Embalses ====================================", 1);
        // Only the writes inside each for statement repeat; the blank-line write after them runs
        // once and ends the row.
        for (int i = 0; i < nEmb; i++)
          kes.escribe(misEmbalses[i].arco1grafOpt); kes.escribe("",1);
        kes.escribe("Embalses_Vmuerto (0=no hay)", 1);
        for (int i = 0; i < nEmb; i++)
          kes.escribe(misEmbalses[i].arco1Vmin); kes.escribe("",1);
        int n = 0;
        // A sum of first-arc numbers above 0 is used to tell whether any reservoir has that arc
        // type, since an arc that was never added stays at 0.
        for (int i = 0; i < nEmb; i++) n = n + misEmbalses[i].arco1Vges;
        if (n > 0) {
          kes.escribe("Embalses_Gestion (embalse - arco1 - CodElemento)", 1);
          for (int i = 0; i < nEmb; i++) {
            var cem = misEmbalses[i];
            if (cem.arco1Vges > 0) {
              kes.escribe(i + 1);
              kes.escribe(cem.arco1Vges);
              kes.escribe(cem.CodElem, 1);
            }
          }
        }
        n = 0;
        for (int i = 0; i < nEmb; i++) n = n + misEmbalses[i].arco1Vert;
        if (n > 0) {
          kes.escribe("Embalses: Arco de vertidos (0=no requiere)", 1);
          for (int i = 0; i < nEmb; i++)
            kes.escribe(misEmbalses[i].arco1Vert); kes.escribe("",1);
        }
        n = 0;
        for (int i = 0; i < nEmb; i++) n = n + misEmbalses[i].arco1Evap;
        if (n > 0) {
          kes.escribe("Embalses_Evaporacion (0=no hay)", 1);
          for (int i = 0; i < nEmb; i++)
            kes.escribe(misEmbalses[i].arco1Evap); kes.escribe("",1);
        }
        n = 0;
        for (int i = 0; i < nEmb; i++) n = n + misEmbalses[i].arco1P;
        if (n > 0) {
          kes.escribe("Embalses_Precipitacion directa (0=no hay)", 1);
          for (int i = 0; i < nEmb; i++)
            kes.escribe(misEmbalses[i].arco1P); kes.escribe("",1);
        }
        n = 0;
        for (int i = 0; i < nEmb; i++) n = n + misEmbalses[i].arco1Filtr;
        if (n > 0) {
          kes.escribe("Embalses filtración (0=no hay)", 1);
          for (int i = 0; i < nEmb; i++)
            kes.escribe(misEmbalses[i].arco1Filtr); kes.escribe("",1);
        }
        if (nTomasEmbalse > 0) {
          kes.escribe(" Tomas de embalse controladas por cota", 1);
          for (int i = 0; i < nTomasEmbalse; i++)
            kes.escribe(misTomasEmbalse[i].arco1grafOpt); kes.escribe("",1);
        }
      }
      if (nAcu > 0) {
        kes.escribe("Acuíferos ===================================", 1);
        for (int i = 0; i < nAcu; i++)
          kes.escribe(misAcu[i].arco1grafOpt); kes.escribe("",1);
      }

      if (nApoS > 0) {
        kes.escribe("Aportaciones ================================", 1);
        for (int i = 0; i < nApoS; i++)
          kes.escribe(misApoSup[i].arco1grafOpt); kes.escribe("",1);
      }
      if(nRecSub > 0) {
        kes.escribe("Aportaciones recarga de acuíferos ===========", 1);
        for (int i = 0; i < nRecSub; i++)
          kes.escribe(misRecSub[i].arco1grafOpt); kes.escribe("", 1);
      }      
      if (nCond > 0) {
        kes.escribe("Conducciones ================================", 1);
        kes.escribe("Arco1 / CodElemento", 1);
        for (int i = 0; i < nCond; i++)
          kes.escribe(misConducciones[i].arco1grafOpt); 
        kes.escribe("",1);
        for (int i = 0; i < nCond; i++)
          kes.escribe(misConducciones[i].CodElemento); 
        kes.escribe("",1);
        int n = 0;
        for (int i = 0; i < nCond; i++) n = n + misConducciones[i].arco1qmin;
        if (n > 0) {
          kes.escribe("Conducciones: caudal mínimo (Conduccion - arco1)", 1);
          for (int i = 0; i < nCond; i++) {
            var cmo = misConducciones[i];
            if (cmo.arco1qmin > 0) {
              kes.escribe(i+1);
              kes.escribe(cmo.arco1qmin,1);
            }
          }
        }
        n = 0;
        for (int i = 0; i < nCond; i++) n = n + misConducciones[i].arco1Crecidas;
        if (n > 0) {
          kes.escribe("Conducciones: control crecidas (Conduccion - arco1)", 1);
          for (int i = 0; i < nCond; i++) {
            var cmo = misConducciones[i];
            if (cmo.arco1Crecidas > 0) {
              kes.escribe(i+1);
              kes.escribe(cmo.arco1Crecidas,1);
            }
          }
        }        
        n = 0;
        for (int i = 0; i < nCond; i++) n = n + misConducciones[i].arco1ConAcu;
        if(n > 0) {
          kes.escribe("Conducciones:conexion con acuifero", 1);
          for(int i= 0; i < nCond; i++)
            kes.escribe(misConducciones[i].arco1ConAcu); kes.escribe("", 1);
        }
      }
      if (nDem > 0) {
        kes.escribe("Demandas=====================================", 1);
        kes.escribe("Arco1 / CodElemento ", 1);
        for (int i= 0; i < nDem; i++)
          kes.escribe(misDemandas[i].arco1grafOpt);kes.escribe("",1);
        for (int i = 0; i < nDem; i++)
          kes.escribe(misDemandas[i].CodElemento);kes.escribe("", 1);
        int n = 0;
        for (int i = 0; i < nDem; i++) n = n + misDemandas[i].nNiveles;
        if (n > 0) {
          kes.escribe("Demandas: niveles de demanda", 1);
          for (int i = 0; i < nDem; i++)
            kes.escribe(misDemandas[i].arco1Niv); kes.escribe("",1);
        }
        n = 0;
        for (int i = 0; i < nDem; i++) {
          // Extra intakes are listed when any demand has at least one.
          if (misDemandas[i].nTSup > 0) n = 1;
        }
        if (n > 0) {
          kes.escribe("Demandas: tomas de demanda adicionales: arco 1 de toma 1", 1);
          for (int i = 0; i < nDem; i++)
            kes.escribe(misDemandas[i].arco2TSup); kes.escribe("",1);
        }
        n = 0;
        for (int i = 0; i < nDem; i++) {
          // Surface returns are listed only when some demand has more than one.
          if (misDemandas[i].nRetSup > 1) n = 1;
        }
        if (n > 0) {
          kes.escribe("Demandas: arcos de retornos superficiales", 1);
          for (int i = 0; i < nDem; i++)
            kes.escribe(misDemandas[i].arco1RetSup); kes.escribe("",1);
        }
      }
      if (nRet > 0) {
        kes.escribe("Elementos de retorno ========================", 1);
        for (int i = 0; i < nRet; i++)
          kes.escribe(misRetornos[i].arco1grafOpt); kes.escribe("",1);
      }
      if (nCH > 0) {
        kes.escribe("Aprovechamientos hidroeléctricos ============", 1);
        for (int i = 0; i < nCH; i++)
          kes.escribe(misCH[i].arco1grafOpt); kes.escribe("",1);
        int n = 0;
        for (int i = 0; i < nCH; i++) {
          // Objective arcs are listed only when some plant's arco1Obj is above 1.
          if (misCH[i].arco1Obj > 1) n = 1;
        }
        if (n > 0) {
          kes.escribe("APRH: arcos de caudal objetivo", 1);
          for (int i = 0; i < nCH; i++)
            kes.escribe(misCH[i].arco1Obj); kes.escribe("",1);
        }
      }
      if (nBomb > 0) {
        kes.escribe("Bombeos adicionales ============", 1);
        for (int i = 0; i < nBomb; i++)
          kes.escribe(misBombeos[i].arco1grafOpt); kes.escribe("", 1);
      }
      // Recharges are listed from the list itself, since they have no counter.
      if (misRecargas != null && misRecargas.Count > 0) {
        kes.escribe("Recarga artificial ============", 1);
        foreach (var k in misRecargas)
          kes.escribe(k.arco1grafOpt); kes.escribe("", 1);
      }

      kes.escribe("PARÁMETROS EN LA RED DE FLUJO ==================================",1);
      // The current KsRF parameters are appended, so the map records the costs in force when it
      // was written.
      kes.escribe(KsRF.EcoParametros(),1);
      kes.cierra();
      return 0;
    }
    /// <summary>
    /// resuelve directamente el archivo datos.dat saltándose la definición de aqtLeeDatos
    /// que lo almacena como matriz de datos que no es necesaria en este caso
    /// </summary>
    /// <param name="archivo"></param>
    /// <returns></returns>
    public int resuelve1(string archivo) {
      //esta subrrtina llegirà directamente el fitxer datos.dat que es especial en aquest cas.
      aqtLeeDatos kdat = new aqtLeeDatos(archivo, false); //carga a memoria para pasar despues
      // Reads a data file section by section, builds the network in a fixed order (reservoirs and
      // their data, inflows, conductions, demands and levels), then solves it and writes mapa.txt
      // and ook.sol; reservoir and conduction codes in the file are 1-based.
      int nt = 0;
      // The step count comes from section 2; only when it is read does TamanoOptimizacion run and
      // set up the base network.
      if(kdat.lee1dato(ref nt, 2) > 0) //tiene un dato me vale he pasado el 2 de ventana
        nt = TamanoOptimizacion(nt); //lo usa como tamaño de optimización
      // The buffer holds every row read: 12 steps give 13 * 6 + 2 = 80 floats.
      int ntam = (nt +1) * 6 + 2;//hay algunos con x 5
      float[] vl = new float[ntam];
      int ier = 0;
      int ndias = 0;
      kdat.lee1dato(ref ndias, 8);
      // Section 8 holds the number of days, passed to the optimizer as Redondeo.
      miOOK.Redondeo = ndias; //número de días en el mes para redondear
      //embalses
      kdat.ir_a0();
      // Reservoir rows are code, capacity and priority; each loop reads rows until leeVector
      // returns non-zero.
      ier = kdat.ir_a(9); //embalses, allí está el número de embalses
      while (ier == 0) {
        if((ier = kdat.leeVector(ref vl, 3)) == 0) { //codigo, cap, prio
          add_embalse((int)vl[0], vl[1], (int)vl[2]);
        }
      }
      //evaporaciones
      kdat.ir_a0();
      ier = kdat.ir_a(13);
      // Each row is a 1-based reservoir code followed by nt values.
      while((ier = kdat.leeVector(ref vl, 1 + nt)) == 0) { //cod y valores en Hm3/mes
        add_embalseEvap((int)vl[0] - 1);
        float[] constVal = new float[nt];
        for (int j = 0; j < nt; j++) constVal[j] = vl[j + 1];
        def_embalseEvap((int)vl[0] - 1, constVal);
      }
      //Precipitación directa en embalses
      kdat.ir_a0();
      ier = kdat.ir_a(17);
      while ((ier = kdat.leeVector(ref vl, 1 + nt)) == 0) { //cod y valores en Hm3/mes
        add_embalseP((int)vl[0] - 1);
        float[] constVal = new float[nt];
        for (int j = 0; j < nt; j++) constVal[j] = vl[j + 1];
        def_embalseP((int)vl[0] - 1, constVal);
      }
      //Tramos para gestión de los frentes de avenida
      kdat.ir_a0();
      ier = kdat.ir_a(16);
      while ((ier = kdat.leeVector(ref vl, 2)) == 0) {
        //codigo embalse, tramoMax
        int imx = (int)vl[0] - 1;
        int tMx = (int)vl[1];
        add_embalseGest(imx, tMx);
        // The tier data follow the header row as tMx * nt values in step-major order, which is the
        // order def_embalseGest expects.
        if ((ier = kdat.leeVector(ref vl, tMx * nt)) == 0) //codigos y datos por frente
          def_embalseGest(imx, vl);
      }
      //Caudales del aliviadero
      kdat.ir_a0();
      ier = kdat.ir_a(18);
      // Spillway rows are reservoir, destination user node and one flow value.
      while ((ier = kdat.leeVector(ref vl, 3)) == 0) {
        int j = (int)vl[0] - 1;//embalse origen
        int codUs = (int)vl[1];//nudo destino user1
        add_embalseQmax(j, codUs);
        float[] aV = Enumerable.Repeat(vl[2], nt).ToArray(); //un solo dato
        def_embalseQmax(j, aV);
      }
      //Aportaciones modificaciones solo respecto al gestor anterior
      kdat.ir_a0();
      // Inflow topology is read from section 0 before the series in section 5, because the series
      // are assigned to misApoSup strictly in list order.
      ier = kdat.ir_a(0);
      while (ier == 0) {
        if((ier = kdat.leeVector(ref vl, 1)) == 0) { //cod: nudo destino;
          add_aportacionSuperf((int)vl[0], -1);
        }
      }
      kdat.ir_a0();
      ier = kdat.ir_a(5); //excitación a las aportaciones superficiales: son en orden porque van por codigo propio...
      int i = 0;
      while (ier == 0) {
        //los datos por línea son 1 + nt, cod elemento, la serie de aportaciones en orden
        if((ier = kdat.leeVector(ref vl, nt)) == 0) {
          misApoSup[i++].def_Aportacion(vl);
        }
      }
      //conducciones añadirlas en el orden el los vectores siempre cod1 cod2
      kdat.ir_a0();
      // Conduction rows are origin and destination user codes; creating them also creates the
      // nodes.
      ier = kdat.ir_a(1);
      while(ier == 0) {
        if((ier = kdat.leeVector(ref vl, 2)) == 0) {
          add_conduccion((int)vl[0], (int)vl[1], 0);
        }
      }
      //caudales máximos
      kdat.ir_a0();
      ier = kdat.ir_a(6);
      i = 0;
      while(ier == 0) {
        // Each row is a code and nt maximum flows, one per step.
        if((ier = kdat.leeVector(ref vl, nt + 1)) == 0) {
          vl[0]= vl[0] - 1;//lo usa como índice
          float[] constVal = new float[nt]; 
          for (int j = 0; j < nt; j++) constVal[j] = vl[j+1];
          def_conduccion_Qmax((int)vl[0], constVal);
        }
      }
      //caudales mínimos (sólo teniendo en cuenta el primero e instalándolo en ids = 1)
      kdat.ir_a0();
      ier = kdat.ir_a(7);
      i = 0;
      while (ier == 0) {
        // Minimum-flow rows start with the conduction code and nf; the next row gives the minimum
        // values from vl[0] onward and the nt factors from vl[nf], e.g. nf 2 puts the factors at
        // vl[2] to vl[13].
        if((ier = kdat.leeVector(ref vl, 2)) == 0) {
          int codID = (int)vl[0] - 1;
          int nf = (int)vl[1];
          misConducciones[codID].add_CaudalMinimo(1, nf);
          kdat.leeVector(ref vl, nf + nt);//renueva el vector para poder leer los valores de cada condición
          //nt o cualquier número grande porque el vector ya estaba definido con ese número de elementos
          float[] constCmin = new float[nf];
          float[] constF = new float[nt];
          for (int j = 0; j < nf; j++) constCmin[j] = vl[j];
          for (int j = 0; j < nt; j++) constF[j] = vl[j + nf];
          misConducciones[codID].def_CaudalMinimo(constCmin, constF);
        }
      }
      //demandas añadirlas en el orden el los vectores siempre cod
      kdat.ir_a0();
      kdat.ir_a(19);
      ier = 0; i = 0;
      while (ier == 0) {
        // Demand rows carry code, type and levels, then a row of nt + 1 values whose last nt are
        // the per-step amounts.
        if ((ier = kdat.leeVector(ref vl, 3)) == 0) { //codigo, pri, niveles
          int j = (int)vl[0] - 1;
          int tipoD = (int)vl[1];
          int nor = (int)vl[2];
          // The running counter i, not the file code, becomes the demand's CodElemento and indexes
          // misDemandas.
          add_demanda(new XDElemento(), i);
          kdat.leeVector(ref vl, nt + 1);//los valores que toca para esta demanda
          float[] valD = new float[nt];
          for (int j1 = 0; j1 < nt; j1++) valD[j1] = vl[j1 + 1];
          for (int j1 = 0; j1 < nt; j1++) { //en g2k ya viene multiplicado por el N días del mes
             misDemandas[i].def_dotacion(j1, valD[j1]);//hipótesis EA-2012
          }
          i++;//subindice absoluto para añadir la realización en misDemandas
        }
      }
      //definition of demand usage levels (Nivel, cod, ncap, capacidad por mes)
      kdat.ir_a0();
      ier = kdat.ir_a(20);
      i = 0;
      // Level rows give the demand code and the number of levels; the next row holds that many
      // fractions followed by nt capacities.
      while ((ier = kdat.leeVector(ref vl, 2)) == 0) {
        int j = (int)vl[0] - 1;//subindice definitivo dle vector
        int ncap = (int)vl[1];//número de niveles
        add_demandaNiveles(j, ncap);//crea la topología 
        kdat.leeVector(ref vl, ncap + nt);//inicializa lo que haya restante
        float[] caps = new float[nt];
        for (int j1 = 0; j1 < nt; j1++) caps[j1] = vl[j1 + ncap];
        // vl is passed as the fraction array, so its first ncap values are the fractions.
        def_demandaNiveles(j, vl, caps);//es la serie para caps proporciona el caso más limitante
      }

      //optimizar el mapa y escribir a txt para guía del estudio de mapa
      int O = miOOK.inicia();
      // The larger of the two optimizer return codes is kept and returned after both files are
      // written.
      O = Math.Max(O,miOOK.calcula());
      escribe("mapa.txt",0);
      miOOK.escribe("ook.sol");
      return O;
    }

    /// <summary>
    /// Reinicia otros elementos, solo los Nudos en el caso de que hubiera resolución de las Conds
    /// de órdenes anteriores no finlaizadas. Debe ejecutarse entre cada resolución del optimizador
    /// hasta el máximo período o la última línea de Escenario 9
    /// así cuando se añaden de nuevo las conducciones el tamaño es correcto
    /// </summary>
    /// <returns></returns>
    int inicia() {
      //nudos computacionales
      misNudos = new List<rfNudo>(); //lo crea de nuevo vacío para el caso de resolves consecutivos
      // Rebuilds the node list from scratch with node code 0 at index 0, then adds the base arcs;
      // with 12 steps these are 2→1 through 13→12, 1→13, 1→14, 14→15 and 15→12.
      rfNudo nu = new rfNudo(0, miOOK); //nudo código cero
      misNudos.Add(nu);
      nNudos = 1; //pero aún no tiene definición interna, para ello añade TamOpt nodos optimizador
      for (int i = 0; i < TamOpt; i++) {
        // Arcs from step node i + 2 to step node i + 1.
        miOOK.add(i + 2, i + 1);
      }
      miOOK.add(1, TamOpt + 1); //al nodo sumidero 0 del grafico
      //balances iniciales de V0 y paso a la red de embalses
      nBalV0 = TamOpt + 2; nBalVf = TamOpt + 3;
      // The V0 and Vf numbers set above must match what add_embalse and add_acuifero later join
      // to.
      miOOK.add(1, nBalV0);//balance inicial de embalses en el arco 2 optimizador
      miOOK.add(nBalV0, nBalVf);//todos se ligan a partir de ahora con un solo arco que cierra el mes
      miOOK.add(nBalVf, TamOpt); //el de cálculo de costes para plantilleo es diferente al de paso
      // Arc 1 is halved.
      miOOK.divide2(1); //parámetro arco1 reducido a la mitad
      //para cada codigo indexado en el orden de primera. los arcos son correlativos en el optimizador, la definición se hace del siguiente 
      //tamaño en cada iteración con tamaño mayor, pasando no sólo los arcos de incremento sino todos los anteriores.
      nCond = 0;
      // Only these counters are reset here; the other element lists and counters keep their
      // contents.
      nApoS = 0;
      return 0;
    }
    /// <summary>
    /// permite editar los costo desde el algoritmo optimizador. La hace en este caso
    /// a través de la declaración de constantes KS de culaquier elemento.
    /// Se añaden los costos que han de asignarse como parámetros de la clase KsRF
    /// Se añaden en el formato leido en el txt.dat, por ejemplo añadiendo en a27.txt
    /// ;Kostos KEMB1=5 KEMB2MIN=1 KEMB3MAX = 1000;
    /// Además al ser invocada la subrutina en la clase KsRF (redflujo) deberían cambiarse todos los
    /// costos asociados, a cualquier parámetro según conducción embalse u otra
    /// </summary>
    /// <param name="contenido"></param>
    /// <returns></returns>
    public int EditaCostos(string contenido) {
      // Takes entries separated by ';' in the form NAME=integer and writes the matching static
      // KsRF parameter; arcs already given their costs keep them, so this must run before the
      // network is built to take effect.
      char [] a1 = new Char[1] { ';' };
      string[] a2 = contenido.Split(a1, StringSplitOptions.RemoveEmptyEntries);
      if (a2.Length < 0) return -1;
      for (int i = 0; i < a2.Length; i++) {
        bool vAc = false;
        string[] s = a2[i].Split('=');
        // An entry without '=' or with a value that is not an integer throws here, and any entries
        // after it are not applied.
        int v = int.Parse(s[1]);
        string cs = s[0].Trim();
        if (cs == "KEMB1") { KsRF.KEMB1 = v; vAc = true; }
        else if (cs == "KEMB2MIN") { KsRF.KEMB2MIN = v; vAc = true; }
        else if (cs == "KEMB3MAX") { KsRF.KEMB3MAX = v; vAc = true; }
        else if (cs == "KEMB4VER") { KsRF.KEMB4VER = v; vAc = true; }
        else if (cs == "KEMB5P") { KsRF.KEMB5P = v; vAc = true; }
        else if (cs == "KEMB6N") { KsRF.KEMB6N = v; vAc = true; }
        else if (cs == "KEMB5P2") { KsRF.KEMB5P2 = v; vAc = true; }
        else if (cs == "KEMB6N2") { KsRF.KEMB6N2 = v; vAc = true; }
        else if (cs == "KEMB7VMAX") { KsRF.KEMB7VMAX = v; vAc = true; }
        else if (cs == "KEMB8QM2") { KsRF.KEMB8QM2 = v; vAc = true; }
        else if (cs == "KEMB9VM") { KsRF.KEMB9VM = v; vAc = true; }

        else if (cs == "KCOND1") { KsRF.KCOND1 = v; vAc = true; }
        else if (cs == "KCOND2P") { KsRF.KCOND2P = v; vAc = true; }
        else if (cs == "KCOND3N") { KsRF.KCOND3N = v; vAc = true; }
        else if (cs == "KCOND4MAX") { KsRF.KCOND4MAX = v; vAc = true; }
        else if (cs == "KCOND5QM2") { KsRF.KCOND5QM2 = v; vAc = true; }

        else if (cs == "KDEM1") { KsRF.KDEM1 = v; vAc = true; }
        else if (cs == "KDEM2T") { KsRF.KDEM2T = v; vAc = true; }
        else if (cs == "KDEM3N") { KsRF.KDEM3N =v; vAc = true; }

        else if (cs == "KCH1MAX") { KsRF.KCH1MAX = v; vAc = true; }
        else if (cs == "KCH2OBJ") { KsRF.KCH2OBJ = v; vAc = true; }

        else if (cs == "KACU1V") { KsRF.KACU1V = v; vAc = true; }
        else if (cs == "KACU2VF") { KsRF.KACU2VF = v; vAc = true; }
        else if (cs == "KACU3DI") { KsRF.KACU3DI = v; vAc = true; }

        // Unknown names are skipped silently; only recognized ones are echoed to the console.
        if (vAc) {
          cs = cs + "=" + v.ToString() + "; ";
          miConsola.Write(cs);
        }
      }
      // The full parameter list is printed after the changes, so the console shows every value in
      // force.
      miConsola.WriteLine("Parámetros utilizados:");
      miConsola.WriteLine(KsRF.EcoParametros());

      return 0;
    }
  }
}
