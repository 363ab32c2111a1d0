/*
 * Holds a finished simulation's flow results as one dictionary keyed by reach code and data type,
 * which is filled one time step at a time. Lect_aqtGraf first fixes the key order in codigos,
 * taking it from the project's result series or from an info file. Calcula_NumTiempo counts the
 * time steps, and Apertura_aqtTablacsv opens the flow table. Leelinea_aqtTablacsv then copies each
 * row into the dictionary in that key order, and Cierre_aqtTablacsv releases the shared reader.
 * recibelinea_aqtTablacsv fills the same keys from an in-memory vector instead of the table.
 */
namespace AqtCal.Comunes
{
	// Clase estática para trabajar con los resultados de la simulación,
	// sr_txt apunta al archivo csv con los caudales obtenidos en la simulación
	// codigos es una lista con los códigos de los tramos

	using MiraRa.CSV;
	using static aqtComunes.Comm;

	public static class Res_sim
	{
		/// <summary>
		/// Shared reader over the flow table; null means closed, and both Cierre_aqtTablacsv and
		/// Calcula_NumTiempo set it back to null.
		/// </summary>
		public static StreamReader sr_txt = null;
		/// <summary>
		/// Keys in the table's column order: entry k receives column k+1 of each row, so this order
		/// must match the CSV layout.
		/// </summary>
		public static List<string> codigos = new List<string>();

		/// <summary>
		/// En nomarch_aqtGraf se guarda en el mismo orden en el que se estén guardando en el csv los valores de caudal del
		/// tramo acumulado y su código
		/// </summary>
		public static int Lect_aqtGraf(Dictionary<string, double> rs, string nomarch_aqtGraf = "aqtGraf.info")
		{
			try
			{
				int n = 0;
				codigos.Clear();
				if (Listas.rsListaSeriesResultVolumen != null)
				{
					foreach (var resul in Listas.rsListaSeriesResultVolumen)
					{
						string ca = resul.CodElemento + "_" + resul.CodTipoDato;
						// A repeated code gets a running suffix, e.g. a second "12_3" becomes
						// "12_3_0" and a third becomes "12_3_1".
						if (rs.ContainsKey(ca))
							ca = ca + "_" + n++;

						rs.Add(ca, 0);
						codigos.Add(ca);
					}

					// The info file is read only when the archive gave no result series.
					return 0;
				}

				StreamReader dato = new StreamReader(nomarch_aqtGraf);
				string line = dato.ReadLine();
				while (line != "<CODELEMENTOS>")
				{
					if (line == null)
					{
						dato.Close();
						throw new EndOfStreamException();
					}
					line = dato.ReadLine();
				}
				// Skips the line right after the marker; the next two lines hold the element codes
				// and the data types, separated by tabs.
				line = dato.ReadLine();

				string c;

				string linea_cod = dato.ReadLine();
				string linea_cod_vol = dato.ReadLine();

				string[] cod = linea_cod.Split("	");
				string[] cod_vol = linea_cod_vol.Split("	");

				int i = 0;
				// The first and last columns are left out: with 5 tab fields, only indices 1 to 3
				// become keys.
				for (int t = 1; t < cod.Count() - 1; t++)
				{
					c = cod[t] + "_" + cod_vol[t];

					if (rs.ContainsKey(c))
					{
						c = c + "_" + Convert.ToString(i);
						i++;
					}

					rs.Add(c, 0);
					codigos.Add(c);
				}
				dato.Close();
			}
			catch (FileNotFoundException)
			{
				Control.eti_error = nomarch_aqtGraf;
				return 1001;
			}
			catch (DirectoryNotFoundException)
			{
				Control.eti_error = nomarch_aqtGraf;
				return 1002;
			}
			catch (IOException)
			{
				Control.eti_error = nomarch_aqtGraf;
				return 1003;
			}

			return 0;
		}

		// *****************************************************************************************************************************

		public static int Apertura_aqtTablacsv(string nomarch_tablatxt = "aqtTabla.csv")
		{
			try
			{
				// Opening only when null keeps the current read position if this is called again
				// mid-run.
				if (sr_txt == null)
				{
					sr_txt = new StreamReader("aqtTablaCaudal.csv");
					// Drops the header so the first Leelinea_aqtTablacsv call gets the first time
					// step.
					sr_txt.ReadLine();
				}
			}
			catch (FileNotFoundException)
			{
				Control.eti_error = nomarch_tablatxt;
				return 1001;
			}
			catch (DirectoryNotFoundException)
			{
				Control.eti_error = nomarch_tablatxt;
				return 1002;
			}
			catch (IOException)
			{
				Control.eti_error = nomarch_tablatxt;
				return 1003;
			}

			return 0;
		}

		// *****************************************************************************************************************************

		public static int Cierre_aqtTablacsv()
		{
			if (sr_txt == null)
				return 0;

			try
			{
				sr_txt.Close();

				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
			finally
			{
				// Cleared even when Close fails, so a later Apertura_aqtTablacsv reopens the table
				// from the start.
				sr_txt = null;
			}
		}

		// *****************************************************************************************************************************

		public static void Leelinea_aqtTablacsv(Dictionary<string, double> rs)
		{
			string reg_car = sr_txt.ReadLine();
			if (reg_car == null)
			{
				throw new EndOfStreamException("Error. Lectura aqttabla se hace null");
			}
			string[] tok_car = reg_car.Split(';');

			// Column 0 is the date; columns 1..n map to codigos[0..n-1].
			Control.fecha = tok_car[0];
			for (int j = 1; j < tok_car.Count(); j++)
			{
				rs[codigos[j - 1]] = SuperVal(tok_car[j]);
			}
		}

		// *****************************************************************************************************************************

		public static int Calcula_NumTiempo(string nomarch_tablatxt = "aqtTabla.csv")
		{
			try
			{
				// Replaces sr_txt, and the finally block below nulls it, so this must run before
				// Apertura_aqtTablacsv and not between row reads.
				sr_txt = new StreamReader("aqtTablaCaudal.csv");
				Control.num_tiemp = 0;
				while (sr_txt.ReadLine() != null)
				{
					Control.num_tiemp++;
				}
				// Removes the header from the count, e.g. 366 lines give 365 steps.
				Control.num_tiemp--;
				sr_txt.Close();
			}
			catch (FileNotFoundException)
			{
				Control.eti_error = nomarch_tablatxt;
				return 1001;
			}
			catch (DirectoryNotFoundException)
			{
				Control.eti_error = nomarch_tablatxt;
				return 1002;
			}
			catch (IOException)
			{
				Control.eti_error = nomarch_tablatxt;
				return 1003;
			}
			finally { sr_txt = null; }

			return 0;
		}

		// *****************************************************************************************************************************

		public static int recibelinea_aqtTablacsv(Dictionary<string, double> rs, float[] vector)
		{
			for (int j = 0; j < vector.Count(); j++)
			{
				// Returns 1 when the vector is longer than codigos; values before that index have
				// already been written.
				if (j >= codigos.Count) return 1;

				rs[codigos[j]] = vector[j];
			}

			return 0;
		}
	}
}
