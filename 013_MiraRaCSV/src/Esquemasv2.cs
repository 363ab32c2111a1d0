/*
 * Shared code tables for the CSV row types: which program a run belongs to, alarm indicator
 * options, element, result and value type codes, and the time scale of data series. Members carry
 * explicit numbers, and several enums reuse numbers from another enum, so a cast between them
 * keeps the number but not always the meaning.
 */
using System;

namespace MiraRa.CSV
{
    /******************ENUMERADOS********************/
    /// <summary>
    /// Enum ECodModelo: codigos de los varios ejecutables o porcesos que usarán este objeto
    /// para los cálculos y la funcionalidad que cada uno de estos ejecutables implementa.
    /// <para>AQT_CAL (4) es el historico AQUATOOL-CAL</para>
    /// <para>AQT_OPT (1) es el histórico AQUATOOL-OPT</para>
    /// <para>AQT_RISK (3) es el histórico AQUATOOL-RISK</para>
    /// <para>AQT_SIM (2) es el histórico AQUATOOL-SIM</para>
    /// </summary>
    public enum ECodModelo
    {
        None = 0,
        AQT_OPT = 1,
        /// <summary>
        /// Members without a number count on from the previous one: AQT_SIM is 2, AQT_RISK 3,
        /// AQT_CAL 4, AQT_SEG 5 and AQT_GenSeries 6.
        /// </summary>
        AQT_SIM,
        AQT_RISK,
        AQT_CAL,
        AQT_SEG, //AQT_Seguimiento
        AQT_GenSeries,
        /// <summary>
        /// Set to 5, the same value as AQT_SEG, so the two names compare equal and ToString on that
        /// value may return either name.
        /// </summary>
        AQT_Seguimiento = 5,
    }

    /// <summary>
    /// Signature taking the name of a function and an error text.
    /// </summary>
    public delegate void EscenarioEventHandler(string Funcion, string Error);

    /// <summary>
    /// Índices que indican el tipo de la FILA 8 del archivo Q_IndAl.csv
    /// <para>CurvaSumaDatos(1) es la configuración ANTIGUA del Plan Hidrológico</para>
    /// <para>CurvaTipoPES_UTE(6) es la configuración ACTUAL del Plan Hidrológico</para>
    /// </summary>
    public enum eIATipoIndicador
    {
        CurvaSumaDatos = 1, /*-----tipo 1 antiguo----curvas semanales*/
        /// <summary>
        /// Shares 6 with eIATipoCurva.CurvaTipoPES_UTE, which is marked obsolete.
        /// </summary>
        CurvaTipoPES_UTE = 6, /*---tipo 3 antiguo----curvas 18 + 5*/
        CriterioAlbufeira = 8, /*--unidxcoef--nuevo--curvas 18 +5*/
    }

    /// <summary>
    /// Indices que indican la OPCION de cálculo del Indicador de Alarma y que se recogen en el archivo Q_IndAl.csv
    /// </summary>
    public enum eIATipoCurva
    {
        UnaCurvaRevisa1Mes = 1,
        DoceCurvasRevisa1Mes = 2,
        EneCurvasRevisa1Mes = 3,
        UnaCurvasRevisaFinMes = 4,
        DoceCurvasRevisaFinMes = 5,
        [Obsolete]CurvaTipoPES_UTE = 6,
        DatosAsignacion = 7,
    }

    /// <summary>
    /// Indices la tasa de revisión(frecuencia) de las curvas de alarma.
    /// </summary>
    public enum eIAEscalaCalculo
    {
        /// <summary>
        /// Each value is the number of months between reviews for its period, with 0 for continuous
        /// review.
        /// </summary>
        Continuo = 0,
        Mensual = 1,
        Trimestral = 3,
        Anual = 12,
    }

    /* Aplicación del Indicador de alarma asociado a una regla de gestión*/
    public enum eIAAplicaReglaOperacion
    {
        NoAplica = -1,
        /// <summary>
        /// Counts up from 0 after NoAplica, so CaudalMinimo is 0 and CHCaudalObjetivo is 7.
        /// </summary>
        CaudalMinimo,
        CaudalMaximo,
        VolumenMaximoAnual,
        CaudalMaximoyVolumenAnual,
        TomaMensual,
        TomaAnual,
        DemandaMensual,
        CHCaudalObjetivo
    }
    /* Aplicación del Indicador de alarma asociado a un desembalse*/
    public enum eIAAplicaToma
    {
        NoAplica = -1,
        /// <summary>
        /// TomaMensual is 0 and TomaAnual is 1 here, but 4 and 5 in eIAAplicaReglaOperacion, so a
        /// numeric cast between the two enums changes the meaning.
        /// </summary>
        TomaMensual = 0,
        TomaAnual,
    }
    /* Aplicación del Indicador de alarma asociado a un bombeo*/
    public enum eIAAplicaConduccion
    {
        NoAplica = -1,
        /// <summary>
        /// Numbers 0 to 3, with the same names as the first four members of
        /// eIAAplicaReglaOperacion.
        /// </summary>
        CaudalMinimo,
        CaudalMaximo,
        VolumenMaximoAnual,
        CaudalMaximoyVolumenAnual,
    }

    /* Tipos de series que pueden ser asociadas al indicador de alarma según el tipo 
     * de elemento al que pertenezca (La columna de valores en el archivo de Alarmas 
     *  debe ser indicada con el nombre code cada tipo de datos.)*/
    public enum eTipoSerieEnIndicAlarma
    {
        /// <summary>
        /// The numbers match eTipoElemento codes, but 104 is teIndicadorDatoLibre there and 110 is
        /// teAcuiferoDeposito.
        /// </summary>
        teEmbalse = 12,
        teAportacionesIntermedias = 20,
        teParametroControlEnAcuifero = 110,
        teIndicadorAlarma = 100,
        teSeriePropia = 104,
    }
    public enum eTipoElemento
    {
        /// <summary>
        /// NoSet is the value of an unassigned field.
        /// </summary>
        NoSet = 0,
        teNudoFinal = 1,
        teNudo = 10, // 10-12: codidgico nudos especificos de modelizacion de la calidad del agua
        teAzud = 11,
        teEmbalse = 12,
        teAportacionesIntermedias = 20, // 20-25: aportaciones en nudos
        teAportacionesEmbalse = 21,
        teTasaEvaporaciónEmbalse = 22,
        teAportacionRecargaAcuifero = 23,
        teSubcuenca = 25,
        teDemandaConsuntiva = 30, // 30-32: demandas consuntivas
        teDemandaUrbana = 31,
        teDemandaAgricola = 32,
        teTomaDemanda = 40, // 40-41:  toma de demanda
        teTomaDeEmbalse = 41,
        teConduccion = 50, // 50-54: conducciones
        teConduccion2 = 51,
        teConduccion3 = 52,
        teConduccion4 = 53,
        teConduccion5 = 54,
        teBombeoAdicional = 60, // 60-61: bombeos
        teBombeoDemanda = 61,
        teRecargaArtificial = 70,
        teCentralHidroeléctrica = 80,
        teRetorno = 90,
        teIndicadorAlarma = 100, // codigo indicador de alarma
        teIndicadorAlarmaCorreccion = 101, // codigo indicador de alarma con correccion de volumen
        teIndicadorDatoLibre = 104,
        teAcuiferoDeposito = 110, // 110-120: Modelo de acuifero
        teAcuiferoManantial = 111,
        teAcuiferoUnicelular = 112,
        teAcuiferoPluricelular = 113,
        teAcuifero3niveles = 114,
        teAcuiferoRectangularHomogeneo1Rio = 115,
        teAcuiferoRectangular2Rios = 116,
        teAcuiferoAutovalores = 117,
        teAcuifero_todos = 119,
        teAforoSeguimiento = 120
    }
    /// <summary>
    /// Result codes are grouped by element prefix in the 300s and 400s, probability outputs sit in
    /// the 700s, and the summary statistics ValorMedio, ValorMinimo and ValorMaximo use 1 to 3;
    /// Set_Unidades chooses a unit from this code.
    /// </summary>
    public enum eTipoResultado
    {
        None = 0,
        ApCaudal = 310,

        EmVolumenEmbalsado = 322,
        EmCaudalEntrada = 321,
        EmCaudalSalida = 324,
        EmEvaporacion = 326,
        EmPrecipitacion = 328,
        EmFiltración = 327,
        EmVertido = 325,

        DcDotación = 304,
        DcSuministro = 300,
        DcDeficit = 303,
        DcBombeo = 301,
        DcFiltración = 305,
        DcToma = 302,
        DcSuministroParcela = 306,
        DcDefCultivo = 307,
        DcHumSuelo = 308,
        /// <summary>
        /// Same number as eTipoValor.DemandaNeta.
        /// </summary>
        DcDemNeta = 221,

        RtCaudal = 380,

        TeValorMaximo = 312,
        TeCaudal = 313,

        ChCaudal = 391,
        ChAltura = 392,
        ChProduccion = 393,

        TrCaudal = 330,
        TrFiltracion = 341,
        TrCaudalMinimo = 342,
        TrDeficitCaudalMInimo = 343,

        AqVolumen = 420,
        AqParametroControl = 422,
        AqAccionElemental = 423,
        AqSalidaSistema = 424,
        AqDetraccionImposible = 425,

        BaCaudal = 400,

        RoVolumen = 430,
        RoCoeficiente = 431,
        RoVolumen2 = 432,
        RoEstado = 433,
         
        FuncionDistribucion = 700, //(MoResultado.idxRes_DistriFunction)
        ProbabilidadNiveles = 701, //(MoResultado.idxRes_Niveles)
        ProbabilidadNoEscedencia = 702, //(MoResultado.idxRes_NoExceed)
        ProbabilidadFalloNivel = 703, //(MoResultado.idxRes_FailLimit), 
        Probabilidadexcedenciadeficit = 704, //(MoResultado.idxRes_LimitColateral), 

        ValorMedio = 1,
        ValorMinimo = 2,
        ValorMaximo = 3,
        SimulacionMultiple = 707, //(MoResultado.idxRes_DatosRealesSim),

        /// <summary>
        /// Same number as eTipoValor.CaudalAforado.
        /// </summary>
        DatosAforo = 1111,
    }

    /// <summary>
    /// Enum eTipoDatoSerie indica el tipo de serie temporal, es decir, la escala
    /// de tiempo (mensual, anual ...) en la cual se introducirán los datos
    /// del embalse, la aportación, la demanda, etc.
    /// </summary>
    public enum eTipoDatoSerie
    {
        /// <summary>
        /// Members are listed out of numeric order: DatoMensualTemporal is 6 and PasosAño is 3.
        /// </summary>
        NoSet = 0,
        DatoUnico = 1,
        DatoMensual = 2,
        DatoMensualTemporal = 6,
        PasosAño = 3,
        SerieTemporal = 4,
        ModeloEstadistico = 5,
        DatosAforo = 7,
    }

    public enum eTipoValor
    {
        /// <summary>
        /// Nulo (0) is what an unassigned non-nullable TipoValor holds.
        /// </summary>
        Nulo = 0,

        VolMaximo = 101,
        VolMinimo = 103,

        TasaEvaporacion = 124,
        EmbalseVolumenObjetivo1 = 151,
        EmbalseVolumenInicial = 201,


        /* demanda tipo 216,214 */
        Demanda = 216,
        DemandaNeta = 221,

        /* demanda tipo 210*/
        SuministroMaximoToma = 210,

        /* demanda tipo 209 */
        CaudalMinimoConduccion = 218,
        CaudalMaximoConduccion = 219,
        CaudalControlCrecidasConduccion = 225,
        CaudalObjetivo = 211,
        CaudalDrenaje = 212,
        AcuiferoAlfaEvaporacion = 215,
        AcuiferoVolumenInicial1 = 1101,

        /*aportación 202*/
        Aportacion = 202,
        AportacionRecargaAcuifero = 213,

        /*indicador 121*/
        IndicadorSerieDatosLibre = 104,
        IndicadorMedia = 105,
        IndicadorDesvEst = 106,
        IndicadorUmbrales = 107,
        IndicadorUmbrales1 = 108,
        IndicadorAsignaciones = 109,

        /* antiguos valores*/
        Demanda_ = 214,
        /// <summary>
        /// SuministroMaximoToma_0 repeats 210 from SuministroMaximoToma, and Aportacion_ repeats
        /// 202 from Aportacion, so each pair is one value: parsing either name gives it, and
        /// ToString may return either name.
        /// </summary>
        TasaEvaporacion_ = 122,
        SuministroMaximoToma_0 = 210,
        CaudalMinimoConduccion_ = 209,
        CaudalMaximoConduccion_ = 208,
        CaudalObjetivo_ = 220,
        Aportacion_ = 202,
        /// <summary>
        /// Codes 501 to 507 are water quality series: pollutant concentrations and loads, and
        /// temperature.
        /// </summary>
        ConcContaminanteAportacion = 501,
        ConcContaminanteEmbalse = 502,
        ConcContaminanteDepuracion = 503,
        CargaContaminanteContDifusa = 504,
        TemperaturaParaCalidad = 505,
        CargaContaminanteFlujoSedimentos = 506,
        ConcContaminanteAcuifero = 507,
        /// <summary>
        /// Codes 1111 to 1115 are observed series such as gauged, turbined and supplied flows,
        /// reservoir releases and stored volume.
        /// </summary>
        CaudalAforado = 1111,
        CaudalTurbinado = 1112,
        CaudalSuministrado = 1113,
        CaudalSueltaEmbalse = 1114,
        VolumenEmbalsado = 1115,
    }


    /// <summary>
    /// Older monthly codes; most match eTipoValor, but 212 is CaudalAforado here and CaudalDrenaje
    /// there, and evaporation is 121 here against 124 or 122 there.
    /// </summary>
    [Obsolete]
    public enum eTipoDatoMensualMedio
    {
        VolMaximo = 101,
        VolObjetivo = 102,
        VolMinimo = 103,
        TasaEvaporacion = 121,
        CaudalMaximoConduccion = 208,
        CaudalMinimoConduccion = 209,
        PuntaMensualToma = 210,
        CaudalObjetivo = 211,
        CaudalAforado = 212,
        Recarga = 213,
        DemandaTotalMensual = 214,
        AcuiferoAlfaEvaporacion = 215,

    }

}
