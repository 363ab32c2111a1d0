/*
 * The shell's own texts (My.Resources): messages and month names, read from Resources.resx by
 * the current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace MiraRa._2021.My.Resources
{
    internal static class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("MiraRa._2021.Resources", typeof(Resources).Assembly);

        internal static CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        internal static string dataError2 => ResourceManager.GetString("dataError2", resourceCulture);

        internal static string errSeleccionarModelo => ResourceManager.GetString("errSeleccionarModelo", resourceCulture);

        internal static string lbAbril => ResourceManager.GetString("lbAbril", resourceCulture);

        internal static string lbAgosto => ResourceManager.GetString("lbAgosto", resourceCulture);

        internal static string lbDiciembre => ResourceManager.GetString("lbDiciembre", resourceCulture);

        internal static string lbEnero => ResourceManager.GetString("lbEnero", resourceCulture);

        internal static string lbFebrero => ResourceManager.GetString("lbFebrero", resourceCulture);

        internal static string lbJulio => ResourceManager.GetString("lbJulio", resourceCulture);

        internal static string lbJunio => ResourceManager.GetString("lbJunio", resourceCulture);

        internal static string lbMarzo => ResourceManager.GetString("lbMarzo", resourceCulture);

        internal static string lbMayo => ResourceManager.GetString("lbMayo", resourceCulture);

        internal static string lbNoviembre => ResourceManager.GetString("lbNoviembre", resourceCulture);

        internal static string lbOctubre => ResourceManager.GetString("lbOctubre", resourceCulture);

        internal static string lbSeptiembre => ResourceManager.GetString("lbSeptiembre", resourceCulture);

        internal static string msgDebeReiniciarAplicacion => ResourceManager.GetString("msgDebeReiniciarAplicacion", resourceCulture);

        internal static string msgErrorDescargando => ResourceManager.GetString("msgErrorDescargando", resourceCulture);

        internal static string msgErrorInicioAQT => ResourceManager.GetString("msgErrorInicioAQT", resourceCulture);

        internal static string msgGeoJsonCopiado => ResourceManager.GetString("msgGeoJsonCopiado", resourceCulture);

        internal static string msgGuardarCambios => ResourceManager.GetString("msgGuardarCambios", resourceCulture);

        internal static string msgNoSeHaEncontradoelProyecto => ResourceManager.GetString("msgNoSeHaEncontradoelProyecto", resourceCulture);

        internal static string msgPendiente => ResourceManager.GetString("msgPendiente", resourceCulture);

        internal static string msgProyectoSinGis => ResourceManager.GetString("msgProyectoSinGis", resourceCulture);

        internal static string msgYaExisteElModelo => ResourceManager.GetString("msgYaExisteElModelo", resourceCulture);
    }
}
