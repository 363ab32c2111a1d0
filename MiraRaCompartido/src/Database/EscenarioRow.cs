/*
 * Holds one scenario's row as plain settable properties with no logic, so a query result can be
 * mapped onto it column by column. A property with no matching value keeps its default: null for
 * strings, 0 for ints and false for bools.
 */
namespace MiraRa.Compartido.Database
{
    public class EscenarioRow
    {
        public int CodEscenario { get; set; }
        public string NomModelo {set; get; }
        public string NomEscenario {set; get; }
        public int TipoModelo {set; get; }
        public int CodNudoFinal { set; get; }
        public string ArchTopo {set; get; }
        public string PathEscenario {set; get; }
        public string ArchAport {set; get; }
        public string ArchResul {set; get; }
        public int Agnio1 { set; get; }
        public int NumAgnios { set; get; }
        public bool SimulaGescal { set; get; }
        public int DatosAportacionesSimGes { set; get; }
        public int DatosAportacionesGesCal { set; get; }
        public bool SimulaSimRisk { set; get; }
        public int DatosAportacionesOptiGes { set; get; }
        public bool SimulaOptiges { set; get; }
        public int OTTamOpti { set; get; }
        public int OTNumOpti { set; get; }
        public int OTPerDatosInt { set; get; }
        public int OTKConducciones { set; get; }
        public int OTKDemandas { set; get; }
        public int OTKByPass { set; get; }
        public int TopologiaDB { set; get; }
        public bool SimulaEvalHid  { set; get; }

        /// <summary>
        /// These two dates are non-nullable, so when unset they hold DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime EHDFechaIni { get; set; }

        public DateTime EHDFechaFin { get; set; }
        public int EHDAcumula { set; get; }
        public int EHDPasoTiempo { set; get; }
        public string ImagenFondo { set; get; }
    }
}
