/*
 * Loads a water-resources scheme. It reads each element of the scenario from the database and the
 * time series and registers it in the shared flow network (miRF). Where an element needs per-step
 * behaviour, it also goes into the simulation iterator (misIter). The typed lists kept here are
 * filled in the same loops, so their positions line up with the network's indices. CargaElementos
 * is the entry point: it sets up the series and the dates, then runs the private Carga* loaders in
 * a fixed order, because later loaders look up aquifers, reservoirs and indicators created by
 * earlier ones, and finally writes the EcoDatos.txt echo. The def_* and *_DefVolInicialHistor
 * methods take an element position in these lists and push values for the current optimisation
 * window into the network, all through get_serie, which anchors each read at step 0 of the window
 * described by Fechas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MiraRa.CSV;
using aqtDatos;
using aqtRedFlujo;
using aqtIteradores;
using aqtIteradores.Datos;
using aqtIteradores.acuiferos;
using aqtIteradores.aqtSeguimiento;

namespace aqtOptimizador
{
    /// <summary>
    /// Keeps one list per element kind. Each list stays null when the scenario has no element of
    /// that kind, which is why nElem and EcoDatos check for null before counting or printing.
    /// </summary>
    public class Datos
    {
        public List<Elemento> misElems;
        public List<Elemento> misNudos;
        public List<aqtEmbalse> misEmbalses;
        public List<aqtTomaEmbalse> misTomasEmbalse;
        public List<aqtDemanda> misDemandas;
        public List<aqtToma> misTomas;
        public List<aqtConduccion> misConducciones;
        public List<aqtAportacion> misAportaciones;
        public List<aqtBombeo> misBombeos;
        public List<Elemento> misRetornos;
        public List<aqtAprHidro> misCH;
        public List<aqtAcuifero> misAcu;
        public List<aqtAportacion> misRecargasAcu;

        /// <summary>
        /// Source of every time-series read. It is created in CargaElementos before any loader uses
        /// it, and reIniciaAportaciones replaces it wholesale, so it must exist before get_serie or
        /// any def_* method is called.
        /// </summary>
        public CargaSeriesCSV misSeries;

        /// <summary>
        /// Scenario database. When nothing was assigned beforehand, CargaElementos or
        /// CargaXDEscenario creates a default instance.
        /// </summary>
        public XdBaseDatos miBD { get; set; }

        /// <summary>
        /// Network taken from the iterator in the constructor. The loaders append to it in the same
        /// loops that fill misAcu, misEmbalses and misDemandas, so a position in those lists is
        /// also used as the network index (CargaCostos and the *_DefVolInicialHistor methods rely
        /// on this).
        /// </summary>
        redflujo miRF { get; set; }
        /// <summary>
        /// Iterator given to the constructor. The loaders add aquifer, evaporation, filtration,
        /// hydro, reservoir-intake, annual-limit, pumping-control and isopriority iterators to its
        /// lists.
        /// </summary>
        public sim1cuenca misIter { get; private set; }
        public bool deSimges;
        public bool deOptiges;
        /// <summary>
        /// Created only in SeguimientoEjecucion mode, and only in CargaElementos before the loaders
        /// run, because the reservoir, conduction, inflow, demand and hydro loaders add their
        /// gauging records to it in that mode.
        /// </summary>
        public SG_ControlAforos misAforos ;

        /// <summary>
        /// Nueva versión de datos a partir de BBDD sqlite
        /// </summary>
        /// <param name="miSimQnk">Información iterador, empleada a efectos de verificación con resultados reservorios </param>
        public Datos(sim1cuenca miSimQnk)
        {
            // Only stores the iterator and its network and clears both flags. Nothing is read
            // until CargaElementos, which throws if either reference is null.
            deSimges = false;
            deOptiges = false;
            misIter = miSimQnk;
            miRF = misIter.RF;
            
        }

        /// <summary>
        /// Número de elementos de un tipo
        /// </summary>
        /// <param name="tipo">TipoDatoRF de elementos demandados</param>
        /// <returns>Número de elementos del tipo</returns>
        public int nElem(int tipo)
        {
            // Maps a numeric type code to the size of the list holding that kind of element. A
            // list that was never created gives 0, and so does any code not listed. Codes 50 to 54
            // all return the same conduction count; for example, with five conductions, nElem(52)
            // is 5.
            int numElems = 0;
            switch (tipo)
            {
                case 12:
                    if (misEmbalses != null) numElems = misEmbalses.Count;
                    break;
                case 20:
                    if (misAportaciones != null) numElems = misAportaciones.Count;
                    break;
                case 25:
                    if (misRecargasAcu != null) numElems = misRecargasAcu.Count;
                    break;
                case 30:
                    if (misDemandas != null) numElems = misDemandas.Count;
                    break;
                case 50: case 51: case 52: case 53: case 54:
                    if (misConducciones != null) numElems = misConducciones.Count;
                    break;
                case 60:
                    if (misBombeos != null) numElems = misBombeos.Count;
                    break;
                case 41:
                    if (misTomasEmbalse != null) numElems = misTomasEmbalse.Count;
                    break;
                case 90:         // elemento de retorno
                    if (misRetornos != null) numElems = misRetornos.Count;
                    break;
                case 80: // usos hidroeléctricos
                    if (misCH != null) numElems = misCH.Count;
                    break;
                case 110:       // acuíferos
                    if (misAcu != null) numElems = misAcu.Count;
                    break;
                default:
                    numElems = 0;
                    break;
            }
            return numElems;
        }

        #region "Acceso a datos"

        /// <summary>
        /// Genera un txt (Ecodatos.txt) con los elementos, indicadores y reglas de operación definidas
        /// </summary>
        /// <param name="miSim">Iterador del modelo</param>
        public void EcoDatos(sim1cuenca miSim)
        {
            // Builds a fixed-width text echo of the loaded scheme. Sections follow in this order:
            // title, dates, element counts, one table per element kind, indicators and
            // restrictions, per-element restrictions, reservoir data, and the source of every
            // series. It must run after all the loaders, because several tables read iterator
            // lists and restriction targets that the loaders fill.
            string linea0 = "--------------------------------------------------------------------------------";
            string linea1 = "***************************";
            string linea2 = "   ---------------------------";
            // A default instance is made first so txtSalida is never null. If the real constructor
            // throws, only a console message is written, and the OK check below is then made on
            // that default instance.
            aqtEscritura txtSalida = new aqtEscritura();
            try
            {
                txtSalida = new aqtEscritura("EcoDatos.txt", 0);
            }
            catch (Exception)
            {
                aqtComunes.miConsola.WriteLine("Error en escritura archivo Ecodatos.txt");
            }
            if (!txtSalida.OK) return;
            try
            {
                #region Titulo
                // Title block: program text and the scenario title framed by dashed lines.
                txtSalida.escribe(linea0, 1);
                txtSalida.escribe(aqtComunes.Comm.txtPrograma, 1);
                txtSalida.escribe(miBD.LEscenario.Titulo, 1);
                txtSalida.escribe(linea0, 1);
                txtSalida.Write_crlf();
                #endregion

                #region DatosIncio
                txtSalida.escribe(linea1, 1);
                txtSalida.escribe(aqtComunes.Comm.msg(390), 1);
                txtSalida.escribe(linea1, 1);
                // Date block, read straight from Fechas. The optimisation window is printed only
                // when it is longer than one step, and the jump only when it is smaller than the
                // window. Example: window 12 with jump 1 prints both lines; window 1 with jump 1
                // prints neither.
                txtSalida.escribe(aqtComunes.Comm.msg(391) + " " + Fechas.fecha_annio1, 1);
                txtSalida.escribe(aqtComunes.Comm.msg(392) + " " + Fechas.paso_1_Annio, 1);
                txtSalida.escribe(aqtComunes.Comm.msg(393) + " " + Fechas.numAnnios, 1);
                txtSalida.escribe(aqtComunes.Comm.msg(394) + " " + Fechas.Pasos_total, 1);

                if (Fechas.opt_num_pasos > 1)
                    txtSalida.escribe(aqtComunes.Comm.msg(395) + " " + Fechas.opt_num_pasos, 1);
                if (Fechas.opt_num_pasos > Fechas.opt_num_pasos_salto)
                    txtSalida.escribe(aqtComunes.Comm.msg(396) + " " + Fechas.opt_num_pasos_salto, 1);
                txtSalida.Write_crlf();
                #endregion

                #region relaciónElementosRF
                txtSalida.escribe(linea0, 1);
                txtSalida.escribe(linea1, 1);
                txtSalida.escribe(aqtComunes.Comm.msg(372), 1);       // Elementos en Red de flujo
                txtSalida.escribe(linea1, 1);
                // One line per element kind with its count. Apart from inflows and conductions,
                // each line is written only when its loader created the list.
                txtSalida.escribe(aqtComunes.Comm.msg(374) + " " + (misAportaciones?.Count ?? 0), 1);
                txtSalida.escribe(aqtComunes.Comm.msg(373) + " " + (misConducciones?.Count ?? 0), 1);
                if (misEmbalses != null)
                    txtSalida.escribe(aqtComunes.Comm.msg(375) + " " + misEmbalses.Count, 1);
                if (misTomasEmbalse != null)
                    txtSalida.escribe(aqtComunes.Comm.msg(379) + " " + misTomasEmbalse.Count, 1);
                if (misAcu != null)
                    txtSalida.escribe(aqtComunes.Comm.msg(377) + " " + misAcu.Count, 1);
                if (misBombeos != null)
                    txtSalida.escribe(aqtComunes.Comm.msg(383) +" " + misBombeos.Count, 1);
                // ToList never returns null, so this pattern always matches. It only names the
                // list, and the river-intake line is written even when its count is 0. The count
                // comes from the database elements, not from misTomas.
                if (miBD.LElementos.Where(o => o.CodTipoElem == eTipoElemento.TomaRio).ToList() is List<XDElemento> tomasRio)
                    txtSalida.escribe($"{aqtComunes.Comm.msg(431)} {tomasRio.Count()}.", 1);
                if (misDemandas != null)
                    txtSalida.escribe(aqtComunes.Comm.msg(376) + " " + misDemandas.Count, 1);
                if (misTomas != null)
                    txtSalida.escribe(aqtComunes.Comm.msg(386) + " " + misTomas.Count, 1);
                if (misRetornos != null)
                    txtSalida.escribe(aqtComunes.Comm.msg(385) + " " + misRetornos.Count, 1);
                if (misCH != null)
                    txtSalida.escribe(aqtComunes.Comm.msg(387) + " " + misCH.Count, 1);
                // The indicator count comes from the iterator's list, which CargaAlarmas fills, so
                // it is missing when the scenario has no indicators.
                if (miSim.misRO_Indic != null && miSim.misRO_Indic.Any())
                    txtSalida.escribe($"                 {aqtComunes.Comm.msg(418)}: {miSim.misRO_Indic.Count}", 1);
                txtSalida.Write_crlf();
                #endregion


                #region FicherosESTADO
                // cont numbers the rows of a table from 0. It is not reset before the
                // aquifer-recharge table, so those rows continue after the last inflow; with three
                // inflows, the first recharge row is numbered 3.
                int cont = 0;
                if (misAportaciones != null && misAportaciones.Count > 0)
                {
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(388), 1);
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num   Cod  Nombre                                            Nudo entrada", 1);
                    foreach (var E in misAportaciones)
                    {
                        txtSalida.Write_fmt(cont++, 8, 1);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        // Names are cut or space-padded to exactly 50 characters so the node
                        // columns line up. A 7-character name gets 43 spaces; a 60-character name
                        // loses its last 10 characters.
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);
                        txtSalida.Write_fmt(E.NudoDestino, 6, 0);
                        txtSalida.Write_crlf();
                    }
                    txtSalida.escribe(linea0, 1);
                    txtSalida.Write_crlf();
                }

                if (misRecargasAcu != null && misRecargasAcu.Count > 0)
                {
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(421), 1);
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num   Cod   Nombre                                          Acuífero entrada   Acción elemental", 1);
                    foreach (var E in misRecargasAcu)
                    {
                        txtSalida.Write_fmt(cont++, 8, 2);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);
                        txtSalida.Write_fmt(E.NudoDestino, 6, 0);
                        // For recharge inflows, NudoDestino is printed as the receiving aquifer,
                        // followed by the elemental action the recharge is applied to.
                        txtSalida.Write_fmt(E.AccionElemental, 6, 12);
                        txtSalida.Write_crlf();
                    }
                }

                if (misConducciones != null && misConducciones.Count > 0)
                {
                    // Conductions are listed with origin and destination nodes, in misConducciones
                    // order, so Num is the index other methods use for the same conduction.
                    cont = 0;
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(389), 1);
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num   Cod  Nombre                                              Nudo entrada  Nudo salida", 1);
                    foreach (var E in misConducciones)
                    {
                        txtSalida.Write_fmt(cont++, 8, 1);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);
                        txtSalida.Write_fmt(E.NudoOrigen, 6, 6);
                        txtSalida.Write_fmt(E.NudoDestino, 8, 0);
                        txtSalida.Write_crlf();
                    }
                    txtSalida.escribe(linea0, 1);
                    txtSalida.Write_crlf();
                }


                if (misEmbalses != null && misEmbalses.Count > 0)
                {
                    cont = 0;
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(401), 1);
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num   Cod  Nombre                                            ", 1);
                    foreach (var E in misEmbalses)
                    {
                        txtSalida.Write_fmt(cont++, 8, 1);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);
                        txtSalida.Write_crlf();
                    }
                    txtSalida.escribe(linea0, 1);
                    txtSalida.Write_crlf();
                }


                // The aquifer table adds the element type code between code and name, so the
                // aquifer model chosen in CargaAcuiferos can be checked here.
                if (misAcu != null && misAcu.Count > 0)
                {
                    cont = 0;
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(402) , 1);
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num       Cod    Tipo  Nombre                                            ", 1);
                    foreach (Elemento E in misAcu)
                    {
                        txtSalida.Write_fmt(cont++, 8, 1);
                        txtSalida.Write_fmt(E.CodElemento, 5, 1);
                        txtSalida.Write_fmt(E.CodTipoElem, 4, 2);
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);
                        txtSalida.Write_crlf();
                    }
                    txtSalida.Write_crlf();
                    txtSalida.escribe("   Conexión a río", 1);
                    txtSalida.escribe(linea2, 1);
                    txtSalida.escribe("     Acuifero  PC   Tramo río   %PC", 1);
                    // For every aquifer iterator, each river reach in misTR3 is written once per
                    // control point. CargaConducciones adds one reach per aquifer-connected
                    // conduction. With 2 control points and 3 reaches the aquifer prints 6 rows,
                    // the point shown 1-based alongside the reach code and coefficient.
                    foreach (var item in miSim.misAcuiferos)
                    {
                        for (int iPC = 0; iPC < item.miModelo.NumPCF; iPC++)
                        {
                               for (int iTR = 0; iTR < item.misTR3.Count; iTR++)
                             {
                                txtSalida.Write_fmt(item.CodElem, 10, 2);
                                txtSalida.Write_fmt(iPC + 1, 5, 2);
                                txtSalida.Write_fmt(item.misTR3[iTR].cod, 8, 2);
                                txtSalida.Write_fmt(item.misTR3[iTR].coef, 6, 3, 0);
                                txtSalida.Write_crlf();
                            }
                        }
                    }
                    txtSalida.escribe(linea0, 1);
                    txtSalida.Write_crlf();
                }

                if (misDemandas != null && misDemandas.Count > 0)
                {
                    cont = 0;
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(400), 1);
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num    Cod  Nombre                                            Elem Toma", 1);
                    foreach (var E in misDemandas)
                    {
                        txtSalida.Write_fmt(cont++, 8, 2);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);

                        // Only the first nTomasSup entries of misTomasSup are written, each as a
                        // code 6 wide. A demand without surface intakes ends right after its name.
                        for (int i = 0; i < E.nTomasSup; i++) txtSalida.Write_fmt(E.misTomasSup[i].CodElemento, 6, 0);

                        txtSalida.Write_crlf();
                    }
                    txtSalida.escribe(linea0, 1);
                    txtSalida.Write_crlf();
                }

               
                if (misCH != null && misCH.Count > 0)
                {
                    cont = 0;
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(403) , 1);
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num    Cod  Nombre                                            Nudo entrada  Nudo salida", 1);
                    foreach (var E in misCH)
                    {
                        txtSalida.Write_fmt(cont++, 8, 2);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);
                        txtSalida.Write_fmt(E.NudoOrigen, 6, 6);
                        txtSalida.Write_fmt(E.NudoDestino, 8, 0);
                        txtSalida.Write_crlf();
                    }
                    txtSalida.escribe(linea0, 1);
                    txtSalida.Write_crlf();
                }


                if (misBombeos != null && misBombeos.Count > 0)
                {
                    cont = 0;
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(415), 1);
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num    Cod  Nombre                                            Acuifero    Nudo salida", 1);
                    foreach (var E in misBombeos)
                    {
                        txtSalida.Write_fmt(cont++, 8, 2);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);
                        txtSalida.Write_fmt(E.NudoOrigen, 6, 6);
                        txtSalida.Write_fmt(E.NudoDestino, 8, 0);
                        txtSalida.Write_crlf();
                    }
                    txtSalida.escribe(linea0, 1);
                    txtSalida.Write_crlf();
                }
                #endregion

                #region Omitu
                // River intakes are read again from the database elements. Their origin and
                // destination nodes are nullable and are cast with the null-forgiving operator, so
                // an intake without a node throws.
                if (miBD.LElementos.Where(o => o.CodTipoElem == eTipoElemento.TomaRio).ToList() is List<XDElemento> omitus && omitus is not null && omitus.Count > 0)
                {
                    try
                    {
                        cont = 0;
                        txtSalida.escribe(linea1, 1);
                        txtSalida.escribe(aqtComunes.Comm.msg(137), 1);//OMITU
                        txtSalida.escribe(linea1, 1);
                        txtSalida.escribe("     Num    Cod  Nombre                                            Nudo entrada   Acuifero", 1);

                        foreach (XDElemento E in omitus)
                        {
                            txtSalida.Write_fmt(cont++, 8, 2);
                            txtSalida.Write_fmt(E.CodElemento, 5, 2);
                            string nom = E.NomElem;
                            if (nom.Length > 50)
                                nom = nom.Substring(0, 50);
                            else
                                nom += new string(' ', 50 - nom.Length);

                            txtSalida.escribe(nom, 0);
                            // A null node makes the cast throw. The inner catch rethrows it, and
                            // the outer handler then replaces it with the generic echo error.
                            txtSalida.Write_fmt((int)E.NudoOrigen!, 6, 6);
                            txtSalida.Write_fmt((int)E.NudoDestino!, 8, 0);
                            txtSalida.Write_crlf();
                        }
                        txtSalida.escribe(linea0, 1);
                        txtSalida.Write_crlf();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                #endregion

                #region Indicadores
                // Indicator section, written only when CargaAlarmas created at least one
                // RO_Indicador. It has three parts: the indicators themselves, the elements each
                // one sums, and the restrictions with their targets.
                if (miSim.misRO_Indic != null && miSim.misRO_Indic.Any())
                {
                    cont = 0;
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(aqtComunes.Comm.msg(418), 1);//Indicadores
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe("     Num    Cod  Nombre                                            Tipo datos  Tipo medida", 1);
                    foreach (var E in miSim.misRO_Indic)
                    {
                        txtSalida.Write_fmt(cont++, 8, 2);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        string nom = E.NomElem;
                        if (nom.Length > 50) nom = nom.Substring(0, 50);
                        else nom = nom + new string(' ', 50 - nom.Length);
                        txtSalida.escribe(nom, 0);
                        // Data-type column: reservoir and inflow sources are shown through
                        // messages, type 104 as a plain indicator value, and any other value as an
                        // unknown type with its number.
                        if (E.tipoElementos == (int)eTipoElemento.Embalse)
                            txtSalida.escribe($"{aqtComunes.Comm.msg(75)}   ", 0);
                        else if (E.tipoElementos == (int)eTipoElemento.Aportacion)
                            txtSalida.escribe($"{aqtComunes.Comm.msg(74)}", 0);
                        else if (E.tipoElementos == 104)
                            txtSalida.escribe("Dato indicador", 0);
                        else
                            txtSalida.escribe($"¿{E.tipoElementos}? tipo de dato para cálculo desconocido", 0);

                        // TipoCalculo is printed as its number; the legend written after this
                        // section says what values 1 to 5 mean.
                        txtSalida.Write_fmt((int)E.XD.TipoCalculo, 9, 1);
                        txtSalida.Write_crlf();
                    }

                    txtSalida.escribe("      Elementos sobre los que se calcula cada indicador:", 1);

                    // This second pass keeps counting with cont from the first, so three
                    // indicators are numbered 3 to 5 here. Under each indicator it lists every
                    // summed element from XDIAElementos, with its name from ListaElementos, or ¿?
                    // when that code is not in the list.
                    foreach (var E in miSim.misRO_Indic)
                    {
                        txtSalida.Write_fmt(cont++, 8, 2);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        txtSalida.Write_crlf();
                        foreach (var item in MiraRa.CSV.Listas.XDIAElementos.Where(o => o.CodIndicador == E.CodElemento).ToList())
                        {
                            txtSalida.Write_fmt(item.CodElementoSuma, 15, 2);
                            XDElemento e = MiraRa.CSV.Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == item.CodElementoSuma);
                            if (e != null)
                                txtSalida.escribe(e.NomElem,1);
                            else
                                txtSalida.escribe("¿?", 1);

                        }
                    }
                    txtSalida.Write_crlf();

                    txtSalida.escribe("   " + aqtComunes.Comm.msg(420), 1);
                    txtSalida.escribe(linea2, 1);
                    txtSalida.escribe("     Restriccion Indicador Tipo  Aplica a CodElemento(tipo)", 1);

                    // aplicaA lists are filled by CargaConducciones, CargaDemandas and
                    // CargaHidroelectricas, so this table shows which conductions, demands,
                    // intakes and plants each restriction reached. A restriction with a null
                    // aplicaA writes its three codes without ending the line.
                    foreach (var E in miSim.misRO_Indic)
                    {
                        if (E.misRestricciones != null)
                        {
                            foreach (var item in E.misRestricciones)
                            {
                                txtSalida.Write_fmt(item.XD.CodCorreccion, 8, 2);
                                txtSalida.Write_fmt(E.XD.CodIndicador, 8, 2);
                                txtSalida.Write_fmt((int)item.XD.Calculo, 8, 2);
                                if (item.aplicaA != null)
                                {
                                    foreach (var ii in item.aplicaA)
                                    {
                                        aqtIteradores.ReglasOperacion.ElementosAplica x = ii;
                                        txtSalida.escribe(x.CodElem.ToString(), 0);
                                        txtSalida.escribe($"({x.tipoElem.ToString()}), ", 0);
                                    }
                                    txtSalida.Write_crlf();
                                }
                            }
                        }
                    }
                    txtSalida.escribe(linea0, 1);

                }
                // The legend for measure types is written whether or not any indicator exists.
                txtSalida.escribe("Tipo medidas: (1) Un dato de referencia que se revisa a principio de mes. ", 1);
                txtSalida.escribe("              (2) 12 datos de referencia que se revisa a principio de mes. ", 1);
                txtSalida.escribe("              (3) N datos de referencia que se revisa a 1 del mes indicado.", 1);
                txtSalida.escribe("              (4) Un dato referenciaque se revisa en cada paso.", 1);
                txtSalida.escribe("              (5) 12 datos de referencia que se revisa .en cada paso.", 1);
                txtSalida.escribe(linea0, 1);
                txtSalida.escribe(linea0, 1);
                #endregion

                #region Restricciones
                txtSalida.escribe(linea1, 1);
                txtSalida.escribe(aqtComunes.Comm.msg(174), 1);
                txtSalida.escribe(linea1, 1);

                
                txtSalida.escribe(linea0, 1);

                if (misConducciones != null && misConducciones.Count > 0)
                {
                    int cont1 = 0;
                    // One pass over the conductions sets one flag per restriction kind, reading
                    // the code as it stands: fil for capacity, qmin for minimum flow, cf for
                    // maximum-flow control, and sb for filtration or aquifer connection. The
                    // section header is written only when at least one flag is set.
                    bool qmin = false, cf = false, fil = false, sb = false;
                    foreach (var item in misConducciones)
                    {
                        if (item.XD.DefCaudalMinimo == true) qmin = true;
                        if (item.XD.DefFiltracion == true || item.XD.DefConexionAcuifero == true) sb = true;
                        if (item.XD.DefCapacidad == true) fil = true;
                        if (item.XD.DefControlCaudalMaximo == true) cf = true;
                    }
                    if (qmin | sb | fil | cf)
                    {
                        txtSalida.escribe(linea1, 1);
                        txtSalida.escribe(aqtComunes.Comm.msg(389), 1);
                        txtSalida.escribe(linea1, 1);
                        if (fil)
                        {
                            txtSalida.Write_crlf();
                            txtSalida.escribe(aqtComunes.Comm.msg(98), 1);
                            txtSalida.escribe(linea2, 1);
                            // cont1 advances for every conduction, listed or not. Num is therefore
                            // the conduction's position in misConducciones, the icond that
                            // def_conduccion_QMin and def_conduccion_QMax take.
                            cont1 = 0;
                            txtSalida.escribe("     Num   Cod  Nombre ", 1);
                            foreach (var E in misConducciones)
                            {
                                if (E.XD.DefCapacidad == true)
                                {
                                    txtSalida.Write_fmt(cont1, 8, 1);
                                    txtSalida.Write_fmt(E.CodElemento, 5, 2);
                                    txtSalida.Write_fmt(E.NomElem, 50);
                                    txtSalida.Write_crlf();
                                }
                                cont1++;
                            }
                        }

                        if (qmin)
                        {
                            txtSalida.Write_crlf();
                            txtSalida.escribe(aqtComunes.Comm.msg(175), 1);//"Caudal mínimo");
                            txtSalida.escribe(linea2, 1);
                            cont1 = 0;
                            txtSalida.escribe("     Num   Cod  Nombre ", 1);
                            foreach (var E in misConducciones)
                            {
                                if (E.XD.DefCaudalMinimo == true)
                                {
                                    txtSalida.Write_fmt(cont1, 8, 1);
                                    txtSalida.Write_fmt(E.CodElemento, 5, 2);
                                    txtSalida.Write_fmt(E.NomElem, 50);
                                    // A conduction for which CargaConducciones created a
                                    // flow-generator iterator from XdConducQGen is tagged on its
                                    // own row.
                                    if (E.ItcaudalGenerador != null) txtSalida.WriteLine("[Simula caudal generador]");
                                    else txtSalida.Write_crlf();
                                }
                                cont1++;
                            }
                        }

                        if (cf)
                        {
                            txtSalida.Write_crlf();
                            txtSalida.escribe(aqtComunes.Comm.msg(177), 1);
                            txtSalida.escribe(linea2, 1);
                            cont1 = 0;
                            txtSalida.escribe("     Num   Cod  Nombre ", 1);
                            foreach (var E in misConducciones)
                            {
                                if (E.XD.DefControlCaudalMaximo == true)
                                {
                                    txtSalida.Write_fmt(cont1, 8, 1);
                                    txtSalida.Write_fmt(E.CodElemento, 5, 2);
                                    txtSalida.Write_fmt(E.NomElem, 50);
                                    txtSalida.Write_crlf();
                                }
                                cont1++;
                            }
                        }

                         if (sb)
                         {
                             txtSalida.Write_crlf();
                             txtSalida.escribe(aqtComunes.Comm.msg(176), 1);//"Filtración");
                             txtSalida.escribe(linea2+linea2, 1);
                             cont1 = 0;
                             // Filtration rows show the aquifer, the elemental action and the
                             // coefficients a, b and c as stored in the database, before the unit
                             // conversions applied when building it_filtracion. Aquifer-connection
                             // rows show the control parameter instead of the coefficients.
                             txtSalida.escribe("     Num   Cod  Acu  PCoAE   a     b    c    Nombre ", 1);
                             foreach (var E in misConducciones)
                             {
                                 if (E.XD.DefFiltracion == true || E.XD.DefConexionAcuifero == true)
                                 {
                                     txtSalida.Write_fmt(cont1, 8, 2);
                                     txtSalida.Write_fmt(E.CodElemento, 4, 1);
                                     txtSalida.Write_fmt((int)E.XD.CodAcuifero, 5, 1);
                                    if (E.XD.DefFiltracion == true)
                                     {
                                         txtSalida.Write_fmt((int)E.XD.CodAccionElemental, 5, 1);
                                         txtSalida.Write_fmt((float)E.XD.FiltracionCoeficienteA, 5, 3, 1);
                                         txtSalida.Write_fmt((float)E.XD.FiltracionCoeficienteB, 5, 3, 1);
                                         txtSalida.Write_fmt((float)E.XD.FiltracionCoeficienteC, 5, 3, 1);
                                     }
                                     else
                                     {
                                         txtSalida.Write_fmt(E.XD.CodParametroControl.GetValueOrDefault(), 5,19);
                                     }
                                     txtSalida.Write_fmt(E.NomElem, 50);
                                     txtSalida.Write_crlf();
                                 }
                                 cont1++;
                             }
                         }
                         txtSalida.escribe(linea0, 1);
                        txtSalida.Write_crlf();
                    }
                }

                int codResv;
                if (misEmbalses != null && misEmbalses.Count > 0)
                {
                    txtSalida.escribe(linea1, 1);
                    txtSalida.escribe(Textos.TX.Embalses + " - " + Textos.TX.DatosGenerales, 1);
                    txtSalida.escribe(linea1, 1);
                    // codResv is only a row counter here, reset to 0 for the reservoir table.
                    codResv = 0;
                    txtSalida.escribe("     Num    Cod  Nombre                                      Capacidad  V.muerto ", 1);
                    foreach (var E in misEmbalses)
                    {
                        txtSalida.Write_fmt(codResv++, 8, 2);
                        txtSalida.Write_fmt(E.CodElemento, 5, 2);
                        txtSalida.Write_fmt(E.NomElem, 50);
                        // Capacity comes from the reservoir object and dead volume from its
                        // database row, both turned to text and written 8 wide.
                        txtSalida.Write_fmt(E.cap.ToString(), 8);
                        txtSalida.Write_fmt(E.XD.VolumenMuerto.ToString(), 8);
                        txtSalida.Write_crlf();
                    }

                    // The seepage table is written when any reservoir has filtration or an aquifer
                    // code. Its rows come from misIter.misFiltraciones, keeping only reservoir
                    // entries, and hold the converted values: a is in hm3, and b is the database
                    // value times Fechas.DiasPaso.
                    if (misEmbalses.Any(o => o.XD.DefFiltracion == true || o.XD.CodAcuifero > 0))
                    {
                        txtSalida.escribe(linea1, 1);
                        txtSalida.escribe(aqtComunes.Comm.msg(401), 1);
                        txtSalida.escribe(linea1, 1);
                        txtSalida.Write_crlf();
                        txtSalida.escribe("   Filtraciones de embalse", 1);
                        txtSalida.escribe(linea2, 1);
                        txtSalida.escribe("     Embalse     Acuífero     AE     a       b       c", 1);
                        foreach (var item in miSim.misFiltraciones)
                        {
                            if (item.codTipoElem == (int)eTipoElemento.Embalse)
                            {
                                txtSalida.Write_fmt(item.CodElem, 10, 2);
                                txtSalida.Write_fmt(item.CodAcu, 10, 2);
                                txtSalida.Write_fmt(item.CodAE, 8, 2);
                                txtSalida.Write_fmt(item.filtA, 7, 4, 1);
                                txtSalida.Write_fmt(item.filtB, 7, 4, 1);
                                txtSalida.Write_fmt(item.filtC, 7, 4, 1);
                                txtSalida.Write_crlf();
                            }
                        }
                    }
                    txtSalida.escribe(linea0, 1);
                    txtSalida.Write_crlf();
                }
                txtSalida.escribe(linea0, 1);
                #endregion

                #region Series
                txtSalida.escribe(linea1, 1);
                txtSalida.escribe(aqtComunes.Comm.msg(412), 1);
                txtSalida.escribe(linea1, 1);

                // sepLin is the width given to names in the series table.
                int sepLin = 50;

                txtSalida.escribe("  Cod   Nombre                                           Fuente datos", 1);
                txtSalida.escribe(linea0, 1);

                // Each series row shows the element code, the name padded to sepLin, the numeric
                // source type, and LugarSerieTipo's description of where that series is read from.
                // The lookup uses the same source type and value kind the loaders pass when
                // reading.
                if (misAportaciones != null && misAportaciones.Count > 0)
                {
                    txtSalida.escribe(aqtComunes.Comm.msg(388), 1);
                    foreach (var item in misAportaciones)
                    {
                        txtSalida.Write_fmt(item.CodElemento, 5, 2);
                        txtSalida.Write_fmt(item.NomElem, sepLin);
                        txtSalida.escribe($"{item.XD.TipoDatoAportacion}",0);
                        txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoDatoAportacion, eTipoValor.Aportacion),1);
                        
                    }
                    txtSalida.Write_crlf();
                }
                if (misRecargasAcu != null && misRecargasAcu.Count > 0)
                {
                    txtSalida.escribe(aqtComunes.Comm.msg(421), 1);
                    foreach (var item in misRecargasAcu)
                    {
                        txtSalida.Write_fmt(item.CodElemento, 5, 2);
                        txtSalida.Write_fmt(item.NomElem, sepLin);
                        txtSalida.escribe($"{item.XD.TipoDatoAportacion}",0);
                        txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoDatoAportacion, eTipoValor.RecargaAcuifero ), 1);
                    }
                    txtSalida.Write_crlf();
                }

                if (misConducciones != null && misConducciones.Count > 0)
                {
                    // The capacity and minimum-flow lists include only conductions with that
                    // restriction defined. The embedded newline separates the two lists.
                    txtSalida.escribe(aqtComunes.Comm.msg(389) +" - "+ aqtComunes.Comm.msg(139), 1);
                    foreach (var item in misConducciones)
                    {
                        if (item.XD.DefCapacidad == true)
                        {
                            txtSalida.Write_fmt(item.CodElemento, 5, 2);
                            txtSalida.Write_fmt(item.NomElem, sepLin);
                            txtSalida.escribe($"{item.XD.TipoCapacidad}", 0);   
                            txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoCapacidad, eTipoValor.qmax ), 1);
                        }
                    }
                    txtSalida.escribe("\n" + aqtComunes.Comm.msg(389) + " - "+ aqtComunes.Comm.msg(138), 1);
                    foreach (var item in misConducciones)
                    {
                        if (item.XD.DefCaudalMinimo == true)
                        {
                            txtSalida.Write_fmt(item.CodElemento, 5, 2);
                            txtSalida.Write_fmt(item.NomElem, sepLin);
                            txtSalida.escribe($"{item.XD.TipoCaudalMinimo}", 0);   
                            txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoCaudalMinimo, eTipoValor.qmin), 1);
                        }
                    }
                    txtSalida.Write_crlf();
                }

                if (misEmbalses != null && misEmbalses.Count > 0)
                {
                    txtSalida.escribe(aqtComunes.Comm.msg(401)+" - "+aqtComunes.Comm.msg(142), 1);

                    // Reservoir series in three groups: maximum volume when DefVolumenMaximo is
                    // set, minimum volume when DefVolumenMinimo is set, and target volumes when
                    // VolumenesObjetivo is above 0. Each group asks LugarSerieTipo for its own
                    // value kind.
                    foreach (var item in misEmbalses)
                    {
                        if (item.XD.DefVolumenMaximo == true)
                        {
                            txtSalida.Write_fmt(item.CodElemento, 5, 2);
                            txtSalida.Write_fmt(item.NomElem, sepLin);
                            txtSalida.escribe($"{item.XD.TipoVolumenMaximo}", 0);
                            txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, item.XD.TipoVolumenMaximo.GetValueOrDefault(), eTipoValor.Volumen), 1);
                        }
                    }
                    txtSalida.escribe(aqtComunes.Comm.msg(401) + " - " + aqtComunes.Comm.msg(143), 1);

                    foreach (var item in misEmbalses)
                    {
                        if (item.XD.DefVolumenMinimo == true)
                        {
                            txtSalida.Write_fmt(item.CodElemento, 5, 2);
                            txtSalida.Write_fmt(item.NomElem, sepLin);
                            txtSalida.escribe($"{item.XD.TipoVolumenMinimo}", 0);   
                            txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoVolumenMinimo, eTipoValor.VolumenMuerto), 1);
                        }
                    }
                    txtSalida.escribe(aqtComunes.Comm.msg(401) + " - " + aqtComunes.Comm.msg(144), 1);

                    foreach (var item in misEmbalses)
                    {
                        if (item.XD.VolumenesObjetivo > 0)
                        {
                            txtSalida.Write_fmt(item.CodElemento, 5, 2);
                            txtSalida.Write_fmt(item.NomElem, sepLin);
                            txtSalida.escribe($"{item.XD.TipoVolumenObjetivo}", 0);   
                            txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoVolumenObjetivo, eTipoValor.VolumenObj), 1);
                        }
                    }
                    txtSalida.Write_crlf();
                }

                if (misDemandas != null && misDemandas.Count > 0)
                {
                    txtSalida.escribe(aqtComunes.Comm.msg(400)+" - "+ aqtComunes.Comm.msg(500), 1);

                    foreach (var item in misDemandas)
                    {
                        txtSalida.Write_fmt(item.CodElemento, 5, 2);
                        txtSalida.Write_fmt(item.NomElem, sepLin);

                        // An agricultural demand always shows its net-need source. Every other
                        // demand shows its gross-demand source, as does an agricultural one whose
                        // gross type is above 0, so such a demand gets two source lines.
                        if (item.DatElem.CodTipoElem == eTipoElemento.DemandaAgricola)
                        {
                            txtSalida.escribe($"{item.XD.TipoDatoConsumoNeto}", 0);   
                            txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoDatoConsumoNeto!, eTipoValor.NecesidadNeta), 1);
                        }

                        if (item.DatElem.CodTipoElem != eTipoElemento.DemandaAgricola || item.XD.TipoDemandaBruta > (eTipoDatoSerie)0)
                        {
                            txtSalida.escribe($"{item.XD.TipoDemandaBruta}", 0);   
                            txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoDemandaBruta!, eTipoValor.qdem), 1);
                        }
                    }
                }

                if (misCH != null && misCH.Count > 0)
                {
                    txtSalida.escribe(aqtComunes.Comm.msg(403)+" - "+ aqtComunes.Comm.msg(145), 1);
                    foreach (var item in misCH)
                    {
                        // Only plants with an objective-flow source type above 0 are listed.
                        if (item.XD.TipoCaudalObjetivo > (eTipoDatoSerie)0)
                        {
                            txtSalida.Write_fmt(item.CodElemento, 5, 2);
                            txtSalida.Write_fmt(item.NomElem, sepLin);
                            txtSalida.escribe($"{item.XD.TipoCaudalObjetivo}", 0); 
                            txtSalida.escribe(misSeries.LugarSerieTipo(item.CodElemento, (eTipoDatoSerie)item.XD.TipoCaudalObjetivo!, eTipoValor.QObjetivo), 1);
                        }
                    }
                }

              
                // With OpcionSeriesDatos 1, the full list of loaded time series is appended as
                // well.
                if (aqtComunes.Comm.OpcionSeriesDatos == 1)
                {
                    txtSalida.escribe(misSeries.ListaSeriesTemporales(), 1);
                }

                txtSalida.Write_crlf();
                #endregion
            }
            catch (Exception)
            {
                // Any failure while writing, including the one rethrown from the intake table, is
                // replaced by the generic echo error, so the original message is not passed on.
                throw new Exception(Textos.TX.ErrorEcoDatos);
            }
        }
        /// <summary>
        /// Asigna los elementos emembalse con el volumen inicial desde el eco de datos.
        /// </summary>
        /// <param name="iEmb">Posición del embalse en la lista de este objeto</param>
        /// <param name="aRF">Red de flujo del eco de datos</param>
        public void Embalse_DefVolInicialHistor(int iEmb, aqtRedFlujo.redflujo aRF)
        {
            aqtEmbalse e = misEmbalses[iEmb];
            // A single value is read (one step, series type 201, historical source) at the
            // position get_serie takes from Fechas.
            int nPasos = 1;
            float[] vi = new float[nPasos];
            int TipoDatoVO = 201;
            try
            {
                vi = get_serie(e.CodElemento, nPasos, TipoDatoVO, eTipoDatoSerie.Historia);
                // A null result is turned into an exception, so the same handler covers both
                // missing data and read errors.
                if (vi == null) throw new Exception();
            }
            catch (Exception)
            {
                aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(406)+": " + e.NomElem+ ". Se inicia a 0");
                // Fallback: a one-element zero array, so aRF always receives a start volume.
                vi = new float[1];
            }
            // iEmb indexes both misEmbalses and the network's reservoirs; CargaEmbalses adds to
            // both in one loop, which keeps them aligned.
            aRF.def_embalseV0(iEmb, vi[0]);
        }
        /// <summary>
        /// Asigna los elementos acuífero con el volumen inicial desde el eco de datos.
        /// </summary>
        /// <param name="iAcu">posición del acuífero en la lista de este objeto</param>
        /// <param name="aRF">Red de flujo principal (eco de datos)</param>
        public void Acuifero_DefVolInicialHistor(int iAcu, aqtRedFlujo.redflujo aRF, acuifero miAcu)
        {
            // One historical value of series type 1101 is read per cell, with the 1-based cell
            // number as the secondary key. A cell without data becomes 0 while the others keep
            // their values; three cells with data only for cell 2 give {0, v2, 0}. The console
            // notice shows the cell 0-based.
            int i = miAcu.NumCeldas;
            float[] vol = new float[i];

            for (int k = 0; k < i; k++)
            {
                try
                {
                    float[] vi = get_serie(misAcu[iAcu].CodElemento, 1, 1101, eTipoDatoSerie.Historia, k + 1);
                    if (vi == null) throw new Exception(aqtComunes.Comm.msg(161)+" " + misAcu[iAcu].NomElem);
                    vol[k] = vi[0];
                }
                catch (Exception)
                {
                    aqtComunes.miConsola.WriteLine($"{aqtComunes.Comm.msg(161)}: {misAcu[iAcu].NomElem}. Celda {k}. Se inicia a 0");
                    vol[k] = 0;
                }
            }
            // The aquifer model keeps the per-cell vector, while the network aquifer at iAcu
            // receives the single total that calculaVolumen derives from it. iAcu must point to
            // the same aquifer in misAcu and in aRF.
            miAcu.defineV0(vol);
            aRF.get_acuifero(iAcu).def_V0(miAcu.calculaVolumen(vol));
        }

        public void def_conduccion_QMin(int icond, redflujo aRF)
        {
            aqtConduccion E = misConducciones[icond];
            // Reads nPasos values of type 218 from the conduction's own minimum-flow source. The
            // array allocated first is replaced by get_serie's result.
            int nPasos = Fechas.opt_num_pasos;
            float[] qMin = new float[nPasos];
            qMin = get_serie(E.CodElemento, nPasos, 218, E.XD.TipoCaudalMinimo);
            // A null result sets no new minimum. The values go to the aqtConduccion only; this
            // method does not pass them to aRF.
            if (qMin != null) E.DefineCaudalMinimo(qMin);
        }

        public void def_conduccion_QMax(int icond, redflujo aRF)
        {
            aqtConduccion E = misConducciones[icond];
            // A conduction without capacity defined returns here and keeps whatever maximum it
            // already has.
            if (!(E.XD.DefCapacidad == true)) return;
            int nPasos = Fechas.opt_num_pasos;
            float[] qMax = new float[nPasos];
            qMax = get_serie(E.CodElemento, nPasos, 219, E.XD.TipoCapacidad);

            if (qMax != null)
            {
                // The same array is kept on the conduction and passed to the network's arc at
                // icond.
                E.QMax = qMax;
                aRF.def_conduccion_Qmax(icond, qMax);
            }
        }

        public void def_aportacion(int iApo, redflujo aRF)
        {
            // Inflow series are read with type 202 from the source named by TipoDatoAportacion.
            int dato = 202;
            aqtAportacion mm = misAportaciones[iApo];
            int nPasos = Fechas.opt_num_pasos;
            float[] vals = new float[nPasos];

            vals = get_serie(mm.CodElemento, nPasos, dato, mm.XD.TipoDatoAportacion);

            // Missing inflow data stops the run. The message gives the 1-based position of the
            // inflow and the step and year returned by Fechas for window position 0.
            if (vals == null) throw new Exception(
                $"      ... {Textos.TX.ErrorFaltaDatoApo}: {iApo + 1} ({mm.NomElem}) - {Fechas.paso_i_annio(0) + 1}/{Fechas.fecha_annio(0)}");

            // iApo indexes the network's surface inflows directly, matching the order
            // CargaAportaciones registered them in.
            aRF.misApoSup[iApo].def_Aportacion(vals);
        }


        public void def_demanda(int iDem, redflujo aRF)
        {
            aqtDemanda nn = misDemandas[iDem];
            int nPasos = Fechas.opt_num_pasos;
            float[] vals = null;
            int codElem = nn.CodElemento;
            // Agricultural demands get their values from DefDemandaAgricola, which receives this
            // Datos. All other demands read type 216 from their gross-demand source.
            if (nn.DatElem.CodTipoElem == eTipoElemento.DemandaAgricola)
            {
                 vals = nn.DefDemandaAgricola(this);             
            }
            else
            {
                vals = get_serie(codElem, nPasos, 216, nn.XD.TipoDemandaBruta);
            }

            // With demand levels, NivelesDemanda rows must exist in LConduccionesDemNiveles for
            // this element. They are taken in list order, and the network receives them together
            // with the demand series.
            if (nn.XD.NivelesDemanda > 0)
            {
                List<XD_CoducDemNiveles> nivelesDem = miBD.LConduccionesDemNiveles.FindAll(o => o.CodElemento == codElem);
                int nn1 = (int)nn.XD.NivelesDemanda;
                // Example: NivelesDemanda 3 with only 2 rows stops with "Solo 2 de 3 niveles";
                // extra rows beyond the number asked for are ignored.
                if (nn1 > nivelesDem.Count) throw new Exception($"Error en definición niveles demanda {nn.NomElem}. Solo {nivelesDem.Count} de {nn1} niveles");
                float[] vn = new float[nn1];
                for (int i = 0; i < nn1; i++)
                {
                    vn[i] = (float)nivelesDem[i].Valor;
                }
                aRF.def_demandaNiveles(iDem, vn, vals);
            }
            else
            {
                // Without levels the series is applied step by step, so vals must hold at least
                // nPasos values; a null series makes this loop throw.
                for (int i = 0; i < nPasos; i++) aRF.misDemandas[iDem].def_dotacion(i, vals[i]);
            }

            // demandas de toma con límite superior del flujo en las tomas
            if (nn.nTomasSup > 0)
            {
                // k counts only the intakes that have a limit, in misTomasSup order, and is the
                // slot number passed to def_demandaTomaSup.
                int k = 0;
                foreach (var item in nn.misTomasSup)
                {
                    if (item.XD.LimitaAsignacion || item.XD.LimitaDotacionAnual)
                    {
                        // An allocation limit reads series type 210 from the intake's own code. An
                        // annual limit alone gets no per-step series; its annual cap is the
                        // it_qMaxAnual that CargaDemandas adds.
                        int codElemQmax = item.XD.CodElemento;
                        if (item.XD.LimitaAsignacion)
                            vals = get_serie(codElemQmax, nPasos, 210, item.XD.TipoDatoAsignacionToma);
                        else
                        {
                            // 9223372036854775807 is long.MaxValue, stored in float as about
                            // 9.22e18, so the per-step bound never limits flow.
                            vals = new float[nPasos];
                            for (int i = 0; i < nPasos; i++) vals[i] = 9223372036854775807;
                        }

                        aRF.def_demandaTomaSup(iDem, k++, vals);
                        // The bound is also kept on the intake, so later code can read the limit
                        // from the aqtToma.
                        item.QMax = vals;
                    }
                }
            }

            // Every surface return and subterranean filtration of the network demand is set to 0
            // for each step of the window. The step loop sits inside the return loop, so 2 returns
            // over 12 steps means 24 def_retorno calls.
            rfDemanda dmnd_aux = aRF.get_Demanda(iDem);
            for (int i = 0; i < dmnd_aux.nRetSup; i++)
            {
                for (int k = 0; k < nPasos; k++) dmnd_aux.def_retorno(k, i, nPasos, aRF.OOK, 0);
            }
            for (int i = 0; i < dmnd_aux.nRetSub; i++)
            {
                for (int k = 0; k < nPasos; k++) dmnd_aux.def_filtracion(k, aRF.OOK, 0);
            }

        }


        public void def_CH_QmaxObj(rfCHidro rf, int iCH)
        {
            aqtAprHidro E = misCH[iCH];
            // The maximum flow converted in CargaHidroelectricas is applied first, so it is set
            // again even for plants without an objective.
            rf.def_QMax(E.qMaxMen);
            if (E.tieneQObj)
            {
                // Only plants flagged tieneQObj read an objective series (type 211, from their
                // objective-flow source). It is kept on the plant and handed to the network object
                // by reference.
                int nPasos = Fechas.opt_num_pasos;
                float[] qS = new float[nPasos];
                qS = get_serie(E.CodElemento, nPasos, 211, E.XD.TipoCaudalObjetivo);
                E.QObj = qS;
                rf.def_QObj(ref qS);
            }
        }


        public int get_Embalse_curvaEvap_nDat(int iEmb)
        {
            // Returns -1 for an index outside misEmbalses instead of throwing, so the caller can
            // test for it.
            if ((iEmb < 0) || (iEmb >= this.misEmbalses.Count)) return -1;
            return this.misEmbalses[iEmb].nDatCSV;
        }

        /// <summary>
        ///  Obtiene la lista de volúmenes evaporados del embalse iEmb
        /// </summary>
        /// <param name="iEmb">índice del embalse en la lista del iterador</param>
        public float[] get_Embalse_curvaEvap_Vol(int iEmb)
        {
            // Unlike get_Embalse_curvaEvap_nDat, there is no range check; an out-of-range iEmb
            // throws from the list indexer. The same holds for the area and elevation getters
            // below.
            return misEmbalses[iEmb].vol;
        }

        /// <summary>
        ///  Obtiene la lista de superficies obtenidas del embalse iEmb
        /// </summary>
        /// <param name="iEmb">índice del embalse en la lista del iterador</param>
        public float[] get_Embalse_curvaEvap_Sup(int iEmb)
        {
            return misEmbalses[iEmb].sup;
        }


       
        /// <summary>
        /// Obtiene la lista de cotas para el embalse iEmb, obtenidas de la seroe
        /// </summary>
        /// <param name="iEmb">índice del embalse en la lista del iterador</param>
        public float[] get_Embalse_curvaCota(int iEmb)
        {
            return misEmbalses[iEmb].cota;
        }

        internal int[] get_Demandas_DemIsop(int nPrio, ref int n)
        {
            // Collects every (demand, intake) pair whose intake priority nPri equals nPrio. The
            // working buffers hold one entry per surface intake of all demands.
            int num = 0;
            int n0 = misDemandas.Count;
            int nTot = misDemandas.Sum(o => o.nTomasSup);
            int[] numero = new int[nTot];
            int[] elem = new int[nTot];

            for (int i = 0; i < n0; i++)
            {
                for (int k = 0; k < misDemandas[i].nTomasSup; k++)
                {
                    if (nPrio == misDemandas[i].misTomasSup[k].nPri)
                    {
                        numero[num] = i;
                        elem[num++] = k;
                    }
                }
            }
            // The result is flattened as demand index, intake index, demand index, intake index,
            // and so on, and n receives the pair count. Example: demand 0 with intake priorities
            // [1, 2] and demand 1 with [1], asked for priority 1, gives {0,0,1,0} and n = 2.
            int[] lista = new int[num * 2];
            for (int i = 0; i < num; i++)
            {
                lista[2 * i] = numero[i];
                lista[2 * i + 1] = elem[i];
            }
            n = num;
            return lista;
        }


        #endregion

        #region rutinasmiBD
        public float[] get_serie(int CodElem, int nPasos, int CodTipo, eTipoDatoSerie? fuente, int? tipo2 = null, bool mensual = false)
        {
            try
            {
                int annio;
                int paso;
                // Daily-type steps (TipoPaso 1) read nPasos values from the window's start date,
                // Fechas.fecha_i. Other step types read from the year and the 1-based step of
                // window position 0. Example: window position 0 in the fourth step of its year
                // reads from step 4 of that year.
                if (Fechas.TipoPaso == 1)
                    return misSeries.Get_Serie(CodElem, CodTipo, nPasos, fuente, tipo2, null, null, Fechas.fecha_i);
                else
                {
                    annio = Fechas.fecha_annio(0);
                    paso = Fechas.paso_i_annio(0);
                    return misSeries.Get_Serie(CodElem, CodTipo, nPasos, fuente, tipo2, annio, paso + 1);
                }
            }
            catch ( Exception e )
            {
                // Any read error is rethrown with its message and the description of the element,
                // taken from ListaElementos. An unknown code leaves that description empty.
                throw new Exception($"{Textos.TX.Error} {e.Message}. " +
                    $"{MiraRa.CSV.Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElem)}");
            }
        }


        #endregion


        #region cargaDatos


        public void escribeVolumenesInicialesParaCalidad()
        {

            // Writes Q_AuxEmb.csv, replacing any existing file. It has the header
            // CodElemento;aVInicial and one row per reservoir with its start volume. Numbers are
            // appended with the current culture's formatting, and rows end in a bare newline.
            if (misEmbalses != null && misEmbalses.Count > 0)
            {
                StringBuilder sb= new StringBuilder("CodElemento;aVInicial" + '\n');
                foreach (var item in misEmbalses)
                {
                    sb.Append(item.CodElemento);
                    sb.Append(";");
                    float[] vi = new float[1];
                    try
                    {
                        // The first attempt reads the value at the window start. If that throws,
                        // the start of the whole series of type 201 is tried. If both fail, the
                        // preallocated one-element array is set to 0.
                        vi = get_serie(item.CodElemento, 1, 201, eTipoDatoSerie.Historia);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            vi = misSeries.Get_Serie(item.CodElemento, 201, 1);
                        }
                        catch (Exception)
                        {
                            vi[0] = 0;
                        }
                    }

                    sb.Append(vi[0]);
                    sb.Append("\n");
                }
                // Encoding.UTF8 makes the StreamWriter write a byte-order mark at the start of the
                // file.
                StreamWriter wrt = new StreamWriter(System.IO.File.Open(@"Q_AuxEmb.csv", FileMode.Create), System.Text.Encoding.UTF8);

                wrt.Write(sb.ToString());
                wrt.Close();
            }
        }

        /// <summary>
        /// Lee los datos en la base de datos SQLite Elementos y crea un elemento Datos
        /// </summary>
        public void CargaElementos()
        {
            // The constructor must have supplied both the iterator and its network; the loaders
            // write into both.
            if (miRF == null || misIter == null )
            {
                throw new Exception("Error CargaElementos. No se ha asignado red flujo o iteradores");
            }
            if (miBD == null) miBD = new XdBaseDatos();
            aqtComunes.miConsola.WriteLine("Cargando datos series temporales de datos");
            // Series are loaded from the database's Zip before anything else, since the aquifer
            // and reservoir loaders read initial volumes from them.
            misSeries = new CargaSeriesCSV(miBD.Zip);
            // Dates are set from the scenario only once. TamanoOptimizacion needs opt_num_pasos,
            // which CargaXDEscenario may force to 1.
            if (!Fechas.iniciado) CargaXDEscenario();
            miRF.TamanoOptimizacion(Fechas.opt_num_pasos);

            // The gauging controller must exist before the loaders, which add their gauging
            // records to it in this mode.
            if (aqtComunes.Comm.MiPrograma == ECodModelo.SeguimientoEjecucion)
            {
                 misAforos = new SG_ControlAforos(miBD.Zip);
            }

            // Order matters. Nodes come first. Aquifers come before reservoirs, conductions and
            // demands, which look up aquifer indices and elemental-action nodes. Indicators come
            // before conductions, demands and hydro plants, which attach to restrictions.
            // Reservoirs come before hydro plants, reservoir intakes and costs. Demands come
            // before costs.
            CargaNudos();
            CargaAcuiferos();
            CargaEmbalses();
            CargaAportaciones();
            CargaAportacionesAcuifero();
            CargaAlarmas(misSeries);
            CargaConducciones();
            CargaRetornos();

            CargaDemandas();       
            CargaBombeos();
            CargaRecargas();
            CargaHidroelectricas();
            CargaTomaEmbalse();
            CargaIsoprioritarios();
            CargaCostos();            
            // The echo runs last, so it sees all lists and restriction targets; setting masRapido
            // skips it.
            if (!aqtComunes.Comm.masRapido)
            {
                aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(370));
                EcoDatos(misIter);
                aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(371));
            }
        }

        public void reIniciaAportaciones()
        {
            // Drops the loaded series and reads them again from the database's Zip with the extra
            // true argument. Element objects and the network are not touched.
            misSeries = null;
            aqtComunes.miConsola.WriteLine("Cargando datos series temporales de datos");
            misSeries = new CargaSeriesCSV(miBD.Zip,true);
            aqtComunes.miConsola.WriteLine("...ok");
        }

        public void CargaXDEscenario()
        {
            try
            {
                if (miBD == null) miBD = new XdBaseDatos();
                // Versions older than 1.700 are updated before the scenario is read.
                if (Listas.XdVersion.Version < (decimal)1.700)
                    ControlVersiones.ActualizaVersiones();
                XDEscenario scn = miBD.LEscenario;
                if (scn != null)
                {
                    // Dates are reset only when the scenario exists; without one, Fechas stays not
                    // started and nothing else is set.
                    Fechas.reinicia();

                    // Program codes 2 and 4 force a one-step window and a one-step jump. Codes 3
                    // and 4 take the number of series from the scenario. Code 4 gets both
                    // settings.
                    if (aqtComunes.Comm.CodPrograma == 2 || aqtComunes.Comm.CodPrograma == 4)
                    {
                        Fechas.opt_num_pasos = 1;
                        Fechas.opt_num_pasos_salto = 1;
                    }
                    if (aqtComunes.Comm.CodPrograma == 3 || aqtComunes.Comm.CodPrograma == 4)
                        Fechas.rkNSeries = (int)scn.RKNumeroSimulaciones;
                    Fechas.iniciado = true;                    
                }
            }
            catch (Exception E)
            {
                aqtComunes.miConsola.WriteLine(E.ToString());
                // The full original exception is printed to the console before being replaced with
                // a generic scenario-load error.
                throw new Exception("Error cargando datos generales del escenario");
            }
        }

        private void CargaNudos()
        {
            List<XDElemento> misDatos = miBD.LElementosTipo(MiraRa.CSV.eTipoElemento.NodoControl);
            foreach (XDElemento E in misDatos)
            {
                // An element of type NodoInicio is registered with user number 0 whatever its
                // stored value. Other nodes need a non-null NumUser, or the cast throws.
                if (E.CodTipoElem == eTipoElemento.NodoInicio) E.NumUser = 0;
                miRF.add_Nudo(E.CodElemento, (int)E.NumUser!);
            }
        }

        private void CargaAcuiferos()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(MiraRa.CSV.eTipoElemento.AcuiferoNoDefinido);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos acuíferos");
                misAcu = new List<aqtAcuifero>();
                foreach (var E in misElementos)
                {
                    try
                    {
                        // Aquifers without a row in LAcuiferos get an empty XDAcuiferos, so later
                        // reads of aA.XD do not hit null.
                        aqtAcuifero aA = new aqtAcuifero(E);
                        aA.XD = miBD.LAcuiferos.Find(o => o.CodElemento == E.CodElemento);
                        if (aA.XD == null)
                        {
                            aA.XD = new XDAcuiferos();
                        }
                        eTipoElemento tipoAcu = E.CodTipoElem;
                        int j = miRF.add_acuifero(E.CodElemento, (int)tipoAcu);

                        // The network aquifer just added is taken as the last one in miRF.misAcu,
                        // and its own initial volume is turned off here.
                        aA.RF = miRF.misAcu.Last();
                        aA.RF.usaVolumenInicial = false;
                        aqtIteradores.acuiferos.it_acuiferos itA = new aqtIteradores.acuiferos.it_acuiferos(E, aA.RF);

                        // The aquifer-wide start value comes from series type 1101: first the
                        // historical source, then any source, and 0 when both throw. Only the
                        // single-volume models below use it as it stands.
                        float[] vi = new float[1];
                        try
                        {
                            vi = misSeries.Get_Serie(E.CodElemento, 1101, 1, eTipoDatoSerie.Historia);
                        }
                        catch (Exception)
                        {
                            try
                            {
                                vi = misSeries.Get_Serie(E.CodElemento, 1101, 1);
                            }
                            catch (Exception)
                            {
                                vi[0] = 0;
                            }
                        }
                        switch (tipoAcu)
                        {
                            // This integrated multi-cell model is filled from the database tables,
                            // then ValidaDatos runs before the cell count is read. Each cell's
                            // start comes from the historical source, then the generic one, then 0
                            // with a warning unless siages is set.
                            case eTipoElemento.AcuiferoPluriCelularGenIntegrado:
                                        autovalores acu1 = itA.miModelo.miAcuAut;
                                        acu1.xdAlfas = miBD.LAcuifAlfasUno(E.CodElemento);
                                        acu1.xdPC = miBD.LAcuifParContUno(E.CodElemento);
                                        acu1.xdAE = miBD.LAcuifAccElemsUno(E.CodElemento);
                                        acu1.xdMatrixB = miBD.LAcuifMatrizCoefUno(E.CodElemento);
                                        acu1.ValidaDatos();     // algunos cálculos que se hacen durante la validación
                                        float[] va1 = new float[acu1.nCeldas];
                                        for (int j1 = 0; j1 < acu1.nCeldas; j1++)
                                        {
                                            try
                                            {
                                                va1[j1] = misSeries.Get_Serie(E.CodElemento, 1101, 1, eTipoDatoSerie.Historia, j1 + 1)[0];
                                            }
                                            catch (Exception)
                                            {
                                                try
                                                {
                                                    va1[j1] = misSeries.Get_Serie(E.CodElemento, 1101, 1, eTipoDatoSerie.Generica, j1 + 1)[0];
                                                }
                                                catch (Exception)
                                                {
                                                    va1[j1] = 0;
                                                    if (!aqtComunes.Comm.siages) aqtComunes.miConsola.WriteLine($"Aviso. Sin datos para estado inicial del acuífero {E.NomElem} celda {j1}. Se asigna {va1[j1]}");

                                                }
                                            }
                                        }
                                        acu1.def_VolIni(va1);
                                        // This model keeps its volumes per cell, so the network
                                        // aquifer gets a start of 0.
                                        vi[0] = 0;
                                        break;

                            case eTipoElemento.AcuiferoPluriCelular:
                                        acuPluriCelular acuP = itA.miModelo.miAcuPluri;
                                        acuP.xdAlfas = miBD.LAcuifAlfasUno(E.CodElemento);
                                        acuP.xdAE = miBD.LAcuifAccElemsUno(E.CodElemento);
                                        acuP.xdMatrixB = miBD.LAcuifMatrizCoefUno(E.CodElemento);
                                        acuP.ValidaDatos();     // algunos cálculos que se hacen durante la validación
                                        float[] vaP = new float[acuP.nCeldas];
                                        // Here the network start is the sum of the cell values.
                                        // Cells of 10 and 5 give the network aquifer a start of 15
                                        // while the model keeps {10, 5}.
                                        vi[0] = 0;
                                        for (int j1 = 0; j1 < acuP.nCeldas; j1++)
                                        {
                                            try
                                            {
                                                vaP[j1] = misSeries.Get_Serie(E.CodElemento, 1101, 1, eTipoDatoSerie.Historia, j1 + 1)[0];
                                            }
                                            catch (Exception)
                                            {
                                                try
                                                {
                                                    vaP[j1] = misSeries.Get_Serie(E.CodElemento, 1101, 1, eTipoDatoSerie.Generica, j1 + 1)[0];
                                                }
                                                catch (Exception)
                                                {
                                                    vaP[j1] = 0;
                                                    if (!aqtComunes.Comm.siages) aqtComunes.miConsola.WriteLine("Aviso. Sin datos para estado inicial del acuífero " + E.NomElem + "  celda " + j1.ToString() + ". Se asigna " + vaP[j1]);

                                                }

                                            }
                                            vi[0] = vi[0] + vaP[j1];
                                        }
                                        acuP.def_VolIni(vaP);

                                        break;

                            case eTipoElemento.AcuiferoTresNiveles:
                                        acu3niveles acu3 = itA.miModelo.miAcu3n;
                                        acu3.xdAlfas = miBD.LAcuifAlfasUno(E.CodElemento);
                                        acu3.xdMatrixB = miBD.LAcuifMatrizCoefUno(E.CodElemento);
                                        acu3.ValidaDatos();     // algunos cálculos que se hacen durante la validación
                                        // Three-level, deposit, single-spring and simple models
                                        // take the single start value read above.
                                        acu3.V0 = vi[0];

                                break;
                            case eTipoElemento.AcuiferoDeposito:
                                acuDeposito aDep = itA.miModelo.miAcuDep;
                                aDep.V0 = vi[0];
                                break;
                    
                            case eTipoElemento.AcuiferoManantialUnico:
                                acuUnicelular acuMu1 = itA.miModelo.miAcuMan;
                                // Alfa is the first value in Listas.AcuifAlfas for this aquifer,
                                // multiplied by the days per step. A value of 0.01 with 30-day
                                // steps gives 0.3. A missing row throws, and the catch below
                                // attaches the aquifer name.
                                acuMu1.Alfa = Fechas.DiasPaso * Listas.AcuifAlfas.FirstOrDefault(o => o.CodElemento == E.CodElemento)!.Valor;
                                acuMu1.V0 = vi[0];
                                break;
                            case eTipoElemento.AcuiferoModeloSimple:
                                acuUnicelular acuUni1 = itA.miModelo.miAcuUni;
                                acuUni1.Alfa = Fechas.DiasPaso * Listas.AcuifAlfas.FirstOrDefault(o => o.CodElemento == E.CodElemento)!.Valor;
                                acuUni1.V0 = vi[0];
                                break;
                          
                            default:
                                // An aquifer type not handled above stops the load, wrapped with
                                // the aquifer name.
                                throw new Exception("Tipo acuifero no conocido");
                        }
                        // The iterator is started only after its model has its data and start
                        // volumes, and before its counts of elemental actions and control points
                        // are read for the network connections.
                        itA.inicia2();  // API. se cambió porque el cálculo del aisladoPC no precisaba, además de ser ineficiente, calcularb el aislado
                        aA.IT = itA;
                        // Iterators are appended in the same loop and order as misAcu and
                        // miRF.misAcu, so index i is the same aquifer in all three;
                        // CargaConducciones relies on this.
                        misIter.misAcuiferos.Add(itA);
                        rfAcuifero rfA = aA.RF;

                        rfA.add_conexiones((int)tipoAcu, itA.nAE, itA.nPCF, itA.listaPCF, itA.listaAE_DetrImp_en_PCF);
                        rfA.def_V0(vi[0]);


                       
                        if (aA.XD.ControlBombeoParametro > 0)
                        {
                            // The control parameter is stored 0-based, and the threshold must be
                            // set whenever a parameter is, or the cast throws.
                            misIter.misRO_ControlBombeos.Add(new it_controlBombeo((int)eTipoElemento.AcuiferoNoDefinido, E.CodElemento,
                                (int)aA.XD.ControlBombeoParametro - 1, (float)aA.XD.ControlBombeoUmbral!, itA, null, rfA, -1));
                        }

                       
                        misAcu.Add(aA);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Error en acuífero " + E.NomElem + " \n " + e.Message);
                    }
                }
            }
        }

        private void CargaEmbalses()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(MiraRa.CSV.eTipoElemento.Embalse);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos embalses");
                misEmbalses = new List<aqtEmbalse>();
                int codEmbEvap = 0;
                foreach (var E in misElementos)
                {
                    aqtEmbalse _emb = new aqtEmbalse(E);
                    // Every reservoir element needs a row in LEmbalses; _emb.XD is read on the
                    // next line.
                    _emb.XD = miBD.LEmbalses.Find(o => o.CodElemento == E.CodElemento);
                    int id = miRF.add_embalse(E.CodElemento, _emb.cap, _emb.XD.Prioridad);
                    // The network reservoir is found by element code rather than by the id
                    // returned, and id is what the volume and limit calls below use.
                    _emb.RF = miRF.misEmbalses.Find(o => o.CodElem == _emb.DatElem.CodElemento);

                    float[] vi = new float[1];
                    try
                    {
                        // Step type 0 reads the start volume at the first year and 1-based first
                        // step; other step types read at the first date. Either failure falls back
                        // to the series start, then to 0.
                        if (Fechas.TipoPaso == 0)
                            vi = misSeries.Get_Serie(E.CodElemento, 201, 1, eTipoDatoSerie.Historia, null, Fechas.fecha_annio1, Fechas.paso_1_Annio + 1);
                        else
                            vi = misSeries.Get_Serie(E.CodElemento, 201, 1, eTipoDatoSerie.Historia, null,null,null, Fechas.fecha_1);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            vi = misSeries.Get_Serie(E.CodElemento, 201, 1) ?? vi;
                        }
                        catch (Exception)
                        {
                            vi[0] = 0;
                        }
                    }
                    _emb.V0 = vi[0];
                    miRF.def_embalseV0(id, _emb.V0);
                    bool simulaVolumen = true;
                    bool simulaAforo = true;
                    // In SeguimientoEjecucion, a reservoir tracked with measured volume skips its
                    // volume restrictions, and one tracked with measured flow skips its release
                    // cap.
                    if (aqtComunes.Comm.MiPrograma == ECodModelo.SeguimientoEjecucion)
                    {
                        if (Listas.sG_Elementos != null && Listas.sG_Elementos.Any())
                        {
                            var item = Listas.sG_Elementos.FirstOrDefault(o => o.CodElemento == E.CodElemento);
                            if (item != null)
                            {
                                if (item.SimulaAforoVolumen == true) simulaVolumen = false;
                                if (item.SimulaAforo) simulaAforo = false;
                            }
                        }
                    }
                    int vol;
                    if (simulaVolumen)
                    {
                        // A positive dead volume gets its own arcs in the network reservoir.
                        if(_emb.XD.VolumenMuerto > 0.0) 
                            _emb.RF.add_volumenMuerto((float)_emb.XD.VolumenMuerto!);

                        // vol counts volume restrictions. A minimum alone gives 1; a maximum gives
                        // 2 whether or not a minimum exists. With a maximum, each target volume
                        // adds one, so a maximum with 2 targets gives 4. The network gets
                        // restrictions only when vol is above 0.
                        vol = 0;
                        if (_emb.XD.DefVolumenMinimo == true) vol = 1;
                        if (_emb.XD.DefVolumenMaximo == true) vol = 2;
                        if (vol == 2 && _emb.XD.VolumenesObjetivo > 0) vol += (int)_emb.XD.VolumenesObjetivo;

                        if (vol > 0) miRF.add_embalseGest(id, vol);
                        _emb.nFracVol = vol;
                    }



                    if (simulaAforo)
                    {
                        if (_emb.XD.CaudalMaximoSueltas is not null && _emb.XD.CaudalMaximoSueltas > 0.0)
                        {
                            // The release cap in m3/s is converted to hm3 and repeated for every
                            // step of the window. It is tied to the reservoir's spill node, which
                            // must be set.
                            _emb.qmax = aqtComunes.Comm.m3s_a_Hm3((float)_emb.XD.CaudalMaximoSueltas, -1);
                            float[] qsalida = new float[Fechas.opt_num_pasos];
                            for (int i = 0; i < Fechas.opt_num_pasos; i++) qsalida[i] = _emb.qmax;
                            miRF.add_embalseQmax(id, (int)_emb.XD.NudoVertidos!, qsalida);
                        }
                    }


                    if (_emb.XD.DefEvaporacion == true)
                    {
                        _emb.CotaSup = miBD.LEmbGeomUno(E.CodElemento);
                        // codEmbEvap numbers the evaporating reservoirs 0, 1, 2… in load order,
                        // separately from the reservoir index.
                        it_evaporacion em = new it_evaporacion(codEmbEvap++);
                        em.inicia(_emb);
                        misIter.EmbEvap.Add(em);

                        miRF.add_embalseEvap(id);

                    }

                    if (_emb.XD.DefFiltracion == true)
                    {
                        it_filtracion f = new it_filtracion(_emb.DatElem.CodElemento, 12);
                        f.MiEmb = _emb;

                        // Coefficient a is converted from m3/day to hm3 and b is multiplied by the
                        // days per step, so the iterator works per step; c is kept as stored.
                        f.filtA = (float)aqtComunes.Comm.m3dia_a_Hm3((double)(float)_emb.XD.FiltracionCoeficienteA!);
                        f.filtB = (float)_emb.XD.FiltracionCoeficienteB! * Fechas.DiasPaso;
                        f.filtC = (float)_emb.XD.FiltracionCoeficienteC!;
                        // idacu stays -1 when the reservoir has no aquifer. Otherwise it is the
                        // network node of the aquifer's elemental action, with the stored action
                        // turned 0-based.
                        int idacu = -1;
                        if (_emb.XD.CodAcuifero > 0)
                        {
                          
                            f.CodAcu = (int)_emb.XD.CodAcuifero;
                            f.CodAE = (int)_emb.XD.CodAccionElemental!;
                            f.iAcu = miRF.get_iAcu(f.CodAcu);
                            f.RFAcu = miRF.misAcu[f.iAcu];
                            idacu = f.iAE = miRF.get_acuifero(f.iAcu).get_nudoAE(f.CodAE - 1);

                        }
                        _emb.RF.add_filtracion(idacu,Fechas.opt_num_pasos, miRF.OOK);
                        // Set before the reservoir is added, so it is the reservoir's 1-based
                        // position: with two reservoirs already loaded it is 3.
                        f.iElem = misEmbalses.Count + 1;
                        misIter.misFiltraciones.Add(f);
                    }

                    #region SeguimientoEjecución
                    if (aqtComunes.Comm.MiPrograma == ECodModelo.SeguimientoEjecucion)
                    { 
                        if (Listas.sG_Elementos != null && Listas.sG_Elementos.Any())
                        {
                            var item = Listas.sG_Elementos.FirstOrDefault(o => o.CodElemento == E.CodElemento);
                            if (item != null)
                            {
                                if (item.SimulaAforo)
                                {
                                    // Tracked reservoirs get flow and volume gauging records. Each
                                    // record is linked to the network reservoir and registered
                                    // with misAforos under its value kind.
                                    rfSeguimiento aforo = miRF.add_aforo(item, null, _emb.RF);
                                    if (aforo != null)
                                    {
                                        _emb.RF.Aforo = aforo;
                                        misAforos.Add_Aforo(aforo, eTipoValor.Aforo);
                                    }
                                }
                                if (item.SimulaAforoVolumen == true)
                                {
                                    rfSeguimiento aforoV = miRF.add_aforoVolumenEmb(item, _emb.RF);
                                    if (aforoV != null)
                                    {
                                        _emb.RF.AforoVolumen  = aforoV;
                                        misAforos.Add_Aforo(aforoV, eTipoValor.AforoVolumen);
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    misEmbalses.Add(_emb);
                }
            }
        }
        /// <summary>
        /// Indicadores del estado del sistema (indicadores) utilizada por las reglas de operación (correciones)
        /// </summary>
        /// <param name="cargaSeries"></param>
        private void CargaAlarmas(CargaSeriesCSV cargaSeries)
        {
            var indic=miBD.LElementosTipo(eTipoElemento.Indicador);
            if( indic!=null && indic.Count>0)
            {
                aqtComunes.miConsola.WriteLine($"Indicadores estado del sistema - reglas de operación: {indic.Count}");
                // The indicator list is created only when the scenario has indicators. Later
                // loaders that find a restriction look up its indicator in this list.
                misIter.misRO_Indic = new();
                foreach (var ele in indic)
                {
                   XDIndicAlarma iA= Listas.XDIndicadoresAlarma.FirstOrDefault(o => o.CodIndicador == ele.CodElemento);
                    // An indicator element without a matching XDIndicAlarma row is skipped without
                    // a message.
                    if (iA != null )
                    {
                        aqtIteradores.ReglasOperacion.RO_Indicador reglaOp = new(ele, iA, cargaSeries);
                        misIter.misRO_Indic.Add( reglaOp);
                    }
                }

            }
        }

        private void CargaConducciones()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(MiraRa.CSV.eTipoElemento.ArcoSimple);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos conducciones");
                misConducciones = new List<aqtConduccion>();
                // nn counts the conductions added so far and therefore equals each one's index in
                // misConducciones; annual limits and restriction targets record it.
                int nn = 0;
                foreach (var E in misElementos)
                {
                    try
                    {
                        aqtConduccion C = new aqtConduccion(E);

                        // The network arc is created between the element's origin and destination
                        // nodes, which must not be null.
                        C.XD = miBD.GetXDConduccion(E.CodElemento);
                        int id = miRF.add_conduccion((int)C.DatElem.NudoOrigen!, (int)C.DatElem.NudoDestino!, C.DatElem.CodElemento);
                        C.miRF = miRF.misConducciones[id];
                       
                        // Only positive costs are set. The value is truncated to an integer, so
                        // 2.7 becomes 2, and above 1000 a warning is printed.
                        if (C.XD.CosteFlujo > 0)
                        {
                            int v0 = (int)C.XD.CosteFlujo;
                            if (v0 > 1000 || v0 < -1000) aqtComunes.miConsola.WriteLine($"{aqtComunes.Comm.msg(171)} {aqtComunes.Comm.msg(76)} {C.CodElemento}:{C.NomElem} {aqtComunes.Comm.msg(172)}");// ¡Cuidado! Valores elevado. Redondee los coste a unidades razonables.");
                            C.miRF.def_costeUsuario(v0);
                        }

                        if (C.XD.VolumenMaximoAnualLimitado == true)
                        {
                            // An annual volume limit becomes an iterator keyed by the conduction
                            // index nn.
                            misIter.misQMaxAnu.Add(new it_qMaxAnual(nn, C.CodElemento, (float)C.XD.VolumenMaximoAnualValor!, (int)eTipoElemento.ArcoSimple));
                        }
                        if (C.XD.DefCaudalMinimo == true)
                        {
                            // The minimum-flow priority must be set; levels default to 0. Level
                            // values are loaded only when there is at least one level.
                            int nivelprio = (C.XD.NivelesCaudalMinimo.HasValue ? C.XD.NivelesCaudalMinimo.Value : 0) ;
                            C.miRF.add_CaudalMinimo((int)C.XD.PrioridadCaudalMinimo!, nivelprio);
                            if (C.XD.NivelesCaudalMinimo > 0)
                            {
                                C.Niveles = miBD.LConduccionesDemNivelesUno(C.CodElemento);
                            }
                            // A matching XdConducQGen row gives the conduction a flow-generator
                            // iterator; the echo tags these conductions.
                            var caudalGen = Listas.XdConducQGen.FirstOrDefault(o => o.CodElemento == E.CodElemento);
                            if (caudalGen != null)
                            {
                                C.ItcaudalGenerador = new(caudalGen,C);
                            }
                        }
                        if (C.XD.DefConexionAcuifero == true)
                        {
                            int iAcu = miRF.get_iAcu((int)C.XD.CodAcuifero!);
                            // An unknown aquifer only prints a warning, and the conduction loads
                            // without an aquifer connection.
                            if (iAcu < 0)
                            {
                                aqtComunes.miConsola.WriteLine($"{aqtComunes.Comm.msg(63)}. {aqtComunes.Comm.msg(76)}: {E.CodElemento}: {E.NomElem}");
                            }
                            else
                            {
                                it_ConexionAcuifero t1 = new it_ConexionAcuifero(E.CodElemento, C.XD, C.miRF, miRF.OOK);
                                misIter.misTR3Acu.Add(t1);
                                C.conexionAcuifero = t1;
                                try
                                {
                                    // The connection node is the aquifer's node for the control
                                    // point the iterator computed.
                                    int iN = miRF.get_acuifero(iAcu).get_nudoPC((int)t1.iPC!);
                                    C.miRF.add_conexionAcuifero(iN);
                                }
                                catch (Exception e1)
                                {
                                    throw new Exception(e1.ToString() + ". " + aqtComunes.Comm.msg(76) + " - " + aqtComunes.Comm.msg(82) + iAcu);
                                }

                                // misIter.misAcuiferos is indexed with the network index iAcu,
                                // valid because CargaAcuiferos fills both in the same order. The
                                // reach is recorded there, which is where the echo reads its river
                                // connections.
                                it_acuiferos a1 = misIter.misAcuiferos[iAcu];
                                a1.misTR3.Add(new it_acuiferos.t3(E.CodElemento, C.coefAcu));
                            }
                        }
                        else if (C.XD.DefFiltracion == true)
                        {

                            it_filtracion f = new it_filtracion(E.CodElemento, 51);
                            f.filtA = (float)aqtComunes.Comm.m3dia_a_Hm3(C.XD.FiltracionCoeficienteA!.Value);
                            f.filtB = (float)C.XD.FiltracionCoeficienteB!.Value;
                            f.filtC = (float)C.XD.FiltracionCoeficienteC!.Value;
                            f.CodAcu = (int)C.XD.CodAcuifero!;
                            // Without both an aquifer and an elemental action, the arc's
                            // filtration node is 0. Otherwise it is the aquifer's elemental-action
                            // node, with the stored action turned 0-based.
                            if (f.CodAcu > 0 && C.XD.CodAccionElemental > 0)
                            {
                                f.CodAE = (int)C.XD.CodAccionElemental;

                                f.iAcu = miRF.get_iAcu(C.XD.CodAcuifero!.Value);
                                try {
                                    f.iAE = miRF.get_acuifero(f.iAcu).get_nudoAE(f.CodAE - 1);
                                    C.miRF.add_filtracion(f.iAE);
                                }
                                catch (Exception e1)
                                {
                                    throw new Exception(e1.ToString() + ". " + aqtComunes.Comm.msg(76) + " - " + aqtComunes.Comm.msg(82) + f.iAcu);
                                }

                            }
                            else
                            {
                                C.miRF.add_filtracion(0);
                            }

                            // Unlike reservoirs, the filtration iterator stores the network arc id
                            // as its element index.
                            f.iElem = id;
                            misIter.misFiltraciones.Add(f);
                        }

                        // Attaching an operating rule needs three lookups: the restriction by ID,
                        // its indicator by CodIndicador, then the indicator's restriction with the
                        // same CodCorreccion. Any miss clears the rule and prints a message.
                        if (C.XD.ReglaOperacionID > 0)
                        {
                            bool restriccionOk = true;
                            var restriccion = MiraRa.CSV.Listas.XDIARestricciones.FirstOrDefault(o => o.CodCorreccion == C.XD.ReglaOperacionID);
                            if (restriccion != null)
                            {
                                var indic = misIter.misRO_Indic?.Find(x => x.CodElemento == restriccion.CodIndicador);
                                var control = indic?.misRestricciones.FirstOrDefault(o => o.XD.CodCorreccion == C.XD.ReglaOperacionID);
                                if (control != null)
                                {
                                    // The target records the conduction code, its type, the chosen
                                    // option and its index nn; the last two slots are -1.
                                    control.aplicaA.Add(new (C.CodElemento, C.CodTipoElem, (int)C.XD.ReglaOperacionOpcion, 
                                                                                  nn, -1, -1));
                                    C.reglaOperacion = (int)C.XD.ReglaOperacionID;
                                    C.reglaOperacionAplicaA = (int)C.XD.ReglaOperacionOpcion;
                                }
                                else restriccionOk = false;
                            }
                            else restriccionOk = false;
                            
                            if (!restriccionOk)
                            {
                                C.reglaOperacion = 0;
                                aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(115) + E.CodElemento);
                               
                            }
                        }
                        else
                        {
                            C.reglaOperacion = 0;
                        }
                        #region SeguimientoEjecución
                        // A tracked conduction gets a flow gauging record linked to its network
                        // arc.
                        if (aqtComunes.Comm.MiPrograma == ECodModelo.SeguimientoEjecucion)
                        {
                            if (Listas.sG_Elementos != null && Listas.sG_Elementos.Any())
                            {
                                var item = Listas.sG_Elementos.FirstOrDefault(o => o.CodElemento == E.CodElemento);
                                if (item != null)
                                {
                                    if (item.SimulaAforo)
                                    {
                                        rfSeguimiento aforo = miRF.add_aforo(item, C.miRF);
                                        if (aforo != null)
                                        {
                                            C.miRF.Aforo = aforo;
                                            misAforos.Add_Aforo(aforo, eTipoValor.Caudal);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        misConducciones.Add(C);
                        nn++;
                    }
                    catch (Exception e)
                    {
                        // Any error while loading a conduction stops the load, with the conduction
                        // name added to the message.
                        throw new Exception("Error en conducción " + E.NomElem + " \n " + e.Message);
                    }
                }
            }
        }

        private void CargaRetornos()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(eTipoElemento.ElemRetornoFiltKN);

            if (misElementos.Count >0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos elementos de retorno");
                misRetornos = new List<Elemento>();
                foreach (var E in misElementos)
                {

                    Elemento C = new Elemento(E);
                    // The return element is registered by its code and destination node only; its
                    // flows are set per step in def_demanda.
                    miRF.add_demandaElemRetorno(E.CodElemento, (int)E.NudoDestino!);

                    misRetornos.Add(C);
                }
            }
        }

        private void CargaAportaciones()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(eTipoElemento.Aportacion);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos aportaciones");
                misAportaciones = new List<aqtAportacion>();
                foreach (var E in misElementos)
                {
                    aqtAportacion aP = new aqtAportacion(E);
                    aP.XD = miBD.LAportacion.Find(o => o.CodElemento == E.CodElemento);
                    // The id returned is used minus one as the index for get_Aportacion. The
                    // destination node must not be null.
                    int id = miRF.add_aportacionSuperf((int)E.NudoDestino!, E.CodElemento);
                    aP.RF = miRF.get_Aportacion(id-1);

                    if (aqtComunes.Comm.MiPrograma == ECodModelo.SeguimientoEjecucion)
                    {
                        if (Listas.sG_Elementos != null && Listas.sG_Elementos.Any())
                        {
                            var item = Listas.sG_Elementos.FirstOrDefault(o => o.CodElemento == E.CodElemento);
                            if (item != null)
                            {
                                if (item.SimulaAforo)
                                {
                                    // A tracked inflow gets a gauging record linked to its network
                                    // inflow, and the same inflow is passed when registering it.
                                    rfSeguimiento aforo=miRF.add_aforo(item,null,null,null,null,0,aP.RF);
                                    if (aforo != null)
                                    {
                                        aP.RF.Aforo = aforo;
                                        misAforos.Add_Aforo(aforo, eTipoValor.Aportacion, aP.RF);
                                    }
                                }
                            }
                        }
                    }
                    misAportaciones.Add(aP);
                }
            }
        }

        private void CargaAportacionesAcuifero()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(eTipoElemento.AportacionSubterranea);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine($"Cargando datos aportaciones recarga de acuíferos: {misElementos.Count}");
                misRecargasAcu = new List<aqtAportacion>();
                foreach (var E in misElementos)
                {
                    aqtAportacion aP = new aqtAportacion(E);
                    aP.XD = miBD.LAportacion.Find(o => o.CodElemento == E.CodElemento);
                    // The recharge goes to the aquifer named by NudoDestino, at its elemental
                    // action made 0-based.
                    aP.RF =  miRF.add_RecargaSubterr((int)E.NudoDestino!, aP.AccionElemental-1, E.CodElemento);
                    misRecargasAcu.Add(aP);
                }
            }
        }

        private void CargaDemandas()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(eTipoElemento.DemandaManual);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine($"Cargando datos {misElementos.Count} demandas");
                misDemandas = new List<aqtDemanda>();
                misTomas = new List<aqtToma>();
                // nn is the demand's index in misDemandas, used for the network's return, level
                // and pumping-control entries and for restriction targets.
                int nn = 0;
                foreach (var E in misElementos)
                {
                    XDDemanda e = miBD.LDemandas.FirstOrDefault(o => o.CodElemento == E.CodElemento);
                    // A demand element without a row in LDemandas stops the load.
                    if (e == null) throw new Exception($"Demanda no definida: {E.NomElem}");
                    aqtDemanda D = new aqtDemanda(E,e);

                    int id = miRF.add_demanda(E, E.CodElemento);
                    D.RF = miRF.get_Demanda(id);
                    if (E.CodTipoElem == eTipoElemento.DemandaUrbana) D.RF.DefTipoUrbana();

                    D.nTomasSub = 0;
                    // Pumpings feeding this demand are the Bombeo elements whose destination is
                    // the demand's code. Each one with data is linked to the elemental-action node
                    // of its source aquifer, with its maximum flow converted from m3/s to hm3.
                    D.xdElemBombeos = miBD.LElementosTipo(eTipoElemento.Bombeo).FindAll(o => o.NudoDestino == E.CodElemento);
                    if (D.xdElemBombeos.Count > 0)
                    {
                        D.nTomasSub = D.xdElemBombeos.Count;
                        D.xdElemBombeosDatos = new List<XD_Bombeo>();
                        foreach (var item in  D.xdElemBombeos)
                        {
                            var valores = Listas.XdBombeos.Find(o => o.CodElemento == item.CodElemento);
                            if (valores!=null)
                            {
                                D.xdElemBombeosDatos.Add(valores);
                                int j = miRF.get_iAcu((int)item.NudoOrigen!);
                                rfAcuifero a1 = miRF.get_acuifero(j);
                                int acc = a1.get_nudoAE((int)valores.CodAccionElemental! - 1);
                                D.RF.add_bombeo(acc, aqtComunes.Comm.m3s_a_Hm3((float)valores.CaudalMaximo!, -1), valores.Prioridad);
                            }
                            else aqtComunes.miConsola.WriteLine($"Bombeo {item.CodElemento} a demanda {D.NomElem} sin definir");
                        }
                    }

                    #region TomasSuperficiales
                    D.nTomasSup = 0;
                    // Surface intakes are the TomaRio elements whose destination is the demand.
                    // Their origin nodes and priorities go to the network in the same order as
                    // misTomasSup.
                    var elemsTomas = miBD.LElementosTipo(eTipoElemento.TomaRio).FindAll(o => o.NudoDestino == E.CodElemento);
                    if (elemsTomas.Count > 0)
                    {
                        D.nTomasSup = elemsTomas.Count;
                        int[] vecN = new int[D.nTomasSup];                  // nudo de entrada de la toma
                        int[] vecP = new int[D.nTomasSup];
                        int nn1 = 0;
                        foreach (var item1 in elemsTomas)
                        {
                            aqtToma toma = new aqtToma(item1,E);
                            toma.XD = miBD.GetToma(item1.CodElemento);
                            D.misTomasSup.Add(toma);
                            misTomas.Add(toma);
                            vecN[nn1] = (int)toma.DatElem.NudoOrigen!;
                            vecP[nn1] = toma.XD!.Prioridad;
                            nn1++;
                        }
                        miRF.add_demandatomasSup(id, D.nTomasSup, vecN, vecP);
                    }
                    #endregion 
                    #region RetornosSuperficiales
                    // Return elements get compact slots. Intakes with returns [R7, R9, R7] give
                    // vecR {R7, R9}, codRet [0, 1, 0] and nRetSup 2. Intakes without a return get
                    // no slot.
                    int[] vecR = new int[D.nTomasSup];
                    int nretorno = 0;
                    for (int j = 0; j < D.nTomasSup; j++)
                    {
                        D.misTomasSup[j].miRF = D.RF;
                        D.misTomasSup[j].iTomaDemanda = j;
                        if (D.misTomasSup[j].XD.CodElemRetorno>0) { 
                            // preguntar si ya existe
                            bool nueva = true;
                            for (int k = 0; k < nretorno; k++)
                            {
                                if (vecR[k] == D.misTomasSup[j].XD.CodElemRetorno)
                                {
                                    nueva = false;
                                    D.misTomasSup[j].codRet = k;
                                    break;
                                }
                            }
                            if (nueva)
                            {
                                vecR[nretorno] = (int)D.misTomasSup[j].XD.CodElemRetorno!;
                                D.misTomasSup[j].codRet = nretorno++;
                            }
                        }
                    }
                    D.nRetSup = nretorno;
                    if (nretorno>0)
                    {
                        miRF.add_demanda2retorno(nn, nretorno, vecR);
                    }
                    #endregion
                    #region RetornosSubterraneos
                    // A demand recharging an aquifer has one filtration, linked to that aquifer's
                    // elemental-action node (0-based). An unknown aquifer only prints a message.
                    if (D.XD.AcuiferoRecargaId>0)
                    {
                        int codAcu1 = (int)D.XD.AcuiferoRecargaId;
                        D.nFilt = 1;
                        int indice = miRF.get_iAcu(codAcu1);
                        if (indice < 0)
                        {
                            aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(168) + " " + codAcu1.ToString() + ": " + D.NomElem);
                        }
                        else
                        {
                            try
                            {
                                int iN = miRF.get_acuifero(indice).get_nudoAE(D.AcuiferoRecargaAccElem-1);
                                D.RF.add_filtracion(iN, Fechas.opt_num_pasos, miRF.OOK);
                            }
                            catch (Exception e1)
                            {
                                throw new Exception(e1.ToString() + ". " + aqtComunes.Comm.msg(77) + " - " + aqtComunes.Comm.msg(82) + indice);
                            }
                        }
                    }
                    #endregion
                    #region Bombeos
                    for (int i1 = 0; i1 < D.nTomasSub && i1 < D.xdElemBombeosDatos.Count; i1++)
                    {
                        // Pumping control is added only for pumpings that have a control
                        // parameter. The parameter is made 0-based, a missing threshold becomes 0,
                        // and the source aquifer's iterator is found by the pumping's origin code.
                        if (D.xdElemBombeosDatos[i1].CodElemento > 0 && D.xdElemBombeosDatos[i1].ControlBombeoParametro > 0)
                        {
                            var bomb = miBD.LElementos.Find( o=> o.CodElemento == D.xdElemBombeosDatos[i1].CodElemento );
                            int parametroAcu = (int)D.xdElemBombeosDatos[i1].ControlBombeoParametro!;
                            float umbralAcu = (float)(D.xdElemBombeosDatos[i1].ControlBombeoUmbral??0);
                            var itAcu = misIter.misAcuiferos.Find(o => o.CodElem == bomb.NudoOrigen);
                            misIter.misRO_ControlBombeos.Add(new it_controlBombeo((int)eTipoElemento.Bombeo, E.CodElemento,
                                    parametroAcu - 1, umbralAcu, itAcu, D.RF, null, i1));
                        }
                    }
                    #endregion
                    #region DemandaENiveles
                    if (D.XD.NivelesDemanda > 0)
                    {
                        int nnn = (int)D.XD.NivelesDemanda;
                        // The demand's network levels are sized here; their values come in
                        // def_demanda.
                        miRF.add_demandaNiveles(nn, nnn);
                        D.Niveles = miBD.LConduccionesDemNivelesUno(D.CodElemento);
                    }
                    #endregion
                    #region Reglas de operación
                    if (D.XD.ReglaOperacionID > 0)
                    {
                        int iAl = (int)D.XD.ReglaOperacionID;
                        bool restriccionOk = true;
                        var restriccion = MiraRa.CSV.Listas.XDIARestricciones.FirstOrDefault(o => o.CodCorreccion == iAl);
                        if (restriccion != null)
                        {
                            var indic = misIter.misRO_Indic.Find(x => x.CodElemento == restriccion.CodIndicador);
                            var control = indic?.misRestricciones.FirstOrDefault(o => o.XD.CodCorreccion == iAl);
                            if (control != null)
                            {
                                // Type code 30 and option 0 are fixed for demand targets, which
                                // also record nn and the demand code.
                                control.aplicaA.Add(new (E.CodElemento, 30, 0, nn, D.DatElem.CodElemento, -1));
                                D.reglaOperacion = iAl;
                            }
                            else restriccionOk = false;
                        }
                        else restriccionOk = false;
                        if (!restriccionOk)
                        {
                            D.reglaOperacion = 0;
                            aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(117) + D.NomElem);
                        }
                    }
                    else
                    {
                        D.reglaOperacion = 0;
                    }
                    #endregion
                    #region Reglas de operación tomas
                    // A net-consumption source above 0 marks the demand as net.
                    if (D.XD.TipoDatoConsumoNeto > (eTipoDatoSerie)0)
                        D.DemandaNeta = true;
                    int dd1 = 0;
                    foreach (var toma in D.misTomasSup)
                    {
                        #region limitación asignación
                        if (toma.XD.LimitaDotacionAnual == true && toma.XD.DotacionAnual.HasValue)
                        {
                            // An annual dotation gives an annual-limit iterator of type 40 for
                            // intake dd1 of demand nn. dd1 advances for every intake, so it is the
                            // intake's position in misTomasSup.
                            misIter.misQMaxAnu.Add(new it_qMaxAnual(nn, toma.CodElemento, (float)toma.XD.DotacionAnual.Value, 40, dd1));
                        }
                        dd1++;
                        #endregion
                        if (toma.XD.ReglaOperacionID > 0)
                        {
                            int iAl = (int)toma.XD.ReglaOperacionID;
                            bool restriccionOk = true;
                            var restriccion = MiraRa.CSV.Listas.XDIARestricciones.FirstOrDefault(o => o.CodCorreccion == toma.XD.ReglaOperacionID);
                            if (restriccion != null)
                            {
                                var indic = misIter.misRO_Indic.Find(x => x.CodElemento == restriccion.CodIndicador);
                                var control = indic?.misRestricciones.FirstOrDefault(o => o.XD.CodCorreccion == toma.XD.ReglaOperacionID);
                                if (control != null)
                                {
                                    control.aplicaA.Add(new (toma.CodElemento, (int)eTipoElemento.TomaRio, 
                                        (int)toma.XD.ReglaOperacionOpcion, nn, D.CodElemento, -1));
                                    // An intake keeps the restriction's own code as its rule;
                                    // failures clear it and print the intake.
                                    toma.reglaOperacion = (int)control.XD.CodCorreccion; 
                                }
                                else restriccionOk = false;
                            }
                            else restriccionOk = false;
                            if (!restriccionOk  )
                            {
                                toma.reglaOperacion = 0;
                                aqtComunes.miConsola.WriteLine(aqtComunes.Comm.msg(116)+ toma.CodElemento +": "+ toma.NomElem);
                              
                            }
                        }
                        else
                        {
                            toma.reglaOperacion = 0;
                        }
                    }
                    #endregion

                    #region SeguimientoEjecución
                    if (aqtComunes.Comm.MiPrograma == ECodModelo.SeguimientoEjecucion)
                    {
                        if (Listas.sG_Elementos != null && Listas.sG_Elementos.Any())
                        {
                            int j = 0;
                            foreach (var item in elemsTomas)
                            {
                                var itemSeg = Listas.sG_Elementos.FirstOrDefault(o => o.CodElemento == item.CodElemento);
                                if (itemSeg != null && itemSeg.SimulaAforo)
                                {
                                    // j is the intake's position in elemsTomas, the same order as
                                    // misTomasSup, and links the gauging record to that intake of
                                    // the network demand.
                                    rfSeguimiento aforo = miRF.add_aforo(itemSeg, null, null, null, D.RF, j);
                                    if (aforo != null)
                                    {
                                        D.RF.Add_Aforo(j, aforo);
                                        misAforos.Add_Aforo(aforo, eTipoValor.Uso);
                                    }
                                }
                                j++;
                            }
                        }
                    }
                    #endregion
                    misDemandas.Add(D);
                    nn++;
                }
            }
        }
      
        private void CargaHidroelectricas()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(eTipoElemento.CentralHidroelectrica);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos usos hidroeléctricos");
                misCH = new List<aqtAprHidro>();
                foreach (var E in misElementos)
                {

                    aqtAprHidro A = new aqtAprHidro(E);
                    // Plant data come from Listas.XdCentralHidro and must exist; origin and
                    // destination nodes must not be null.
                    A.XD = Listas.XdCentralHidro.Find(o => o.CodElemento == E.CodElemento);
                    int id = miRF.add_CH(E.CodElemento, (int)E.NudoOrigen!, (int)E.NudoDestino!, A.XD.Prioridad);
                    A.RF = miRF.misCH.Last();
                    // The maximum flow is converted from m3/s to hm3, kept on the plant for
                    // def_CH_QmaxObj, and set on the network plant.
                    float m = (float)aqtComunes.Comm.m3s_a_Hm3((float)A.XD.CaudalMaximo!, -1);  //  convierte en hm3
                    A.qMaxMen = m;
                    A.RF.def_QMax(m);
                    if (A.XD.DefCaudalObjetivo == true)
                    {
                        bool graba = true;
                        // A plant tracked with measured flow gets no network objective, even when
                        // an objective is defined.
                        if (aqtComunes.Comm.MiPrograma == ECodModelo.SeguimientoEjecucion)
                        {
                            if (Listas.sG_Elementos != null && Listas.sG_Elementos.Any())
                            {
                                var item = Listas.sG_Elementos.FirstOrDefault(o => o.CodElemento == E.CodElemento);
                                if (item != null)
                                {
                                    if (item.SimulaAforo ) graba = false;
                                }
                            }
                        }
                        if (graba) miRF.add_CHqObj(id);
                    }
                    it_aprh itA = new it_aprh(A.XD, miRF.get_CH(id), id);
                    if (A.XD.EsPieDePresa)
                    {
                        // A dam-foot plant is linked to its reservoir by code; iEmb stays -1 and
                        // DatEmb unset when no reservoir matches.
                        itA.iEmb = misEmbalses.FindIndex(x => x.CodElemento == A.XD.CodEmbalsePie);
                        if (itA.iEmb >= 0)  itA.DatEmb = misEmbalses[itA.iEmb];
                    }
                    misIter.misCH.Add(itA);
                    A.IT = itA;
                    if (A.XD.DefCaudalObjetivo == true && A.XD.ReglaOperacionID > 0)
                    {
                        var restriccion = MiraRa.CSV.Listas.XDIARestricciones.FirstOrDefault(o => o.CodCorreccion == A.XD.ReglaOperacionID);
                        if (restriccion != null)
                        {
                            var indic = misIter.misRO_Indic.Find(x => x.CodElemento == restriccion.CodIndicador);
                            var control = indic?.misRestricciones.FirstOrDefault(o => o.XD.CodCorreccion == A.XD.ReglaOperacionID);
                            if (control != null)
                            {
                                // Since the plant is added only at the end of this iteration,
                                // misCH.Count is its 0-based position: the third plant records 2.
                                control.aplicaA.Add(new (E.CodElemento,(int)eTipoElemento.CentralHidroelectrica,0, id, misCH.Count));
                            }
                        }
                    }
                    #region SeguimientoEjecución
                    if (aqtComunes.Comm.MiPrograma == ECodModelo.SeguimientoEjecucion)
                    {
                        if (Listas.sG_Elementos != null && Listas.sG_Elementos.Any())
                        {
                            var item = Listas.sG_Elementos.FirstOrDefault(o => o.CodElemento == E.CodElemento);
                            if (item != null)
                            {
                                if (item.SimulaAforo)
                                {
                                    rfSeguimiento aforo = miRF.add_aforo(item, null, null, A.RF);
                                    if (aforo != null)
                                    {
                                        A.RF.Aforo = aforo;
                                        misAforos.Add_Aforo(aforo, eTipoValor.Foronomico);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    misCH.Add(A);
                }
            }
        }

        private void CargaBombeos()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(eTipoElemento.Bombeo);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos bombeos");
                misBombeos = new List<aqtBombeo>();
                foreach (var E in misElementos)
                {
                    aqtBombeo Bo = new aqtBombeo(E);
                    Bo.XD = miBD.LBombeo.Find(o => o.CodElemento == E.CodElemento);
                    // The pumping is added from its source aquifer and elemental action to its
                    // destination node with its priority; its maximum flow is converted from m3/s to hm3.
                    int id = miRF.add_bombeo((int)E.NudoOrigen!, (int)Bo.XD.CodAccionElemental! , (int)E.NudoDestino!, Bo.XD.Prioridad, 1);
                    Bo.RF = miRF.misBombeos.Last();
                    Bo.RF.def_QMax((float)aqtComunes.Comm.m3s_a_Hm3((float)Bo.XD.CaudalMaximo!, -1));
                    misBombeos.Add(Bo);
                }
            }
        }

        private void CargaRecargas()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(eTipoElemento.Recarga);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos recarga artificial");
                foreach (var E in misElementos)
                {
                    // Each artificial recharge is built by the network from the element record
                    // itself.
                    miRF.add_recarga(E);
                }
            }
        }

        private void CargaTomaEmbalse()
        {
            List<XDElemento> misElementos = miBD.LElementosTipo(MiraRa.CSV.eTipoElemento.Eco1RemanenteRiego);
            if (misElementos.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos embalses");
                misTomasEmbalse = new List<aqtTomaEmbalse>();
                foreach (var E in misElementos)
                {
                    aqtTomaEmbalse A = new aqtTomaEmbalse(E);
                    it_tomaEmbalse t = new it_tomaEmbalse(miBD.LTomaEmbalse.Find(o => o.CodElemento == E.CodElemento));
                    // Elements of this type start at a reservoir code (NudoOrigen) and feed
                    // NudoDestino. The reservoir's position in misEmbalses is the network index
                    // given to add_embalseToma, and it is -1 when no code matches.
                    t.Emb = misEmbalses.Find(x => x.CodElemento == E.NudoOrigen);
                    int id = miRF.add_embalseToma((int)E.NudoDestino!, misEmbalses.FindIndex(x => x.CodElemento == E.NudoOrigen));
                    t.RF =miRF.misTomasEmbalse[id];
                    A.IT = t;
                    misIter.TomasEmb.Add(t);
                    misTomasEmbalse.Add(A);
                }
            }
        }

        private void CargaIsoprioritarios()
        {
            if (miBD.LIsop != null && miBD.LIsop.Count > 0)
            {
                aqtComunes.miConsola.WriteLine("Cargando datos grupos isoprioritarios");
                int nPasos = Fechas.opt_num_pasos;
                // Rows are read in order. A group-0 row sets the window length for the groups
                // after it. Other rows create a group only when ActivaControlIsop is above 0. Rows
                // [G0 with 3, G1 with 1, G2 with 0] create only G1, with nPasos 3.
                foreach (var item in miBD.LIsop)
                {
                    if (item.NGrupo == 0)
                    {
                        nPasos = item.ActivaControlIsop;
                    }
                    else if (item.ActivaControlIsop > 0)
                    {
                        it_grupoIsoprioritario isopg = new it_grupoIsoprioritario(item.NGrupo);
                        isopg.nPasos = nPasos;
                        misIter.misGI.Add(isopg);
                    }
                }
            }
        }

        private void CargaCostos()
        {
            if (miBD.LCostos != null && miBD.LCostos.Count > 0)
            {
                foreach (var itemC in miBD.LCostos)
                {
                    int codE = itemC.CodElemento;
                    // Each cost row is routed by its element's type. Reservoirs and demands are
                    // found by their position in misEmbalses or misDemandas, which is also their
                    // network index; cost rows for all other types are ignored.
                    eTipoElemento eT = miBD.LElementos.Find(x => x.CodElemento == codE).CodTipoElem;
                    string v = itemC.IdCosto;
                    int id;
                    switch (eT)
                    {
                        case eTipoElemento.Embalse:
                            id = misEmbalses.FindIndex(x => x.CodElemento == codE);
                            miRF.get_Embalse(id).def_costo(v, (float)itemC.Valor, miRF.TamanoOptimizacion(), miRF.OOK);
                            break;
                        case eTipoElemento.Aportacion:
                            break;
                        case eTipoElemento.DemandaAgricola:
                        case eTipoElemento.DemandaUrbana:
                        case eTipoElemento.DemandaManual:
                            id = misDemandas.FindIndex(x => x.CodElemento == codE);
                            var temp1 = miRF.get_Demanda(id);
                            temp1.def_costo(v, (float)itemC.Valor);
                            break;
                        case eTipoElemento.Bombeo:
                            break;
                        case eTipoElemento.ArcoSimple:
                        case eTipoElemento.ArcoControl:
                        case eTipoElemento.UsoCentralHidro:
                            break;
                        case eTipoElemento.ClausulaUsuario:
                            break;
                        default:
                            break;
                    }
                }
            }

        }
        #endregion

    }

}
