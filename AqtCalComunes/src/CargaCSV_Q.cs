/*
 * Turns the contaminant tables already loaded into Listas into static lookup tables in Co for the
 * water-quality calculation. lec_control_cont must run first, because ctmt and cod_cont decide
 * which codes are kept and supply each contaminant's unit factor und. String keys have the form
 * contaminant_element, and int keys are element codes. On failure a method stores a file name in
 * Control.eti_error and returns a code (1001 to 1004, or 9000), and it returns 0 on success. The
 * per-contaminant readers are opened by AccesoArchivosApoCont, read first by CreaDicApoCont and
 * closed by CierraArchivosApoCont.
 */
using aqtDatos;
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;

namespace AqtCal.Comunes
{
	/// <summary>
	/// When built by lec_control_cont, conc_max_rsk holds the limit already multiplied by the unit
	/// factor und.
	/// </summary>
	public class Contaminante
	{
		public string nom_cont = "";
		public string nomarch_apo_cont = "";
		public double tecta = 1;
		public double und = 1;
		public double conc_max_rsk = 20;
	}

	public static class Co
	{
		public static int num_cont = 0;
		public static int num_cont_arb = 0;
		public static int eutro_od = 0;
		public static int eutro_nitr = 0;
		/// <summary>
		/// One open reader per contaminant code.
		/// </summary>
		public static Dictionary<int, StreamReader> lec_apo_cont = [];
		public static List<int> cod_cont = [];
		public static List<string> cod_cont_elem = [];
		public static Dictionary<int, Contaminante> ctmt = [];

		/// <summary>
		/// Keys look like "3_105" for contaminant 3 at element 105; the int-keyed tables below use
		/// the element code alone.
		/// </summary>
		public static Dictionary<string, double> c_ini = [];
		public static Dictionary<string, double> k_degr = [];
		public static Dictionary<string, double> v_sed = [];
		public static Dictionary<string, double> carga_dif = [];
		public static Dictionary<int, double> k_a = [];
		public static Dictionary<int, double> k_d = [];
		public static Dictionary<int, double> vs_d = [];
		public static Dictionary<int, double> k_norg = [];
		public static Dictionary<int, double> vs_norg = [];
		public static Dictionary<int, double> k_nitr = [];
		public static Dictionary<int, double> k_desnitr = [];
		public static Dictionary<string, bool> depu = [];

		// ***************************************************************************************************************

		public static int lec_control_cont(string arch_control_cont = "Q_Contaminantes.csv")
		{
			Contaminante cont;

			try
			{
				// With no contaminants, it returns 1 before clearing, so the tables from an
				// earlier load stay.
				if (Listas.QContaminantes.Count == 0)
				{
					return 1;
				}
				ctmt.Clear(); cod_cont.Clear(); eutro_od = eutro_nitr = 0; // cada carga parte de cero

				foreach (var line in Listas.QContaminantes)
				{
					// The risk limit is scaled here, e.g. ConcMaxRsk 5 with CambioUnidades 1000
					// stores 5000.
					cont = new Contaminante
					{
						nom_cont = line.NombreContaminante,
						nomarch_apo_cont = line.NombreArchivo,
						tecta = (double)line.Tecta,
						und = (double)line.CambioUnidades,
						conc_max_rsk = (double)(line.ConcMaxRsk * line.CambioUnidades)
					};

					// A repeated contaminant code makes Add throw ArgumentException, which none of
					// the handlers below catch.
					ctmt.Add(line.CodContaminante, cont);
					cod_cont.Add(line.CodContaminante);
				}

				// num_cont_arb subtracts 2 when code 2 is present and 3 when code 4 is present;
				// e.g. codes 1 to 6 give 6 - 2 - 3 = 1.
				if (cod_cont.Contains(2))
				{
					eutro_od = 2;
				}

				if (cod_cont.Contains(4))
				{
					eutro_nitr = 3;
				}

				num_cont = cod_cont.Count();
				num_cont_arb = num_cont - eutro_od - eutro_nitr;
				return 0;
			}
			catch (FileNotFoundException)
			{
				Control.eti_error = arch_control_cont;
				return 1001;
			}
			catch (DirectoryNotFoundException)
			{
				Control.eti_error = arch_control_cont;
				return 1002;
			}
			catch (IOException)
			{
				Control.eti_error = arch_control_cont;
				return 1003;
			}
		}

		public static int AccesoArchivosApoCont()
		{
			// Holds the name being opened, so a failure reports that file; readers opened before
			// the failure stay in lec_apo_cont.
			string nomarch = "";
			try
			{
				var col = ctmt.Keys;
				lec_apo_cont.Clear();
				foreach (var i in col)
				{
					nomarch = ctmt[i].nomarch_apo_cont;
					StreamReader data = new(nomarch);

					if (!lec_apo_cont.ContainsKey(i))
						lec_apo_cont.Add(i, data);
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

		public static int CreaDicApoCont(Dictionary<string, double> apo_c_t)
		{
			try
			{
				string line;
				string ca;
				for (int i = 0; i < cod_cont.Count(); i++)
				{
					// Reads each reader's first line as a header, leaving it positioned at the
					// data; fields after the first become keys, e.g. header A;101;102 for
					// contaminant 3 adds "3_101" and "3_102" with value 0.
					line = lec_apo_cont[cod_cont[i]].ReadLine();
					string[] cabecera = line.Split(';');

					for (int j = 1; j < cabecera.Count(); j++)
					{
						ca = cod_cont[i].ToString() + "_" + cabecera[j].ToString();
						apo_c_t.Add(ca, 0);
						cod_cont_elem.Add(ca);
					}
				}
			}
			catch
			{
				// Any failure, such as a missing reader, an empty file or a key already in
				// apo_c_t, gives 9000.
				return 9000;
			}
			return 0;
		}

		public static int CierraArchivosApoCont()
		{
			// A code in cod_cont without an opened reader throws KeyNotFoundException, which is
			// not caught here.
			for (int i = 0; i < cod_cont.Count(); i++)
			{
				lec_apo_cont[cod_cont[i]].Close();
			}

			return 0;
		}

		public static void ActualizaLineaApoCont(Dictionary<string, double> apo_c_t, CargaSeriesCSV series, int i_t)
		{
			double val;

			// Overwrites or adds through the indexer each river-element value, times und;
			// contaminant 1 is skipped, so its entries keep whatever they held.
			foreach (var elem in Listas.ListaElementos.Where(o => o.CodTipoElem == MiraRa.CSV.eTipoElemento.Curso))
			{
				foreach (var c in cod_cont)
				{
					if (c == 1) continue;
					val = series.DameDatoCalidadAportacion(elem.CodElemento, c);
					apo_c_t[c + "_" + elem.CodElemento] = val * ctmt[c].und;
				}
			}

			return;
		}

		// ***************************************************************************************************************

		public static int Crea_Masas(Dictionary<int, Nodo> nodos, Dictionary<int, Transfer> transfers)
		{
			Control.num_tiemp_rsk = 0; // tablas de riesgo nuevas: aún no cuentan simulaciones
			var col = nodos.Keys;
			foreach (var i in col)
			{
				// Every node and then every transfer gets crea_masa, and crea_rsk as well only
				// when op_res_rsk is 1.
				nodos[i].crea_masa();
				if (Control.op_res_rsk == 1)
				{
					nodos[i].crea_rsk();
				}
			}

			var col2 = transfers.Keys;
			foreach (var i in col2)
			{
				transfers[i].crea_masa();
				if (Control.op_res_rsk == 1)
				{
					transfers[i].crea_rsk();
				}
			}

			return 0;
		}

		// ***************************************************************************************************************
		public static int Conc_Inic(CargaSeriesCSV? Series, string nomarch = "Q_CondInicial.csv")
		{
			c_ini.Clear();
			// Given series, values come only from them and the CSV is not read.
			if (Series != null)
			{
				// Embalses: concentración inicial; acuíferos: la de su agua (la llevan los bombeos que salen de ellos)
				foreach (var elem in Listas.ListaElementos.Where(o => o.CodTipoElem == MiraRa.CSV.eTipoElemento.Embalse || ((int)o.CodTipoElem >= 110 && (int)o.CodTipoElem <= 117)))
				{
					foreach (var cont in Listas.QContaminantes)
					{
						// A pair whose series cannot be read or is empty is skipped rather than
						// failing the load.
						try
						{
							double c = elem.CodTipoElem == MiraRa.CSV.eTipoElemento.Embalse
								? Series.Get_Serie(elem.CodElemento, (int)MiraRa.CSV.eTipoDatoSerie.ConcentracionEmbInicial, 1, (MiraRa.CSV.eTipoDatoSerie)1, cont.CodContaminante)[0]
								: Series.Get_Serie(elem.CodElemento, (int)MiraRa.CSV.eTipoValor.ConcContaminanteAcuifero, 1, MiraRa.CSV.eTipoDatoSerie.QCalidad, cont.CodContaminante)[0];
							// Contaminants absent from ctmt are dropped, and kept values are
							// scaled, e.g. 0.2 with und 1000 gives 200.
							if (ctmt.ContainsKey(cont.CodContaminante))
							{
								string key = $"{cont.CodContaminante}_{elem.CodElemento}";
								c *= ctmt[cont.CodContaminante].und;
								c_ini.Add(key, c);
							}
						}
						catch (Exception)
						{
							continue;
						}
					}
				}

				return 0;
			}

			// A missing file is not an error: only the flag records it and 0 is returned.
			if (!File.Exists(nomarch))
			{
				Control.existe_arch_Cini = false;
				return 0;
			}
			Control.existe_arch_Cini = true;
			try
			{
				using StreamReader data = new(nomarch);

				string line;
				List<string> etiqs = [];
				List<int> col_etiq = [];
				etiqs.Add("CodElemento");
				col_etiq.Add(-999);
				etiqs.Add("CodContaminante");
				col_etiq.Add(-999);
				etiqs.Add("Concentracion");
				col_etiq.Add(-999);

				line = data.ReadLine();
				string[] cabecera = line.Split(';');

				// Columns are found by header name, so their order can vary; -999 marks a name not
				// found, and any such name gives 1004.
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
					Control.eti_error = nomarch;
					return 1004;
				}

				string ca;
				while ((line = data.ReadLine()) != null)
				{
					string[] left = line.Split(';');

					// A row with CodElemento 105 and CodContaminante 3 gives "3_105"; a
					// non-numeric field or a repeated key throws an exception that the I/O
					// handlers do not catch.
					ca = left[col_etiq[1]].ToString() + "_" + left[col_etiq[0]].ToString();
					int cont = Convert.ToInt32(left[col_etiq[1]]);
					double valor = Convert.ToDouble(left[col_etiq[2]]);

					if (ctmt.ContainsKey(cont))
					{
						valor *= ctmt[cont].und;
						c_ini.Add(ca, valor);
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

		// ***************************************************************************************************************

		public static int Constantes1(string nomarch = "Q_Arb.csv")
		{
			try
			{
				// Both tables are rebuilt from Listas.QArb under contaminant_element keys; a
				// repeated key throws ArgumentException.
				k_degr.Clear(); v_sed.Clear();
				if (Listas.QArb.Any())
				{
					foreach (var lin in Listas.QArb)
					{
						string n = $"{lin.CodContaminante}_{lin.CodElemento}";

						k_degr.Add(n, lin.CteDegr);
						v_sed.Add(n, lin.VelocSed);
					}
				}
				return 0;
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
		}

		// ***************************************************************************************************************

		public static int Ctes_eutro(string nomarch = "Q_OD.csv")
		{
			try
			{
				// All seven tables are cleared and refilled by element code; a null QOD leaves
				// them empty.
				k_a.Clear(); k_d.Clear(); vs_d.Clear(); k_norg.Clear(); vs_norg.Clear(); k_nitr.Clear(); k_desnitr.Clear();
				if (Listas.QOD != null)
				{
					foreach (var lin in Listas.QOD)
					{
						int n = lin.CodElemento;

						k_a.Add(n, lin.Ka);
						k_d.Add(n, lin.Kd);
						vs_d.Add(n, lin.Vsd);
						k_norg.Add(n, lin.Knorg);
						vs_norg.Add(n, lin.VsNorg);
						k_nitr.Add(n, lin.Knh4);
						k_desnitr.Add(n, lin.Kno3);
					}
				}

				return 0;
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
		}

		// ***************************************************************************************************************

		public static int Lect_Difu(string nomarch = "Q_Difu.csv")
		{
			// Always returns 0 and leaves carga_dif as it is.
			return 0; // No existe en formato GEOAQAtool
		}

		// ***************************************************************************************************************

		public static int Lect_Depu(string nomarch = "Q_Depu.csv")
		{
			try
			{
				depu.Clear();
				if (Listas.QDepu != null)
				{
					foreach (var lin in Listas.QDepu)
					{
						string n = $"{lin.CodContaminante}_{lin.CodElemento}";

						// A missing DefDepuracion counts as true; any exception here, including a
						// repeated key, gives 9000 with the file name.
						depu.Add(n, lin.DefDepuracion ?? true);
					}
				}
			}
			catch (Exception)
			{
				Control.eti_error = nomarch;
				return 9000;
			}

			return 0;
		}
	}
}
