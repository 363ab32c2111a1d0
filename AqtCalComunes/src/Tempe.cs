/*
 * Holds a base temperature and a curve column for each element code, and turns rows of a curve
 * file into each element's current temperature. Lect_Cod_Temperatura fills the shared tmpe
 * dictionary first. Apertura_Arch_Curvas then opens the curve file, keeps its reader in sr_curv
 * and finds each element's column. Lect_linea_Arch_Curvas reads one row per time step and sets
 * temp_t, and Cierra_Arch_Curvas releases the reader. Errors come back as numeric codes, with the
 * failing file name or curve code in Control.eti_error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AqtCal.Comunes
{
    /// <summary> 
    /// Clase que agrupa parámetros relacionados con la temperatura de los elementos
    /// </summary> 
    public class Temp_ele
    {
        /// <summary>
        /// Defaults hold until the temperature file is read; -999 marks a curve code or column not
        /// yet set, and temp_t stays 20 until the first curve row is applied.
        /// </summary>
        public double temp_base = 20;
        public int cod_curva = -999;
        public int loc_curva = -999;
        public double temp_t = 20;
    }

    public static class Tempe
    {
        /// <summary>
        /// Keyed by element code; entries are only ever added, never cleared.
        /// </summary>
        public static Dictionary<int, Temp_ele> tmpe = new Dictionary<int, Temp_ele>();
        public static StreamReader sr_curv;

        /// <summary>
        /// Columns are found by header name, so they may appear in any order; a missing one returns
        /// 1003. Each wanted label takes the first header column with exactly that text.
        /// </summary>
        public static int Lect_Cod_Temperatura(string nomarch = "Q_Temperatura.csv")
        {
            StreamReader sR_temp = null;
            try
            {
                sR_temp = new StreamReader(nomarch);
                string s;
                List<string> eti_lis = new List<string>();
                List<int> pos_eti_lis = new List<int>();

                eti_lis.Add("CodElemento");
                pos_eti_lis.Add(-999);
                eti_lis.Add("TempBase");
                pos_eti_lis.Add(-999);
                eti_lis.Add("CodCurva");
                pos_eti_lis.Add(-999);
                // Read the header from the file
                s = sR_temp.ReadLine();
                string[] eti = s.Split(';');

                for (int i = 0; i < eti_lis.Count(); i++)
                {
                    for (int j = 0; j < eti.Count(); j++)
                    {
                        if (eti[j] == eti_lis[i])
                        {
                            pos_eti_lis[i] = j;
                            break;
                        }
                    }
                }
                if (pos_eti_lis.Contains(-999))
                {
                    Control.eti_error = nomarch;
                    return 1003;
                }
                while ((s = sR_temp.ReadLine()) != null)
                {
                    string[] p = s.Split(';');
                    int cEle = Convert.ToInt32(p[pos_eti_lis[0]]);
                    // Dictionary.Add throws ArgumentException on a repeated element code, and that
                    // exception is not among those caught below.
                    tmpe.Add(cEle, new Temp_ele());
                    tmpe[cEle].temp_base = Convert.ToDouble(p[pos_eti_lis[1]]);
                    tmpe[cEle].cod_curva = Convert.ToInt32(p[pos_eti_lis[2]]);
                }
                sR_temp.Close();
            }
            catch (FileNotFoundException)
            {
                Control.eti_error = nomarch;
                return 1001;
            }
            catch (DirectoryNotFoundException)
            {
                Control.eti_error = nomarch;
                return 1002;
            }
            catch (IOException)
            {
                Control.eti_error = nomarch;
                return 1003;
            }
            finally
            {
                if (sR_temp != null)
                {
                    sR_temp.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// Header column 0 is skipped, and the others are parsed as integer curve codes. Each
        /// element gets the first column whose code equals its cod_curva, and the reader stays open
        /// after the header for Lect_linea_Arch_Curvas. An element with no matching column returns
        /// 1024, with its curve code in Control.eti_error.
        /// </summary>
        public static int Apertura_Arch_Curvas(string nomarch = "Q_Curvas.csv")
        {
            try
            {
                sr_curv = new StreamReader(nomarch);
                string s;
                s = sr_curv.ReadLine();
                string[] eti = s.Split(';');
                var tempe = tmpe.Keys;
                foreach (int curvCode in tempe)
                {
                    for (int i = 1; i < eti.Count(); i++)
                    {
                        if (Convert.ToInt32(eti[i]) == tmpe[curvCode].cod_curva)
                        {
                            tmpe[curvCode].loc_curva = i;
                            break;
                        }
                    }
                }
                foreach (int codE in tempe)
                {
                    if (tmpe[codE].loc_curva == -999)
                    {
                        Control.eti_error = Convert.ToString(tmpe[codE].cod_curva);
                        return (1024);
                    }
                }
            }
            catch (FileNotFoundException)
            {
                Control.eti_error = nomarch;
                return 1001;
            }
            catch (DirectoryNotFoundException)
            {
                Control.eti_error = nomarch;
                return 1002;
            }
            catch (IOException)
            {
                Control.eti_error = nomarch;
                return 1003;
            }
            return 0;
        }

        /// <summary>
        /// Reads the next row of the open curve file, so it must follow Apertura_Arch_Curvas, run
        /// once per step, and the file needs a row for every step. On the first step only, a first
        /// column differing from Control.fecha is reported as incidence 1026 and processing
        /// continues.
        /// </summary>
        public static int Lect_linea_Arch_Curvas(int i_t, aqtDatos.CargaSeriesCSV series, string nomarch = "Q_Curvas.csv")
        {
            string s;
            s = sr_curv.ReadLine();
            string[] eti = s.Split(';');

            if (i_t == 0 & eti[0] != Control.fecha)
            {
                Control.eti_error = "";
                Control.escri_inci(1026);
            }

            var tempe = tmpe.Keys;
            foreach (int cod_curva_temperatura in tempe)
            {
                // temp_t scales the base by the curve value: a base of 20 with a curve value of
                // 0.9 gives 18.
                tmpe[cod_curva_temperatura].temp_t = tmpe[cod_curva_temperatura].temp_base * Convert.ToDouble(eti[tmpe[cod_curva_temperatura].loc_curva]);
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 in every case and clears sr_curv in the finally, so a repeated call returns at
        /// once.
        /// </summary>
        public static int Cierra_Arch_Curvas()
        {
            try
            {
                if (sr_curv == null)
                {
                    return 0;
                }
                sr_curv.Dispose();
                sr_curv.DiscardBufferedData();
                sr_curv.Close();
                return (0);
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                sr_curv = null;
            }
        }
    }
}
