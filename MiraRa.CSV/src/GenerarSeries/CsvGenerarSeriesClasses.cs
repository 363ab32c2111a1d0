/*
 * CSV row types for random series generation: distribution parameters per element and pollutant,
 * historical series with their names and dated values, the links from series to elements, and the
 * generation model chosen for each element. CodDato ties S_DatosHistoricosId, S_DatosHistoricos
 * and S_DatosHistoricosElementos together.
 */
using CsvHelper.Configuration.Attributes;
using System;

namespace MiraRa.CSV.GenerarSeries
{
    /*API---Generar series aleatorias*/
    public enum eFuncionDistribucion
    {
        Uniforme = 1,
        normal = 2,
        lognormal = 3,
        triangular = 4,
        Normal = normal,
        Lognormal = lognormal,
        Triangular = triangular,
    }
    public enum eModeloGenerarSeries
    {
        /// <summary>
        /// Ninguno (0) is also the value of an unset field; Personalizado is -1, and no member uses
        /// 4.
        /// </summary>
        Ninguno = 0,
        Punteo = 1,
        PunteoVariacion = 2,
        MashWin = 3,
        EstadisticoCalidad = 5,
        DesagregacionDatoMensual = 6,
        Personalizado = -1,
        // Names used by the generator and the pages
        No_generar = Ninguno,
        Sinconfigurarseries = Ninguno,
        Punteo_variacion = PunteoVariacion,
        PunteoEvolutivo = PunteoVariacion,
        Aletorios_distribución = EstadisticoCalidad,
        Climatologia = 7,
    }

    /**Series_n.txt*/
    /**Indicador25.csv*/
    public class Q_XdSeriesDistribucion
    {
        public int CodElemento { get; set; }
        public int CodigoContaminante { get; set; }
        public eFuncionDistribucion Distrib { get; set; }
        public double Med { get; set; }
        public double Desv { get; set; }
        /// <summary>
        /// Nullable, so an empty cell reads as null.
        /// </summary>
        public double? Par3 { get; set; }

    }

    /**Series_n.txt
     1
     */
    /**Indicador20i*/
    public class S_DatosHistoricosId
    {
        /*API-->CreaEditaDatosListadoId*/
        public int CodDato { get; set; }
        public string Nombre { get; set; }
        public string Descriptor { get; set; }
    }

    /**Series_n.txt
     3 y 4*/
    /**Indicador2*/
    public class S_DatosHistoricos
    {
        /*Datos*/
        public int CodDato { get; set; }
        public DateTime Fecha { get; set; }
        public float Valor { get; set; }


    }
    public class S_DatosHistoricosElementos
    {
        public int CodDato { get; set; }
        public int CodElemento { get; set; }
        public eTipoValor TipoValor { get; set; }
        [Optional]
        public int? Id2Dato { get; set; }
        /// <summary>
        /// The defaults stand when a column is absent from the file: a missing FactorCorrector
        /// leaves the factor at 1, and a missing CoeficienteVariacion leaves 0.2.
        /// </summary>
        [Optional]
        public float FactorCorrector { get; set; } = 1;
        [Optional]
        public decimal CoeficienteVariacion { get; set; } = (decimal)0.2;
    }


    /**Series_n.txt
     51 -->API_LetIndicArchivos_CatalogoCheckedModelo*/
    /**Indicador15-01-1
     Al aplicar modelo de generación de series con respecto a un o varias series base, 
     es decir realiza un herencia del modelo de genersión de serie hecho para una serie base a otras series que no tienen modelo generación, 
     (No realiza el modelo para cada serie - realizaria el de la serie siendo mucho más lento)
     */
    public class S_ModeloGeneracionSeries
    {
        public int CodElemento { get; set; }
        /// <summary>
        /// Nullable, unlike TipoValor in S_DatosHistoricosElementos, so an empty cell reads as
        /// null.
        /// </summary>
        public eTipoValor? TipoValor { get; set; }
        [Optional]
        public int? Id2Dato { get; set; }
        /*API-->LeerModeloGenerarSeries*/
        public eModeloGenerarSeries OpcionTipoModelo { get; set; }
        [Optional]
        /*si Id2Modelo es <>0 es modelo asociado a catologo de modelos*/
        public int? Id2Modelo { get; set; }
    }


}
