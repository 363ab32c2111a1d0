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
        // Names the pages, the shell and the engine use for the same programs
        ninguno = None,
        optimizacion = AQT_OPT,
        Optimizacion = AQT_OPT,
        AQTOPTIMIZADOR = AQT_OPT,
        ECOPTI = AQT_OPT,
        Optimizador = AQT_OPT,
        simulacion = AQT_SIM,
        AQTOPTIMIZADORPORTABLE = AQT_SIM,
        riesgo = AQT_RISK,
        RISK = AQT_RISK,
        estadistico = AQT_RISK,
        Risk = AQT_RISK,
        GeoAqRISK = AQT_RISK,
        AQTOPTIMIZADORRISK = AQT_RISK,
        calidad = AQT_CAL,
        Calidad = AQT_CAL,
        aqtCalidad = AQT_CAL,
        seguimiento = AQT_SEG,
        SEG = AQT_SEG,
        SeguimientoEjecucion = AQT_SEG,
        SIGES4VC = AQT_SEG,
        PesoAcumulado = AQT_SEG,
        GENERA_SERIES = AQT_GenSeries,
        GENERACIONSERIES = AQT_GenSeries,
        // The portable risk engine is 4, the same value as AQT_CAL
        AQTOPTIMIZADORRISKPORTABLE = 4,
        // Engine variants, cost presets and page-only modes with a code of their own
        AQTCOMPRUEBASECAS = 7,
        AQTOPTIMIZADORLIGHT = 8,
        AQTGen = 9,
        WEAP = 10,
        MITECO = 11,
        MITECO2019 = 12,
        EAU = 13,
        GeoAqPrediccion = 14,
        IndicadorGarantia = 15,
        CalculoTemporal = 16,
        redar = 17,
        MiraRa = 18,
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
        // Names the pages, the review and the engine use for the same calculations
        CurvaGenerica = CurvaSumaDatos,
        EstadoH = CurvaSumaDatos,
        Pendiente = CurvaSumaDatos,
        CurvaPEconProbabilidad = CurvaTipoPES_UTE,
        CurvaPES = CurvaTipoPES_UTE,
        UTE = CurvaTipoPES_UTE,
        EstadoE = CurvaTipoPES_UTE,
        RHS_VolEmbasadoMes = CurvaTipoPES_UTE,
        CriterioDoble = CriterioAlbufeira,
        ElementoDado = CriterioAlbufeira,
        MIXTO = CriterioAlbufeira,
        TipoEstado = CriterioAlbufeira,
        EstadoD = CriterioAlbufeira,
        DemandaAbastecidaPorPrioridad = CriterioAlbufeira,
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
        // Names the pages and the results use for the same options (T1 to T5)
        Interpola1Mes = UnaCurvaRevisa1Mes,
        Interpola1MesPorMeses = DoceCurvasRevisa1Mes,
        InterpolacionElementoMesDado = EneCurvasRevisa1Mes,
        Umbral = UnaCurvasRevisaFinMes,
        UmbralPorMeses = DoceCurvasRevisaFinMes,
        AsignacionPorciones = DatosAsignacion,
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
        // Lower-case names used by the pages
        mensual = Mensual,
        trimestral = Trimestral,
        anual = Anual,
        // Engine options without a review period of their own
        MesesAcumulado = -1,
        NoAcumulaClimatico = -2,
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
        CHCaudalObjetivo,
        // Names the engine uses for the same actions
        LimQMaxDotacionRestriccionRO = CaudalMinimo,
        LimDotacionTomaRestriccionRO = CaudalMinimo,
        CamabiaQMin = CaudalMinimo,
        LimQMaxRestriccionRO = CaudalMaximo,
        ReduceQMaxInstantaneoRestriccionRO = CaudalMaximo,
        ReduceQMaxAnualRestriccionRO = VolumenMaximoAnual,
        LimQMaxYReduccionQMinRestriccionRO = CaudalMaximoyVolumenAnual,
        ReduceDotacion = DemandaMensual,
        AumentoQObjetivoPH = CHCaudalObjetivo,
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
        // Names used by the pages
        Mensual = TomaMensual,
        Anual = TomaAnual,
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
        // Names used by the pages and the review
        CAUDALMINIMO = CaudalMinimo,
        CAUDALMAXIMO = CaudalMaximo,
        VOLUMENMAXIMO = VolumenMaximoAnual,
        VolumenAnual = VolumenMaximoAnual,
        VOLUMENMAXIMOCAPACIDAD = CaudalMaximoyVolumenAnual,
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
        // Names the pages, the shared lists and the engine use for the same series
        Embalse = teEmbalse,
        volumen = teEmbalse,
        EmbEnReservas = teEmbalse,
        Aportacion = teAportacionesIntermedias,
        AportacionIntermedia = teAportacionesIntermedias,
        aportacion = teAportacionesIntermedias,
        Acuifero = teParametroControlEnAcuifero,
        parametrocontrol = teParametroControlEnAcuifero,
        AcuiferoReservas = teParametroControlEnAcuifero,
        IndicadorEstado = teIndicadorAlarma,
        indicador = teIndicadorAlarma,
        Indicador = teIndicadorAlarma,
        SeriePropia = teSeriePropia,
        SerieXD_IA = teSeriePropia,
        datosIndicador = teSeriePropia,
        SerieMensual = teSeriePropia,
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
        teAforoSeguimiento = 120,
        // Names the pages (014), the shared project (015), the shell (002), the review (012) and the engine use for the 013 codes
        Vacio = NoSet,
        Null = NoSet,
        nada = NoSet,
        NudoFinal = teNudoFinal,
        NFinal = teNudoFinal,
        Confluencia = teNudoFinal,
        Generica = teNudoFinal,
        SALIDAMAR = teNudoFinal,
        saltoBombeo = teNudoFinal,
        NodoInicio = teNudoFinal,
        NudoSimple = teNudoFinal,
        Nudo = teNudo,
        N = teNudo,
        Conector = teNudo,
        NUDOSIMPLE = teNudo,
        nudo = teNudo,
        NodoControl = teNudo,
        nUDH = teNudo,
        Embalse = teEmbalse,
        Deposito = teEmbalse,
        EMBALSE = teEmbalse,
        embalse = teEmbalse,
        eEMBALSE = teEmbalse,
        EntregasAMallaDeRiego = teEmbalse,
        Aportacion = teAportacionesIntermedias,
        SUP = teAportacionesIntermedias,
        APORTACION = teAportacionesIntermedias,
        aportacion = teAportacionesIntermedias,
        Curso = teAportacionesIntermedias,
        QAportacion = teAportacionesIntermedias,
        Aportación = teAportacionesIntermedias,
        Demanda_general = teAportacionesIntermedias,
        SoloAportacion = teAportacionesIntermedias,
        eAPORTACION = teAportacionesIntermedias,
        Punto = teAportacionesIntermedias,
        Cabecera = teAportacionesEmbalse,
        AportacionSubt = teAportacionRecargaAcuifero,
        SUB = teAportacionRecargaAcuifero,
        AportSubterraneaEnDem = teAportacionRecargaAcuifero,
        AportacionIntermedia = teAportacionRecargaAcuifero,
        EVAPORACION = teAportacionRecargaAcuifero,
        AportacionSubterranea = teAportacionRecargaAcuifero,
        Subcuenca = teSubcuenca,
        SUPERF = teSubcuenca,
        Recarga_Natural = teSubcuenca,
        Demanda = teDemandaConsuntiva,
        NUDODEMANDA = teDemandaConsuntiva,
        DemandaManual = teDemandaConsuntiva,
        ConexionRedesEx = teDemandaConsuntiva,
        ElemSubterraneo = teDemandaConsuntiva,
        DEMANDA = teDemandaConsuntiva,
        eDEMANDA = teDemandaConsuntiva,
        Area = teDemandaConsuntiva,
        Nudo_Consumo1 = teDemandaConsuntiva,
        DemandaUrbana = teDemandaUrbana,
        DemURBANA = teDemandaUrbana,
        DemUrbConsol = teDemandaUrbana,
        TomaDirDerivadora = teDemandaUrbana,
        NUDODEFICIT = teDemandaUrbana,
        X2 = teDemandaUrbana,
        Aporta_Ecosistemas = teDemandaUrbana,
        DEMANDA_URBANA = teDemandaUrbana,
        Urbano = teDemandaUrbana,
        DemandaMunicipio = teDemandaUrbana,
        DemandaAguaSubterraneaOPantano = teDemandaUrbana,
        Nudo_Consumo2 = teDemandaUrbana,
        DemandaAgraria = teDemandaAgricola,
        DemAgraria = teDemandaAgricola,
        DemandaFija = teDemandaAgricola,
        Retornos = teDemandaAgricola,
        NUDOCONSUMO = teDemandaAgricola,
        X3 = teDemandaAgricola,
        ND = teDemandaAgricola,
        DemandaAgricola = teDemandaAgricola,
        Agricola = teDemandaAgricola,
        DemandaAgrIni = teDemandaAgricola,
        DemandaNoConsuntiva = teDemandaAgricola,
        Nudo_ConsJerar = teDemandaAgricola,
        Parcela = teDemandaAgricola,
        Toma = teTomaDemanda,
        TomaDemanda = teTomaDemanda,
        ConduccionToma = teTomaDemanda,
        TomaDirecta = teTomaDemanda,
        TOMA = teTomaDemanda,
        Derivacion = teTomaDemanda,
        tomaDeracion = teTomaDemanda,
        TomaRio = teTomaDemanda,
        eTOMA_ELEMENTO = teTomaDemanda,
        TomaEmbalse = teTomaDeEmbalse,
        TomasDeEmbalse = teTomaDeEmbalse,
        ConduccionConsumo = teTomaDeEmbalse,
        Transferencia = teTomaDeEmbalse,
        TOMAEMBALSE = teTomaDeEmbalse,
        Eco1RemanenteRiego = teTomaDeEmbalse,
        Conduccion = teConduccion,
        ConduccionMinima = teConduccion,
        CONDUCCION = teConduccion,
        ConduccionTipo1 = teConduccion,
        canalFijo = teConduccion,
        ArcoSimple = teConduccion,
        ConduccionSimple = teConduccion,
        eCONDUCCION = teConduccion,
        TramoRio = teConduccion,
        ConduccionBuffer = teConduccion2,
        ConduccionMaxima = teConduccion2,
        SalidaDesde = teConduccion2,
        ConduccionTipo2 = teConduccion2,
        Conduccion_tipo2 = teConduccion2,
        ARCOSIMPLE = teConduccion2,
        canalVariable = teConduccion2,
        Tramo = teConduccion2,
        Filtracion = teConduccion2,
        eRETORNO_DEMANDA = teConduccion2,
        ConduccionFija = teConduccion3,
        ConduccionBalance = teConduccion3,
        EntradaA = teConduccion3,
        ConduccionTipo3 = teConduccion3,
        Conduccion_tipo3 = teConduccion3,
        ARCOBOMBEO = teConduccion3,
        TramoRecarga = teConduccion3,
        ConexionAcuifero = teConduccion3,
        eAFLUENTE = teConduccion3,
        ConduccionMixta = teConduccion4,
        ConduccionRecargaEmbalse = teConduccion4,
        ConduccionTipo4 = teConduccion4,
        ARCORESERVA = teConduccion4,
        retorno = teConduccion4,
        Trasvase = teConduccion4,
        ePOZO_SUMIDERO = teConduccion4,
        ConduccionBufferMixta = teConduccion5,
        ConduccionRecargaAcuifero = teConduccion5,
        ConduccionTipo5 = teConduccion5,
        ARCOAGUAS = teConduccion5,
        eRECLAMACION_DEMANDA = teConduccion5,
        TuberiaEntrada = teBombeoAdicional,
        ConduccionRetorno = teBombeoAdicional,
        Bombeo = teBombeoAdicional,
        bombeo = teBombeoAdicional,
        BOMBEOAD = teBombeoAdicional,
        SoloBombeo = teBombeoAdicional,
        TramoBombeo = teBombeoAdicional,
        BombeoSimple = teBombeoAdicional,
        eBOMBEO = teBombeoAdicional,
        BombeoADemanda = teBombeoDemanda,
        ConduccionBombeo = teBombeoDemanda,
        bombeo_demanda = teBombeoDemanda,
        BombeoAdicional = teBombeoDemanda,
        ENTREGATRANSFERENCIA = teBombeoDemanda,
        TramoBombeoDem = teBombeoDemanda,
        eBOMBEO_DEMANDA = teBombeoDemanda,
        Recarga = teRecargaArtificial,
        ConduccionRecarga = teRecargaArtificial,
        recarga = teRecargaArtificial,
        RECARGAART = teRecargaArtificial,
        eRECARGA = teRecargaArtificial,
        CentralHidroelectrica = teCentralHidroeléctrica,
        CentralHidro = teCentralHidroeléctrica,
        CentralHidroeléctrica = teCentralHidroeléctrica,
        Hidroelectrica = teCentralHidroeléctrica,
        CENTRALHIDRO = teCentralHidroeléctrica,
        desague = teCentralHidroeléctrica,
        DiversionCentral = teCentralHidroeléctrica,
        UsoCentralHidro = teCentralHidroeléctrica,
        eCENTRAL_HIDROELECTRICA = teCentralHidroeléctrica,
        Retorno = teRetorno,
        RetornoPuntual = teRetorno,
        Consumo = teRetorno,
        NUDORETORNO = teRetorno,
        salida = teRetorno,
        ElemRetornoFiltKN = teRetorno,
        eRETORNO = teRetorno,
        IndicadorAlarma = teIndicadorAlarma,
        Alarma = teIndicadorAlarma,
        IndicadorEstado = teIndicadorAlarma,
        IndicadorEstadoSistema = teIndicadorAlarma,
        INDICADORALARMA = teIndicadorAlarma,
        indicadorAlarma = teIndicadorAlarma,
        Indicador = teIndicadorAlarma,
        RO_Indicador = teIndicadorAlarma,
        IndicadorRestriccion = teIndicadorAlarmaCorreccion,
        IndicadorRestricción = teIndicadorAlarmaCorreccion,
        Restriccion = teIndicadorAlarmaCorreccion,
        RestriccionRecursos = teIndicadorAlarmaCorreccion,
        LIMITERESTR = teIndicadorAlarmaCorreccion,
        RO_Restricciones = teIndicadorAlarmaCorreccion,
        SerieIndicador = teIndicadorDatoLibre,
        IndicadorSerieDatos = teIndicadorDatoLibre,
        SerieXD_IA = teIndicadorDatoLibre,
        Gestión = teIndicadorDatoLibre,
        Acuifero1 = teAcuiferoDeposito,
        Acuifero110 = teAcuiferoDeposito,
        AcuiferoDeposito = teAcuiferoDeposito,
        Acuifero = teAcuiferoDeposito,
        ACUIFEROCONTROLVOLUMEN = teAcuiferoDeposito,
        Acuífero = teAcuiferoDeposito,
        Embalses = teAcuiferoDeposito,
        Acuifero_Subterraneo_Con_Red_De_Flujos = teAcuiferoDeposito,
        Acuifero2 = teAcuiferoManantial,
        Acuifero111 = teAcuiferoManantial,
        AcuiferoManantial = teAcuiferoManantial,
        AcuiferoElem = teAcuiferoManantial,
        MANANTIALACUIFERO = teAcuiferoManantial,
        AcuíferoDrenajeNatural = teAcuiferoManantial,
        AcuiferoRH2 = teAcuiferoManantial,
        AcuiferoManantialUnico = teAcuiferoManantial,
        AcuiferoADV = teAcuiferoManantial,
        Subterraneo_DetPiez_111 = teAcuiferoManantial,
        ManantialExportacion = teAcuiferoManantial,
        Acuifero3 = teAcuiferoUnicelular,
        Acuifero112 = teAcuiferoUnicelular,
        AcuiferoUnicelular = teAcuiferoUnicelular,
        AcuiferoLimite = teAcuiferoUnicelular,
        MANANTIALSIMPLEMEDIDO = teAcuiferoUnicelular,
        AcuíferoDrenajeProducido = teAcuiferoUnicelular,
        terminoEstadistico = teAcuiferoUnicelular,
        AcueiferoCD = teAcuiferoUnicelular,
        AcuiferoModeloSimple = teAcuiferoUnicelular,
        AcuiferoGeneral = teAcuiferoUnicelular,
        Acuífero_Simple = teAcuiferoUnicelular,
        Acuifero4 = teAcuiferoPluricelular,
        Acuifero113 = teAcuiferoPluricelular,
        AcuiferoPluricelular = teAcuiferoPluricelular,
        PozoExtraccionElem = teAcuiferoPluricelular,
        ACUIFEROGESTIONEXPLOTACION = teAcuiferoPluricelular,
        AcuíferoDeBalanceDeMasasConcreto = teAcuiferoPluricelular,
        AcuiferoUso = teAcuiferoPluricelular,
        AcuiferoMulti0 = teAcuiferoPluricelular,
        AcuiferoPluriCelular = teAcuiferoPluricelular,
        AcuiferoMulticelular = teAcuiferoPluricelular,
        AcuiferoYesoAnhidrita = teAcuiferoPluricelular,
        Acuífero_Compuesto = teAcuiferoPluricelular,
        AcuiferoGestionado1D = teAcuiferoPluricelular,
        ZonaRegadio = teAcuiferoPluricelular,
        Subterraneo_VertDispLinea_113 = teAcuiferoPluricelular,
        Acuifero5 = teAcuifero3niveles,
        Acuifero114 = teAcuifero3niveles,
        AcuiferoTresNiveles = teAcuifero3niveles,
        Acuifero3Niveles = teAcuifero3niveles,
        PozoExtraccionLimite = teAcuifero3niveles,
        PARCONTROL = teAcuifero3niveles,
        AcuíferoDeBalanceDeMasasPolinomico = teAcuifero3niveles,
        AcuiferoMixto = teAcuifero3niveles,
        Acuifero6 = teAcuiferoRectangularHomogeneo1Rio,
        Acuifero115 = teAcuiferoRectangularHomogeneo1Rio,
        AcuiferoParConfinado = teAcuiferoRectangularHomogeneo1Rio,
        AcuiferoRectanHomogeneo1Rio = teAcuiferoRectangularHomogeneo1Rio,
        NodoConfinadoElem = teAcuiferoRectangularHomogeneo1Rio,
        AcuíferoDeBombeoPorPozos = teAcuiferoRectangularHomogeneo1Rio,
        ExportIntraAgr = teAcuiferoRectangularHomogeneo1Rio,
        AcuiferoImagenes = teAcuiferoRectangularHomogeneo1Rio,
        Acuifero7 = teAcuiferoRectangular2Rios,
        Acuifero116 = teAcuiferoRectangular2Rios,
        AcuiferoParLibre = teAcuiferoRectangular2Rios,
        AcuiferoRectang2Rios = teAcuiferoRectangular2Rios,
        NodoConfinadoLimite = teAcuiferoRectangular2Rios,
        ACUIFEROCONTROLACOTAS = teAcuiferoRectangular2Rios,
        AcuíferoDeIntercambioConAguaSuperficial = teAcuiferoRectangular2Rios,
        RecargaAcuifero = teAcuiferoRectangular2Rios,
        AcuiferoHeterogeneo = teAcuiferoRectangular2Rios,
        Acuifero8 = teAcuiferoAutovalores,
        Acuifero117 = teAcuiferoAutovalores,
        AcuiferoParLibreUnitario = teAcuiferoAutovalores,
        AcuiferoAutovalores = teAcuiferoAutovalores,
        PozoInyeccionElem = teAcuiferoAutovalores,
        NODONUMERICO = teAcuiferoAutovalores,
        AcuíferoSumaMentidaDeProcesos = teAcuiferoAutovalores,
        AcuiferoVE = teAcuiferoAutovalores,
        AcuiferoDiscreto = teAcuiferoAutovalores,
        AcuiferoPluriCelularGenIntegrado = teAcuiferoAutovalores,
        AcuiferoADH = teAcuiferoAutovalores,
        AcuiferoDistribuido = teAcuiferoAutovalores,
        AcuiferoAluviales = teAcuiferoAutovalores,
        Acuífero_Simple_con_subsistema = teAcuiferoAutovalores,
        Aquifero = teAcuiferoAutovalores,
        AcuiferoGestionado2D = teAcuiferoAutovalores,
        Sintetico_117 = teAcuiferoAutovalores,
        AcuiferoNoDefinido = teAcuifero_todos,
        // Types with no 013 code, each with a value of its own
        NudoFinalICV = 130,
        AportSubterraneaEnTramo = 131,
        AportInterriego = 132,
        ConsumosRed = 133,
        Retardo = 134,
        PARALMACENAMIENTO = 135,
        DepositoSimpleCal = 136,
        EDAR = 137,
        Sondeo = 138,
        SondeoExplotacion = 139,
        SondeoInadaptado = 140,
        Manantial = 141,
        APHUrbana = 142,
        PFijo = 143,
        PVariable = 144,
        PQmq = 145,
        ImpactoAmb = 146,
        ImpactoAguas = 147,
        ArcoControl = 148,
        ClausulaUsuario = 149,
        Balsa = 150,
        Desalobradora = 151,
        Infiltracion = 152,
        ZonaRegable = 153,
        Conducciones = 154,
        ConduccionConRetorno = 155,
        BombeoConRetorno = 156,
        Reutilizacion = 157,
        DerivacionAforada = 158,
        Ecosistema = 159,
        IndicadorCaudalMedioMensualR = 160,
        IndicadorNuevoCaudalConAcuiferoR = 161,
        Acuifero_Anexo = 162,
        Acuifero_Subterraneo_Simple = 163,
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
        // Names the pages (014), the shared texts (015) and the engine results (011) use for the same codes
        aportacion = ApCaudal,
        Aportacion = ApCaudal,
        Apor = ApCaudal,
        volumen = EmVolumenEmbalsado,
        sEm_Volumen = EmVolumenEmbalsado,
        Embalse_Volumen = EmVolumenEmbalsado,
        NUDO_VOLUMEN_EXPLOTACION = EmVolumenEmbalsado,
        Volumen = EmVolumenEmbalsado,
        caudalentrada = EmCaudalEntrada,
        sEm_CaudalEntrada = EmCaudalEntrada,
        Embalse_EntradaSistema = EmCaudalEntrada,
        caudalsalida = EmCaudalSalida,
        sEm_CaudalSalida = EmCaudalSalida,
        Embalse_SalidaSuministro = EmCaudalSalida,
        evaporacion = EmEvaporacion,
        sEm_Evaporacion = EmEvaporacion,
        Embalse_Evaporaci = EmEvaporacion,
        precipitacion = EmPrecipitacion,
        sEm_Precipitacion = EmPrecipitacion,
        Embalse_Precipitacion = EmPrecipitacion,
        filtracion = EmFiltración,
        sEm_Filtracion = EmFiltración,
        Embalse_Filtracion = EmFiltración,
        vertido = EmVertido,
        sEm_Vertido = EmVertido,
        Embalse_SalidaVertido = EmVertido,
        dotacion = DcDotación,
        DDa_dotacion = DcDotación,
        Dotacion = DcDotación,
        suministro = DcSuministro,
        DDa_suministro = DcSuministro,
        Suministro = DcSuministro,
        deficit = DcDeficit,
        DDa_deficit = DcDeficit,
        Deficit = DcDeficit,
        Bombeo = DcBombeo,
        DmFil = DcFiltración,
        DDc_filtracion = DcFiltración,
        filtraciones = DcFiltración,
        Toma = DcToma,
        DmSuComp = DcSuministroParcela,
        DDr_Suministroparcela = DcSuministroParcela,
        SumParc = DcSuministroParcela,
        DmDcDefCult = DcDefCultivo,
        DDr_DcDefCultivo = DcDefCultivo,
        DeficitesAgronomico = DcDefCultivo,
        DDr_HumedadSuelo = DcHumSuelo,
        HumedadSuelo = DcHumSuelo,
        DDefLiq = DcDemNeta,
        DemandaNeta = DcDemNeta,
        DtRetorno = RtCaudal,
        nR_retorno = RtCaudal,
        Retorno_RecurENO = RtCaudal,
        SmCapcond = TeValorMaximo,
        sTE_max = TeValorMaximo,
        SmCaudal = TeCaudal,
        sTE_caudal = TeCaudal,
        GscCaudalTurbinadomensual = ChCaudal,
        sTH_caudal = ChCaudal,
        Conducciones = ChCaudal,
        GscSaltoNetomensual = ChAltura,
        sTH_alturasalto = ChAltura,
        AltSalto = ChAltura,
        GscProduccion = ChProduccion,
        sTH_produccion = ChProduccion,
        Hidroelectricidad = ChProduccion,
        Caudal = TrCaudal,
        nC_caudal = TrCaudal,
        Caudaltramo = TrCaudal,
        GscFiltMensual = TrFiltracion,
        nC_filtracion = TrFiltracion,
        Caudalfiltrado = TrFiltracion,
        GscCMensual = TrCaudalMinimo,
        nC_caudalMin = TrCaudalMinimo,
        Caudalminimo = TrCaudalMinimo,
        Deficitmensual = TrDeficitCaudalMInimo,
        Deficitaportacion = TrDeficitCaudalMInimo,
        SmVPresa = AqVolumen,
        nA_Volumen = AqVolumen,
        DEPOSITO_VOLUMEN_FINAL = AqVolumen,
        SmParContReal = AqParametroControl,
        nA_Parametrocontrol = AqParametroControl,
        SmAccElem = AqAccionElemental,
        nA_Accionelemental = AqAccionElemental,
        SmCkSal = AqSalidaSistema,
        nA_Salidasistema = AqSalidaSistema,
        SmImposib = AqDetraccionImposible,
        nA_Detraccionimposible = AqDetraccionImposible,
        Bmmensual = BaCaudal,
        nBA = BaCaudal,
        Extraido = BaCaudal,
        SmV = RoVolumen,
        nRO_Volumen = RoVolumen,
        RO_Volumen = RoVolumen,
        SmCocorr = RoCoeficiente,
        nRO_Coeficiente = RoCoeficiente,
        RO_Rrecciones = RoCoeficiente,
        Curva = FuncionDistribucion,
        Aforos = DatosAforo,
        // Subterranean recharge results carry the value code 213 (rs_AportacionSubterranea)
        Recarga_natural = 213,
        // Result kinds and chart options with no 013 code, each with a value of its own
        DDc_dotacion = 800,
        DDr_dotacion = 801,
        nC_caudalMax = 802,
        NUDO_CALIDAD_CONCENTRACION = 803,
        NUDO_VOLUMEN_HUM = 804,
        RCuadradoProb = 805,
        RCuadradoT = 806,
        Resultado_Horario = 807,
        Resultado_Serie = 808,
        Resultado_Series_Apilables = 809,
        valor = 810,
        VALORES = valor,
        caudalFallo = 811,
        caudalNatural = 812,
        // Result groups of the EAU selection (011 Seleccionresultados)
        VolIni = 820,
        VolFin = 821,
        VolMin = 822,
        VolMax = 823,
        VolNor = 824,
        IdEmbalsesRiego = 825,
        IdEmbalsesAbast = 826,
        IdRestoEmbalses = 827,
        cauCaptado = 828,
        cauCaptKO = 829,
        EntradasRio = 830,
        DemArtifRec = 831,
        Aportaciones = 832,
        Efluentes = 833,
        Retornos = 834,
        Paso = 835,
        DemUrbana = 836,
        DemInd = 837,
        DemAgrarias = 838,
        DemUrbProg = 839,
        DemIndProg = 840,
        Coste = 841,
        Garantia = 842,
        pLlenadoPV = 843,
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
        // Names the pages, the review and the engine use for the same kinds
        Descon = NoSet,
        Vacio = NoSet,
        NoExiste = NoSet,
        Ctte = DatoUnico,
        Constante = DatoUnico,
        CTTE = DatoUnico,
        CTE = DatoUnico,
        CONSTANTE = DatoUnico,
        ValorUnico = DatoUnico,
        ValorFijo = DatoUnico,
        Estatica = DatoUnico,
        Total = DatoUnico,
        V = DatoUnico,
        PatronMensual = DatoMensual,
        MensualMedio = DatoMensual,
        MENSUAL_MEDIO = DatoMensual,
        DESCMENSUAL = DatoMensual,
        ValorPorMeses = DatoMensual,
        Mensual = DatoMensual,
        Medio_Mensual_Externo = DatoMensual,
        VolumenMes = DatoMensual,
        QCalidad = DatoMensual,
        PatronAnual = PasosAño,
        PasoMedio = PasosAño,
        MEDIO = PasosAño,
        DESCTRANSITORIO = PasosAño,
        ValorPorPasos = PasosAño,
        Medio_Externo = PasosAño,
        Temporales = SerieTemporal,
        TiempoFecha = SerieTemporal,
        TEMPORAL = SerieTemporal,
        TIME = SerieTemporal,
        SerieTiempos = SerieTemporal,
        Temporal_Externo = SerieTemporal,
        CSV_fecha_valor = SerieTemporal,
        Historico = SerieTemporal,
        S = SerieTemporal,
        Estadisticos = ModeloEstadistico,
        TemporalesMensual = DatoMensualTemporal,
        TiempoMensual = DatoMensualTemporal,
        SerieTiemposMensual = DatoMensualTemporal,
        BOMBEO_TEMPORAL = DatoMensualTemporal,
        Temporal_Mensual_Externo = DatoMensualTemporal,
        C = DatoMensualTemporal,
        TiempoFechaAforo = DatosAforo,
        Aforos = DatosAforo,
        // Kinds with a code of their own; Instante is the same as Historia
        Historia = 8,
        Instante = Historia,
        Generica = 9,
        SEGUIMIENTO_EMBALSE = 10,
        DECADAL = 11,
        CSV_fecha_hora_valor = 12,
        CSV_unidad_tiempo_valor = 13,
        CSV_unidad_tiempo_unidad_hagua = 14,
        // Used by AQT-CAL as the value code of initial reservoir concentrations (eTipoValor 502)
        ConcentracionEmbInicial = 502,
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
        // Names the pages, the review and the engine use for the same codes
        SinDefinir = Nulo,
        VOLUMENMAXIMOEMBALSE = VolMaximo,
        VolumenMaximo = VolMaximo,
        Volumen = VolMaximo,
        VOLUMENMINIMOEMBALSE = VolMinimo,
        VolumenMinimo = VolMinimo,
        VolumenMuerto = VolMinimo,
        TASAEVAPORACION = TasaEvaporacion,
        Evaporacion = TasaEvaporacion,
        VOLUMENOBJETIVOEMBALSE = EmbalseVolumenObjetivo1,
        VolumenObjetivo = EmbalseVolumenObjetivo1,
        VolumenObj = EmbalseVolumenObjetivo1,
        VOLUMENINICIALEMBALSE = EmbalseVolumenInicial,
        VolumenInicial = EmbalseVolumenInicial,
        DEMANDABRUTA = Demanda,
        DemandaBruta = Demanda,
        qdem = Demanda,
        CONSUMONETO = DemandaNeta,
        NecesidadNeta = DemandaNeta,
        ASIGNACION = SuministroMaximoToma,
        LimiteAsignacionToma = SuministroMaximoToma,
        eCAUDAL_MAXIMO_TOMA_M3S = SuministroMaximoToma,
        CAUDALMINIMOCONDUCCION = CaudalMinimoConduccion,
        CaudalMinimo = CaudalMinimoConduccion,
        qmin = CaudalMinimoConduccion,
        CAUDALMAXIMOCONDUCCION = CaudalMaximoConduccion,
        Capacidad = CaudalMaximoConduccion,
        qmax = CaudalMaximoConduccion,
        eCONDUCC_CAPACIDAD_MAX_M3S = CaudalMaximoConduccion,
        ControlCaudalMaximo = CaudalControlCrecidasConduccion,
        CAUDALOBJETIVOCH = CaudalObjetivo,
        QObjetivo = CaudalObjetivo,
        CAUDALREGIMENNATURAL = CaudalDrenaje,
        Naturaldischarge = CaudalDrenaje,
        VOLUMENINICIALACUIFERO = AcuiferoVolumenInicial1,
        NivelAcuifero = AcuiferoVolumenInicial1,
        EstadoInicialAcuifero = AcuiferoVolumenInicial1,
        APORTACIONBRUTA = Aportacion,
        Tipo_aportacion202 = Aportacion,
        Qentradas = Aportacion,
        EVAPORACIONAPLICADA = AportacionRecargaAcuifero,
        Tipo_valor213 = AportacionRecargaAcuifero,
        RecargaAcuifero = AportacionRecargaAcuifero,
        Tipo_valor_gestion104 = IndicadorSerieDatosLibre,
        IASeriePropia = IndicadorSerieDatosLibre,
        IAMediaMensual = IndicadorMedia,
        MEDIA = IndicadorMedia,
        IADesviacionMensual = IndicadorDesvEst,
        VARIANZA = IndicadorDesvEst,
        Inferior = IndicadorUmbrales,
        Magnitud_A = IndicadorUmbrales,
        Umbral0_IndicadorDoble = IndicadorUmbrales,
        Superior = IndicadorUmbrales1,
        Magnitud_B = IndicadorUmbrales1,
        Umbral1_IndicadorDoble = IndicadorUmbrales1,
        Correccion = IndicadorAsignaciones,
        ASIGNACIONES = IndicadorAsignaciones,
        // Water quality series; contCONSERVATIVO to contTemperatura span 501 to 505
        Q = ConcContaminanteAportacion,
        CalidadAportacion = ConcContaminanteAportacion,
        Max = ConcContaminanteAportacion,
        contCONSERVATIVO = ConcContaminanteAportacion,
        ConcentracionesIniciales = ConcContaminanteEmbalse,
        OHPermisivo1 = ConcContaminanteEmbalse,
        QCPC = ConcContaminanteDepuracion,
        DepuCalidad = ConcContaminanteDepuracion,
        Depu_CalidadRecurso = ConcContaminanteDepuracion,
        ContaminacionDifusa = CargaContaminanteContDifusa,
        Multiplica = CargaContaminanteContDifusa,
        Temperatura = TemperaturaParaCalidad,
        TemperaturaDifusa = TemperaturaParaCalidad,
        Suma = TemperaturaParaCalidad,
        TemperaturaEmbalse = TemperaturaParaCalidad,
        contTemperatura = TemperaturaParaCalidad,
        MasasSedimentos = CargaContaminanteFlujoSedimentos,
        FlujoSedimentos = CargaContaminanteFlujoSedimentos,
        Sedimentos = CargaContaminanteFlujoSedimentos,
        QCRef = ConcContaminanteAcuifero,
        CalidadRecurso = ConcContaminanteAcuifero,
        Camb_CalidadRecurso = 508,
        Vol_CalidadRecurso = 509,
        CLogP = 510,
        // Observed series of the monitoring (seguimiento)
        Caudal = CaudalAforado,
        Foronomico = CaudalAforado,
        AforosAgregado = CaudalAforado,
        Uso = CaudalSuministrado,
        Aforo = CaudalSueltaEmbalse,
        VolumenEmbalseAgregado = CaudalSueltaEmbalse,
        AforoVolumen = VolumenEmbalsado,
        AforosVolAgregado = VolumenEmbalsado,
        Embalsada = VolumenEmbalsado,
        ConsBombeoAggregado = 1116,
        RecargaAgregado = 1117,
        // Series kinds with no 013 code, each with a value of its own
        Aportacion2 = 601,
        Prioridad = 602,
        Maxextracc = 603,
        MedioAmbiente = 604,
        Ecologicos = 605,
        CosteEnergia = 606,
        Recreativo = 607,
        Recreativos = 608,
        Energia = 609,
        Social = 610,
        Hmin = 611,
        Economico = 612,
        Noemplazable = 613,
        FPA = 614,
        Volumen_Util = 615,
        Precipitacion = 616,
        PNetaSaneamiento = 617,
        Qbombeo = 618,
        Qreintegros = 619,
        eAPORTAC_NATURAL_HM3 = 620,
        eCAUDAL_ENTRADA_M3S = 621,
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
