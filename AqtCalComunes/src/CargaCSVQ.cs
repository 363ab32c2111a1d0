/*
 * Loads the project tables from a zip archive into the shared static Listas for the quality
 * calculation. Each table is read only while its slot is still null, so lists set before Carga are
 * kept, but the result-volume list is reloaded on every call. The constructor either takes an
 * already open archive or replaces the project file name that Carga opens when it has none. Carga
 * must run before GeoSeries or any of these lists are used.
 */
using aqtDatos;
using MiraRa.CSV;

namespace AqtCal.Comunes
{
	public class CargaCSVQ
	{
		public static string ArchivoProyecto = "esquema.mirara";

		public ArchivoZip Zip;
		public CargaSeriesCSV GeoSeries;

		/// <summary>
		/// A given zip wins; otherwise a non-empty name replaces the static ArchivoProyecto, which
		/// changes the default for every later instance as well.
		/// </summary>
		public CargaCSVQ(ArchivoZip? zip = null, string ArchivoGeoAQ = "")
		{
			if (zip != null)
				Zip = zip;
			else if (ArchivoGeoAQ.Length > 0)
				ArchivoProyecto = ArchivoGeoAQ;
		}

		public void Carga()
		{
			if (Zip == null)
				Zip = new ArchivoZip(ArchivoProyecto);

			if (Listas.XdVersion == null)
				Listas.XdVersion = Zip.DameXdVersion();

			if (Listas.XdEscenario == null)
				Listas.XdEscenario = Zip.DameXdEscenario();

			// This runs on every call, unlike the conditional loads around it.
			aqtOptimizador.Fechas.reinicia();

			if (Listas.ListaElementos == null)
				Listas.ListaElementos = Zip.DameElementos();

			if (Listas.QContaminantes == null)
				Listas.QContaminantes = Zip.DameQContaminantes();

			// An empty contaminant list ends loading with an exception, before GeoSeries or any
			// later table is built.
			if (Listas.QContaminantes.Count < 1)
				throw new Exception(QTX.ErrorSinDatosContaminantes);

			GeoSeries = new(Zip, false);

			if (Listas.QFuenteApoCal == null)
				Listas.QFuenteApoCal = Zip.DameQFuenteApoCal();

			if (Listas.QSeriesDistribucion == null)
				Listas.QSeriesDistribucion = Zip.DameQSeriesDistribucion();

			if (Listas.Q_Coeficientes == null)
				Listas.Q_Coeficientes = Zip.DameQCoeficientes();

			if (Listas.QArb == null)
				Listas.QArb = Zip.DameQArb();

			if (Listas.QOD == null)
				Listas.QOD = Zip.DameQOD();

			if (Listas.QEmbalses == null)
				Listas.QEmbalses = Zip.DameQEmbalses();

			if (Listas.QConducciones == null)
				Listas.QConducciones = Zip.DameQConducciones();

			if (Listas.QDepu == null)
				Listas.QDepu = Zip.DameQDepuracion();

			if (Listas.ListaElementos == null)
				Listas.ListaElementos = Zip.DameElementos();

			if (Listas.XdTomas == null)
				Listas.XdTomas = Zip.DameXdTomas();

			if (Listas.XdConducciones == null)
				Listas.XdConducciones = Zip.DameXdConducciones();

			if (Listas.XD_EmbGeometrias == null)
				Listas.XD_EmbGeometrias = Zip.DameXD_EmbGeometrias();

			// Unlike the other lists, this one is replaced on every call.
			Listas.rsListaSeriesResultVolumen = Zip.DameListaSeriesResultados();
		}
	}
}
