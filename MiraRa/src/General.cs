/*
 * Holds static data shared across the program: chart type codes and localized month names, listed
 * both from January and from October. The name arrays read the resources once, when the class is
 * first used.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Resources;

namespace MiraRa._2021
{
    sealed class general
    {

        public static string CurrentDirectory;

        /// <summary>
        /// The codes are not consecutive, so neither 1 nor 4 names a chart here.
        /// </summary>
        public const int ctGraphTemp = 2; // gráfica temperatura 
        public const int ctGraphTempHipo = 3; // gráfica temperatura e hipolimnio 
        public const int ctGraphRadiacion = 5; // gráfica radiacion 
        public const int ctGraphFotoper = 6; // gráfica fotoperiodo negativo 
        public const int ctgraphViento = 7; // gráfica viento 
        /// <summary>
        /// January is at index 0, so calendar month m is at index m-1.
        /// </summary>
        public static string[] NombreMeses = new string[]{My.Resources.Resources.lbEnero,My.Resources.Resources.lbFebrero ,
                My.Resources.Resources.lbMarzo,My.Resources.Resources.lbAbril ,
                My.Resources.Resources.lbMayo,My.Resources.Resources.lbJunio ,
                My.Resources.Resources.lbJulio ,My.Resources.Resources.lbAgosto ,
                My.Resources.Resources.lbSeptiembre,My.Resources.Resources.lbOctubre,
                My.Resources.Resources.lbNoviembre,My.Resources.Resources.lbDiciembre};

        /// <summary>
        /// The same names are rotated to start at October, so index i holds month ((i+9)%12)+1; for
        /// example, i=3 gives January.
        /// </summary>
        public static string[] NombreMesesHidro = new string[]{My.Resources.Resources.lbOctubre ,
                My.Resources.Resources.lbNoviembre, My.Resources.Resources.lbDiciembre ,	
                My.Resources.Resources.lbEnero,My.Resources.Resources.lbFebrero ,
                My.Resources.Resources.lbMarzo ,My.Resources.Resources.lbAbril ,
                My.Resources.Resources.lbMayo,My.Resources.Resources.lbJunio ,
                My.Resources.Resources.lbJulio ,My.Resources.Resources.lbAgosto ,
                My.Resources.Resources.lbSeptiembre } ;

        /// <summary>
        /// OrdenMeses[m-1] is the 1-based position of calendar month m in NombreMesesHidro; for
        /// example, January (m=1) gives 4 and October (m=10) gives 1.
        /// </summary>
        public static int[] OrdenMeses =  new int[] {4, 5, 6, 7, 8, 9, 10, 11, 12, 1, 2, 3} ;

    }
}
