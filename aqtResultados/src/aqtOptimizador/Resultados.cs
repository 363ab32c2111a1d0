/*
 * Collects per-step results from every network element into one flat decimal array, seriesTodas,
 * and writes them out as CSV tables. inicia builds one result object per element and lets each
 * constructor claim column numbers through a shared counter. It then sizes the array, flags which
 * columns hold volumes, heights or energy, and builds the headers and the series index.
 * IniciaArchivos writes the headers, and DefineFecha1 fixes the first table date. After each
 * optimisation batch, cargaResultados has every element copy its values into the array, and
 * escribeTabla appends rows and feeds the monthly, annual and balance accumulators.
 * escribeBalances closes the run with averaged month balances and demand reliability.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using MiraRa.CSV;
using Textos;

using aqtResultados;
using aqtResultados.definiciones;
using aqtOptimizador;
using aqtRedFlujo;
using aqtIteradores;
using aqtIteradores.aqtSeguimiento;
using aqtComunes;
using R = aqtResultados;
namespace aqtOptimizador
{
	/// <summary>
	/// Column order is fixed by the element order in inicia. It must match the header order in
	/// GeneraEncabezadostabla and the Add_Datos order in cargaResultados, because all three walk
	/// the same lists in the same sequence.
	/// </summary>
	public class Resultados
	{
		/// <summary>
		/// When true, cargaResultados stamps miBD with the current date, or with the year and step,
		/// before loading. miBD is prepared from SeleccionResult in IniciaArchivos and saved to its
		/// own CSV only at the end of the simulation.
		/// </summary>
		internal bool opcionBD = true;
		internal TablaFtoBaseDatos miBD = new TablaFtoBaseDatos();
		#region Miembros

		/// <summary>
		/// nColumnas is the final value of the column counter threaded through the element
		/// constructors in inicia. nFilas is the number of time steps the whole table holds.
		/// </summary>
		int nColumnas = 0;
		int nFilas = 0;
		/// <summary>
		/// Rows filled so far. cargaResultados sets it to the first row of the batch plus the batch
		/// length, and escribeTabla writes and accumulates rows 0 to nFilasCarga - 1.
		/// </summary>
		int nFilasCarga = 0;

		//tabla con todas las series, tabla serie escritura
		internal decimal[] seriesTodas;
		/// <summary>
		/// One result object per element, in the order the source lists give them. Their counts are
		/// copied into the counters below, and the loops in this class run up to those counters.
		/// </summary>
		internal List<rs_Aportacion> misAportaciones = new List<rs_Aportacion>();
		internal List<rs_AportacionSubterranea> misRecargasNat = new List<rs_AportacionSubterranea>();
		internal List<rs_Embalse> misEmbalses = new List<rs_Embalse>();
		internal List<rs_Conduccion> misConducciones = new List<rs_Conduccion>();
		public List<rs_Demanda> misDemandas = new List<rs_Demanda>();
		internal List<rs_TomaEmbalse> misTomasEmb = new List<rs_TomaEmbalse>();
		internal List<rs_Retorno> misRetornos = new List<rs_Retorno>();
		internal List<rs_CH> misCH = new List<rs_CH>();
		internal List<rs_Acuifero> misAcuiferos = new List<rs_Acuifero>();
		internal List<rs_bombeo> misBombeos = new List<rs_bombeo>();
		internal List<rs_ReglasOperacion> misRO = new List<rs_ReglasOperacion>();
		/// <summary>
		/// Only created when the program is PesoAcumulado, so every use below sits behind the same
		/// program check.
		/// </summary>
		internal List<Rs_Seguimiento> misDatSEG;

		/// <summary>
		/// Element counts set by inicia and used as loop bounds by every later pass over the lists.
		/// </summary>
		int nApo = 0;
		int nRecNat = 0;
		int nEmb = 0;
		int nCond = 0;
		int nDem = 0;
		int nTomasEmb = 0;
		int nRet = 0;
		int nCH = 0;
		int nAcu = 0;
		int nBombAd = 0;
		int nRO = 0;

		/// <summary>
		/// Set by inicia in three cases: TipoPaso 0 with program 1 or 2 and at least 12 steps a
		/// year; one-day steps; and always for program 4. It decides whether the accumulated,
		/// annual and balance files are written and whether the summary arrays exist.
		/// </summary>
		internal bool escribeAcumulados = false;
		/// <summary>
		/// Per-column flags that choose how a column is summarised and converted. Columns with none
		/// of the three flags are treated as flows: they are summed over a period and converted
		/// with Hm3_a_m3s on output. Volumes keep their last value and heights are averaged.
		/// Hydropower height columns carry both the height and the volume flag.
		/// </summary>
		private bool[] esVolumen;
		private bool[] esAltura;
		private bool[] esEnergia;

		/// <summary>
		/// Receives every loaded row through rk_acumulaResult when the program is Risk. It is not
		/// created here, so it must be assigned before escribeTabla runs in that mode.
		/// </summary>
		public R.ResultadosRISK RISK;
		internal Seleccionresultados SeleccionResult = new Seleccionresultados();

		// referencia temporal
		private int Fecha1Tabla_Paso;
		/// <summary>
		/// Start of the table in calendar terms, captured by DefineFecha1. sFecha and
		/// iFila1ParaResultadosDetallados measure every row against these values. Fecha1Tabla is
		/// only set for TipoPaso 1.
		/// </summary>
		private int Fecha1Tabla_Annio;
		private DateTime Fecha1Tabla;
		private int Fecha1Tabla_Acum;
		private int FechaTablaAcumPasosAnnio;

		/// <summary>
		/// Allocated only when escribeAcumulados is true. ResumenMensual and ResumenAnual are
		/// zeroed after each written period, Balances keeps one slot per month index 0 to 11, and
		/// BalancesSuma is rebuilt in escribeBalances.
		/// </summary>
		internal decimal[] ResumenMensual;
		internal decimal[] ResumenAnual;
		internal decimal[] BalancesSuma;
		internal decimal[,] Balances;

		/// <summary>
		/// First table row of the batch being loaded. Set in cargaResultados and reused by
		/// ResultadosDeUnPasoTiempo.
		/// </summary>
		int iFila1;

		/// <summary>
		/// seriesTodas is stored column after column, with each series taking nFilas consecutive
		/// cells. With nFilas = 120, step 5 of series 3 sits at 5 + 120 * 3 = 365.
		/// </summary>
		internal decimal SeriesTodasValor(int posicionSerie, int pasoTiempo)
		{
			return seriesTodas[pasoTiempo + nFilas * posicionSerie];
		}

		/// <summary>
		/// Header line for the CSV tables. It starts with the quoted date title, gains one quoted
		/// entry per series as each result object is built, and then loses its trailing semicolon
		/// in GeneraEncabezadostabla. IniciaArchivos writes it at the top of each output table.
		/// </summary>
		internal string misTitulosCSV = "\"" + TX.Fecha + "\";";
		/// <summary>
		/// Three header lines, each begun with the date title and a tab and then extended with
		/// ";value;" per entry: element type name, element name and data label. The c variants hold
		/// the matching numeric codes. Their running length is what each result object records as
		/// its offset.
		/// </summary>
		string misTitulos1 = "";
		string misTitulos2 = "";
		string misTitulos3 = "";

		string misTitulos1c = "";
		string misTitulos2c = "";
		string misTitulos3c = "";

		string ConfigTitulos ="3\r\n\""+ aqtComunes.Comm.msg(71) +
			"\"\r\n\""+ aqtComunes.Comm.msg(72) + "\"\r\n\""+ aqtComunes.Comm.msg(73)+"\"";
		//csv de descripción de la lista de series
		internal List<csvNombreTipo> ts = new List<csvNombreTipo>();
		/// <summary>
		/// When false, escribeTabla skips the detailed table file but still saves the database
		/// table and runs the accumulations and the Risk updates.
		/// </summary>
		internal bool escribeArchTabla = true; // si no hay Challenge se puede desactivar
		/// <summary>
		/// One line of ListaSeriesresultados.csv describing a header entry; i is the element's
		/// index in its list. A null c4 prints as an empty field.
		/// </summary>
		internal struct csvNombreTipo {
			public int i;
			//texto que se añade en el encabezado del CSV: nombre de tipo de elemento, 
			//						nombre del elemento, y tipo de dato
			public string t1,t2,t3;
			//tres c# que expresan el tipo de elemento; 
			//la posición dentro de dicho tipo, el tipo de dato (de la lista de tipos de dato)
			public int c1,c2,c3;
			public int? c4;
			public csvNombreTipo(int _i, string _t1, string _t2, string _t3, int _c1, int _c2, int _c3, int? _c4 = null)
			{
				this.i = _i; this.t1 = _t1; this.t2 = _t2; this.t3 = _t3;
				this.c1 = _c1; this.c2 = _c2; this.c3 = _c3;
				this.c4 = _c4;
			}
		}

		#endregion Miembros


		#region inicio

		/// <summary>
		/// Recreates all element lists so each run starts empty. misDatSEG is created only for
		/// PesoAcumulado, which is why every later use checks the same program code.
		/// </summary>
		public Resultados()
		{
			misAportaciones = new List<rs_Aportacion>();
			misRecargasNat = new List<rs_AportacionSubterranea>();
			misEmbalses = new List<rs_Embalse>();
			misConducciones = new List<rs_Conduccion>();
			misDemandas = new List<rs_Demanda>();
			misTomasEmb = new List<rs_TomaEmbalse>();
			misRetornos = new List<rs_Retorno>();
			misCH = new List<rs_CH>();
			misAcuiferos = new List<rs_Acuifero>();
			misBombeos = new List<rs_bombeo>();
			misRO = new List<rs_ReglasOperacion>();

			escribeAcumulados = false;
			miBD = new TablaFtoBaseDatos();
			SeleccionResult = new Seleccionresultados();

			// datos de seguimiento
			if (aqtComunes.Comm.MiPrograma == ECodModelo.PesoAcumulado)
				misDatSEG = new List<Rs_Seguimiento>();
		}
		
		/// <summary>
		/// Maps a short descriptor to an output file name with no directory part, so files land in
		/// the working directory. "tabla" depends on Comm.CodPrograma: 1 or 2 gives the flow table;
		/// anything else resolves as "balan", which gives BalanRsk.csv for 3 or 4 and
		/// aqtTablaBalan.csv otherwise. An unlisted descriptor returns itself plus ".txt", e.g.
		/// "xyz" gives "xyz.txt".
		/// </summary>
		public static string archivo(string DescArchivo)
        {
			int cod = Comm.CodPrograma;
			if (DescArchivo == "info")
				return "aqtGraf.info";
			else if (DescArchivo == "tabla")
			{
				if (cod == 1 || cod == 2)
					return "aqtTablaCaudal.csv";
				else
					return archivo("balan");
			}
			else if (DescArchivo == "infoAcum")
				return "aqtGrafAcum.info";
			else if (DescArchivo == "acum")
				return "aqtTablaVolumen.csv";
			else if (DescArchivo == "infoAnu")
				return "aqtGrafAnual.info";
			else if (DescArchivo == "anu")
				return "aqtTablaAnual.csv";
			else if (DescArchivo == "balan")
			{
				if (cod == 3 || cod == 4)
					return "BalanRsk.csv";
				else
					return "aqtTablaBalan.csv";
			}
			else if (DescArchivo == "rkFDist")
				return "FDistrib.csv";
			else if (DescArchivo == "rkRisk")
				return "Estadistic.txt";
			else if (DescArchivo == "infoRisk")
				return "Estadistic.info";
			else if (DescArchivo == "infoFDist")
				return "Fdistrib.info";
			else if (DescArchivo == "GarantiaDemanda")
				return "GarantiaDemandas.csv";
			else if (DescArchivo == "BD")
				return "aqtBDCaudal.csv";
            else
                return DescArchivo + ".txt";
		}
		
		/// <summary>
		/// Builds the result objects, sizes the table and sets the conversion flags, returning 0.
		/// numCol is passed by reference to every constructor, so each object claims its columns as
		/// it is built. The construction order here becomes the column order of seriesTodas and of
		/// every output file, and element positions are passed 1-based.
		/// </summary>
		public int inicia(Datos aDat, sim1cuenca aSQK)
		{

			redflujo RF = aSQK.RF;
			int numCol = 0;


			// This local shadows the field and is then reused for the natural recharge count.
			// this.nApo must therefore be copied before the second count overwrites the local.
			int nApo = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.Aportacion);
			if (nApo > 0)
				for (int i = 0; i < nApo; i++)
				{
					rs_Aportacion _newApo = new rs_Aportacion(
						((Elemento)aDat.misAportaciones[i]).CodElemento
										 , this, aDat, ref numCol, i + 1);
					this.misAportaciones.Add(_newApo);
				}
			this.nApo = nApo;
			nApo = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.RecargaNatural);
			if (nApo > 0)
				for (int i = 0; i < nApo; i++)
				{
					rs_AportacionSubterranea _newRecNat = new rs_AportacionSubterranea(
						((Elemento)aDat.misRecargasAcu[i]).CodElemento
										 , this, aDat, ref numCol, i + 1);
					this.misRecargasNat.Add(_newRecNat);
				}

			this.nRecNat = nApo;

			// Numeración de los resultados de salida:
			// Se ordenan los resultados por cuenca (CodCuenca) y luego en 
			// orden de numeración de los elementos (NumElem)
			//*******
			// 1ero- Embalses
			int nEmb = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.Embalse);
			if (nEmb > 0)
				for (int i = 0; i < nEmb; i++)
				{
					rs_Embalse _newEmb = new rs_Embalse(
						((Elemento)aDat.misEmbalses[i]).CodElemento
										 , this, aDat, ref numCol, 1 + i);
					this.misEmbalses.Add(_newEmb);
				}
			this.nEmb = nEmb;
			// 2do- Conducciones
			int nCond = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.Conduccion);
			if (nCond > 0)
				for (int i = 0; i < nCond; i++)
				{
					rs_Conduccion _newCond = new rs_Conduccion(
						((Elemento)aDat.misConducciones[i]).CodElemento
										 , this, aDat, ref numCol, i + 1);
					this.misConducciones.Add(_newCond);
				}
			this.nCond = nCond;
			// 3ero- Demandas
			int nDem = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.Demanda);
			if (nDem > 0)
				for (int i = 0; i < nDem; i++)
				{
					rs_Demanda _newDem = new rs_Demanda(
						((Elemento)aDat.misDemandas[i]).CodElemento
										 , this, aDat, ref numCol, i + 1);
					this.misDemandas.Add(_newDem);
				}
			this.nDem = nDem;
			// 4to- Tdas las tomas de los embalses
			int nTomasEmb = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.TomaEmbalse);
			if (nTomasEmb > 0)
				for (int i = 0; i < nTomasEmb; i++)
				{
					rs_TomaEmbalse _newToma = new rs_TomaEmbalse(
						((Elemento)aDat.misTomasEmbalse[i]).CodElemento
										 , this, aDat, ref numCol, i + 1);
					this.misTomasEmb.Add(_newToma);
				}
			this.nTomasEmb = nTomasEmb;
			// 5to- Ret los retornos
			int nRet = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.Retorno);
			if (nRet > 0)
				for (int i = 0; i < nRet; i++)
				{
					// Retornos are built from the flow network RF instead of from aDat.
					rs_Retorno _newRet = new rs_Retorno(
						aDat.misRetornos[i].CodElemento
										 , this, RF, ref numCol, i + 1);
					this.misRetornos.Add(_newRet);
				}
			this.nRet = nRet;
			// 6to- Ret los CHs
			int nCHs = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.CentralHidro);
			if (nCHs > 0)
				for (int i = 0; i < nCHs; i++)
				{
					rs_CH _newElem = new rs_CH(
						((Elemento)aDat.misCH[i]).CodElemento
										 , this, aDat, ref numCol, i + 1);

					// Links each hydropower result to the simulation object with the same element
					// code. List.Find leaves it null when none matches.
					_newElem.it = aSQK.misCH.Find(x => x.XD.CodElemento == _newElem.CodElemento);

					this.misCH.Add(_newElem);
				}
			this.nCH = nCHs;
			// los Acu
			int nAcu = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.Acuifero);
			if (nAcu > 0)
				for (int i = 0; i < nAcu; i++)
				{
					rs_Acuifero _newElem = new rs_Acuifero(
						((Elemento)aDat.misAcu[i]).CodElemento
										 , this, aDat, ref numCol, i + 1);
					this.misAcuiferos.Add(_newElem);
				}
			this.nAcu = nAcu;
			// los Bombeos adicionales
			int nBombAd = aDat.nElem((int)aqtRedFlujo.Ook.Dtip.BombeoAdicional);
			if (nBombAd > 0)
				for (int i = 0; i < nBombAd; i++)
				{
					rs_bombeo _newElem = new rs_bombeo(
						((Elemento)aDat.misBombeos[i]).CodElemento
										 , this, aDat, ref numCol, i + 1);
					this.misBombeos.Add(_newElem);
				}
			this.nBombAd = nBombAd;
			// Reglas de operacion
			int nRO = aSQK.misRO_Indic.Count;
			if (nRO > 0)
				for (int i = 0; i < nRO; i++)
				{
					rs_ReglasOperacion _newElem = new rs_ReglasOperacion(
						((Elemento)aSQK.misRO_Indic[i]).CodElemento
										 , this, aSQK.misRO_Indic[i], ref numCol, i + 1);
					this.misRO.Add(_newElem);
				}
			this.nRO = nRO;

			// Seguimiento de requerimientos medioambientales
			if (Comm.MiPrograma == ECodModelo.PesoAcumulado)
			{
				int iAforo = 0;
				// Each gauge in aDat.misAforos gets a tracking series, and these take the last
				// columns.
				foreach (SG_ControlAforos.Aforo v in aDat.misAforos.ListaAforos)
				{
					misDatSEG.Add(new Rs_Seguimiento(v, this, ref numCol, ++iAforo));
				}
			}

			// numCol now counts every column claimed by the constructors above.
			nColumnas = numCol;

			// Número de filas de la tabla de resultados
			// Chanllenge : todo el periodo -> estático, único
			if (Comm.CodPrograma == 3 || Comm.CodPrograma == 4)
			{
				nFilas = Fechas.Pasos_total;
			}
			else
			{
				nFilas = Fechas.PasosEnAnnio + Fechas.opt_num_pasos;

				if (nFilas < Fechas.opt_num_pasos)
					nFilas = Fechas.opt_num_pasos;
			}

			// Whatever the branch above chose, the row count ends as the total number of steps,
			// and that count is published to Fechas as the result-writing period.
			nFilas = Fechas.Pasos_total;
			Fechas.NumeroPasosPeriodoEscrituraResultados = nFilas;

			// For programs 3 and 4 the whole period counts as loaded from the start.
			if (Comm.CodPrograma == 3 || Comm.CodPrograma == 4)
				nFilasCarga = Fechas.Pasos_total;



			// One decimal cell per column and step. For example, 50 columns and 240 steps give
			// 12,000 cells.
			seriesTodas = new decimal[nColumnas * nFilas];
			for (int i = 0; i < nColumnas * nFilas; i++)
				seriesTodas[i] = 0;

			//Volumenes y alturas convierten unidades 
			esVolumen = new bool[nColumnas];
			esAltura = new bool[nColumnas];
			esEnergia = new bool[nColumnas];
            for (int i = 0; i < nColumnas; i++)
            {
				esVolumen[i] = esAltura[i] = esEnergia[i] = false;
			}
            // A column index of 0 is read as "no column" by every check below, so only positive
            // indices are flagged.
            for (int i = 0; i < nEmb; i++)
			{
				if (misEmbalses[i].vFin > 0)
					esVolumen[misEmbalses[i].vFin] = true;
			}
			for (int i = 0; i < nAcu; i++)
			{
				// Aquifers flag their own columns; both arrays are passed by reference.
				misAcuiferos[i].DefineCambioUnidades(ref esVolumen, ref esAltura);
			}
			for (int i = 0; i < nRO; i++)
			{
				if (misRO[i].vol > 0) esVolumen[misRO[i].vol] = true;
				foreach (int coef in misRO[i].coef)
					if (coef > 0) esVolumen[coef] = true;
			}
			for (int i = 0; i < nCH; i++)
			{
				// A hydropower height column gets both the height and the volume flag, and its
				// production column gets the volume flag. Neither is then summed and converted as
				// a flow.
				if (misCH[i].alt > 0) esVolumen[misCH[i].alt] = esAltura[misCH[i].alt] = true;
				if (misCH[i].prod > 0) esVolumen[misCH[i].prod] = true;
			}
			for (int i = 0; i < nDem; i++)
			{
				if (misDemandas[i].HumS > 0) esVolumen[misDemandas[i].HumS] = true;
			}
			if (Comm.MiPrograma == ECodModelo.PesoAcumulado)
			{
				foreach (Rs_Seguimiento v in misDatSEG)
				{
					if (v.Vol > 0) esVolumen[v.Vol] = true;
				}
			}

			// valores acumulados salida
			if (Fechas.TipoPaso == 0
				&& (Comm.CodPrograma == 1 || Comm.CodPrograma == 2)
				&& Fechas.PasosEnAnnio >= 12)
				escribeAcumulados = true;
			// Diarios
			if (Fechas.TipoPaso == 1 && (int)Fechas.DiasPaso == 1)
				escribeAcumulados = true;
			// Risk siempre
			if (Comm.CodPrograma == 4)
				escribeAcumulados = true;

			// The summary arrays exist only when one of the three tests above enabled
			// accumulation. Every later use of ResumenMensual, ResumenAnual or Balances therefore
			// runs under escribeAcumulados.
			if (escribeAcumulados)
			{
				// número de filas de la tabla de acumulados
				acum_nfilas = Fechas.acum_PasosAnnio * Fechas.numAnnios;
				ResumenMensual = new decimal[nColumnas];
				// One slot per month index 0 to 11, filled by escribeResumenAcum.
				Balances = new decimal[nColumnas, 12];
				ResumenAnual = new decimal[nColumnas];
			}

			// tablas para escribir las salidas
			GeneraEncabezadostabla();
			return 0;
		}
		/// <summary>
		/// Accumulated steps per year times the number of years, e.g. 12 * 10 = 120.
		/// </summary>
		int acum_nfilas; // número de filas de la tabla de los acumulados mensuales
		
		// llamar al comienzo del programa y rk_iniciaSimulacion
		public void IniciaArchivos()
		{
			//****
			// archivo tabla
			aqtEscritura Escritura = new aqtEscritura(archivo("tabla"), 0);
			// Each table file gets only its header here. Later rows are added with
			// File.AppendText, so this must run before the first escribeTabla.
			Escritura.escribe(misTitulosCSV, 1);
			Escritura.cierra();
			// acumulados líneas discontinuas
			// volumenes
			if (escribeAcumulados)
			{
				aqtEscritura Escr2 = new aqtEscritura(archivo("acum"), 0);
				Escr2.escribe(misTitulosCSV, 1);
				Escr2.cierra();
				// anual
				aqtEscritura Escr3 = new aqtEscritura(archivo("anu"), 0);
				Escr3.escribe(misTitulosCSV, 1);
				Escr3.cierra();
				//balances
				aqtEscritura Escr4 = new aqtEscritura(archivo("balan"), 0);
				Escr4.escribe(misTitulosCSV, 1);
				Escr4.cierra();

			}
			else
			{// por si es un reinicio y antes había resultados
				// Each delete is tried separately and any exception is swallowed, so a missing or
				// locked file does not stop the run.
				try
				{
					File.Delete(archivo("acum"));
				}
				catch { }
				try
				{
					File.Delete(archivo("anu"));
				}
				catch { }
				try
				{
					File.Delete(archivo("balan"));
				}
				catch { }
			}
			// miBD is prepared with the result selection only after the table files exist.
			miBD.inicia(SeleccionResult);
		}
		#endregion inicio

		#region inicia SQK

		/// <summary>
		/// Cuantas columnas va a escribir.
		/// Las columnas, por los tres bloques, cada columna es de un tipo distinto y deja huecos.
		/// </summary>
		internal void GeneraEncabezadostabla()
		{
			// Only when the result objects gave no series of their own (they already add theirs to
			// ts and misTitulosCSV, with element code and result code) and only once.
			if (misTitulos1.Length < 1 && ts.Count < 1)
			{
				misTitulos3 = misTitulos2 = misTitulos1 = "\"Fecha\"\t";
				misTitulos3c = misTitulos2c = misTitulos1c = "0\t";

				// Element type titles picked by fixed index in the loops below, so their order
				// must stay as it is.
				string[] NombETit = { Comm.msg(74), Comm.msg(75), Comm.msg(76), Comm.msg(77),
				Comm.msg(78), Comm.msg(79), Comm.msg(80), Comm.msg(81), Comm.msg(82),
				Comm.msg(83), Comm.msg(123),  Comm.msg(160), Textos.TX.SG_EditaSEG };
				string[] CodETit = { "20", "12", "50", "30", "41", "40", "90", "80", "110", "60",
				"100","25", "120" };

				// Stays 1, so c1 is 1 for every entry.
				int nItipoElem = 1;

				// Each type keeps a 1-based counter that becomes c2. c3 is a fixed base for the
				// type plus the object's PosicionDenteTabla; with base 700 and position 3, c3 is
				// 703.
				int neApo = 1;
				for (int i = 0; i < nApo; i++)
				{
					int eCodigoElem = misAportaciones[i].CodElemento;
					string Banderas = misAportaciones[i].Banderas();

					int _c1 = nItipoElem;
					int _c2 = neApo;
					int _c3 = 700 + misAportaciones[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[0], Comm.NombElem(20, eCodigoElem), "Apo",
						_c1, _c2, _c3);
					ts.Add(s1);
					// bg and ed both receive the length of misTitulos1 taken before this entry is
					// appended.
					misAportaciones[i].bg = misTitulos1.Length;
					misAportaciones[i].ed = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";

					// Adds this series to the CSV header as "type-name - label;".
					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";
					neApo++;

				}
				int _NrecNat = 1;
				for (int i = 0; i < nRecNat; i++)
				{
					int eCodigoElem = misRecargasNat[i].CodElemento;
					string Banderas = misRecargasNat[i].Banderas();

					int _c1 = nItipoElem;
					int _c2 = _NrecNat;
					int _c3 = 802 + misRecargasNat[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[11], Comm.NombElem(25, eCodigoElem), "Rec",
						_c1, _c2, _c3);
					ts.Add(s1);
					misRecargasNat[i].bg = misTitulos1.Length;
					misRecargasNat[i].ed = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";

					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";
					_NrecNat++;

				}
				int neEmb = 1;
				for (int i = 0; i < nEmb; i++)
				{

					int eCodigoElem = misEmbalses[i].CodElemento;
					string Banderas = misEmbalses[i].Banderas();
					// Embalses fijo 1
					int _c1 = nItipoElem;
					int _c2 = neEmb;
					int _c3 = 100 + misEmbalses[i].desplazamiento;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[1],
						Comm.NombElem(12, eCodigoElem), "Emb", _c1, _c2, _c3);
					ts.Add(s1);
					misEmbalses[i].bg = misTitulos1.Length;
					misEmbalses[i].ed = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";

					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";
					neEmb++;

				}
				int neCond = 1;
				for (int i = 0; i < nCond; i++)
				{
					int eCodigoElem = misConducciones[i].CodElemento;
					string Banderas = misConducciones[i].Banderas();

					int _c1 = nItipoElem;
					int _c2 = neCond;
					int _c3 = 300 + misConducciones[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[2], Comm.NombElem(50, eCodigoElem), "Qcon",
						_c1, _c2, _c3);
					ts.Add(s1);
					misConducciones[i].bg = misTitulos1.Length;
					misConducciones[i].ed = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";

					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";

					// A conduction can add up to two extra entries that share c1 and c2. Each one
					// bumps c3 by one, so with 300 + 4 the entries get 304, 305 and 306.
					if (misConducciones[i].cAguaSubSub > 0)
					{
						_c3++;
						csvNombreTipo s2 = new csvNombreTipo(i, NombETit[2], Comm.NombElem(50, eCodigoElem), "SaborinMacro",
							_c1, _c2, _c3);
						ts.Add(s2);
						misTitulos3 += ";" + s2.t3 + ";";
						misTitulos2 += ";" + s2.t2 + ";";
						misTitulos1 += ";" + s2.t1 + ";";
						misTitulos3c += ";" + _c3 + ";";
						misTitulos2c += ";" + _c2 + ";";
						misTitulos1c += ";" + _c1 + ";";
						misTitulosCSV += s2.t1 + "-" + s2.t2 + " - " + s2.t3 + ";";
					}

					if (misConducciones[i].cAguaSubVert > 0)
					{
						_c3++;
						csvNombreTipo s3 = new csvNombreTipo(i, NombETit[2], Comm.NombElem(50, eCodigoElem), "Suborin",
							_c1, _c2, _c3);
						ts.Add(s3);
						misTitulos3 += ";" + s3.t3 + ";";
						misTitulos2 += ";" + s3.t2 + ";";
						misTitulos1 += ";" + s3.t1 + ";";
						misTitulos3c += ";" + _c3 + ";";
						misTitulos2c += ";" + _c2 + ";";
						misTitulos1c += ";" + _c1 + ";";
						misTitulosCSV += s3.t1 + "-" + s3.t2 + " - " + s3.t3 + ";";
					}


					neCond++;
				}
				int neDem = 1;
				for (int i = 0; i < nDem; i++)
				{
					int eCodigoElem = misDemandas[i].CodElemento;
					string Banderas = misDemandas[i].Banderas();

					int _c1 = nItipoElem;
					int _c2 = neDem;
					int _c3 = 401 + misDemandas[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[3],
						Comm.NombElem(30, eCodigoElem), "Def", _c1, _c2, _c3);
					ts.Add(s1);
					// Demands record the header length in dg and dd, not bg and ed.
					misDemandas[i].dg = misTitulos1.Length;
					misDemandas[i].dd = misTitulos1.Length;

					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";

					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";

					neDem++;
				}
				int neTomasEmb = 1;
				for (int i = 0; i < nTomasEmb; i++)
				{
					int eCodigoElem = misTomasEmb[i].CodElemento;
					string Banderas = misTomasEmb[i].Banderas();

					int _c1 = nItipoElem;
					int _c2 = neTomasEmb;
					int _c3 = 502 + misTomasEmb[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[4],
						Comm.NombElem(41, eCodigoElem), "Qt", _c1, _c2, _c3);
					ts.Add(s1);
					misTomasEmb[i].dg = misTitulos1.Length;
					misTomasEmb[i].dd = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";
					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";

					neTomasEmb++;
				}
				int neRet = 1;
				for (int i = 0; i < nRet; i++)
				{
					int eCodigoElem = misRetornos[i].CodElemento;


					int _c1 = nItipoElem;
					int _c2 = neRet;
					int _c3 = 90 + misRetornos[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[6], Comm.NombElem(90, eCodigoElem), "Ret",
						_c1, _c2, _c3);
					ts.Add(s1);
					misRetornos[i].bg = misTitulos1.Length;
					misRetornos[i].ed = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";
					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";
					neRet++;
				}
				int neCh = 1;
				for (int i = 0; i < nCH; i++)
				{
					int eCodigoElem = misCH[i].CodElemento;

					int _c1 = nItipoElem;
					int _c2 = neCh;
					int _c3 = 800 + misCH[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[7], Comm.NombElem(80, eCodigoElem), "H",
						_c1, _c2, _c3);
					ts.Add(s1);
					misCH[i].bg = misTitulos1.Length;
					misCH[i].ed = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";
					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";

					// Every hydropower plant gets two entries, height then turbined flow, with c3
					// one apart. dg and dd take the header length between the two.
					_c3++;
					csvNombreTipo s2 = new csvNombreTipo(i, NombETit[7], Comm.NombElem(80, eCodigoElem), "Q Turb",
						_c1, _c2, _c3);
					ts.Add(s2);
					misCH[i].dg = misTitulos1.Length;
					misCH[i].dd = misTitulos1.Length;
					misTitulos3 += ";" + s2.t3 + ";";
					misTitulos2 += ";" + s2.t2 + ";";
					misTitulos1 += ";" + s2.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";
					misTitulosCSV += s2.t1 + "-" + s2.t2 + " - " + s2.t3 + ";";

					neCh++;
				}
				int neAcu = 1;
				for (int i = 0; i < nAcu; i++)
				{
					int eCodigoElem = misAcuiferos[i].CodElemento;
					string Banderas = misAcuiferos[i].Banderas();

					int _c1 = nItipoElem;
					int _c2 = neAcu;
					int _c3 = 1100 + misAcuiferos[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[8],
						Comm.NombElem(110, eCodigoElem), "h", _c1, _c2, _c3);
					ts.Add(s1);
					misAcuiferos[i].dg = misTitulos1.Length;
					misAcuiferos[i].dd = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";
					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";
					neAcu++;
				}
				int neBombAd = 1;
				for (int i = 0; i < nBombAd; i++)
				{
					int eCodigoElem = misBombeos[i].CodElemento;

					int _c1 = nItipoElem;
					int _c2 = neBombAd;
					int _c3 = 601 + misBombeos[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[9],
						Comm.NombElem(60, eCodigoElem),
						"Qb", _c1, _c2, _c3);
					ts.Add(s1);
					misBombeos[i].dg = misTitulos1.Length;
					misBombeos[i].dd = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";
					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";
					neBombAd++;
				}
				int neRO = 1;
				for (int i = 0; i < nRO; i++)
				{
					int eCodigoElem = misRO[i].CodElemento;

					int _c1 = nItipoElem;
					int _c2 = neRO;
					int _c3 = 2100 + misRO[i].PosicionDenteTabla;
					csvNombreTipo s1 = new csvNombreTipo(i, NombETit[10], Comm.NombElem(100, eCodigoElem), "ROI",
						_c1, _c2, _c3);
					ts.Add(s1);
					misRO[i].dg = misTitulos1.Length;
					misRO[i].dd = misTitulos1.Length;
					misTitulos3 += ";" + s1.t3 + ";";
					misTitulos2 += ";" + s1.t2 + ";";
					misTitulos1 += ";" + s1.t1 + ";";
					misTitulos3c += ";" + _c3 + ";";
					misTitulos2c += ";" + _c2 + ";";
					misTitulos1c += ";" + _c1 + ";";

					misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";
					neRO++;
				}

				if (Comm.MiPrograma == ECodModelo.PesoAcumulado)
				{
					int neLD = 1;
					foreach (Rs_Seguimiento v in misDatSEG)
					{
						// Only tracking series with RelacionNecesidad get a header entry. neLD
						// counts just those, and i is 0 for all of them.
						if (v.RelacionNecesidad)
						{
							int sCodigoElem = v.CodElemento;
							string Banderas = v.Banderas();
							int _c1 = nItipoElem;
							int _c2 = neLD;
							int _c3 = 33 + v.PosicionDenteTabla;
							csvNombreTipo s1 = new csvNombreTipo(0,
								NombETit[12], // quita en nombre del tipo de elemento, pero se repite por numeracion
								Comm.NombElem(120, sCodigoElem), "Nec", _c1, _c2, _c3);
							ts.Add(s1);
							v.bg = misTitulos1.Length;
							v.ed = misTitulos1.Length;
							misTitulos3 += ";" + s1.t3 + ";";
							misTitulos2 += ";" + s1.t2 + ";";
							misTitulos1 += ";" + s1.t1 + ";";
							misTitulos3c += ";" + _c3 + ";";
							misTitulos2c += ";" + _c2 + ";";
							misTitulos1c += ";" + _c1 + ";";

							misTitulosCSV += s1.t1 + "-" + s1.t2 + " - " + s1.t3 + ";";
							neLD++;
						}
					}
				}
			}

				// Drops the trailing separator so the header ends on the last entry.
				misTitulosCSV = misTitulosCSV.Trim(';');
				// The series index: one line per ts entry, in header order, under a fixed column
				// title line.
				StringBuilder sb = new StringBuilder("Posicion;TipoElemento;Elemento;TipoDato;CodTipoElem;CodElemento;CodTipoDato;Cod2TipoDato");
				sb.Append("\n");
				foreach (csvNombreTipo item in ts)
				{
					sb.Append($"{item.i};{item.t1};{item.t2};{item.t3};{item.c1};{item.c2};{item.c3};{item.c4}\n"); ;
				}
				// Fixed file name, written in the working directory.
				aqtEscritura esc = new aqtEscritura("ListaSeriesresultados.csv", 0);
				esc.escribe(sb.ToString(), 1);
				esc.cierra();
		}

		/// <summary>
		/// Texto de la fecha de la fila t de la tabla (o del paso acumulado t)
		/// </summary>
		private string sFecha(int t, bool acum = false)
		{
			string sF;
			if (acum)
			{
				// Accumulated labels read "step_year". A remainder of 0 means the last step of the
				// previous year: with acum_PasosAnnio = 12 and a sum of 24, paso becomes 12 and
				// the computed year drops by one.
				int paso = (Fechas.acum_paso1() + t) % Fechas.acum_PasosAnnio;
				int annio = Fecha1Tabla_Annio + (Fecha1Tabla_Acum + t) / FechaTablaAcumPasosAnnio;
				if (paso == 0)
				{
					paso = Fechas.acum_PasosAnnio;
					annio--;
				}
				sF = paso.ToString() + "_" + annio.ToString();
			}
			else if (Fechas.TipoPaso == 0)
			{
				// TipoPaso 0 prints "step/year" with a 1-based step. With 12 steps a year, a first
				// step index of 9 and t = 5, (9 + 5) % 12 + 1 = 3, and the year is the first year
				// plus 14 / 12 = 1.
				int paso = (Fecha1Tabla_Paso + t) % Fechas.PasosEnAnnio + 1;
				int annio = Fecha1Tabla_Annio + (Fecha1Tabla_Paso + t) / Fechas.PasosEnAnnio;
				sF = paso.ToString() + "/" + annio.ToString();
			}
			else
			{
				// Other step types count days from Fecha1Tabla: row t falls t * DiasPaso days
				// later and is printed as year-month-day.
				sF = Fecha1Tabla.AddDays((double)(t * Fechas.DiasPaso)).ToString("yyyy-MM-dd");
			}
			return sF;
		}

		public string sFechaP(int tOp = 0)
		{
			// Label of the current step plus tOp, starting from Fechas.Hid_paso_i_annio().
			return sFecha(Fechas.Hid_paso_i_annio() + tOp, false);
		}
		#endregion inicia SQK


		#region carga resultados
		// de sim1cuenca, comunica procesoSalidas

        /// <summary>
        /// Comunica los resultados de los iteradores con los aportados (arreglo seriesTodas)
        /// </summary>
        /// <param name="aSQK">Simulación de la cuenca</param>
        /// <returns>Código de error (0 = sin error)</returns>
		public int cargaResultados(sim1cuenca aSQK)
		{
			redflujo RF = aSQK.RF;
			//********
			// Qe fila para el paso i
			iFila1 = iFila1ParaResultadosDetallados();

			// Chanllenge : todo el periodo -> estático, único
			if (Comm.CodPrograma == 3 || Comm.CodPrograma == 4)
				iFila1 = Fechas.paso_i;

			// A batch normally covers opt_num_pasos_salto rows. The last batch, where opt_i equals
			// opt_n() - 1, takes opt_num_pasos cut to the rows left: nFilas = 120, iFila1 = 114
			// and opt_num_pasos = 12 give 6.
			int optNumPasos = Fechas.opt_num_pasos_salto;

			if (Fechas.opt_i == Fechas.opt_n() - 1)
			{
				// la última tanda de pasos
				optNumPasos = Math.Min(Fechas.opt_num_pasos, nFilas - (iFila1));
			}

			int i1 = Fechas.opt_num_pasos;
			int i2 = iFila1;
			// Marks the end of the rows filled so far; escribeTabla works from row 0 up to here.
			nFilasCarga = (i2 + optNumPasos);

			// Stops with an error message when the batch would run past the end of the table.
			if ((i2 + optNumPasos) > nFilas)
				throw new Exception(Comm.msg(23));

			if (opcionBD)
			{
				// miBD is tagged either with a date or with a year and step, depending on its
				// OpcFechas.
				if (miBD.OpcFechas)
					miBD.fecha = Fechas.fecha_i;
				else
				{
					miBD.annio = Fechas.fecha_annio(0);
					miBD.paso = Fechas.paso_i_annio(0);
				}
			}
			Ook ook = RF.OOK;

			// i2 is passed by reference to each Add_Datos in the same order the columns were
			// numbered in inicia, so whatever one call leaves in it is what the next call
			// receives.
			for (int i = 0; i < nApo; i++)
			{
				misAportaciones[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			for (int i = 0; i < nRecNat; i++)
			{
				misRecargasNat[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			//EB
			for (int i = 0; i < nEmb; i++)
			{
				misEmbalses[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			//CN
			for (int i = 0; i < nCond; i++)
			{
				misConducciones[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			//U
			for (int i = 0; i < nDem; i++)
			{
				misDemandas[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			for (int i = 0; i < nTomasEmb; i++)
			{
				misTomasEmb[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			for (int i = 0; i < nRet; i++)
			{
				misRetornos[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			for (int i = 0; i < nCH; i++)
			{
				misCH[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			for (int i = 0; i < nAcu; i++)
			{
				misAcuiferos[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			for (int i = 0; i < nBombAd; i++)
			{
				misBombeos[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			for (int i = 0; i < nRO; i++)
			{
				misRO[i].Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
			}
			if (Comm.MiPrograma == ECodModelo.PesoAcumulado)
			{
				foreach (Rs_Seguimiento v in misDatSEG)
				{
					v.Add_Datos(this
							  , ref i2, optNumPasos, nFilas);
				}
			}

			return 0;
		}
		#endregion carga resultados

		#region tratar datos resultados (tablas,...)
		/// <summary>
		/// Must run before results are loaded, because iFila1ParaResultadosDetallados and sFecha
		/// measure from the values captured here, including the accumulated-step start used for the
		/// period labels.
		/// </summary>
		public void DefineFecha1()
		{
			if (Fechas.TipoPaso == 1)
			{
				Fecha1Tabla = Fechas.fecha_i;// change period
			}

			Fecha1Tabla_Annio = Fechas.fecha_annio(0);
			Fecha1Tabla_Paso = Fechas.paso_i_annio(0);
			Fecha1Tabla_Acum = Fechas.acum_pasoEnAnnio();
			FechaTablaAcumPasosAnnio = Fechas.acum_PasosAnnio;
		}
		/// <summary>
		/// Calcula la fila de comienzo donde guardar los resultados, dependiendo de
		/// los pasos generales (anuales con varios detallados); rango (primer pasos generales) y fecha.
		/// Inicialmente siempre era cero, pero cuando se reinicia, guarda la
		/// situación hasta el paso de tiempo de guardar.
		/// </summary>
		/// <returns>La primera fila en la que guarda los resutados</returns>
		int iFila1ParaResultadosDetallados()
		{
			// Primero mirar la tabla acum y dias
			if (Fechas.TipoPaso == 1)
			{
				// For TipoPaso 1 the row is the days elapsed divided by DiasPaso, truncated to
				// int. For example, 14 days with DiasPaso 7 gives row 2.
				TimeSpan dif = Fechas.fecha_i - this.Fecha1Tabla;
				return (int)(dif.Days / Fechas.DiasPaso);
			}
			// Después todos los Conv (tipo 0)
			else
			{
				// Otherwise the row is years elapsed times PasosEnAnnio plus the step difference.
				// One year later at step 2, for a table that began at step 9 with 12 steps, gives
				// 12 + (2 - 9) = 5.
				return (Fechas.fecha_annio(0) - this.Fecha1Tabla_Annio) * Fechas.PasosEnAnnio +
									(Fechas.paso_i_annio(0) - this.Fecha1Tabla_Paso);
			}
		}
		/// <summary>
		/// Escribe la tabla que contiene todos los resultados
		/// </summary>
		public void escribeTabla()
		{
			int nf = nFilasCarga;
			if (escribeArchTabla)
			{
				// Fields use the list separator of Cultura.culturaInfo, and numbers are formatted
				// with the same culture.
				string sep = Cultura.culturaInfo.TextInfo.ListSeparator;
				StringBuilder sb = new StringBuilder();
				for (int i1 = 0; i1 < nf; i1++)
				{
					sb.Append(sFecha(i1));
					sb.Append(sep);
					for (int i2 = 0; i2 < nColumnas; i2++)
					{
						// Cells without a volume, height or energy flag are flows and pass through
						// Comm.Hm3_a_m3s before formatting.
						decimal v = seriesTodas[i1 + nFilas * i2];
						if (!esVolumen[i2] && !esAltura[i2] && !esEnergia[i2]) // QAG q en m3/s
							v = Comm.Hm3_a_m3s(v);
						sb.Append(v.ToString(Comm.FmtoNumDecimalesEscritura, Cultura.culturaInfo));
						if (i2 < nColumnas - 1)
							sb.Append(sep);
					}
					sb.Append('\n');
				}
				// Rows are appended, so the header written by IniciaArchivos stays first.
				using (StreamWriter sw = File.AppendText(archivo("tabla")))
					sw.Write(sb.ToString());
			}

			// The database table is saved once, on the step Fechas marks as the end of the
			// simulation.
			if (Fechas.esFinSimulacion)
				miBD.SaveTablaResultados(archivo("BD"));

			// balances acumulamos mensuales
			if (escribeAcumulados)
			{
				AcumuladoMensual MesEs = new AcumuladoMensual(miBD);
				MesEs.SaveBDMensual("aqtBDVolumen.csv");
				int iPasoAnterior = Fechas.acum_paso(-1);

				// med counts the steps in the current accumulation period. It starts at 1, is
				// reset to 0 when a period closes, and the loop increment brings it back to 1, so
				// three steps in a period give med = 3 at its end.
				for (int i1 = 0, med = 1; i1 < nf; i1++, med++)
				{

					for (int i2 = 0; i2 < nColumnas; i2++)
						ResumenMensual[i2] += seriesTodas[i1 + nFilas * i2];
					// A period also closes on the last loaded row, so a partial period at the end
					// is still written.
					bool esfinAcm = i1 == nf - 1
						|| Fechas.acum_esFinAcum(i1);
					if (esfinAcm)
					{
						for (int i2 = 0; i2 < nColumnas; i2++)
						{
							// At period end flows keep their sum, volumes take the value of the
							// last step, and heights become the mean over med steps. Columns
							// flagged as both volume and height take the volume branch.
							if (esVolumen[i2])
							{// último valor
								ResumenMensual[i2] = seriesTodas[i1 + nFilas * i2];
							}
							else if (esAltura[i2])
							{// valor medio
								ResumenMensual[i2] = ResumenMensual[i2] / (med);
							}
						}
						// escribeResumenAcum writes the period and zeroes ResumenMensual, so the
						// next period's sum starts from nothing.
						escribeResumenAcum(Fechas.acum_paso(i1));
						med = 0;
					}

					// Annual summaries and demand reliability updates run only for programs other
					// than 3 and 4.
					if (Comm.CodPrograma != 3 && Comm.CodPrograma != 4)
					{
						for (int i2 = 0; i2 < nColumnas; i2++)
							ResumenAnual[i2] += seriesTodas[i1 + nFilas * i2];

						if (Fechas.acum_esFinAnni(i1))
						{
							for (int i2 = 0; i2 < nColumnas; i2++)
							{
								if (esVolumen[i2]) // último valor
									ResumenAnual[i2] = seriesTodas[i1 + nFilas * i2];
								// Height columns without the volume flag divide the year's sum by PasosEnAnnio.
								else if (esAltura[i2]) // valor medio
									ResumenAnual[i2] = ResumenAnual[i2] / Fechas.PasosEnAnnio;
							}
							// The annual file only gets rows when the run spans more than one
							// year.
							if (Fechas.numAnnios > 1)
								escribeResumenAnu(i1);

							// At the end of each year every demand updates its reliability from
							// seriesTodas, receiving the 1-based count of rows reached.
							foreach (rs_Demanda v in misDemandas)
								v.Garantias(i1 + 1, nFilas, ref seriesTodas);
						}
					}
				}
			}
			// In Risk mode every loaded row goes to RISK, whatever escribeArchTabla says.
			if (Comm.CodPrograma == 3 || Comm.CodPrograma == 4)
			{
				for (int i1 = 0; i1 < nf; i1++)
				{
					RISK.rk_acumulaResult(i1);
				}
			}
		}
		/// <summary>
		/// Escribe los resultados acumulados del paso y los suma a los balances mensuales
		/// </summary>
		/// <param name="iPaso">Paso acumulado</param>
		public void escribeResumenAcum(int iPaso)
		{
			// Programs 3 and 4 skip the accumulated file but still feed the balances below.
			if (Comm.CodPrograma != 3 && Comm.CodPrograma != 4)
			{
				string sep = Cultura.culturaInfo.TextInfo.ListSeparator;
				StringBuilder sb = new StringBuilder();
				sb.Append(sFecha(iPaso, true));
				sb.Append(sep);
				for (int i2 = 0; i2 < nColumnas; i2++)
				{
					sb.Append(ResumenMensual[i2].ToString(
				Comm.FmtoNumDecimalesEscritura, Cultura.culturaInfo));
					if (i2 < nColumnas - 1)
						sb.Append(sep);
				}
				using (StreamWriter sw = File.AppendText(archivo("acum")))
					sw.WriteLine(sb.ToString());
			}
			// Balances
			int iMes = (iPaso + Fechas.paso_1_Annio) % 12;
			for (int i2 = 0; i2 < nColumnas; i2++)
				Balances[i2, iMes] += ResumenMensual[i2];
			// Zeroing here is what lets escribeTabla start the next period's sums cleanly.
			for (int i2 = 0; i2 < nColumnas; i2++)
				ResumenMensual[i2] = 0;
		}

		/// <summary>
		/// Escribe en el archivo de anuales los volumenes y caudales medios equivalentes anuales
		/// </summary>
		/// <param name="iPaso"></param>
		public void escribeResumenAnu(int iPaso)
		{

			string sep = Cultura.culturaInfo.TextInfo.ListSeparator;
			StringBuilder sb = new StringBuilder();
			// The row label is the year Fechas.acum_Annio gives for the closing step.
			sb.Append(Fechas.acum_Annio(iPaso));
			sb.Append(sep);

			for (int i2 = 0; i2 < nColumnas; i2++)
			{
				sb.Append(ResumenAnual[i2].ToString(
			Comm.FmtoNumDecimalesEscritura, Cultura.culturaInfo));
				if (i2 < nColumnas - 1)
					sb.Append(sep);
			}
			using (StreamWriter sw = File.AppendText(archivo("anu")))
				sw.WriteLine(sb.ToString());

			// Cleared so the next year accumulates from zero.
			for (int i2 = 0; i2 < nColumnas; i2++)
				ResumenAnual[i2] = 0;
		}

		/// <summary>
		/// Escribe las series de balance y el balance anual completo de oferta - demanda y prioridades.
		/// </summary>
		/// <param name="nm">Número de meses</param>
		/// <param name="na">Número de años</param>
		public void escribeBalances(int nm, int na)
		{

			// Balances exist only when escribeAcumulados is set, so nothing is written otherwise.
			if (!escribeAcumulados)
				return;
			// un balance anual
			BalancesSuma = new decimal[nColumnas];

			string sep = Cultura.culturaInfo.TextInfo.ListSeparator;
			StringBuilder sb = new StringBuilder();
			for (int i1 = 0; i1 < nm; i1++)
			{
				sb.Append(i1 + 1);
				sb.Append(sep);
				for (int i2 = 0; i2 < nColumnas; i2++)
				{
					// Each month slot is replaced in place by its mean over na years. This must
					// therefore run once, after every year has been accumulated.
					Balances[i2, i1] = Balances[i2, i1] / na; //media

					sb.Append(Balances[i2, i1].ToString(
						Comm.FmtoNumDecimalesEscritura, Cultura.culturaInfo));
					if (i2 < nColumnas - 1)
						sb.Append(sep);
					BalancesSuma[i2] += Balances[i2, i1];
				}
				sb.Append('\n');
			}
			sb.Append("Anu");
			sb.Append(sep);
			for (int i2 = 0; i2 < nColumnas; i2++)
			{
				// The "Anu" row sums the monthly means: a flow column with means 2 and 3 in two
				// months gives 5. Volume and height columns then divide that sum by nm.
				if (esVolumen[i2] || esAltura[i2])
					BalancesSuma[i2] = BalancesSuma[i2] / nm;
				sb.Append(BalancesSuma[i2].ToString(
					Comm.FmtoNumDecimalesEscritura, Cultura.culturaInfo));
				if (i2 < nColumnas - 1)
					sb.Append(sep);
			}
			using (StreamWriter sw = File.AppendText(archivo("balan")))
				sw.Write(sb.ToString());

			if (misDemandas.Count > 0 && Comm.CodPrograma != 3 && Comm.CodPrograma != 4)
			{
				// escribir siempre las garantías
				sb = new StringBuilder(); ;
				sb.Append(Comm.msg(1010));
				sb.Append('\n');
				foreach (rs_Demanda v in misDemandas)
				{ // escribe anuales
					sb.Append(v.valoresGarantia());
					sb.Append('\n');
				}
				// The reliability file is recreated on each call. A write failure is rethrown with
				// the file name.
				using (StreamWriter sw = File.CreateText(archivo("GarantiaDemanda")))
					try { sw.WriteLine(sb.ToString()); }
					catch (Exception) { throw new Exception("error escribiendo archivo "
						+ archivo("GarantiaDemanda") + ". \n Compruebe que no está abierto por otra aplicación."); }
			}

			// After the files are written, each conduction runs its minimum-flow checks, and
			// ecoResumen builds its monthly summary from this object.
			foreach (rs_Conduccion v in misConducciones)
			{
				v.ComprobacionesCaudalMinimo(this);
			}

			ecoResumen _ecores = new ecoResumen(this);
			_ecores.Mensual();
		}

		#endregion

		#region otros
		/// <summary>
		/// tabla todos los resultados escritos para el paso i1
		/// </summary>
		/// <param name="i1">El paso en cuestion</param>
		/// <returns></returns>
		public float[] ResultadosDeUnPasoTiempo(int i1 = 0)
		{
			float[] fila = new float[nColumnas];
			// The row is counted from the first row of the last loaded batch, so i1 = 0 is the
			// first step cargaResultados stored. Flagged columns are copied as they are, and flow
			// columns go through Comm.m3s_a_Hm3.
			int ipd = iFila1 + i1;

			for (int i = 0; i < nColumnas; i++)
            {
				float v = (float)seriesTodas[ipd + nFilas * i]; // las tablas con el resumen hasta ahora


				if (esVolumen[i] || esAltura[i] || esEnergia[i])
				// volúmen no transforma Hm3
					fila[i] = v;
				else// los caudales en m3/s
					fila[i] = Comm.m3s_a_Hm3(v, -1);


            }

			return fila;
		}
		#endregion

	}
}
