/*
 * Reads one scenario from a legacy model database through EditorBDA and writes a folder of CSV
 * tables beside the database file, one per kind of entity, plus series, map and optional quality
 * tables. ImportarBDA runs as one long pass in a fixed order: scenario header, alarm indicators
 * turned into new elements, conduits, reservoirs, aquifers, pumping, demands, hydropower, map,
 * water quality, and finally the series files. Several DataTables are shared across these stages
 * and change as they go. dtElementos gains generated elements, dtSerie loses or retypes monthly
 * rows, and dtST and dtSC collect initial states and constants, so the series files must be
 * written last. Small private helpers create, extend, rename and strip DataTable columns and parse
 * cells leniently, under the invariant culture that ImportarBDA sets for the whole run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Data; //DataTable
using System.Data.OleDb;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace MiraRa.ImportarBDA
{
    /// <summary>
    /// Holds the conversion constants used across the import and the settings that ImportarBDA
    /// reads. When datosEscenario is set, the header defaults must be assigned before ImportarBDA
    /// is called; the coordinate properties start as factor 1 and offset 0.
    /// </summary>
    public class Interprete
    {
        /// <summary>
        /// Monthly volumes are multiplied by this and then divided by a month length in days. For
        /// example, 3 over a 30-day month gives 3*11.57407407/30 ≈ 1.1574, and 31 over a 31-day
        /// month gives ≈ 11.5741.
        /// </summary>
        private const double hm3diaam3s = 11.57407407; //11.5740741
        /// <summary>
        /// Scales the A filtration coefficient of conduits and reservoirs. A coefficient of 0.002
        /// is written as 0.002*32876.712 ≈ 65.7534.
        /// </summary>
        private const double hm3mesam3dia = 32876.712;
        private const double hm3aniam3s = 0.031709791983764; //0.031709791983764
        static Dictionary<int, Cont> contaminantes;

        /// <summary>
        /// Matters only when the database holds no XDEscenario row. In that case, true makes the
        /// new header take CodTiempo, CodModelo, Escala and NumPOpt from these properties. False
        /// writes CodTiempo 0, derives the model code from the scenario flags and writes 12 and 1
        /// for Escala and NumPOpt.
        /// </summary>
        public bool datosEscenario { get; set; } = false;
        //si no datosEscenario
        public int CodModelo { get; set; } = 2;//optiges
        public int CodTiempo { get; set; } = 0;//mensual
        public int Escala { get; set; } = 12;
        public int NumPOpt { get; set; } = 1;
        //
        int[] diasmes = new int[13] { 30,31,28,31,30,31 ,30 ,31 ,31, 30,31,30,31};
        /// <summary>
        /// deltaX, deltaY, factorX and factorY define the linear map from stored map coordinates to
        /// Lat and Lng: Lng = X*factorX + deltaX and Lat = Y*factorY + deltaY, both rounded to six
        /// decimals. With factorX 0.00001 and deltaX -1, an X of 50000 becomes Lng -0.5.
        /// </summary>
        public double deltaX { get; set; }
        public double deltaY { get; set; }
        public double factorX { get; set; } = 1;
        public double factorY { get; set; } = 1;
        public string Incidencias { get; set; } = "";
        /// <summary>
        /// The historical series files are written only when this is true and the run is monthly
        /// (CodTiempo "0"). That step deletes rows and columns of dtST, so it runs after
        /// XDSeriesTiempo.csv has already been written from the full table.
        /// </summary>
        public bool EscribeSeriesHistoricas { get; set; } = true;

        /// <summary>
        /// Converts scenario iEscenario. Every output file is written into the folder that holds
        /// archivoBDA, replacing files with the same name. Any exception inside is wrapped, with
        /// its full text, in one new exception, so a failure part way through leaves the files
        /// written up to that point. If the database does not open, the method returns without
        /// writing anything.
        /// </summary>
        public void ImportarBDA(string archivoBDA, int iEscenario = 1)
        {
            //importa en format invariant
            CultureInfo oldCI = System.Globalization.CultureInfo.CurrentCulture;
            // With the invariant culture, Double.Parse, int.Parse and number-to-text conversion in
            // the CSV writer all use a dot as the decimal separator, whatever the machine's
            // settings. The previous culture is restored both in the catch and after a successful
            // run.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            //
            EditorBDA eBDA = null;
            try
            {
                //Carpeta para el procesamiento
                eBDA = new EditorBDA(archivoBDA);
                // The scenario code must be set before AbrirBDA. The same number is also used in
                // every WHERE clause built below.
                eBDA.CodEscenario=iEscenario;
                eBDA.AbrirBDA();
                if (!eBDA.Abierto) { System.Threading.Thread.CurrentThread.CurrentCulture = oldCI; return; }
                //archivoBDA
                string carpeta = Path.GetDirectoryName(archivoBDA);
                //
                //XD version
                string[] colVS = { "Version", "Observaciones" };
                string[] tipoVS = { "System.Double", "System.String" };
                DataTable dt_Version = nuevaDT(colVS, tipoVS);
                DataRow row_Version = dt_Version.NewRow();
                row_Version["Version"] = 1.1;
                row_Version["Observaciones"] = "Modelo importado de aquatool+";
                dt_Version.Rows.Add(row_Version);
                string rutaVersion = System.IO.Path.Combine(carpeta, "XDVersion.csv");
                // XDVersion.csv is the only file written with a comma separator; every other table
                // below uses a semicolon.
                csv2dt.TableToFile(dt_Version, rutaVersion, ',', false);
                //XDEscenario.csv
                string sqlBase = "select * from ";
                // requisito is appended to every query so each table is filtered to this scenario.
                // orden adds the sort, and several later loops depend on rows arriving grouped by
                // element and ordered by month or volume.
                string requisito = $" where CodEscenario={iEscenario}";
                string orden = " order by ";
                // The three flags come from the Escenario row. They decide the model code, whether
                // the optimisation levels and quality files are produced, and whether the
                // simulation window and statistics are copied.
                bool optimizacion = false;
                bool calidad = false;
                bool simulacion = false;
                int anyo;
                int paso;
                int codtiempo=0;
                DateTime fechaini = DateTime.Today;
                string[] colsXDE = { "CodModelo", "CodTiempo", "Escala", "NumPOpt", "NumPSalto", "AnyoIni", "PasoIni", "AnyoFin", "PasoFin", "FechaIni", "FechaFin", "Titulo", "RKNumeroSimulaciones","AqtCal" };
                string[] tipoXDE = { "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.DateTime", "System.DateTime", "System.String", "System.Int32" ,"System.Boolean" };
                //rellena los datos de escenario que haya en el xdescenario
                DataTable dtXDEscenario = eBDA.dtConsultaBD(sqlBase+"XDEscenario"+requisito, false);
                // A null query result is replaced by an empty table with the expected columns. An
                // existing table keeps its stored columns and gains only the ones it lacks.
                if (dtXDEscenario == null) dtXDEscenario = nuevaDT(colsXDE, tipoXDE);
                else completaDT(ref dtXDEscenario, colsXDE, tipoXDE);
                bool XDEscenarioNoVacio = true;
                // rowXDE is a detached new row unless the table already has one, in which case the
                // first stored row is edited in place. XDEscenarioNoVacio records which case
                // applies, so the new row is added to the table exactly once, just before writing.
                DataRow rowXDE = dtXDEscenario.NewRow();
                if (dtXDEscenario.Rows.Count > 0) rowXDE = dtXDEscenario.Rows[0];
                else XDEscenarioNoVacio= false;
                //inicio de tomar valores del escenario (para titulo, ini-fin y los años/pasos)
                DataTable dtEscenario = eBDA.dtConsultaBD(sqlBase + "Escenario" + requisito, false);
                // A scenario missing from Escenario stops the import, because the title, start
                // year and span all come from that row.
                if (dtEscenario.Rows.Count == 0) 
                    throw new Exception($"No se encuentra el escenario {iEscenario} en {archivoBDA}");

                //opt sim cal
                try
                {
                    optimizacion = (bool)dtEscenario.Rows[0]["SimulaOptiges"];
                    calidad = (bool)dtEscenario.Rows[0]["SimulaGescal"];
                    simulacion =(bool) dtEscenario.Rows[0]["SimulaSimRisk"];
                }
                catch (Exception)
                {//puede ser que falte en versiones antiguas, pues no da error
                    simulacion = false;
                }

                // Steps run from a start step of 10 to an end step of 9. A header with Agnio1 =
                // 2000 and NumAgnios = 5 gets AnyoIni 2000, PasoIni 10, AnyoFin 2005 and PasoFin
                // 9, unless the simulation window below overrides them.
                paso = 10;//bda, 10 es el ini
                anyo = Val_int(dtEscenario.Rows[0]["Agnio1"]);
                if (!XDEscenarioNoVacio)
                {
                    //completa XdEscenario
                    if (datosEscenario)
                    {
                        rowXDE["CodTiempo"] = CodTiempo;
                        rowXDE["CodModelo"] = CodModelo;
                        rowXDE["Escala"] = Escala;//12
                        rowXDE["NumPOpt"] = NumPOpt;//1;
                    }
                    else
                    {
                        rowXDE["CodTiempo"] = 0; //mensual
                        // Model code 3 when the simulation flag is set, otherwise 1 when
                        // optimisation is set, otherwise 2.
                        rowXDE["CodModelo"] = simulacion ? 3 : (optimizacion ? 1 : 2);
                        rowXDE["Escala"] = 12;
                        rowXDE["NumPOpt"] = 1;
                    }

                }
                rowXDE["AnyoIni"] = anyo; //bda, 10 es el ini
                rowXDE["PasoIni"] = 10;
                rowXDE["AnyoFin"] = anyo+ Val_int(dtEscenario.Rows[0]["NumAgnios"]); //bda2, el año fin se calcula con año ini + numero de anios
                rowXDE["PasoFin"] =9;
                // The title is the model name and the scenario name joined by " - "; a null cell
                // contributes an empty part.
                rowXDE["Titulo"] = dtEscenario.Rows[0]["NomModelo"]?.ToString()+ " - " + dtEscenario.Rows[0]["NomEscenario"]?.ToString();
                //título
                codtiempo = Val_int(rowXDE["CodTiempo"]);
                //fechaini
                if (XDEscenarioNoVacio)
                {
                    // With a stored header, the start step, year and date are read back from it. A
                    // FechaIni that does not parse becomes DateTime's default value through
                    // Val_Fecha.
                    paso = Val_int(rowXDE["PasoIni"]);
                    anyo = Val_int(rowXDE["AnyoIni"]);
                    fechaini = Val_Fecha(rowXDE["FechaIni"]);
                }
                else
                {
                    // Only when CodTiempo is 1 is a start date built from anyo and paso, which
                    // gives the first of month 10 when paso is still 10. In all other cases
                    // without a stored header, fechaini stays at today's date.
                    if (codtiempo == 1)
                    {//diario: cuidado con las páginas sin datos que no se escriben
                        fechaini = new DateTime(anyo, paso,1);
                    }
                }
                //Calidad

                rowXDE["AqtCal"] = calidad;
                //
                //sim
                if (simulacion)
                {
                    // The simulation window is read from the first ArchivosSimulacion row and
                    // overrides the start. The end is the last of RKMesesSimulacion months counted
                    // from the start month, so start 2000, month 10 and 24 months end in 2002, step
                    // 9, and start month 2 with 11 months ends in step 12 of the start year. Any
                    // failure, such as an empty table, is swallowed and leaves the earlier values.
                    try
                    {
                        var dtSim = eBDA.dtConsultaBD(sqlBase + " ArchivosSimulacion " + requisito, true);
                        var row = dtSim.Rows[0];
                        rowXDE["RKNumeroSimulaciones"] = row["RKNumeroSimulaciones"];
                        // The chained assignments also overwrite anyo and paso. As a result, the
                        // reservoir and aquifer initial-state rows written later carry the
                        // simulation start rather than Agnio1.
                        int tAnyo = anyo=Val_int(row["RKAnioInicioSimulacion"]);
                        rowXDE["AnyoIni"] = anyo;
                        int tPaso = paso=Val_int(row["RKMesInicioSimulacion"]);
                        rowXDE["PasoIni"] = tPaso;
                        int duracion = Val_int(row["RKMesesSimulacion"]);
                        tAnyo += (tPaso + duracion - 2) / 12;
                        rowXDE["AnyoFin"] = tAnyo;
                        tPaso = (tPaso + duracion - 2) % 12 + 1;
                        if (tPaso == 0) tPaso = 12;
                        rowXDE["PasoFin"] = tPaso;
                    }
                    catch { }
                }

                //
                if (!XDEscenarioNoVacio) dtXDEscenario.Rows.Add(rowXDE);
                // The header row is written with the settings gathered above. Later stages read
                // CodTiempo back from dtXDEscenario.Rows[0], so the row must be in the table by
                // this point.
                dtXDEscenario.AcceptChanges();
                //escritura en archivo
                string rutaXDEscenario = System.IO.Path.Combine(carpeta, "XDEscenario.csv");
                csv2dt.TableToFile(dtXDEscenario, rutaXDEscenario, ';', false);
                //
                //XDELementos
                string[] colsXDE1 = { "CodElemento", "Valor" };//niveles opt
                // dtXDE1 collects three level rows per conduit and per demand when optimisation is
                // on. It is written as XD_CoducDemNiveles.csv only if it ends up with any rows.
                string[] tipoXDE1 = { "System.Int32", "System.Double" };
                DataTable dtXDE1 = nuevaDT(colsXDE1, tipoXDE1);//niveles opt
                // dtElementos is the master element list, sorted by type and code. It is edited
                // and extended by every later stage, read by the map step, and written last as
                // XDElementos.csv.
                DataTable dtElementos = eBDA.dtConsultaBD(sqlBase + "TAuxEscElem" + requisito + orden + "CodTipoElem, CodElemento", true);
                // CodElemX ends this loop at the highest existing element code. Every generated
                // element (indicators, restrictions, recharge conduits and pumping conduits) takes
                // ++CodElemX, so new codes never collide with the stored ones.
                int CodElemX = 0;
                //cambios pre copiado
                foreach (DataRow row in dtElementos.Rows)
                {
                    int cod = Val_int(row["CodElemento"]);
                    if (cod > CodElemX) CodElemX = cod;
                    int Tipo = Val_int(row["CodTipoElem"]);
                    // Type 10 with an empty or zero NumUser is retyped to 1. Types 20 and 90 get
                    // their own code as NudoOrigen.
                    switch (Tipo)
                    {
                        case 10://red de suministro si no esta numuser es un nodo
                            int num = Val_int(row["NumUser"]);
                            if (num == 0) row["CodTipoElem"] = 1;
                            break;
                        case 20:
                        case 90: // imp.directo
                            //
                            row["NudoOrigen"] = cod;
                            break;
                    }
                }
                //copia los elementos de restricciones
                DataTable IA = eBDA.dtConsultaBD(sqlBase + "IndicAlarma" + requisito + orden+"CodElemento", true);
                // Maps an original indicator code to the code of its type-101 restriction element.
                // Conduits, demands, intakes and hydropower plants translate their
                // ReglaOperacionID through it, and the indexer throws for a code that is not an
                // indicator of this scenario.
                var hashIENueva = new Dictionary<int, int>();
                //cambio de codelemento en tabla ia
                List<int> antiguo = new List<int>();
                List<int> nuevo = new List<int>();
                // Each alarm indicator becomes a new type-100 element with a fresh code and its
                // old code stored in NumUser; the indicator row is then re-keyed to the new code.
                // antiguo and nuevo are parallel lists, so position j maps old code antiguo[j] to
                // element nuevo[j].
                foreach (DataRow row in IA.Rows)
                {
                    int n = ++CodElemX;
                    int a = Val_int(row["CodElemento"]);
                    antiguo.Add(a);
                    nuevo.Add(n);
                    //
                    DataRow rowNueva = dtElementos.NewRow();
                    rowNueva["CodElemento"] = n;
                    rowNueva["CodTipoElem"] = 100;
                    rowNueva["NomElem"] = row["gtNombre"];
                    rowNueva["NumUser"] = row["CodElemento"];
                    dtElementos.Rows.Add(rowNueva);
                    row["CodElemento"] = n; //cambio de código de elemento
                }
                // After this rename the indicator code column is CodIndicador and the name column
                // is NomElem, which the restriction loop and the summed-reservoir lookup below
                // both read.
                string[] cAntiguo = { "CodElemento", "tipoCurva", "gtNombre" };
                string[] cNuevo = { "CodIndicador", "Calculo", "NomElem" };
                cambiaNombresEnDT(ref IA, cAntiguo, cNuevo);
                //copia del numuser a los elementos
                string[] colsR = { "CodCorreccion", "CodIndicador", "NomCorreccion" };
                string[] tipoR = { "System.Int32", "System.Int32", "System.String" };
                DataTable dtIAtoIAR = nuevaDT(colsR, tipoR);
                int iiaNum = 0;
                int iia = 0;
                var nuevoIAR = new List<int>();
                // A second pass over the same indicators creates one type-101 restriction element
                // per indicator, named with the _Restricciones suffix, plus a row linking that
                // correction code to its indicator. Example: with codes up to 40 and indicators 5
                // and 7, the indicators become 41 and 42, the restrictions 43 and 44, and
                // hashIENueva holds 5→43 and 7→44.
                foreach (DataRow row in IA.Rows)
                {
                    int n = ++CodElemX;
                    nuevoIAR.Add(n);
                    DataRow row2 = dtIAtoIAR.NewRow();
                    row2["CodCorreccion"] = n;
                    row2["CodIndicador"] = row["CodIndicador"];
                    dtIAtoIAR.Rows.Add(row2);
                    //
                    DataRow rowNueva = dtElementos.NewRow();
                    rowNueva["CodElemento"] = n;
                    rowNueva["CodTipoElem"] = 101;
                    rowNueva["NomElem"] = (string)row["NomElem"]+"_Restricciones";
                    rowNueva["NumUser"] = ++iiaNum;
                    dtElementos.Rows.Add(rowNueva);

                    hashIENueva.Add(antiguo[iia++], n);
                }
                //escribe los IARestricciones.csv
                string rutaIAR = Path.Combine(carpeta, "XD_IARestricciones.csv");
                csv2dt.TableToFile(dtIAtoIAR, rutaIAR, ';', false);
                //////
                //copia TAuxIAVolCoef a tabla coeficientes de restricciones
                DataTable dtIAVolCoef = eBDA.dtConsultaBD(sqlBase+ "TAuxIAVolCoef" + requisito + orden+"CodElemento,gtMes,orden", true);
                // Volume-coefficient rows keep their month and volume, are re-keyed from the
                // original indicator code to its restriction code, and store 1 minus the
                // coefficient, so 0.25 is written as 0.75. A code not found in antiguo is kept
                // unchanged, and a row whose cells fail to parse is skipped.
                string[] colIAVC = { "CodCorreccion", "Mes", "Volumen", "Coeficiente" };
                string[] tipoIAVC = { "System.Int32", "System.Int32", "System.Double", "System.Double" };
                DataTable dt_Correccion = nuevaDT(colIAVC, tipoIAVC);
                foreach (DataRow row in dtIAVolCoef.Rows)
                {
                    try
                    {
                        int cod = Val_int(row["CodElemento"]);
                        for (int j = 0; j < antiguo.Count; j++)
                            if (cod == antiguo[j])
                            {
                                cod = nuevoIAR[j];
                                break;
                            }
                        DataRow row2 = dt_Correccion.NewRow();
                        row2["CodCorreccion"] = cod;
                        row2["Mes"] = Val_int(row["gtMes"]);
                        row2["Volumen"] = Val_Dec(row["gtVolumen"]);
                        row2["Coeficiente"] =1- Val_Dec(row["gtCoeficiente"]);
                        dt_Correccion.Rows.Add(row2);
                    }
                    catch (Exception) { }
                }
                //escribe los IAVolCoef.csv
                string rutaIAVC = Path.Combine(carpeta, "XD_IAVolCoef.csv");
                csv2dt.TableToFile(dt_Correccion, rutaIAVC, ';', false);
                //copia de embalses (indicador tipo sum) 
                DataTable dtIAEmb = eBDA.dtConsultaBD(sqlBase+ "TAuxIAEmbalses" + requisito + orden+ "CodElemento,gtCodEmbalse", true);
                // Each reservoir summed by an indicator becomes a row of XD_IAElementos.csv. The
                // row is re-keyed to the indicator's new element code and takes TipoElemento and
                // MesesAcumula from that indicator's row. When no indicator row matches, the
                // Select indexer throws and the row is skipped by the empty catch.
                string[] colIAE = { "CodIndicador", "CodElementoSuma", "TipoElemento", "MesesAcumula", "Ponderacion", "PESValorMedio", "PESValorMaximo", "PESValorMinimo", "CodParCont", "TipoDatoSeriePropia", "Tipificar","NumSerie" };
                string[] tipoIAE = { "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Double", "System.Double", "System.Double", "System.Double", "System.Int32", "System.Int32", "System.Boolean","System.Int32" };
                DataTable dt_IAE = nuevaDT(colIAE, tipoIAE);
                foreach (DataRow row in dtIAEmb.Rows)
                {
                    int cod = Val_int(row["CodElemento"]);
                    int Num = 1;// numero de serie
                    for (int j = 0; j < antiguo.Count; j++)
                        if (cod == antiguo[j])
                        {
                            cod = nuevo[j];
                            break;
                        }
                    try
                    {
                        var rowIa = IA.Select("CodIndicador=" + cod.ToString())[0];
                        DataRow row2 = dt_IAE.NewRow();
                        row2["CodIndicador"] = cod;
                        row2["CodElementoSuma"] = row["gtCodEmbalse"];
                        row2["TipoElemento"] = rowIa["tipoElemento"];
                        row2["MesesAcumula"] = rowIa["mesesAportacion"];
                        row2["Ponderacion"] = 1;
                        row2["Tipificar"] = false;
                        // Numbered after the rows already written for the same indicator.
                        row2["NumSerie"] = Num + dt_IAE.Select("CodIndicador=" + cod.ToString()).Length;
                        dt_IAE.Rows.Add(row2);
                    }
                    catch (Exception) { }
                }
                //escribe los IAElementos.csv
                string rutaIAE = Path.Combine(carpeta, "XD_IAElementos.csv");
                csv2dt.TableToFile(dt_IAE, rutaIAE, ';', false);
                //borra campos para ese IndicAlarma.csv
                string[] CamposBorrarIA = { "CodEscenario", "tipoElemento", "tipoAccion", "mesesAportacion", "gtCodEmbalse", "tipoElemento", "mesesAportacion" };
                // Strips the columns that the output indicator file does not keep. borraCamposEnDT
                // ignores names that are missing or listed twice.
                borraCamposEnDT(ref IA, CamposBorrarIA);
                string rutaIAo = Path.Combine(carpeta, "XDIndicAlarma.csv");
                csv2dt.TableToFile(IA, rutaIAo, ';', false);
                //copia series de elementos
                DataTable dtSerie = eBDA.dtConsultaBD(sqlBase + "TAuxMensualMedio" + requisito + orden + "CodElemento,TipoDato,Mes", true);
                // dtSerie holds the monthly mean series, one row per element, data type and month.
                // Later stages decide for each element whether a series is kept, retyped or
                // removed, and the remaining rows are converted and written at the end.
                // Cod2TipoDato carries the sub-code for reservoir target curves, pollutants and
                // temperature.
                string[] cs = { "Cod2TipoDato" };
                string[] ts = { "System.Int32" };
                completaDT(ref dtSerie, cs, ts);
                // dtST holds dated series rows and dtSC holds constant values. Both are given
                // every column that later stages fill, and a null result is replaced by an empty
                // table with those columns.
                DataTable dtST = eBDA.dtConsultaBD(sqlBase+"XDSeriesTiempo" + requisito + orden + "CodElemento", true);
                DataTable dtSC = eBDA.dtConsultaBD(sqlBase + "XDSeriesCtte" + requisito + orden + "CodElemento", true);
                string[] colSTD = { "CodElemento", "TipoDato", "Fecha", "Annio", "Paso", "Valor", "Cod2TipoDato" };
                string[] tipoST = { "System.Int32", "System.Int32", "System.DateTime", "System.Int32", "System.Int32", "System.Double", "System.Int32" };
                if (dtST != null)
                {
                    completaDT(ref dtST, colSTD, tipoST);
                }
                else
                {
                    dtST = nuevaDT(colSTD, tipoST);
                }
                colSTD = new string[] { "CodElemento", "TipoDato", "Valor", "Cod2TipoDato" };
                tipoST = new string[] { "System.Int32", "System.Int32", "System.Double", "System.Int32" };
                if (dtSC != null)
                {
                    completaDT(ref dtSC, colSTD, tipoST);
                    string[] camposBorrar = { "Id", "CodEscenario" };
                    borraCamposEnDT(ref dtSC, camposBorrar);
                }
                else
                {
                    dtSC = nuevaDT(colSTD, tipoST);
                }
                //Si está vacío el XDSeriesTiempo pasa los datos del TAuxMensualHistorico
                if (dtST.Rows.Count == 0)
                {
                    // When no dated series are stored, the monthly historical table is copied
                    // instead. Types above 1000 become type 501, with the remainder as sub-code
                    // and the value kept as is. Other values are scaled by hm3diaam3s and divided
                    // by the days of their month, and type 311 becomes 202. Mes must lie between 0
                    // and 12 because it indexes diasmes.
                    var dtHistoricos = eBDA.dtConsultaBD($"{sqlBase} TAuxMensualHistor {requisito}{orden}CodElemento,TipoDato,Annio,Mes", true);
                    foreach (DataRow rowH in dtHistoricos.Rows)
                    {
                        DataRow row = dtST.NewRow();
                        row["CodElemento"] = rowH["CodElemento"];
                        row["Annio"] = rowH["Annio"];
                        row["Paso"] = rowH["Mes"];
                        int tipodato = Val_int(rowH["TipoDato"]);
                        if (tipodato > 1000)
                        {//TM501-506
                            row["TipoDato"] = 501;
                            row["Cod2TipoDato"] = tipodato - 1000;//codigo de contaminante
                            row["Valor"] = rowH["Valor"];
                        }
                        else
                        {
                            row["TipoDato"] = (tipodato == 311) ? 202 : tipodato;
                            row["Valor"] = Math.Round(Val_Dec(rowH["Valor"]) * hm3diaam3s / diasmes[Val_int(rowH["Mes"])], 4);
                        }

                        dtST.Rows.Add(row);
                    }
                }
                //copia de 311 a 202 en elem tiempo
                foreach (DataRow row in dtST.Rows)
                {
                    // Type 311 rows that came from stored dated series are renamed to 202 as well,
                    // so both sources use one code.
                    int tip = Val_int(row["TipoDato"]);
                    if (tip == 311) row["TipoDato"] = 202;
                }
                //completa
                string[] colSA = { "CodElemento", "TipoDatoAportacion", "AccionElemental" };
                // One row per inflow element. FuenteDatos 1 gives TipoDatoAportacion 2; any other
                // value gives 6 for a monthly run and 4 otherwise. The aquifer stage later appends
                // rows for new recharge conduits, which is why this table is written only after
                // the hydropower step.
                string[] tipoSA = { "System.Int32", "System.Int32", "System.Int32" };
                DataTable dt_Aportacion = nuevaDT(colSA, tipoSA);
                DataTable dtAport = eBDA.dtConsultaBD($"{sqlBase} Aportacion {requisito} {orden} CodElemento", true);
                foreach (DataRow row in dtAport.Rows)
                {
                    DataRow row2 = dt_Aportacion.NewRow();
                    row2["CodElemento"] = row["CodElemento"];
                    //00 N/A;Q_apo;;;QAELE_IDELE_nA;QRELE_IDELE_nB;PELE_IDELE_date;TELE_IDELE_date;2RPELE_IDELE_date;2RTELE_IDELE_date
                    int porSev = Val_int(row["FuenteDatos"]);
                    if (porSev == 1) row2["TipoDatoAportacion"] = 2;// A
                    else row2["TipoDatoAportacion"] = (dtXDEscenario.Rows[0]["CodTiempo"].ToString() == "0") ? 6 : 4;
                    dt_Aportacion.Rows.Add(row2);
                }
                //Hidráulica
                DataTable dtconduc = eBDA.dtConsultaBD(sqlBase+ "Conducciones" + requisito + orden+"CodElemento", true);
                //copiado en la tabla conducciones
                string[] colsC = { "CodElemento", "DefCaudalMinimo", "DefCapacidad", "DefControlCaudalMaximo", "DefFiltracion",  "DefConexionAcuifero", "DefCriterioGestion", "TipoCaudalMinimo", "TipoCapacidad", "TipoControlCaudalMaximo", "FiltracionCoeficienteA", "FiltracionCoeficienteB", "FiltracionCoeficienteC", "CodAcuifero", "CodAccionElemental", "CodParametroControl", "CoefRepartoConexion", "CosteFlujo", "PrioridadCaudalMinimo", "VolumenMaximoAnualLimitado", "VolumenMaximoAnualValor", "ReglaOperacionID", "ReglaOperacionOpcion","NivelFallo","NivelesCaudalMinimo" };
                // Only conduits that also appear in dtElementos are converted. The type-208 and
                // type-209 series decide whether a capacity and a minimum flow are defined, and
                // the element type decides the filtration or aquifer-connection fields.
                string[] tipoC = { "System.Int32", "System.Boolean", "System.Boolean", "System.Boolean", "System.Boolean",  "System.Boolean", "System.Boolean", "System.Int32", "System.Int32", "System.Int32", "System.Double", "System.Double", "System.Double", "System.Int32", "System.Int32", "System.Int32", "System.Double", "System.Int32", "System.Int32", "System.Boolean", "System.Double", "System.Int32", "System.Int32", "System.Double", "System.Int32" };
                DataTable dtC = nuevaDT(colsC, tipoC);
                //
                foreach(DataRow row1 in dtconduc.Rows)
                {
                    int cod = (int)row1["CodElemento"];
                    DataRow[] rowsnudo = dtElementos.Select("CodElemento=" + cod.ToString());//copia los datos de ese nudo n arriba
                    if (rowsnudo.Length > 0)
                    {
                        DataRow row2 = dtC.NewRow();
                        row2["CodElemento"] = cod;
                        // A type-208 series counts as a real capacity when at least one month is
                        // below 1000. It is then kept, retyped 219 and marked TipoCapacidad 2. If
                        // every month is 1000 or more, as with 1000 and 1200, its rows are deleted
                        // from dtSerie.
                        DataRow[] rows = dtSerie.Select("CodElemento=" + cod.ToString()+" and TipoDato=208");//cotamax
                        bool vaCotaMax = false;
                        foreach (DataRow r1 in rows)
                        {
                            double valor = Double.Parse(r1["Valor"].ToString());
                            if (valor < 1000) vaCotaMax = true;
                        }
                        if (vaCotaMax)
                        {
                            row2["DefCapacidad"] = true;
                            row2["TipoCapacidad"] = 2;
                            foreach (DataRow r1 in rows)
                                r1["TipoDato"] = 219;
                        }
                        else
                        {
                            foreach(DataRow r1 in rows)
                            {
                                dtSerie.Rows.Remove(r1);
                            }
                        }
                        //
                        rows = dtSerie.Select("CodElemento=" + cod.ToString() + " and TipoDato=209");//Qmin
                        // A minimum-flow series is kept when any month exceeds 0.0001. It is
                        // retyped 218, its priority is copied, and aNivelFallo is divided by 100,
                        // so 25 becomes 0.25. A series whose months are all at or below that
                        // threshold is deleted.
                        bool vaQmin = false;
                        foreach (DataRow r2 in rows)
                        {
                            double valor = Double.Parse(r2["Valor"].ToString());
                            if (valor>0.0001) vaQmin = true;
                        }
                        if (vaQmin)
                        {
                            row2["DefCaudalMinimo"] = true;
                            row2["TipoCaudalMinimo"] = 2;
                            row2["PrioridadCaudalMinimo"] = row1["gtPriQMin"];
                            row2["NivelFallo"] = Val_Dec(row1["aNivelFallo"]) / 100;
                            foreach (DataRow r2 in rows)
                                r2["TipoDato"] =218;
                        }
                        else
                        {
                            foreach (DataRow r2 in rows)
                            {
                                dtSerie.Rows.Remove(r2);
                            }
                        }
                        //
                        int tipo = (int)rowsnudo[0]["CodTipoElem"];
                        // Only types 50 to 54 are converted; any other type hits continue and gets
                        // no row in XDConducciones.csv. The capacity and minimum-flow edits to
                        // dtSerie above have already been made by then.
                        switch (tipo)
                        {
                            case 51: //filtraciones
                                      //DefFiltracion
                                row2["DefFiltracion"] = true;
                                // Type 51 scales filtration coefficient A by hm3mesam3dia and
                                // copies B, C, the target aquifer and its elemental action
                                // unchanged.
                                row2["FiltracionCoeficienteA"] = Val_Dec(row1["pInfCoefA"].ToString()) * hm3mesam3dia;
                                row2["FiltracionCoeficienteB"] = row1["pInfCoefB"];
                                row2["FiltracionCoeficienteC"] = row1["pInfCoefC"];
                                row2["CodAcuifero"] = row1["pCodAcuifInfilt"];
                                row2["CodAccionElemental"] = row1["pAccElemInfilt"];
                                break;
                            case 52: //conexiones con acuífero
                                     //DefConexionAcuifero
                                row2["DefConexionAcuifero"] = true;
                                row2["CodAcuifero"] = row1["pCodAcuifInfilt"];
                                row2["CodParametroControl"] = row1["pParControl"];
                                row2["CoefRepartoConexion"] = row1["coefRepConAcu"];
                                break;
                            case 50://Conducción normal: no sufre cambios
                            case 53://conducción paso
                            case 54://Control PI: este solo existe en versiones antiguas, no se contemplan en nueva versión
                                break;
                            default: continue;
                        }
                        // Every converted conduit type is set to 50, so filtration and aquifer
                        // connection are carried by the flags in XDConducciones.csv rather than by
                        // the element type.
                        rowsnudo[0]["CodTipoElem"] = 50;//de conduccion paso/filtración a normal/conduc
                        dtElementos.AcceptChanges();
                        //
                        bool vacc = false;
                        // A management criterion is set when gtVMaxAnual is not empty,
                        // gtIndCosteFlujo is above 0, or gtIndAlarma is above 0. gtIndCosteFlujo
                        // goes through int.Parse, so the cell must hold an integer.
                        int n = row1["gtVMaxAnual"].ToString().Length;
                        if (n>0) vacc = true;
                        int cf = int.Parse(row1["gtIndCosteFlujo"].ToString());
                        if (cf > 0) vacc = true;
                        int ia = Val_int(row1["gtIndAlarma"]);
                        if (ia > 0) vacc = true;
                        if (vacc)
                        {//tiene definido CriterioGestion: engloba CosteFlujo, VolumenMaximoAnual y las acciones
                            row2["DefCriterioGestion"] = true;
                            if (cf>0)
                            {
                                int coste = int.Parse(row1["gtCosteFlujo"].ToString());
                                // A cost indicator of 1 forces a cost of 1 whatever gtCosteFlujo
                                // holds. Any other positive indicator keeps the stored cost.
                                if ((int)row1["gtIndCosteFlujo"]==1) coste=1;//usuario: a 1
                                row2["CosteFlujo"] = coste;
                            }
                            if (n>0)
                            {
                                row2["VolumenMaximoAnualLimitado"] = true;
                                row2["VolumenMaximoAnualValor"] = Val_Dec(row1["gtVMaxAnual"]);
                            }
                            else
                                row2["VolumenMaximoAnualLimitado"] = false;
                            if (ia>0)
                            {//elemento de restriccion
                                // ia must be one of the original indicator codes; it is replaced
                                // by the code of that indicator's restriction element.
                                row2["ReglaOperacionID"] = hashIENueva[ia];
                                row2["ReglaOperacionOpcion"] = row1["gtAccIndA"];
                            }
                        }
                        //
                        if (vaQmin && optimizacion)
                        {//niveles
                            // With optimisation on and a minimum flow defined, NivelesCaudalMinimo
                            // is 4, and the three percentages OP_N1 to OP_N3 are added to dtXDE1
                            // as fractions, so 80 becomes 0.8.
                            row2["NivelesCaudalMinimo"]=4;
                            string[] cols= { "OP_N1", "OP_N2", "OP_N3" };
                            //niveles opt
                            int i;
                            for (i=0;i<3;i++)
                            {
                                DataRow dtx= dtXDE1.NewRow();
                                dtx["CodElemento"] = cod;
                                dtx["Valor"] = Val_Dec(row1[(cols[i])]) / 100;
                                dtXDE1.Rows.Add(dtx);
                            }
                        }
                        dtC.Rows.Add(row2);
                    }

                };
                //escribe archivo conducciones
                string rutaC = Path.Combine(carpeta, "XDConducciones.csv");
                csv2dt.TableToFile(dtC, rutaC, ';', false);
                //Hidráulica
                DataTable dtembalses = eBDA.dtConsultaBD(sqlBase + "Embalses" + requisito + orden + "CodElemento", true);
                // For each reservoir in dtElementos, the monthly maximum (101), minimum (103) and
                // lower target (102) series decide which curves are kept. Capacidad is the largest
                // monthly maximum and VolumenMuerto the smallest monthly minimum. The release
                // limit is scaled and divided by 30.4 only when it is below 1000. A spill node
                // equal to the reservoir itself is left empty.
                string[] colsE = { "CodElemento", "Capacidad", "VolumenMuerto", "DefVolumenMaximo", "DefVolumenMinimo", "DefEvaporacion", "DefFiltracion", "VolumenesObjetivo", "TipoVolumenMaximo", "TipoVolumenMinimo", "TipoVolumenObjetivo", "TipoEvaporacion", "FiltracionCoeficienteA", "FiltracionCoeficienteB", "FiltracionCoeficienteC", "CodAcuifero", "CodAccionElemental", "CaudalMaximoSueltas", "NudoVertidos", "VolumenInicial", "Prioridad","PrecipitacionEmbalse","TipoVolumenInicial" };
                string[] tipoE = { "System.Int32", "System.Double", "System.Double", "System.Boolean", "System.Boolean", "System.Boolean", "System.Boolean", "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Double", "System.Double", "System.Double", "System.Int32", "System.Int32", "System.Double", "System.Int32", "System.Double", "System.Int32","System.Int32","System.Int32" };
                DataTable dtE = nuevaDT(colsE, tipoE);
                foreach (DataRow row1 in dtembalses.Rows)
                {
                    int cod = Val_int(row1["CodElemento"]);
                    DataRow[] rowsnudo = dtElementos.Select("CodElemento=" + cod.ToString());//copia los datos de ese nudo n arriba
                    if (rowsnudo.Length > 0)
                    {
                        DataRow row2 = dtE.NewRow();
                        row2["CodElemento"] = cod;
                        // rows[0] requires at least one type-101 row, and the twelve-slot arrays
                        // allow at most twelve. Because dtSerie was sorted by month, slot t holds
                        // month t+1 when all months are present.
                        DataRow[] rows = dtSerie.Select("CodElemento=" + cod.ToString() + " and TipoDato=101");//capacidad max
                        // vaMax stays true only while every month equals the first one within
                        // 0.0001, meaning the maximum curve is flat; vaMin works the same way for
                        // the minimum.
                        bool vaMax=true;
                        double[] VolumenesMaximos = new double[12];
                        int t = 0;
                        double max=Val_Dec(rows[0]["Valor"]);
                        foreach (DataRow r1 in rows)
                        {
                            VolumenesMaximos[t] = Val_Dec(r1["Valor"]);
                            double v1 = VolumenesMaximos[t++];
                            if (sonDistintos(v1, max)) vaMax = false;
                            if (v1 > max) max = v1;
                        }
                        row2["Capacidad"] = max;
                        //
                        DataRow[] rowsMin = dtSerie.Select("CodElemento=" + cod.ToString() + " and TipoDato=103");//mínimo
                        bool vaMin = true;
                        double[] VolumenesMinimos = new double[12];
                        t = 0;
                        double min = Val_Dec(rowsMin[0]["Valor"]);
                        foreach (DataRow r2 in rowsMin)
                        {
                            VolumenesMinimos[t] = Val_Dec(r2["Valor"]);
                            double v2 = VolumenesMinimos[t++];
                            if (sonDistintos(v2, min)) vaMin = false;
                            if (v2 < min) min = v2;
                        }
                        row2["VolumenMuerto"] = min;
                        //
                        DataRow[] rowsobjetivo = dtSerie.Select("CodElemento=" + cod.ToString() + " and TipoDato=102");//ObjetivoInferior
                        // The target is redundant when every month matches either the minimum or
                        // the maximum of the same slot within 0.0001.
                        bool vaObjetivo = true;
                        double[] VolumenesObjetivo = new double[12];
                        t = 0;
                        foreach (DataRow r3 in rowsobjetivo)
                        {
                            VolumenesObjetivo[t] = Val_Dec(r3["Valor"]);
                            if (sonDistintos(VolumenesObjetivo[t],VolumenesMinimos[t]) && sonDistintos(VolumenesObjetivo[t], VolumenesMaximos[t]))
                                vaObjetivo = false;
                            t++;
                        }
                        //
                        if (vaMin && vaObjetivo)
                        {//caso 1 o 2, no hay mínimo: se eliminan los mínimos
                            // A flat minimum with a redundant target drops the minimum rows;
                            // otherwise a monthly minimum is flagged. The maximum follows the same
                            // rule. Example: maximum 100 all year, minimum 10 all year, target
                            // equal to the minimum every month: all three series are removed, and
                            // only Capacidad 100 and VolumenMuerto 10 remain.
                            foreach (DataRow r in rowsMin)
                            {
                                dtSerie.Rows.Remove(r);
                            }
                        }
                        else
                        {
                            row2["DefVolumenMinimo"] = true;
                            row2["TipoVolumenMinimo"] = 2;
                        }
                        //
                        if (vaMax && vaObjetivo)
                        {//caso 1 o 2, no hay máximo: se eliminan los máximos
                            foreach (DataRow r in rows)
                            {
                                dtSerie.Rows.Remove(r);
                            }
                        }
                        else
                        {
                            row2["DefVolumenMaximo"] = true;
                            row2["TipoVolumenMaximo"] = 2;
                        }
                        //
                        if (vaObjetivo)
                        {//caso 1, no hay max ni min: se elimina el objetivo
                            foreach (DataRow r in rowsobjetivo)
                            {
                                dtSerie.Rows.Remove(r);
                            }
                        }
                        else
                        {//NE: Objetivo Inferior vs-SMC:Objetivo Inferior vs-NE:Objetivo High_Guide_Curve1 
                            //TM 102: VolEli_Mes
                            row2["VolumenesObjetivo"] = 2;
                            row2["TipoVolumenObjetivo"] = 2;
                            //reparte los mensuales pasan a ser valores en TM 151 de minimo, con nuevos mensuales de máximos
                            int i2 = 0;
                            // A target that is not redundant is split into two type-151 curves.
                            // The original rows get sub-code 2, and a new row per month with
                            // sub-code 1 holds the midpoint of the target and the minimum, so a
                            // target of 60 with a minimum of 20 gives 40.
                            foreach (DataRow row3 in rowsobjetivo)
                            {
                                row3["TipoDato"] = 151;
                                row3["Cod2TipoDato"] = 2;//mínimo, la anterior
                                //nuevo
                                DataRow rown= dtSerie.NewRow();
                                rown["CodElemento"] = cod;
                                rown["TipoDato"] = 151;
                                rown["Cod2TipoDato"] = 1;//máximo
                                rown["Mes"] = row3["Mes"];
                                rown["Valor"] = (VolumenesObjetivo[i2] + VolumenesMinimos[i2]) / 2;
                                dtSerie.Rows.Add(rown);
                                i2++;
                            }
                        }
                        //Evaporacion
                        bool vaEvap = true;
                        // An evaporation series (121) whose months are all at or below 0.00001 is
                        // removed. Otherwise it is flagged and retyped 124, and the final series
                        // pass divides type 124 by the days of its month.
                        var rowsEvap = dtSerie.Select("CodElemento=" + cod + " and TipoDato=121");
                        foreach (DataRow row4 in rowsEvap)
                        {
                            double valor=Val_Dec(row4["Valor"]);
                            if (valor>0.00001) vaEvap= false;
                        }
                        if (vaEvap)
                        {
                            foreach (DataRow row4 in rowsEvap)
                            {
                                dtSerie.Rows.Remove(row4);
                            }
                        }
                        else
                        {
                            row2["DefEvaporacion"] = true;
                            row2["TipoEvaporacion"] = 2;
                            foreach (DataRow row4 in rowsEvap)
                            {
                                row4["TipoDato"] =124;
                            }
                        };
                        //Vertedero
                        if(Val_int(row1["pNVertidos"])!=cod) row2["NudoVertidos"] = row1["pNVertidos"];//si no es él mismo
                        //
                        if (Val_Dec(row1["pQMaxSueltas"]) < 1000)//contempla si el valor es mayor de 1000 como no definido
                            row2["CaudalMaximoSueltas"] =Val_Dec(row1["pQMaxSueltas"])*hm3diaam3s/30.4;//Mmes
                        //
                        row2["Prioridad"] = row1["gtNPrioridad"];
                        //Acuífero
                        double coefA = Val_Dec(row1["pInfCoefA"]);
                        double coefB = Val_Dec(row1["pInfCoefB"]);
                        double coefC = Val_Dec(row1["pInfCoefC"]);
                        // Filtration is defined when A+B differs from zero by at least 0.0001. A
                        // is scaled by hm3mesam3dia, and B is divided by diasmes[0], which is 30.
                        if (sonDistintos(0,coefA+coefB))
                        {
                            row2["DefFiltracion"] =true;
                            row2["FiltracionCoeficienteA"] =coefA*hm3mesam3dia;
                            row2["FiltracionCoeficienteB"] =coefB/diasmes[0];
                            row2["FiltracionCoeficienteC"] = coefC;
                            row2["CodAcuifero"] = row1["pCodAcuifInfilt"];
                            row2["CodAccionElemental"] = row1["pAccElemInfilt"];
                        }
                        //inicial
                        DataRow row5 = dtST.NewRow();
                        // The initial volume is written twice, with type 201 and rounded to four
                        // decimals. It goes to dtST as a dated row, with year and step for a
                        // monthly run or the start date otherwise, and to dtSC as a
                        // constant.
                        row5["CodElemento"] = cod;
                        row5["TipoDato"] = 201;
                        decimal dec = (decimal)Math.Round(Val_Dec(row1["aVInicial"]), 4);
                        row5["Valor"] = dec;
                        //año,paso
                        if (dtXDEscenario.Rows[0]["CodTiempo"].ToString()=="0")
                        {//anual o mensual 
                            row5["Annio"] = anyo;
                            row5["Paso"] = paso;
                        }
                        else row5["Fecha"] = fechaini;
                        dtST.Rows.Add(row5);
                        DataRow row6 =dtSC.NewRow();
                        row6["CodElemento"] = cod;
                        row6["TipoDato"] = 201;
                        row6["Valor"] = dec;
                        dtSC.Rows.Add(row6);
                        //
                        row2["TipoVolumenInicial"] = 1;
                        //
                        dtE.Rows.Add(row2);
                    }
                };
                //escribe el xdembalses
                string rutaE = Path.Combine(carpeta, "XDEmbalses.csv");
                csv2dt.TableToFile(dtE, rutaE, ';', false);
                //copia las curvas
                DataTable dtEC = eBDA.dtConsultaBD(sqlBase + "TAuxGeomEmb" + requisito + orden + "CodElemento,pVolumen", true);
                //renombra
                string[] NomAntiguo = { "pVolumen", "pCota", "pSuperficie" };
                // Rows arrive sorted by element and volume. A row whose volume equals that of the
                // last kept row of the same element within 0.0001 is collected and removed after
                // the loop, because rows cannot be removed while the table is being enumerated.
                // Volumes 0, 5, 5.00005 and 8 keep 0, 5 and 8.
                string[] NomNuevo = { "Volumen", "Cota", "Superficie" };
                DataRow yaEsta = null;
                List<DataRow> aBorrar = new List<DataRow>();
                foreach(DataRow row in dtEC.Rows)
                {
                    if (yaEsta == null) yaEsta = row;
                    else
                    {
                        DataRow row2 = row;
                        if (Val_int(yaEsta["CodElemento"])== Val_int(row2["CodElemento"]) && !sonDistintos(Val_Dec(yaEsta["pVolumen"]),(Val_Dec(row2["pVolumen"]))))
                            aBorrar.Add(row);
                        else yaEsta = row2;
                    }
                };
                foreach(DataRow row1 in aBorrar) dtEC.Rows.Remove(row1);
                cambiaNombresEnDT(ref dtEC, NomAntiguo, NomNuevo);
                //escribe XD_EmbGeom.csv
                string rutaEC = Path.Combine(carpeta, "XD_EmbGeom.csv");
                csv2dt.TableToFile(dtEC, rutaEC, ';', false);
                //Hidráulica AcuÍfero: Colocación en acuíferos escribe los archivos XDAcuifeos y el XDEstadoInicial
                DataTable dtAcu = eBDA.dtConsultaBD(sqlBase + "Acuiferos" + requisito + orden + "CodElemento", true);
                // Aquifer data come from six tables. The try adds the output columns that are
                // missing and corrects the IndiceAutoValor column name. The rename throws when
                // that column is absent, and the empty catch lets tables that already use the new
                // name pass.
                DataTable dtAlfas = eBDA.dtConsultaBD(sqlBase + "AcuifAutovalores" + requisito + orden+ "CodElemento,IndiceAutovalor", true);
                DataTable dtMatriz = eBDA.dtConsultaBD(sqlBase + "AcuifMatrizdePaso" + requisito + orden+ "CodElemento,CODAcElem,IndiceAutovalor,Indice2", true);
                DataTable dtPC = eBDA.dtConsultaBD(sqlBase + "TAuxParCont" + requisito + orden+ "CodAcu,CodParCont", true);
                DataTable dtAE = eBDA.dtConsultaBD(sqlBase + "TAuxAccElem" + requisito + orden+ "CodAcu,CODAcElem", true);
                DataTable dtEstadoInicial = eBDA.dtConsultaBD(sqlBase+"AcuifEstadoInicial" + requisito + orden + "CodElemento,IndiceAutovalor", true);
                //cambio de nombres y cols
                try
                {
                    //
                    string[] cols = { "ManantialDatosAforado", "TipoVolumenInicial" };
                    string[] tipoS = { "System.Int32", "System.Int32" };
                    completaDT(ref dtAcu, cols, tipoS);
                    string[] cols4 = { "IAEDI" };//5
                    string[] tipoS4 = { "System.Int32" };
                    completaDT(ref dtPC, cols4, tipoS4);
                    //
                    string[] namesAntiguo6 = { "IndiceAutoValor" };
                    string[] namesNuevo6 = { "IndiceAutovalor" };
                    cambiaNombresEnDT(ref dtMatriz, namesAntiguo6, namesNuevo6);

                }
                catch (Exception)
                {//si es MDB y no apertura bien las columnas: BBDD sin modificar a V2.2: mirar antes de cambiar los nombres 
                }
                //
                foreach (DataRow row in dtAcu.Rows)
                {//segín el tipo rellena curvas en estado inicial, autovalores, ...
                    // Aquifers that are not in dtElementos are skipped. alfa1 is pAlfa divided by
                    // diasmes[0], so 0.3 becomes 0.01.
                    int cod = Val_int(row["CodElemento"]);
                    DataRow[] rowsnudo = dtElementos.Select("CodElemento=" + cod.ToString());//copia los datos de ese nudo n arriba
                    if (rowsnudo.Length == 0) { 
                        //este acuífero no está puesto como nodo
                        continue; }
                    else
                    {
                        int tipo = Val_int(rowsnudo[0]["CodTipoElem"]);
                        double alfa1 = Val_Dec(row["pAlfa"]) / diasmes[0];//de dia a mes
                        // For types 110 and 114, a recharge series (213) with any month above
                        // 0.0001 is moved to a new type-23 element that flows into the aquifer.
                        // That element also gets an inflow row with type 2 and elemental action 1,
                        // and the map step later places it beside its destination. Without
                        // recharge, the rows are deleted.
                        if (tipo == 110 || tipo == 114)
                        {//S. Estático Superposición A. y Lumped Parameter Model 
                            //autovalores en tabla conducciones
                            DataRow[] rowsRecarga = dtSerie.Select("CodElemento=" + cod.ToString() + " and TipoDato=213");//recarga,ySuperposición de A. Lineal de Flujo o DPLM
                            bool conrecarga = false;
                            foreach (DataRow rowR in rowsRecarga)
                            {
                                double valor = Val_Dec(rowR["Valor"]);
                                if (valor > 0.0001) conrecarga = true;
                            }
                            if (conrecarga)
                            {//si recarga crea una nueva conducción(que entra)
                                int codR = ++CodElemX;
                                foreach (DataRow rowR in rowsRecarga)
                                {
                                    rowR["CodElemento"] = codR;
                                }
                                DataRow rowReco = dtElementos.NewRow();
                                rowReco["CodElemento"] = codR;
                                rowReco["CodTipoElem"] = 23;//de recarga acuífero
                                rowReco["NomElem"] = "RecAcu_"+rowsnudo[0]["NomElem"]?.ToString();
                                rowReco["NudoDestino"] = cod;
                                dtElementos.Rows.Add(rowReco);
                                //
                                rowReco = dt_Aportacion.NewRow();
                                rowReco["CodElemento"] = codR;
                                rowReco["TipoDatoAportacion"] = 2;
                                rowReco["AccionElemental"] = 1;
                                dt_Aportacion.Rows.Add(rowReco);
                            }
                            else
                            {
                                foreach (DataRow rowR in rowsRecarga)
                                {
                                    dtSerie.Rows.Remove(rowR);
                                }
                            }
                        }
                        // Type 111 is only marked with ManantialDatosAforado 2; its initial state
                        // and eigenvalue follow the general rules below.
                        if (tipo == 111)
                        {//L. Estático L. Parameter model Volúmenes más un autovalor
                            row["ManantialDatosAforado"] = 2;
                        }
                        // Type 114 gets two eigenvalues: AlfaRio/30 with index 1 and alfa1 with
                        // index 2. Two matrix rows hold VolA_3n and VolB_3n, with CODAcElem and
                        // Indice2 both set to -1.
                        if (tipo == 114)
                        {
                            DataRow rowA = dtAlfas.NewRow();
                            rowA["CodElemento"] = cod;
                            rowA["IndiceAutovalor"] = 1;
                            rowA["Valor"] = Val_Dec(row["AlfaRio"]) / diasmes[0];
                            dtAlfas.Rows.Add(rowA);
                            rowA = dtAlfas.NewRow();
                            rowA["CodElemento"] = cod;
                            rowA["IndiceAutovalor"] = 2;
                            rowA["Valor"] = alfa1;
                            dtAlfas.Rows.Add(rowA);
                            dtAlfas.AcceptChanges();
                            rowA = dtMatriz.NewRow();
                            rowA["CodElemento"] = cod;
                            rowA["IndiceAutovalor"] = 1;
                            rowA["Valor"] = row["VolA_3n"];
                            rowA["CODAcElem"] = -1;
                            rowA["Indice2"] = -1;
                            dtMatriz.Rows.Add(rowA);
                            rowA = dtMatriz.NewRow();
                            rowA["CodElemento"] = cod;
                            rowA["IndiceAutovalor"] = 2;
                            rowA["Valor"] = row["VolB_3n"];
                            rowA["CODAcElem"] = -1;// (AcuifeAlfasNMat[n,3])
                            rowA["Indice2"] = -1;
                            dtMatriz.Rows.Add(rowA);
                            dtMatriz.AcceptChanges();
                        }
                        // Types 113 and 117 take one initial state per stored AcuifEstadoInicial
                        // row, numbered from 1 as the sub-code of type 1101. Every other type gets
                        // a single state with sub-code 1 from aVInicial. Each state goes to both
                        // dtST and dtSC, and for non-monthly runs the dated row stores the
                        // DateTime itself rather than text.
                        if (tipo == 113 || tipo == 117)
                        {//Olympic y Regular Aquifer
                            var estadosIni = dtEstadoInicial.Select($"CodElemento={cod}");
                            int p = 1;//en c++ se comienza en 1, p no es un índice, es el IndiceAutovalor
                            foreach (var row1 in estadosIni)
                            {
                                DataRow rowS = dtST.NewRow();
                                rowS["CodElemento"] = cod;
                                rowS["TipoDato"] = 1101;
                                rowS["Cod2TipoDato"] = p;
                                decimal dec = (decimal)Math.Round(Val_Dec(row1["Valor"]), 4);
                                rowS["Valor"] =dec;
                                if (dtXDEscenario.Rows[0]["CodTiempo"].ToString() == "0")
                                {//anual o mensual 
                                    rowS["Annio"] = anyo;
                                    rowS["Paso"] = paso;
                                }
                                else rowS["Fecha"] = fechaini;
                                dtST.Rows.Add(rowS);
                                //
                                DataRow rowSC = dtSC.NewRow();
                                rowSC["CodElemento"] = cod;
                                rowSC["TipoDato"] = 1101;
                                rowSC["Valor"] = dec;
                                rowSC["Cod2TipoDato"] = p++;
                                dtSC.Rows.Add(rowSC);
                            }
                        }
                        else
                        {
                            DataRow rowsTiempo = dtST.NewRow();
                            rowsTiempo["CodElemento"] = cod;
                            rowsTiempo["TipoDato"] = 1101;
                            rowsTiempo["Cod2TipoDato"] = 1;
                            decimal dec1 = (decimal)Math.Round(Val_Dec(row["aVInicial"]), 4);
                            rowsTiempo["Valor"] = dec1;
                            if (dtXDEscenario.Rows[0]["CodTiempo"].ToString() == "0")
                            {//anual o mensual 
                                rowsTiempo["Annio"] = anyo;
                                rowsTiempo["Paso"] = paso;
                            }
                            else rowsTiempo["Fecha"] = fechaini;
                            dtST.Rows.Add(rowsTiempo);
                            DataRow rowsC = dtSC.NewRow();
                            rowsC["CodElemento"] = cod;
                            rowsC["TipoDato"] = 1101;
                            rowsC["Valor"] = dec1;
                            rowsC["Cod2TipoDato"] = 1;
                            dtSC.Rows.Add(rowsC);
                        }
                        row["TipoVolumenInicial"] = 1;
                        // Type 113 has its stored eigenvalues divided by 30. Other types get one
                        // eigenvalue alfa1 with index 1, except 117, which gets none because of
                        // the continue.
                        if (tipo == 113)
                        {//olímpico
                         //la a es el coeficiente autoregresivo por lo que o está en dia o en mes, pero nunca en los dos
                            var rowsalfas = dtAlfas.Select($"CodElemento={cod}");
                            foreach (var x in rowsalfas) x["Valor"] = Val_Dec(x["Valor"]) / diasmes[0];
                            
                        }
                        else
                        {
                            if (tipo == 113 || tipo == 117) continue;
                            DataRow rowalfa = dtAlfas.NewRow();
                            rowalfa["CodElemento"] = cod;
                            rowalfa["IndiceAutovalor"] = 1;
                            rowalfa["Valor"] = alfa1;
                            dtAlfas.Rows.Add(rowalfa);
                        }
                    }
                };

                //cambio de nombres
                string[] nomAntiguo1 = { "AlfaRio", "Ly_rect", "Lx_rect", "cS_rect", "Ty_rect", "Tx_rect", "VolB_3n", "VolA_3n" };
                // These columns are dropped only after the loop, which still reads AlfaRio,
                // VolA_3n and VolB_3n.
                borraCamposEnDT(ref dtAcu, nomAntiguo1);//borra campos inútiles
                //
                try
                {
                    // Each rename sits in its own try, so a table that already uses the new names,
                    // or lacks a column, does not stop the others.
                    string[] nomAntiguo = { "gtContBombeos", "gtValUmbPC", "pAlfa" };
                    string[] nomNuevo = { "ControlBombeoParametro", "ControlBombeoUmbral","Alfa"};
                    cambiaNombresEnDT(ref dtAcu, nomAntiguo, nomNuevo);
                }
                catch (Exception)
                {//si es MDB y no apertura bien las columnas: BBDD sin modificar a V2.2: mirar antes de cambiar los nombres 
                }
                try
                {
                    string[] AntiguoM = { "CODAcElem", "Indice2" };
                    string[] nuevoM = { "CodAEoPC", "esAE0PC1" };
                    cambiaNombresEnDT(ref dtMatriz, AntiguoM, nuevoM);
                }
                catch (Exception)
                {
                }
                try
                {
                    string[] AntiguoP = { "CodAcu" };
                    string[] nuevoP = { "CodElemento" };
                    cambiaNombresEnDT(ref dtPC, AntiguoP, nuevoP);
                }
                catch (Exception)
                {
                }
                try
                {
                    string[] AntiguoE = { "CodAcu", "CODAcElem", "NOMBRE" };
                    string[] nuevoE = { "CodElemento", "CodAcElem", "Nombre" };
                    cambiaNombresEnDT(ref dtAE, AntiguoE, nuevoE);
                }
                catch (Exception)
                {
                }
                //escribe los cvs de acuíferos
                foreach (DataRow rowAlfa in dtAlfas.Rows)
                {//quita los null
                    // DBNull values become 0 before writing, so every eigenvalue and matrix cell
                    // holds a number.
                    if (rowAlfa["Valor"].Equals(System.DBNull.Value))
                    {
                        rowAlfa["Valor"] = 0;
                        dtAlfas.AcceptChanges();
                    }
                }
                foreach (DataRow rowAlfa in dtMatriz.Rows)
                {
                    if (rowAlfa["Valor"].Equals(System.DBNull.Value))
                    {
                        rowAlfa["Valor"] = 0;
                        dtMatriz.AcceptChanges();
                    }
                }
                //
                string rutaX = Path.Combine(carpeta, "XDAcuiferos.csv");
                csv2dt.TableToFile(dtAcu, rutaX, ';', false);
                rutaX = Path.Combine(carpeta, "XD_AcuifAlfas.csv");
                csv2dt.TableToFile(dtAlfas, rutaX, ';', false);
                rutaX = Path.Combine(carpeta, "XD_AcuifMatrizCoef.csv");
                csv2dt.TableToFile(dtMatriz, rutaX, ';', false);
                rutaX = Path.Combine(carpeta, "XD_AcuifParCont.csv");
                csv2dt.TableToFile(dtPC, rutaX, ';', false);
                rutaX = Path.Combine(carpeta, "XD_AcuifAccElem.csv");
                csv2dt.TableToFile(dtAE, rutaX, ';', false);
                //
                //Recargas-Bombeos
                DataTable dtbombAd = eBDA.dtConsultaBD($"{sqlBase} BombeosAdic {requisito} {orden} CodElemento" , true);
                // Additional pumping rows are renamed to the output names, and their maximum flow
                // is scaled and divided by diasmes[0], so 3 becomes 3*11.57407407/30 ≈ 1.1574.
                // Artificial recharge rows are appended with their action and converted flow.
                // Demand pumping adds more rows later, and all of them share XD_Bombeo.csv.
                string[] camA = new string[] {"CodAccionElemental", "ControlBombeoParametro", "ControlBombeoUmbral", "CaudalMaximo", "Prioridad"};
                string[] camAntiguo = new string[] { "pAccElemBombeo", "pParContBombeo", "gtValUmbPC", "gtQMaxBombeo", "gtNPrioridad" };
                cambiaNombresEnDT(ref dtbombAd, camAntiguo, camA);
                foreach (DataRow row in dtbombAd.Rows)
                {//mmes->
                    row["CaudalMaximo"] = Val_Dec(row["CaudalMaximo"])*hm3diaam3s/diasmes[0];
                }
                    DataTable dtrecAd = eBDA.dtConsultaBD($"{sqlBase} RecargaArtif {requisito} {orden} CodElemento", true);
                foreach (DataRow row in dtrecAd.Rows)
                {
                    DataRow rown  = dtbombAd.NewRow();
                    rown["CodElemento"] = row["CodElemento"];
                    rown["CodAccionElemental"] = row["AccElemRecarga"];
                    rown["CaudalMaximo"] = Val_Dec(row["QMaxRecarga"]) * hm3diaam3s / diasmes[0];
                    dtbombAd.Rows.Add(rown);
                }
                // Recharge rows and some stored rows have no priority; they are given 0 so the
                // column holds a number everywhere.
                foreach (DataRow rowAlfa in dtbombAd.Rows)
                {
                    if (rowAlfa["Prioridad"].Equals(System.DBNull.Value))
                    {
                        rowAlfa["Prioridad"] = 0;
                        dtbombAd.AcceptChanges();
                    }
                }
                //
                DataTable dtcons = eBDA.dtConsultaBD($"{sqlBase} DemandaCons {requisito} {orden} CodElemento", true);
                string[] camAntiguo2 = new string[] {"AcuiferoRecargaId", "AcuiferoRecargaAccElem", "ReglaOperacionID",
                                                     "G_IPHagricola1a","G_IPHagricola2a","G_IPHagricola10a","G_IPHurbanaMes","G_IPHurbana10A",
                                                     "G_anualFalloMes","G_AnualFfalloA","G_Mensual"};
                string[] camNuevo2 = new string[] { "pAcuRecarga", "pAccElemRecarga", "gtIndAlarma",
                                                    "aGC1A","aGC2A","aGC10A","aGCUm","aGCU10a",
                                                    "aGFAFM","aGFAFA","aGFM"};
                // The rename goes from the source names in camNuevo2 to the output names in
                // camAntiguo2, so pAcuRecarga becomes AcuiferoRecargaId and gtIndAlarma becomes
                // ReglaOperacionID.
                cambiaNombresEnDT(ref dtcons, camNuevo2, camAntiguo2);
                string[] ss = new string[] { "CodTipoDemanda", "TipoDemandaBruta", "CoefConsumoEfAplicacion",
                                            "CoefRetornoEfDistribucion", "CodElemRetorno", "TipoDatoConsumoNeto",
                                            "NivelesDemanda", "Prioridad" };
                string[] ts2 = new string[] { "System.Int32", "System.Int32", "System.Double", "System.Double",
                                            "System.Int32", "System.Int32","System.Int32", "System.Int32" };
                completaDT(ref dtcons, ss, ts2);
                //
                DataTable dtdtoma = eBDA.dtConsultaBD($"{sqlBase} TomaDemanda {requisito} {orden} CodElemento", true);
                string[] camAntiguo3 = new string[] {"CoefRetornoEfDistribucion", "CodElemRetorno", "ReglaOperacionID",
                                                     "ReglaOperacionOpcion", "Prioridad","DotacionAnual"};
                string[] camNuevo3 = new string[] { "pCoefRetorno", "pElemRetorno", "gtIndAlarma",
                                                    "gtQAnualMensual", "gtNPrioridad","gtDotAnual"};
                // As with demands, the source names become the output names: pCoefRetorno becomes
                // CoefRetornoEfDistribucion, gtNPrioridad becomes Prioridad, and gtDotAnual
                // becomes DotacionAnual.
                cambiaNombresEnDT(ref dtdtoma, camNuevo3, camAntiguo3);
                string[] ss1 = new string[] { "LimitaAsignacion", "TipoDatoAsignacionToma", "LimitaDotacionAnual" };
                string[] ts1 = new string[] { "System.Boolean", "System.Int32", "System.Boolean" };
                completaDT(ref dtdtoma, ss1, ts1);
                //
                //pciones del 0 al 999 son demanda
                foreach (DataRow row in dtcons.Rows)
                {
                    // A demand is linked to its intake through the first element whose NudoDestino
                    // is the demand code. That element must have a TomaDemanda row, from which the
                    // consumption coefficient, priority and return data are copied. A demand with
                    // no such element gets coefficient 1, and its rule code is not translated.
                    int enlace = Val_int(row["CodElemento"]);
                    //no monta enlaces demanda-toma
                    var rows = dtElementos.Select($"NudoDestino={enlace}");
                    if (rows.Length > 0)
                    {//está vacio: le falta alguna toma: da un aviso
                        int n = Val_int(rows[0]["CodElemento"]);
                        var rowTdem = dtdtoma.Select($"CodElemento={n}")[0];
                        row["CoefConsumoEfAplicacion"] = Val_Dec(rowTdem["pCoefConsumo"]);
                        row["Prioridad"] = rowTdem["Prioridad"];
                        //
                        row["CoefRetornoEfDistribucion"] = rowTdem["CoefRetornoEfDistribucion"];
                        row["CodElemRetorno"] = rowTdem["CodElemRetorno"];
                        //regla operación
                        n = Val_int(row["ReglaOperacionID"]);
                        if (n>0)
                        {//elemento de restriccion
                            row["ReglaOperacionID"] = hashIENueva[n];
                        }
                    }
                    else
                    {//falta corrección de caudal consumo
                        row["CoefConsumoEfAplicacion"] = 1;
                    }
                    //niveles
                    if (optimizacion)
                    {
                        row["NivelesDemanda"] = 4;
                        string[] cols = { "OP_N1", "OP_N2", "OP_N3" };
                        //niveles opt
                        int i;
                        for (i = 0; i < 3; i++)
                        {
                            DataRow dtx = dtXDE1.NewRow();
                            dtx["CodElemento"] = enlace;
                            dtx["Valor"] = Val_Dec(row[(cols[i])]) / 100;
                            dtXDE1.Rows.Add(dtx);
                        }
                    }
                    //bombeo 
                    int bom = Val_int(row["pAcuBombeo"]);
                    // A positive pAcuBombeo creates a pumping row and a type-61 conduit from that
                    // aquifer node to the demand, both using one new code. NumUser is the row
                    // count of dtbombAd just after the add, which is the pumping row's 1-based
                    // position. A control parameter above 0 also copies its threshold.
                    if (bom > 0)
                    {
                        int dif = ++CodElemX;
                        DataRow row2 = dtbombAd.NewRow();
                        row2["CodElemento"] = dif;
                        row2["CodAccionElemental"] = row["pAccElemBombeo"];
                        row2["CaudalMaximo"] = Val_Dec(row["gtQMaxBombeo"])*hm3diaam3s/diasmes[0];
                        row2["Prioridad"] = 1;
                        int parCont = Val_int(row["pParContBombeo"]);
                        if (parCont>0)
                        {
                            row2["ControlBombeoParametro"] = parCont;
                            row2["ControlBombeoUmbral"] = row["gtValUmbPC"];
                        }
                        dtbombAd.Rows.Add(row2);
                        //Nueva conducción de nudo Acuífero a Demanda
                        DataRow row3 = dtElementos.NewRow();
                        row3["CodElemento"] = dif;
                        row3["CodTipoElem"] = 61;
                        row3["NomElem"] = "BombDem_"+enlace;
                        row3["NudoDestino"] = enlace;
                        row3["NudoOrigen"] = bom;
                        //num user=la de bombeo
                        row3["NumUser"] = dtbombAd.Rows.Count;
                        dtElementos.Rows.Add(row3);
                    };
                    // The eight guarantee criteria are stored as percentages and divided by 100,
                    // so 95 becomes 0.95. They are read by their output names, so this must run
                    // after the rename.
                    string[] ps = { "G_IPHagricola1a", "G_IPHagricola2a", "G_IPHagricola10a", "G_IPHurbanaMes", "G_IPHurbana10A", "G_anualFalloMes", "G_AnualFfalloA", "G_Mensual" };
                    foreach (string s in ps) row[s] =Val_Dec(row[s])/100;
                    row["TipoDemandaBruta"] = 2;//demanda bruta

                };
                //escribe demanda
                string rutaD = Path.Combine(carpeta, "XDDemanda.csv");
                csv2dt.TableToFile(dtcons, rutaD, ';', false);
                //
                foreach (DataRow row in dtdtoma.Rows)
                {
                    // Every intake limits its allocation with type 2. An annual allotment from 0
                    // up to but not including 1000 is enforced; 1000 or more, or a negative value,
                    // means no annual limit.
                    row["LimitaAsignacion"] = true;
                    row["TipoDatoAsignacionToma"] = 2;
                    double no = Val_Dec(row["DotacionAnual"]);
                    if (no >= 0 && no < 1000)
                    {
                        row["LimitaDotacionAnual"] = true;
                        row["DotacionAnual"] = no;
                    }
                    else
                    {
                        row["LimitaDotacionAnual"] = false;
                    }
                    //regla operación
                    int n = Val_int(row["ReglaOperacionID"]);
                    if (n > 0)
                    {//elemento de restriccion
                        row["ReglaOperacionID"] = hashIENueva[n];
                    }
                };
                //tomas
                string rutaD1 = Path.Combine(carpeta, "XD_DemandaToma.csv");
                csv2dt.TableToFile(dtdtoma, rutaD1, ';', false);
                //Bombeo
                if (dtbombAd.Rows.Count>0)
                {
                    rutaD1 = Path.Combine(carpeta, "XD_Bombeo.csv");
                    csv2dt.TableToFile(dtbombAd, rutaD1, ';', false);
                }
                //Niveles Demandas
                if (dtXDE1.Rows.Count > 0)
                {
                    rutaD1 = Path.Combine(carpeta, "XD_CoducDemNiveles.csv");
                    csv2dt.TableToFile(dtXDE1, rutaD1, ';', false);
                }
                //centrales hidro
                DataTable dtHidro = eBDA.dtConsultaBD($"{sqlBase} CentralHidro {requisito} {orden} CodElemento", true);
                // Renames the source columns in camNuevo4 to the output names in camAntiguo4, as
                // with demands.
                string[] camAntiguo4 = new string[] {"CaudalMaximo", "Rendimiento", "CodEmbalsePie", "CotaMinimaTurbinado",
                                                     "SaltoBrutoCotaBase","CaudalMinimoTurbinado","Prioridad","ReglaOperacionID"};
                string[] camNuevo4 = new string[] { "pQMax", "pCoefEnergia", "pCodEmbalsePie", "pCMinTurb","PSBCBC",
                                                    "pQMinTurb","gtNPrioridad","gtIndAlarma" };
                cambiaNombresEnDT(ref dtHidro, camNuevo4, camAntiguo4);
                string[] s4 = new string[] { "EsPieDePresa", "DefCaudalObjetivo", "TipoCaudalObjetivo" };
                string[] t4 = new string[] { "System.Boolean", "System.Boolean", "System.Int32" };
                completaDT(ref dtHidro, s4, t4);
                // Both flows are scaled and divided by 30.4. Rendimiento is divided by 0.0027222,
                // so 0.27222 becomes 100. EsPieDePresa is true only when CodEmbalsePie is
                // positive.
                foreach (DataRow row in dtHidro.Rows)
                {
                    row["CaudalMaximo"] = Val_Dec(row["CaudalMaximo"])* hm3diaam3s/30.4;//Era en Mmes
                    row["Rendimiento"] = Val_Dec(row["Rendimiento"])/0.0027222;//multiplica por qmax: MWh/Hm3= kWh/m3
                    row["CaudalMinimoTurbinado"] = Val_Dec(row["CaudalMinimoTurbinado"])* hm3diaam3s/30.4;//Era en Mmes
                    int cemb = Val_int(row["CodEmbalsePie"]);
                    if (cemb > 0)
                        row["EsPieDePresa"] = true;
                    else row["EsPieDePresa"] = false;
                    int cod = Val_int(row["CodElemento"]);
                    // A turbine target series (211) with a month above 0.0001 is flagged, and only
                    // then is the rule translated through hashIENueva. Target rows that are all at
                    // or below the threshold are deleted.
                    var rowsobjetivo1 = dtSerie.Select("CodElemento=" + cod.ToString() + " and TipoDato=211");
                    bool caudalobjetivo = false;
                    foreach (DataRow r1 in rowsobjetivo1)
                    {
                        double caudalotar = double.Parse(r1["Valor"].ToString());
                        if (caudalotar > 0.0001) caudalobjetivo = true;
                    }
                    if (caudalobjetivo)
                    {
                        row["DefCaudalObjetivo"] = true;
                        row["TipoCaudalObjetivo"] = 2;
                        //regla operación
                        int n = Val_int(row["ReglaOperacionID"]);
                        if (n > 0)
                        {//elemento de restriccion
                            row["ReglaOperacionID"] = hashIENueva[n];
                        }
                    }
                    else
                    {
                        foreach (DataRow r1 in rowsobjetivo1)
                        {
                            dtSerie.Rows.Remove(r1);
                        }
                    }
                }
                //escribe hidro
                string rutaD2 = Path.Combine(carpeta, "XDCentralHidro.csv");
                csv2dt.TableToFile(dtHidro, rutaD2, ';', false);
                string rutaD3 = Path.Combine(carpeta, "XDAportacion.csv");
                // Written only now because the aquifer stage appended recharge-conduit rows to
                // dt_Aportacion.
                csv2dt.TableToFile(dt_Aportacion, rutaD3, ';', false);
                //MAPA
                //creación de puntos aquatool
                //hasta ahora no se crean arcos por los embalses: esto implica agregar
                //primero los embalses con Z=0;Trazado=0
                //luego el resto x2 pues los arcos necesitan dos nodos
                //finalmente los puentes
                try
                {
                    //datos mapa
                    DataTable dtGisElemento = eBDA.dtConsultaBD($"{sqlBase} GIS_Elementos {requisito} {orden} CodElemento", true);//leo 1
                    // All map work is inside one try. Any error there, including the deliberate
                    // one for missing map data, is replaced by a single geometry error that the
                    // outer handler then wraps again.
                    DataTable dtGisPuntos = eBDA.dtConsultaBD($"{sqlBase} GIS_Puntos {requisito} {orden} CodElemento", true);//leo 2
                    if (dtGisElemento == null || dtGisElemento.Rows.Count<1) throw new Exception("Sin datos del mapa. Verifique que el modelo ha sido guardado con la última versión de AQUATOOL+");
                    //
                    //puentes:que pasa luego al importar
                    var puente = dtElementos.Select("CodTipoElem=23");
                    // Each type-23 recharge conduit is placed 50 units left of and 50 above its
                    // destination node. Its two-point trace runs from that spot (Orden 1) to the
                    // destination's own position (Orden 2).
                    foreach (var p in puente)
                    {
                        int nudo = Val_int(p["NudoDestino"]);
                        var pos = dtGisElemento.Select("CodElemento=" + nudo.ToString())[0];
                        double x = Val_Dec(pos["X"]) - 50;
                        double y = Val_Dec(pos["Y"]) + 50;
                        var row1 = dtGisElemento.NewRow();
                        row1["CodElemento"] =p["CodElemento"];
                        row1["X"] = x;
                        row1["Y"] =y;
                        row1["Color"] = -1;
                        dtGisElemento.Rows.Add(row1);
                        dtGisElemento.AcceptChanges();
                        row1= dtGisPuntos.NewRow();
                        row1["CodElemento"] = p["CodElemento"];
                        row1["X"] = x ;
                        row1["Y"] = y ;
                        row1["Orden"] = 1;
                        //
                        dtGisPuntos.Rows.Add(row1);
                        row1= dtGisPuntos.NewRow();
                        row1["CodElemento"] = p["CodElemento"];
                        row1["X"] = x+50;
                        row1["Y"] = y-50;
                        row1["Orden"] = 2;
                        dtGisPuntos.Rows.Add(row1);
                    }
                    //conducciones de bombeo
                    var emb = dtElementos.Select("CodTipoElem=61");
                    // Type-61 pumping conduits are placed midway between origin and destination,
                    // with a trace from origin (Orden 1) to destination (Orden 2). Both nodes must
                    // already have a map row, or the Select indexer throws.
                    foreach (var p in emb)
                    {
                        int nudoOrigen = Val_int(p["NudoOrigen"]);
                        var pos1 = dtElementos.Select($"CodElemento={nudoOrigen}")[0];
                        nudoOrigen = Val_int(pos1["CodElemento"]);
                        var pos = dtGisElemento.Select($"CodElemento={nudoOrigen}")[0];
                        double xO = Val_Dec(pos["X"]);
                        double yO = Val_Dec(pos["Y"]);
                        int nudoDestino= Val_int(p["NudoDestino"]);
                        var pos2 = dtElementos.Select($"CodElemento={nudoDestino}")[0];
                        nudoDestino = Val_int(pos2["CodElemento"]);
                        var pos3 = dtGisElemento.Select($"CodElemento={nudoDestino}")[0];
                        double xD = Val_Dec(pos3["X"]);
                        double yD = Val_Dec(pos3["Y"]);
                        //
                        var row1 = dtGisElemento.NewRow();
                        row1["CodElemento"] = p["CodElemento"];
                        row1["X"] = (xO+xD)/2;
                        row1["Y"] =(yO+yD)/2;
                        row1["Color"] = -1;
                        dtGisElemento.Rows.Add(row1);
                        //trazado 1 y 2 origen y destino
                        row1= dtGisPuntos.NewRow();
                        row1["CodElemento"] = p["CodElemento"];
                        row1["X"] = xO;
                        row1["Y"] = yO;
                        row1["Orden"] = 1;
                        dtGisPuntos.Rows.Add(row1);
                        row1= dtGisPuntos.NewRow();
                        row1["CodElemento"] = p["CodElemento"];
                        row1["X"] = xD;
                        row1["Y"] = yD;
                        row1["Orden"] = 2;
                        dtGisPuntos.Rows.Add(row1);
                    }
                    //embalses
                    var embs = dtElementos.Select("CodTipoElem=80");
                    // For each type-80 element, a pivot point is inserted after the Trazado 1
                    // points, at an Orden equal to their count, and the Trazado 2 points are
                    // shifted after it. With three trace-1 points, the pivot gets Orden 3, n
                    // becomes 4, and trace-2 points 1 and 2 become 5 and 6.
                    foreach (var emb1 in embs)
                    {
                        int codemb = Val_int(emb1["CodElemento"]);
                        var pos = dtGisElemento.Select($"CodElemento={codemb}")[0];
                        var puntosex = dtGisPuntos.Select($"CodElemento={codemb} and Trazado=1");
                        int n = (from row in puntosex select row).Count();//número de puntos en la tabla a sumar
                        var row1 = dtGisPuntos.NewRow();
                        row1["CodElemento"] = codemb;//da igual, el pivote no se incluye en la tabla al importar
                        row1["X"] =pos["X"];//no importa
                        row1["Y"] = pos["Y"];//no importa
                        row1["Orden"] = n++;
                        dtGisPuntos.Rows.Add(row1);
                        puntosex = dtGisPuntos.Select($"CodElemento={codemb} and Trazado=2");
                        foreach (var puntoex in puntosex)
                            puntoex["Orden"] = Val_int(puntoex["Orden"]) + n;//se pasan al final
                    }
                    //Espejo del mapa en Lat-Lng
                    string[] colsGps = { "Lat", "Lng" };
                    string[] typesGps = { "System.Decimal", "System.Decimal" };
                    completaDT(ref dtGisElemento, colsGps, typesGps);
                    //para q se cree el mapa en las coordenadas lat lng
                    int n1 = dtGisElemento.Rows.Count-1;
                    // Walks the rows from the end so that removing a row does not shift the ones
                    // still to be visited. Rows whose code matches no element are dropped; the
                    // rest get Lat and Lng. The (double) casts require X and Y to be stored as
                    // doubles.
                    while (n1 >=0)
                    {
                        var row = dtGisElemento.Rows[n1];
                        //ver si es un nudo, embalse o puente: quito lo que no sea nada
                        int codemb = Val_int(row["CodElemento"]);
                        var n = (from elem in dtElementos.Select($"CodElemento={codemb}")
                                 select elem).Any();
                        if (!n)
                        {
                            dtGisElemento.Rows.Remove(row);
                            n1--;
                            continue;
                        }

                        //para convertir a long lat, se calcula aproximadamente la latitud y longitud, restando al Xo y Yo los metros a tal escala
                        double x = (double)row["X"]*factorX + deltaX;
                        double y = (double)row["Y"]* factorY + deltaY;
                        row["Lat"] =Math.Round(y,6);
                        row["Lng"] =Math.Round(x,6);
                        dtGisElemento.AcceptChanges();
                        n1--;
                    }
                    //borra campos mapa
                    string[] campos = { "X", "Y","NombrePosX","NombrePosY","TextoGiro","NombreTamanyo","Tamanyo","VerNombre","ColorLinea","EtiquetaMovida", "NomTamRelativo", "CodEscenario" };
                    borraCamposEnDT(ref dtGisElemento, campos);//borra campos inútiles
                    //WRITE EL XDGISELEMENTOS Y PARA LOS PUNTOS REPITO EN CADA ELEMENTOS
                    string rutaMapa = Path.Combine(carpeta, "GIS_Elementos.csv");
                    csv2dt.TableToFile(dtGisElemento, rutaMapa, ';', false);
                    //pasa a lat long los puntos y escribe el fichero
                    completaDT(ref dtGisPuntos, colsGps, typesGps);
                    // Trace points are converted with the same linear map as the elements, after
                    // which their planar columns and Trazado are dropped.
                    foreach (DataRow row in dtGisPuntos.Rows)
                    {
                        double xx = (double)row["X"]* factorX+ deltaX;
                        double yy = (double)row["Y"]* factorY + deltaY;
                        row["Lat"] = Math.Round(yy,6);
                        row["Lng"] = Math.Round(xx,6);
                        dtGisPuntos.AcceptChanges();
                    }
                    //
                    string[] campos1 = { "X", "Y", "Trazado", "CodEscenario" };
                    borraCamposEnDT(ref dtGisPuntos, campos1);//borra campos inútiles
                                                            //WRITE EL XDGISELEMENTOS Y PARA LOS PUNTOS REPITO EN CADA ELEMENTOS
                    rutaMapa = Path.Combine(carpeta, "GIS_Puntos.csv");
                    csv2dt.TableToFile(dtGisPuntos, rutaMapa, ';', false);
                }
                catch { throw new Exception("error en datos de geometría"); }
                string rutaMapa2 = Path.Combine(carpeta, "XDElementos.csv");
                // Written after the map step, which needed the complete element list, including
                // every generated element.
                csv2dt.TableToFile(dtElementos, rutaMapa2, ';', false);

                //COPIA DE LAS SERIES //temporal
                //inicializa CI
                if (calidad)
                {
                    // Quality tables are produced only when the quality flag is set. Several of
                    // them also add rows to dtSC (types 502, 503 and 504) or to dtSerie (505), so
                    // this block must run before the series files are written.
                    EscribeArchivoCoeficientesCalidad(anyo,carpeta);//pto 1
                    //copia estado ini
                    DataTable dt2 = eBDA.dtConsultaBD($"SELECT * FROM MC_DatosGenerales WHERE (CodEscenario={iEscenario});", true);
                    //copia parámetros contaminantes
                    DataTable dt3 = eBDA.dtConsultaBD($"SELECT * FROM MCDatosGeneralesContaminantes WHERE (CodEscenario={iEscenario});", true);
                    EscribeArchivoDatosGeneralesContaminantes(dt2,dt3, carpeta);//pto2
                                                                 //Q_Q_arb
                    DataTable dtQArb = eBDA.dtConsultaBD($"{sqlBase} MC_ctmt1orden {requisito} {orden} gtCodOrigen", true);
                    string[] camAntiguo5 = new string[] {"CodElemento", "CodContaminante", "CteDegr", "VelocSed"};
                    string[] camNuevo5 = new string[] { "gtCodOrigen", "codCtte", "ctteDegradacion", "velocSediment"};
                    // Source columns gtCodOrigen, codCtte, ctteDegradacion and velocSediment
                    // become CodElemento, CodContaminante, CteDegr and VelocSed.
                    cambiaNombresEnDT(ref dtQArb, camNuevo5, camAntiguo5);
                    string rutaCal1 = Path.Combine(carpeta, "Q_Arb.csv");
                    csv2dt.TableToFile(dtQArb, rutaCal1, ';', false);
                    //Q_Termica
                    DataTable dtTermica = eBDA.dtConsultaBD($"{sqlBase} MC_Temperatura {requisito} {orden} gtCodOrigen", true);
                    string[] colsTm = { "CodElemento", "TempBase", "CodCurva" };
                    string[] tipoTm = { "System.Int32", "System.Single", "System.Int32" };
                    DataTable dt_termica = nuevaDT(colsTm, tipoTm);
                    // Elements of type 12 count as reservoirs. A reservoir's temperature row is
                    // kept only when EpiHipolimnion is true, and any other element's row is always
                    // kept. Each kept row records the base temperature and the curve number.
                    var dtEmb = eBDA.dtConsultaBD($"{sqlBase} TAuxEscElem {requisito} and CodTipoElem=12 {orden} CodElemento", true);
                    foreach (DataRow row in dtTermica.Rows)
                    {
                        int cod = Val_int(row["gtCodOrigen"]);
                        var rows = dtEmb.Select($"CodElemento={cod}");
                        bool emb = false;
                        if (rows.Count()>0)
                        {
                            bool hipo=(bool)row["EpiHipolimnion"];//si es embalse si es hipo puede estar M en el fichero de curvas
                            if (hipo) emb = true;
                        }
                        else emb= true;//no es embalse no mina
                        if(emb)
                        {
                            DataRow row2= dt_termica.NewRow();
                            row2["CodElemento"] = cod;
                            row2["TempBase"] = row["tempBase"];
                            row2["CodCurva"] = row["numeroCurva"];
                            dt_termica.Rows.Add(row2);
                        }
                    }
                    //curvas
                    string[] colsTC = { "CodCurva", "NomCurva", "Fuente" };
                    string[] tipoTC = { "System.Int32", "System.String", "System.Int32" };
                    DataTable dtCurvas = nuevaDT(colsTC, tipoTC);
                    colsTC = new string[] { "CodCurva", "Mes", "Valor" };
                    tipoTC = new string[] { "System.Int32", "System.Int32", "System.Int32" };
                    DataTable dtMensuales = nuevaDT(colsTC, tipoTC);
                    string[] meses = { "ene", "feb", "mar", "abr", "may", "jun", "jul", "ago", "sep", "oct", "nov", "dic" };
                    // For each modulation curve, twelve monthly factors are read from the columns
                    // ene to dic. For every kept temperature row using that curve, a type-505 row
                    // is added to dtSerie with the factor times the base temperature, so a factor
                    // of 1.1 and a base of 12 give 13.2.
                    DataTable dtModulaciones = eBDA.dtConsultaBD($"{sqlBase} MC_CurvasModulacion {requisito} {orden} id", true);
                    foreach (DataRow row in dtModulaciones.Rows)
                    {
                        int cod = Val_int(row["id"]);
                        string nombre = row["NomCurva"].ToString();
                        DataRow newrow = dtCurvas.NewRow();
                        newrow["CodCurva"] = cod;
                        newrow["NomCurva"] = nombre;
                        newrow["Fuente"] = 2; //de tablas temporales en BDA: no es gestescal ni aqtplus
                        dtCurvas.Rows.Add(newrow);
                        //
                        for (int i = 0; i < 12; i++)
                        {
                            DataRow newMensual = dtMensuales.NewRow();
                            newMensual["CodCurva"] = cod;
                            newMensual["Mes"] = i + 1;
                            double dec = Val_Dec(row[meses[i]]);
                            newMensual["Valor"] = dec;
                            dtMensuales.Rows.Add(newMensual);
                            DataRow[] rowst = dt_termica.Select($"CodCurva={cod}");//son las de termica donde se acumula la modulación
                            //expsión curva modulación temperatura en las conducciones-embalses 
                            foreach (DataRow rowt in rowst)
                            {//Temperatura en las conducciones-embalses 
                                int nud = Val_int(rowt["CodElemento"]);
                                DataRow rowt2 = dtSerie.NewRow();
                                rowt2["CodElemento"] = nud;
                                rowt2["Mes"] = i + 1;
                                rowt2["Valor"] = dec * Val_Dec(rowt["TempBase"]);
                                rowt2["TipoDato"] = 505; //curva mensual
                                rowt2["Cod2TipoDato"] = 1;/// el código de la curva se cambia por elemento;
                                dtSerie.Rows.Add(rowt2);
                            }
                        }
                    }
                    //escritura 
                    string rutaCMod = Path.Combine(carpeta, "Q_XdCurvasModulacion.csv");
                    rutaCMod = Path.Combine(carpeta, "Q_XdCurvasMensual.csv");

                    //Conducciones
                    DataTable dtQCond = eBDA.dtConsultaBD($"{sqlBase} MC_DGConducciones {requisito} {orden} gtCodOrigen", true);
                    string[] camQ = {"CodElemento", "Simulacion", "ResultParciales", "Dispersion", "Longitud", "DifCalculo", "TipoHidraulico",
                                    "CoefteVeloc_Manning", "ExpVeloc_Ancho", "CoefteCalado_PteSolera", "ExpCalado_PteLateral",
                                    "SimulaContaminacionDifusa"};
                    string[] camAnt = new string[] { "gtCodOrigen", "seSimula", "resultParciales", "dispersion", "longitud", "difCalculo", "FormHidraul","coefHidraul","anchoExpHidraul","pteSoCoefHidaul","pteTrExpHidraul", "SimulaContDifusa" };
                    // This rename runs from the source names in camAnt to the output names in
                    // camQ, the opposite argument order from the neighbouring calls.
                    cambiaNombresEnDT(ref dtQCond, camAnt, camQ);
                    //tipo de temp: base siempre
                    //por defecto en el AQT la curva es base0 no usa modulación -->2
                    string[] camr = new string[] { "TipoTemperatura", "TipoContaminacionDifusa" };
                    string[] tr = new string[] { "System.Int32", "System.Int32" };
                    completaDT(ref dtQCond, camr, tr);
                    // TipoTemperatura is always 2, and TipoContaminacionDifusa is 1 when the
                    // diffuse flag is set. Simulacion is replaced by true when the stored value is
                    // 0 or empty, and by false when it is above 0.
                    foreach (DataRow row in dtQCond.Rows)
                    {
                        row["TipoTemperatura"] = 2;
                        if ((bool) row["SimulaContaminacionDifusa"]) row["TipoContaminacionDifusa"] = 1;
                        var b =Val_int(row["Simulacion"]);
                        bool bb = true;
                        if (b > 0) bb = false;
                        row["Simulacion"] = bb;
                    };
                    //Difusa
                    string rutaCalidad = Path.Combine(carpeta, "Q_Conducc.csv");
                    csv2dt.TableToFile(dtQCond, rutaCalidad, ';', false);
                    var dt4 = eBDA.dtConsultaBD($"{sqlBase} MC_TAuxCargaContDifusa {requisito} {orden} codOrigen", true);
                    string[] camdAntiguo6 = new string[] {"CodElemento", "CodContaminante","CargaContaminante"};
                    string[] camdNuevo6 = new string[] {"codOrigen", "TipoContam", "carga"};
                    cambiaNombresEnDT(ref dt4, camdNuevo6, camdAntiguo6);
                    // A diffuse load is divided by the conduit length when that conduit has a
                    // positive length, so a load of 10 over a length of 4 gives 2.5. Each load is
                    // also added to dtSC as type 504, with the pollutant as sub-code; loads of
                    // elements without a conduit row go in unchanged.
                    foreach (DataRow row in dt4.Rows)
                    {
                        double c = Val_Dec(row["CargaContaminante"]);
                        int nod = Val_int(row["CodElemento"]);
                        var rows = dtQCond.Select($"CodElemento={nod}");
                        if (rows.Length > 0)
                        {
                            var l = Val_Dec(rows[0]["Longitud"]);
                            if (l > 0) c /= l;//longitud en hm
                            row["CargaContaminante"] = c;
                        }
                        var row1 = dtSC.NewRow();
                        row1["CodElemento"] = nod;
                        row1["TipoDato"] = 504;
                        row1["Cod2TipoDato"] = row["CodContaminante"];
                        row1["Valor"] = c;
                        dtSC.Rows.Add(row1);
                    }
                    string rutaDifu = Path.Combine(carpeta, "Q_Difu.csv");

                    //Q_Embalses
                    var dt5 = eBDA.dtConsultaBD($"{sqlBase} MC_DGEmbalses {requisito} {orden} gtCodOrigen", true);
                    string[] camAnt1 = new string[] { "gtCodOrigen", "resParciales" };
                    string[] camNuevo1 = new string[] { "CodElemento", "ResultParciales" };
                    cambiaNombresEnDT(ref dt5, camAnt1, camNuevo1);
                    string[] camr1 = new string[] { "TipoTemperatura", "TipoFlujoSedimentos", "TipoConcentracionesIniciales" };
                    string[] tr1 = new string[] { "System.Int32", "System.Int32", "System.Int32" };
                    // Every reservoir is given temperature type 2, sediment flux type 1 and
                    // initial concentration type 1.
                    completaDT(ref dt5, camr1, tr1);
                    //valores predefinidos
                    foreach (DataRow row in dt5.Rows)
                    {//siempre tipo 2 en cuanto a temperatura
                        //flujo de sedimentos predet
                        row["TipoTemperatura"] = 2;
                        row["TipoFlujoSedimentos"] = 1;
                        row["TipoConcentracionesIniciales"] = 1;
                    }
                    string rutaEmb = Path.Combine(carpeta, "Q_Emb.csv");
                    csv2dt.TableToFile(dt5, rutaEmb, ';', false);
                    //Condiciones iniciales
                    var dtCIni = eBDA.dtConsultaBD($"{sqlBase} MC_CondInicial {requisito} {orden} codOrigen", true);
                    string[] camAntiguoCI = new string[] { "CodElemento", "CodContaminante","Concentracion"};
                    string[] camNuevo = new string[] { "codOrigen", "TipoContam", "carga1" };
                    cambiaNombresEnDT(ref dtCIni, camNuevo, camAntiguoCI);
                    rutaCalidad = Path.Combine(carpeta, "Q_CondInicial.csv");
                    // Each initial concentration becomes a type-502 constant in dtSC, with the
                    // pollutant code as sub-code.
                    foreach (DataRow row in dtCIni.Rows)
                    {
                        var row1 = dtSC.NewRow();
                        row1["CodElemento"] = row["CodElemento"];
                        row1["TipoDato"] = 502;
                        row1["Cod2TipoDato"] = row["CodContaminante"];
                        row1["Valor"] = row["Concentracion"];
                        dtSC.Rows.Add(row1);
                    }
                    //OxigenoDissuelto
                    var dt10 = eBDA.dtConsultaBD($"{sqlBase} MC_OxigenoDisuelto {requisito} {orden} gtCodOrigen", true);
                    string[] camdAntiguo = new string[] {"CodElemento", "Ka","Kd","Vsd","Knorg","VsNorg","Knh4","Kno3" };
                    string[] camdNuevo = new string[] { "gtCodOrigen", "ctteReairKA", "ctteDegrMatOrgKd", "ctteSedimMatOrgVsd",
                                                        "ctteDegrNitOrgKnoa", "VelSedimNitOrg", "ctteNitrifAmo", "ctteDesnitrif" };
                    // Source constant names such as ctteReairKA and ctteDesnitrif become the short
                    // output names Ka and Kno3, matched by position.
                    cambiaNombresEnDT(ref dt10, camdNuevo, camdAntiguo);
                    rutaCalidad = Path.Combine(carpeta, "Q_OD.csv");
                    csv2dt.TableToFile(dt10, rutaCalidad, ';', false);
                    //Depu
                    var dt11 = eBDA.dtConsultaBD($"{sqlBase} MC_Depuracion {requisito} {orden} codOrigen", true);
                    string[] cd = new string[] { "CodElemento", "CodContaminante", "DefDepuracion", "TipoDatoDepuracion"};
                    string[] td = new string[] { "System.Int32", "System.Int32", "System.Boolean", "System.Int32"};
                    var dt12 = nuevaDT(cd, td);
                    // Only a non-negative outlet concentration defines treatment. Each such row
                    // adds a treatment flag row with data type 1 and a type-503 constant; negative
                    // values add nothing.
                    foreach (DataRow row in dt11.Rows)
                    {
                        int nod = Val_int(row["codOrigen"]);
                        int cod = Val_int(row["TipoContam"]);
                        double d = Val_Dec(row["concSalida"]);
                        if (d>=0)
                        {
                            DataRow newrow = dt12.NewRow();
                            newrow["CodElemento"] = nod;
                            newrow["CodContaminante"] = cod;
                            newrow["DefDepuracion"] = true;
                            newrow["TipoDatoDepuracion"] = 1;// TM503-508 CodCtte son las concentraciones de salida
                            dt12.Rows.Add(newrow);
                            //
                            var row2 = dtSC.NewRow();
                            row2["CodElemento"] = row["codOrigen"];
                            row2["TipoDato"] = 503;// TM503-508 CodCtte son las concentraciones de salida
                            row2["Cod2TipoDato"] = row["TipoContam"];
                            row2["Valor"] = row["concSalida"];
                            dtSC.Rows.Add(row2);
                        }
                    }
                    string rutaDepu = Path.Combine(carpeta, "Q_Depu.csv");
                    csv2dt.TableToFile(dt12, rutaDepu, ';', false);
                    //por último escribe el fichero de apartaciones con los escenarios de calidad
                    var dt13 = eBDA.dtConsultaBD($"{sqlBase} Aportacion {requisito} {orden} CodElemento", true);

                    string[] camAn = new string[] { "Fuente" };
                    string[] camd = new string[] { "FuenteDatosCalidad" };
                    cambiaNombresEnDT(ref dt13, camd, camAn);
                    // FuenteDatosCalidad is renamed to Fuente, then 2 becomes 6 and 1 becomes 2.
                    // The order of the two checks matters: testing for 1 first would turn it into
                    // 2 and then into 6.
                    foreach (DataRow row in dt13.Rows)
                    {
                        int t = Val_int(row["Fuente"]);
                        if (t==2) t=6;//de TF_DatosGestion a GestEscal
                        if (t==1) t=2;//de TF_DatosCalidad a CalidadCalc
                        row["Fuente"] =t;
                    }
                    string rutaAport = Path.Combine(carpeta, "Q_Apo.csv");
                    csv2dt.TableToFile(dt13, rutaAport, ';', false);
                }

                //escritura de series de elementos en formato xdseriesmensualmedio
                int[] codseriesanuales = new int[29] //identifica las series anuales (no pasa de mensual medio)
                 {  101,103,151,201,
                    501,502,503,504,505,506,507,
                    1100,1101,1102,1103,1104,1105,1106,1107,1108,1109,1110,1111,1112,1113,1114,1115,1116,1117
                 };
                // codseriesanuales lists the data types whose values pass through the final
                // conversion unchanged; every other type is treated as a monthly total and
                // converted.
                string[] cols2 = new string[] { "CodElemento", "TipoDato", "Cod2TipoDato", "Mes", "Valor" };
                string[] type2 = new string[] { "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Double" };
                DataTable dtFinalSeries = nuevaDT(cols2, type2);
                foreach(DataRow rs in dtSerie.Rows)
                {
                    DataRow rs1 = dtFinalSeries.NewRow();
                    double da = Val_Dec(rs["Valor"]);
                    double dain;
                    int t = Val_int(rs["TipoDato"]);
                    int m = Val_int(rs["Mes"]);
                    // Types 124 and 215 are divided by the days of their month. Other types not in
                    // the list are scaled by hm3diaam3s and divided by the days, so type 202 with
                    // 31 in month 1 gives 11.5741. Mes must lie between 0 and 12, and results are
                    // rounded to four decimals in both dtSerie and the copy.
                    if (codseriesanuales.Contains(t)) dain = da;//no son mensuales, pero se cuelan en las series
                    else
                      if (t == 124) dain = da / diasmes[m];//evaporación mes(mmdia)
                    else
                     if (t == 215) dain = da / diasmes[m]; //recarga
                    else
                     dain = da*hm3diaam3s/ diasmes[m];//de hm3/mes aprox mensual
                    rs["Valor"] = Math.Round(dain,4);
                    //copia 214 en 216
                    if(t==214) rs["TipoDato"] = 216;////bombeos se permite que metan los que quieran
                    // Type 214 is renamed 216 before this check. Types above 1000 become 501 with
                    // the remainder as sub-code, so 1003 becomes 501 with sub-code 3.
                    if (t > 1000)
                    {
                        rs["TipoDato"] = 501;
                        rs["Cod2TipoDato"] = t-1000;
                    }
                    rs1["CodElemento"] = Val_int(rs["CodElemento"]);
                    rs1["TipoDato"] = Val_int(rs["TipoDato"]);
                    rs1["Cod2TipoDato"] = rs["Cod2TipoDato"];
                    rs1["Mes"] = Val_int(rs["Mes"]);
                    rs1["Valor"] = Math.Round(dain,4);
                    dtFinalSeries.Rows.Add(rs1);
                }
                string rutaDSM = Path.Combine(carpeta, "XDSeriesMensualMedio.csv");
                csv2dt.TableToFile(dtFinalSeries, rutaDSM, ';', false);
                //
                rutaDSM = Path.Combine(carpeta, "XDSeriesTiempo.csv");
                csv2dt.TableToFile(dtST, rutaDSM, ';', false);
                //si el número de años es muy alto conviene poner una serie temporal mensual similar
                //(la que se lea en el openmi-etc se lleva las bases de datos manda)
                if (dtXDEscenario.Rows[0]["CodTiempo"].ToString()=="0")
                {
                    // For monthly runs the same dated table is also written under a second file
                    // name.
                    rutaDSM = Path.Combine(carpeta, "XDSeriesMensualTemporal.csv");
                    csv2dt.TableToFile(dtST, rutaDSM, ';', false);
                }
                //serie ctte
                rutaDSM = Path.Combine(carpeta, "XDSeriesCttes.csv");
                csv2dt.TableToFile(dtSC, rutaDSM, ';', false);
                //
                //escritura de datos históricos opcional (calibración de aqt-desis)
                //descodifica las fechas y las coge si no es qmin
                if (EscribeSeriesHistoricas && dtXDEscenario.Rows[0]["CodTiempo"].ToString() == "0")
                {
                    // Rows whose Annio and Paso form a valid date get that date in Fecha, and
                    // dated rows of any type other than 202 are removed. Rows without a valid year
                    // and month stay. Afterwards the year, step, type and sub-code columns are
                    // dropped and CodElemento becomes CodDato, all in dtST itself.
                    List<DataRow> borrarg = new List<DataRow>();
                    foreach (DataRow row in dtST.Rows)
                    {
                        int aes = Val_int(row["Annio"]);
                        int mes = Val_int(row["Paso"]);
                        try
                        {
                            DateTime it = new DateTime(aes, mes, 1);
                            row["Fecha"] = it;
                            if (Val_int(row["TipoDato"]) != 202) borrarg.Add(row);

                        }
                        catch (Exception) { }
                    }
                    foreach(DataRow row1 in borrarg) dtST.Rows.Remove(row1);
                    //se eliminan los datos no útiles
                    string[] camposBorrar = new string[] { "Paso", "TipoDato", "Annio", "Cod2TipoDato" };
                    borraCamposEnDT(ref dtST, camposBorrar);//borra campos inútiles
                                                                 //CodElemento---->CodDato
                    string[] c7 = new string[] { "CodElemento" };
                    string[] n7 = new string[] { "CodDato" };
                    cambiaNombresEnDT(ref dtST, c7, n7);
                    //
                    rutaDSM = Path.Combine(carpeta, "S_DatosHistoricos.csv");
                    csv2dt.TableToFile(dtST, rutaDSM, ';', false);
                    //los nombres de las series en la descripción
                    string[] c8 = new string[] { "CodDato", "Nombre", "Descriptor" };
                    string[] n8 = new string[] { "System.Int32", "System.String", "System.String" };
                    DataTable dtSB = nuevaDT(c8, n8);
                    foreach (DataRow rd in dtElementos.Rows)
                    {
                        // Every type-20 element gets a historical-series descriptor whose code is
                        // the element code.
                        if (Val_int(rd["CodTipoElem"]) == 20)
                        {
                            DataRow rd1 = dtSB.NewRow();
                            rd1["CodDato"] = rd["CodElemento"];
                            rd1["Nombre"] = rd["NomElem"];
                            rd1["Descriptor"] = $"Aportación en {rd["NomElem"]}";
                            dtSB.Rows.Add(rd1);
                        }
                    }
                    rutaDSM = Path.Combine(carpeta, "S_DatosHistoricosId.csv");
                    csv2dt.TableToFile(dtSB, rutaDSM, ';', false);
                    ///modelo generación de series 
                    string[] c2a = new string[] { "CodElemento", "TipoValor","Id2Dato","OpcionTipoModelo","Id2Modelo" };
                    string[] n2a = new string[] { "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Int32" };
                    DataTable dtgenS = nuevaDT(c2a, n2a);
                    c2a = new string[] { "CodElemento", "TipoValor", "Id2Dato", "CodDato", "FactorCorrector" };
                    n2a = new string[] { "System.Int32", "System.Int32", "System.Int32", "System.Int32", "System.Decimal" };
                    DataTable dtfactore = nuevaDT(c2a, n2a);
                    foreach (DataRow rhs in dtSB.Rows)
                    {
                        // Every listed inflow element gets a generation-model row with value type
                        // 202 and option 1, plus a correction-factor row of 1.0 whose CodDato is
                        // its own code, set by the chained assignment.
                        DataRow rgen = dtgenS.NewRow();
                        rgen["CodElemento"] = rhs["CodDato"];
                        rgen["TipoValor"] = 202;
                        rgen["OpcionTipoModelo"] = 1;
                        dtgenS.Rows.Add(rgen);
                        DataRow dtf = dtfactore.NewRow();
                        dtf["CodElemento"] = dtf["CodDato"]= rhs["CodDato"];
                        dtf["TipoValor"] = 202;
                        dtf["FactorCorrector"] = 1.0;
                        dtfactore.Rows.Add(dtf);
                    }
                    //
                    rutaDSM = Path.Combine(carpeta, @"S_ModeloGeneracionSeries.csv");
                    csv2dt.TableToFile(dtgenS, rutaDSM, ';', false);
                    //
                    rutaDSM = Path.Combine(carpeta, @"S_DatosHistoricosElementos.csv");
                    csv2dt.TableToFile(dtfactore, rutaDSM, ';', false);
                }

                //riesgo
                if (simulacion)
                {
                    // The risk statistics table is copied unchanged when the simulation flag is
                    // set.
                    var dsim1 = eBDA.dtConsultaBD(sqlBase + " RK_Estadisticas " + requisito, true);
                    string rsim1 = Path.Combine(carpeta, "RK_Estadisticas.csv");
                    csv2dt.TableToFile(dsim1, rsim1, ';', false);

                }

                // The database is closed here on success and in the catch on failure.
                eBDA.cerrarBDA();
            }
            catch (Exception ex)
            {
                // The culture is restored before rethrowing. The new message embeds ex.ToString(),
                // so inner messages and stack traces are carried along.
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
                if (eBDA != null && eBDA.Abierto) eBDA.cerrarBDA();
                throw new Exception("Error en el proceso de importar datos Aquatool+ \n " + ex.ToString());
            }
            //vuelve a la cultura anterior
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
            //
        }

        /// <summary>
        /// Tolerant comparison: values closer than 0.0001 count as equal, so 5 and 5.00005 are
        /// equal while 5 and 5.0002 differ.
        /// </summary>
        private bool sonDistintos(double v1, double v2)
        {
            double epsilon = 0.0001;
            if (Math.Abs(v1 - v2)<epsilon) return false;
            return true;
        }

        /// <summary>
        /// Builds an empty table from parallel name and type arrays. The type names are resolved by
        /// Type.GetType, so they must be full names such as System.Int32, and tipo needs at least
        /// as many entries as nombre.
        /// </summary>
        private DataTable nuevaDT(string[] nombre, string[] tipo)
        {
            DataTable dt = new DataTable();
            for (int i = 0; i < nombre.Length; i++)
            {
                DataColumn col = dt.Columns.Add();
                col.ColumnName = nombre[i];
                col.DataType = System.Type.GetType(tipo[i]);
            }
            return dt;
        }
        /// <summary>
        /// Adds only the columns that are not already present. Existing columns keep their data and
        /// their original type, even when that type differs from the one in tipo.
        /// </summary>
        private void completaDT(ref DataTable dt, string[] nombre, string[] tipo)
        {
            for (int i = 0; i < nombre.Length; i++)
            {
                if (!dt.Columns.Contains(nombre[i]))
                {
                    DataColumn col = dt.Columns.Add(nombre[i],System.Type.GetType(tipo[i]));
                    col.ColumnName = nombre[i];

                }
            }
        }
        /// <summary>
        /// Renames by position, so the i-th old name becomes the i-th new name. A missing column,
        /// or a new name already in use, raises an exception that is replaced by a fixed message;
        /// renames completed before the failure stay in effect.
        /// </summary>
        private void cambiaNombresEnDT(ref DataTable dt, string[] nombreAntiguo, string[] nombreNuevo)
        {
            int i = 0;
            foreach (string s in nombreAntiguo)
            {
                try { dt.Columns[s].ColumnName = nombreNuevo[i]; }
                catch (Exception)
                {
                    throw new Exception("Error en la base de datos de Aquatool. Actualice la versión con AQUATOOL+");
                }
                i++;
            }
        }
        /// <summary>
        /// Removes each named column and ignores any name that is missing or already removed, so
        /// the list may repeat names.
        /// </summary>
        private void borraCamposEnDT(ref DataTable dt, string[] CamposBorrar)
        {
            foreach (string s in CamposBorrar)
            {
                try { dt.Columns.Remove(s); } catch { };
            }
        }
        /// <summary>
        /// An empty cell, including DBNull, whose text is empty, gives 0. Any other text must be an
        /// integer under the current culture, or int.Parse throws.
        /// </summary>
        private int Val_int(object celda)
        {
            string s = celda.ToString();
            if (s.Length == 0) return 0;
            return int.Parse(s);
        }
        /// <summary>
        /// Same rule as Val_int but returns a double, so "2.5" gives 2.5 under the invariant
        /// culture that ImportarBDA sets.
        /// </summary>
        private double Val_Dec(object celda)
        {
            string s = celda.ToString();
            if (s.Length == 0) return 0;
            return Double.Parse(s);
        }
        /// <summary>
        /// Text that is empty or cannot be parsed gives the default DateTime instead of throwing.
        /// </summary>
        private DateTime Val_Fecha(object celda)
        {
            string s = celda.ToString();
            try
            {
                return DateTime.Parse(s);
            }
            catch (Exception)
            {
                return new();
            }
        }
        /// <summary>
        /// Accepts comma or dot separators. Spaces are removed, commas become dots, and every dot
        /// except the last is dropped, so the last separator is taken as the decimal point.
        /// "1.234,5" becomes "1.234.5", then "1234.5", which gives 1234.5. Null or unparsable text
        /// gives 0.
        /// </summary>
        public static double SuperVal(string valor)
        {
            try
            {
                string vstr = valor.Trim().Replace(" ", "").Replace(",", ".");
                string[] w = vstr.Split('.');
                if (w.Count() > 1)
                {
                    vstr = string.Join("", (w.Take(w.Count() - 1)).ToArray());
                    vstr = string.Format("{0}.{1}", vstr, w.Last());
                }
                try
                {
                    return Convert.ToDouble(vstr, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        //
        private static void EscribeArchivoCoeficientesCalidad(int anyo_ini, string ruta)
        {
            // Writes Q_Coeficientes.csv with a header and seventeen fixed coefficients keyed 1 to
            // 17; only the last one, the start year, depends on the input. Values are formatted
            // with the current culture, which is the invariant one while ImportarBDA runs.
            Dictionary<int, Coeficiente> coeficientes = new Dictionary<int, Coeficiente>();
            int i = 0;
            i++; coeficientes.Add(i, new Coeficiente("und_q", 1.0, "Cambio unidades de caudal a m3 / s"));
            // 10e+5 is 1,000,000, and it is written as 1000000.
            i++; coeficientes.Add(i, new Coeficiente("und_v", 10e+5, "Cambio de unidades de volumen a m3"));
            i++; coeficientes.Add(i, new Coeficiente("und_disp", 1.0, "Paso de unds Dipsersión"));
            i++; coeficientes.Add(i, new Coeficiente("und_k", 86400.0, "Paso la K arbitraria a 1 / tiempo cálculo"));
            i++; coeficientes.Add(i, new Coeficiente("und_vs", 86400.0, "Paso la Vs arbitraria a 1 / tiempo cálculo"));
            i++; coeficientes.Add(i, new Coeficiente("und_difu", 86400.0, "Cambio en difusa"));
            i++; coeficientes.Add(i, new Coeficiente("alfa", 1.0, "met_numerico"));
            i++; coeficientes.Add(i, new Coeficiente("beta", 0.0, "met_numerico"));
            i++; coeficientes.Add(i, new Coeficiente("kd_1_2", 0.5, "Semisaturación degrad dbo"));
            i++; coeficientes.Add(i, new Coeficiente("knh4_1_2", 0.5, "Semisaturación nitrificación"));
            i++; coeficientes.Add(i, new Coeficiente("kno3_1_2", 0.03, "Semisaturación nitratos"));
            i++; coeficientes.Add(i, new Coeficiente("r_nh4_od", 4.57, "Consumo de od al nitrificar"));
            i++; coeficientes.Add(i, new Coeficiente("op_res_rsk", 0.0, "Opcion resultados de riesgo"));
            i++; coeficientes.Add(i, new Coeficiente("op_res_par", 1.0, "Opción resultados parciales"));
            i++; coeficientes.Add(i, new Coeficiente("op_res_grl", 1.0, "Opción resultados generales"));
            i++; coeficientes.Add(i, new Coeficiente("num_int_rsk", 10.0, "Número de intervalos de riesgo"));
            i++; coeficientes.Add(i, new Coeficiente("anyo" , anyo_ini, "Año inicia de simulación"));

            string archivo = Path.Combine(ruta, "Q_Coeficientes.csv");
            StreamWriter s = new StreamWriter(archivo);
            s.WriteLine("CodCoeficiente;Valor;Observaciones");
            var keys = coeficientes.Keys;
            foreach (int key in keys)
            {
                s.Write(coeficientes[key].eti.ToString());
                s.Write(";");
                s.Write(coeficientes[key].valor.ToString());
                s.Write(";");
                s.Write(coeficientes[key].obs.ToString());
                s.WriteLine();
            }
            s.Close();
        }
        /// <summary>
        /// Uses the first row of dt2, which must exist. Writes Q_Escenario.csv with the two flags,
        /// then lists contaminants: 2 and 3 when ModOD is set, 4 to 6 as well when ModNitrogeno is
        /// also set, and every dt3 row with IdCont above 9 when ModContArbitrarios is positive.
        /// </summary>
        private static void EscribeArchivoDatosGeneralesContaminantes(DataTable dt2,DataTable dt3,string ruta)
        {
            Dictionary<int, Cont> contaminantes = new Dictionary<int, Cont>();
            //
            bool sodbo = System.Convert.ToBoolean(dt2.Rows[0]["ModOD"]);
            bool snorg = System.Convert.ToBoolean(dt2.Rows[0]["ModNitrogeno"]);
            int scont = System.Convert.ToInt32(dt2.Rows[0]["ModContArbitrarios"]);
            //OD y N
            string archivo = Path.Combine(ruta, "Q_Escenario.csv");
            //
            StreamWriter s = new StreamWriter(archivo);
            s.WriteLine("SimulaOxigenoDisuelto;SimulaCicloNitrogeno");
            s.WriteLine($"{sodbo};{snorg}");
            s.Close();
            //
            if (sodbo)
            {
                contaminantes.Add(2, new Cont());
                contaminantes[2].nomcont = "dbo";
                contaminantes[2].nomarch = "Q_Apo_dbo.csv";
                contaminantes[2].tecta = 1.024;
                contaminantes.Add(3, new Cont());
                contaminantes[3].nomcont = "od";
                contaminantes[3].nomarch = "Q_Apo_od.csv";
                contaminantes[3].tecta = 1.024;
                if (snorg)
                {
                    contaminantes.Add(4, new Cont());
                    contaminantes[4].nomcont = "norg";
                    contaminantes[4].nomarch = "Q_Apo_norg.csv";
                    contaminantes[4].tecta = 1.024;
                    contaminantes.Add(5, new Cont());
                    contaminantes[5].nomcont = "nh4";
                    contaminantes[5].nomarch = "Q_Apo_nh4.csv";
                    contaminantes[5].tecta = 1.024;
                    contaminantes.Add(6, new Cont());
                    contaminantes[6].nomcont = "no3";
                    contaminantes[6].nomarch = "Q_Apo_no3.csv";
                    contaminantes[6].tecta = 1.024;
                }
            }
            if (scont > 0)
            {
                // Spaces are removed from the name to build the file name, so "Total P" with
                // IdCont 10 gives Q_Apo_TotalP_10.csv. A repeated IdCont makes Dictionary.Add
                // throw.
                string expre = "IdCont > 9";
                DataRow[] rowts = dt3.Select(expre);
                for (int i = 0; i < rowts.Length; i++)
                {
                    int cod = System.Convert.ToInt32(rowts[i]["IdCont"]);
                    string nome = System.Convert.ToString(rowts[i]["NombreContaminante"]);
                    contaminantes.Add(cod, new Cont());
                    contaminantes[cod].nomcont = nome;
                    contaminantes[cod].nomarch = "Q_Apo_" + nome.Replace(" ", null) + "_" + System.Convert.ToString(rowts[i]["IdCont"]) + ".csv";
                    contaminantes[cod].tecta = System.Convert.ToDouble(rowts[i]["ValorTectaContaminante"]);
                }
            }
            archivo = Path.Combine(ruta, "Q_Contaminantes.csv");

            s = new StreamWriter(archivo);
            s.WriteLine("CodContaminante;NombreContaminante;NombreArchivo;Tecta;CambioUnidades;ConcMaxRsk");

            var keys = contaminantes.Keys;
            foreach (int key in keys)
            {
                s.Write(System.Convert.ToString(key) + ";");
                s.Write(System.Convert.ToString(contaminantes[key].nomcont) + ";");
                s.Write(System.Convert.ToString(contaminantes[key].nomarch) + ";");
                s.Write(System.Convert.ToString(contaminantes[key].tecta) + ";");
                // Each line ends with a unit change of 1 and a risk concentration of 20, the same
                // for every contaminant.
                double ud = 1.0;
                s.Write(System.Convert.ToString(ud) + ";");
                ud = 20.0;
                s.Write(System.Convert.ToString(ud));
                s.WriteLine();
            }
            s.Close();
        }
        /// <summary>
        /// Writes Q_Etiquetas.csv as one code;text line per message, with no header line, in the
        /// dictionary's enumeration order.
        /// </summary>
        private static void EscribeArchivoEtiquedas(string ruta)
        {
            Dictionary<int, string> etiquetas = new Dictionary<int, string>();
            etiquetas.Add(9000, "Error no controlado");
            etiquetas.Add(9999, "Simulación finalizada con éxito");
            etiquetas.Add(1001, "Archivo no encontrado");
            etiquetas.Add(1002, "Directorio no existente");
            etiquetas.Add(1003, "Archivo bloqueado");
            etiquetas.Add(1004, "Cabecera en archivo no encontrada");
            etiquetas.Add(1020, "Bucle en el modelo, red de flujo no resuelta");
            etiquetas.Add(1021, "Falta concentración de embalse en el archivo de concentraciones iniciales");
            etiquetas.Add(1022, "Falta en el archivo de coeficientes el parámetro");
            etiquetas.Add(1023, "El embalse con siguiente código está en la tabla embalses pero no en la red de flujo");
            etiquetas.Add(1024, "En el archivo Mc_CurvaModulacion.csv falta curva con código…");
            etiquetas.Add(1025, "La fecha inicial del archivo de aportaciones no coincide con el del archivo aqt_tabla.csv…");
            etiquetas.Add(1026, "La fecha inicial del archivo de curvas no coincide con el del archivo aqt_tabla.csv…");

            string archivo = Path.Combine(ruta, "Q_Etiquetas.csv");
            StreamWriter s = new StreamWriter(archivo);
            var keys = etiquetas.Keys;
            foreach (int key in keys)
            {
                s.Write(System.Convert.ToString(key));
                s.Write(";");
                s.Write(etiquetas[key].ToString());
                s.WriteLine();
            }
            s.Close();

        }
    }
}
