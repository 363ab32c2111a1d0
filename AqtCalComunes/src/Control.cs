/*
 * Keeps the run-wide settings and error reporting that all loaders share, as static fields: the
 * time step, unit and transfer coefficients, output options and the incident log. A loader that
 * fails stores the file name in eti_error and returns a code: 1001 for a missing file, 1002 for a
 * missing directory, 1003 for other I/O errors and 1004 for missing columns or an unopenable log.
 * escri_inci turns that code into text from the table read by lec_etis, so lec_etis must run
 * before any escri_inci. abre_inci and cierra_inci bracket the log with timestamps, and
 * lec_XdEscenario or DefineFechas sets the time step.
 */
namespace AqtCal.Comunes
{
	using MiraRa.CSV;
	using System.Text;

	public static class Control
	{
		public static int version;
		/// <summary>
		/// Table from code to incident message text, filled once by lec_etis.
		/// </summary>
		private static Dictionary<int, string> eti_errores = [];
		/// <summary>
		/// Opened in append mode every time, so entries from earlier runs stay in the file.
		/// </summary>
		private static string arch_inci = "QS_Incidencias.txt";
		/// <summary>
		/// Name of the file behind the last error; loaders write it before returning an error code,
		/// and escri_inci prints it.
		/// </summary>
		public static string eti_error = "";
		/// <summary>
		/// Reopened and closed on every write, so it is not left open between calls.
		/// </summary>
		public static StreamWriter? ErrorWriter;
		/// <summary>
		/// Number of time steps in the flow table, counted by Res_sim.Calcula_NumTiempo.
		/// </summary>
		public static int num_tiemp = 0;
		public static int TimeIndex = 0;
		/// <summary>
		/// Date of the current table row, set from column 0 by Res_sim.Leelinea_aqtTablacsv.
		/// </summary>
		public static String fecha = "";
		public static String[]? fecha_rsk;
		public static int num_tiemp_rsk = 0;
		public static int num_emb = 0;
		public static int num_ct1 = 0;
		public static int num_acu = 0;

		/// <summary>
		/// These defaults apply unless lec_coeficientes finds the matching code in the coefficient
		/// list.
		/// </summary>
		public static double und_q = 1;
		public static double und_v = 1;
		public static double und_disp = 732;
		public static double und_k = 30.5;
		public static double und_vs = 30.5;
		public static double und_difu = 30.5e-6;
		public static double alfa = 0.5; // defecto 0.5;
		public static double beta = 0.5; // parámetro transferencia; defecto 0.5;
		public static double kd_1_2 = 0.5; // parámetro transferencia interfase depósito; defecto 0.5;
		public static double knh4_1_2 = 0.5; // parámetro transferencia interfase amonio; defecto 0.5;
		public static double kno3_1_2 = 0.03; // parámetro transferencia desnitrificación; defecto 0.03;
		public static double r_nh4_od = 0.5;

		// cambio para formato yyyyddmmhhmm: serán segundos, como elemento simbólico
		public static double cod_tiempo = 0;

		public static double escala = 1;

		/// <summary>
		/// Step increment, derived from cod_tiempo and escala in lec_XdEscenario or set directly by
		/// DefineFechas.
		/// </summary>
		public static double incr_s = 1;

		public static int op_res_grl = 0;

		public static int op_res_par = 0;
		/// <summary>
		/// When this is 1, Co.Crea_Masas also calls crea_rsk on every node and
		/// transfer.
		/// </summary>
		public static int op_res_rsk = 0;
		public static int num_int_rsk = 10;
		public static bool existe_arch_Tomas = false;
		/// <summary>
		/// Set by Co.Conc_Inic when it falls back to the CSV; it is true only if that
		/// file exists.
		/// </summary>
		public static bool existe_arch_Cini = false;
		public static bool existe_arch_ContDifusa = false;
		public static bool existe_arch_Depuracion = false;

		// ***************************************************************************************************************

		public static int abre_inci()
		{
			try
			{
				// Appends a timestamp that opens this run's section of the log.
				ErrorWriter = new StreamWriter(arch_inci, true);
				DateTime dt = DateTime.Now;
				ErrorWriter.WriteLine(dt);
				ErrorWriter.Close();
			}
			catch (IOException)
			{
				eti_error = "Archivo incidencias.txt";
				return 1004;
			}
			return 0;
		}

		// ***************************************************************************************************************
		public static bool FechasDadas = false;

		public static int lec_XdEscenario(string nomarch = "XDEscenario.csv")
		{
			// Scenario data from the project archive takes precedence over both DefineFechas and
			// the CSV, because it is checked first.
			if (Listas.XdEscenario != null)
			{
				// A missing CodTiempo counts as 0.
				cod_tiempo = Listas.XdEscenario.CodTiempo ?? 0;
				escala = Listas.XdEscenario.Escala.Value;
				if (cod_tiempo == 1) // calendario normal UTF
				{
					// Convert.ToInt32 rounds to the nearest integer, so escala 1.6 gives 2; any
					// cod_tiempo other than 0 or 1 leaves incr_s unchanged.
					incr_s = Convert.ToInt32(escala);
				}
				if (cod_tiempo == 0) // días de 360 días UTC
				{
					// With escala 12 this gives 30; with 7 it gives 360/7 = 51.43, which rounds to
					// 51.
					incr_s = Convert.ToInt32((360.0 / escala));
				}

				return 0;
			}

			// After DefineFechas the CSV is not read, so the step that DefineFechas set is kept.
			if (FechasDadas)
				return 0;

			try
			{
				using StreamReader data = new StreamReader(nomarch, Encoding.UTF8);

				string line;
				List<string> etiqs = new List<string>();
				List<int> col_etiq = new List<int>();
				etiqs.Add("CodTiempo");
				col_etiq.Add(-999);
				etiqs.Add("Escala");
				col_etiq.Add(-999);

				//we read the first line and record the column associated with the tags

				line = data.ReadLine();
				string[] cabecera = line.Split(';');

				// Columns are found by header name, so their order in the file can vary; -999
				// marks a name that was not found.
				for (int i = 0; i < etiqs.Count(); i++)
				{
					for (int j = 0; j < cabecera.Count(); j++)
					{
						if (cabecera[j] == etiqs[i])
						{
							col_etiq[i] = j;
							break;
						}
					}
				}

				if (col_etiq.Contains(-999))
				{
					eti_error = nomarch;
					return 1004;
				}

				//we extract the data in the order stored in the table, which may vary

				line = data.ReadLine();
				// Only the first data row is used.
				string[] left = line.Split(';');
				cod_tiempo = Convert.ToDouble(left[col_etiq[0]]);
				escala = Convert.ToDouble(left[col_etiq[1]]);

				if (cod_tiempo == 1) // calendario normal UTF
				{
					incr_s = Convert.ToInt32(escala);
				}

				if (cod_tiempo == 0) // días de 360 días UTC
				{
					incr_s = Convert.ToInt32((360.0 / escala));
				}
			}
			catch (FileNotFoundException)
			{
				eti_error = nomarch;
				return 1001;
			}
			catch (DirectoryNotFoundException)
			{
				eti_error = nomarch;
				return 1002;
			}
			catch (IOException)
			{
				eti_error = nomarch;
				return 1003;
			}
			return 0;
		}

		public static void DefineFechas(int diasPaso)
		{
			incr_s = diasPaso;
			escala = diasPaso;
			// cod_tiempo 1 matches the branch that takes incr_s straight from escala.
			cod_tiempo = 1;
			FechasDadas = true;
		}

		// ***************************************************************************************************************

		public static int lec_coeficientes(string nom_arch = "Q_Coeficientes.csv")
		{
			try
			{
				// Unknown codes are skipped, and a repeated code keeps its last value.
				foreach (var coef in Listas.Q_Coeficientes)
					switch (coef.CodCoeficiente)
					{
						case "und_q":
							und_q = coef.Valor;
							break;

						case "und_v":
							und_v = coef.Valor;
							break;

						case "und_disp":
							und_disp = coef.Valor;
							break;

						case "und_k":
							und_k = coef.Valor;
							break;

						case "und_vs":
							und_vs = coef.Valor;
							break;

						case "und_difu":
							und_difu = coef.Valor;
							break;

						case "alfa":
							alfa = coef.Valor;
							break;

						case "beta":
							beta = coef.Valor;
							break;

						case "kd_1_2":
							kd_1_2 = coef.Valor;
							break;

						case "kno3_1_2":
							kno3_1_2 = coef.Valor;
							break;

						case "knh4_1_2":
							knh4_1_2 = coef.Valor;
							break;

						case "r_nh4_od":
							r_nh4_od = coef.Valor;
							break;

						case "op_res_grl":
							// The cast truncates option values, e.g. 1.9 becomes 1.
							op_res_grl = (int)coef.Valor;
							break;

						case "op_res_par":
							op_res_par = (int)coef.Valor;
							break;

						case "op_res_rsk":
							op_res_rsk = (int)coef.Valor;
							break;

						case "num_int_rsk":
							num_int_rsk = (int)coef.Valor;
							break;
					}

				return 0;
			}
			catch (FileNotFoundException)
			{
				eti_error = nom_arch;
				return 1001;
			}
			catch (DirectoryNotFoundException)
			{
				eti_error = nom_arch;
				return 1002;
			}
			catch (IOException)
			{
				eti_error = nom_arch;
				return 1003;
			}
		}

		public static int lec_etis(string arch_control_cont = "Q_Etiquetas.csv")
		{
			// The table is loaded only once; later calls return 0 without reading.
			if (eti_errores.Count == 0)
			{
				try
				{
					using StreamReader data = new(arch_control_cont);

					string line;
					while ((line = data.ReadLine()) != null)
					{
						string[] left = line.Split(';');

						// Each line holds an integer code in its first field and the message text
						// in its second.
						eti_errores.Add(Convert.ToInt32(left[0]), left[1]);
					}
				}
				catch (FileNotFoundException)
				{
					eti_error = arch_control_cont;
					return 1001;
				}
				catch (DirectoryNotFoundException)
				{
					eti_error = arch_control_cont;
					return 1002;
				}
				catch (IOException)
				{
					eti_error = arch_control_cont;
					return 1003;
				}
			}

			return 0;
		}

		// ***************************************************************************************************************

		public static void escri_inci(int cod)
		{
			// Any failure here, including a code that lec_etis did not load, is swallowed, so
			// logging cannot end the run.
			try
			{
				string texto = eti_errores[cod];
				ErrorWriter = new StreamWriter(arch_inci, true);
				// Writes one line made of the message text, "->" and the failing file name.
				ErrorWriter.Write(texto);
				ErrorWriter.Write("->");
				ErrorWriter.Write(eti_error);
				ErrorWriter.WriteLine("");
				ErrorWriter.Close();
			}
			catch
			{
			}
		}

		// ***************************************************************************************************************

		public static void cierra_inci()
		{
			try
			{
				ErrorWriter = new StreamWriter(arch_inci, true);
				DateTime dt = DateTime.Now;
				// A blank line and a timestamp close this run's section of the log.
				ErrorWriter.WriteLine("");
				ErrorWriter.WriteLine(dt);
				ErrorWriter.Close();
			}
			catch
			{
			}
		}
	}
}
