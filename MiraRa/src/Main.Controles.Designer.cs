namespace MiraRa._2021;
public partial class Main : System.Windows.Forms.Form
{
    internal virtual System.Windows.Forms.ToolStripMenuItem HerramientasExternasToolStripMenuItem
    {
        get
        {
            return _HerramientasExternasToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(HerramientasExternasToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripMenuItem temp = _HerramientasExternasToolStripMenuItem;

            if (temp is not null)
                temp.Click -= eventHandler;

            _HerramientasExternasToolStripMenuItem = value;
            temp = _HerramientasExternasToolStripMenuItem;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator HerramientasSeparator
    {
        get
        {
            return _HerramientasSeparator;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _HerramientasSeparator = value;
    }

    internal virtual global::MiraRa._2021.HerramientasDataSet HerramientasDataSet1
    {
        get
        {
            return _HerramientasDataSet1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _HerramientasDataSet1 = value;
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator11
    {
        get
        {
            return _ToolStripSeparator11;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ToolStripSeparator11 = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem VisorToolStripMenuItem
    {
        get
        {
            return _VisorToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _VisorToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem TopologiaToolStripMenuItem
    {
        get
        {
            return _TopologiaToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _TopologiaToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem GISToolStripMenuItem
    {
        get
        {
            return _GISToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _GISToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ModeloToolStripMenuItem
    {
        get
        {
            return _ModeloToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ModeloToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripProgressBar BarraProgreso
    {
        get
        {
            return _BarraProgreso;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _BarraProgreso = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem DatosParaCalculoDeEstadisticosToolStripMenuItem
    {
        get
        {
            return _DatosParaCalculoDeEstadisticosToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _DatosParaCalculoDeEstadisticosToolStripMenuItem = value;
    }

    internal virtual System.ComponentModel.BackgroundWorker BackgroundWorker1
    {
        get
        {
            return _BackgroundWorker1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _BackgroundWorker1 = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem LicenciaToolStripMenuItem
    {
        get
        {
            return _LicenciaToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _LicenciaToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator12
    {
        get
        {
            return _ToolStripSeparator12;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ToolStripSeparator12 = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ExportarResultadosABDToolStripMenuItem1
    {
        get
        {
            return _ExportarResultadosABDToolStripMenuItem1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ExportarResultadosABDToolStripMenuItem1 = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem GenerarGráficoDinámicoToolStripMenuItem1
    {
        get
        {
            return _GenerarGráficoDinámicoToolStripMenuItem1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _GenerarGráficoDinámicoToolStripMenuItem1 = value;
    }

    internal virtual System.Windows.Forms.ToolStripProgressBar BarraProgresoTopo
    {
        get
        {
            return _BarraProgresoTopo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _BarraProgresoTopo = value;
    }

    public virtual System.Windows.Forms.ToolStripMenuItem VerRelacionesSecundariasToolStripMenuItem
    {
        get
        {
            return _VerRelacionesSecundariasToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(VerRelacionesSecundariasToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripMenuItem temp = _VerRelacionesSecundariasToolStripMenuItem;

            if (temp is not null)
                temp.Click -= eventHandler;

            _VerRelacionesSecundariasToolStripMenuItem = value;
            temp = _VerRelacionesSecundariasToolStripMenuItem;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton btnResultados
    {
        get
        {
            return _btnResultados;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(btnResultados_Click);
            System.Windows.Forms.ToolStripButton temp = _btnResultados;

            if (temp is not null)
                temp.Click -= eventHandler;

            _btnResultados = value;
            temp = _btnResultados;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton BT_Simges
    {
        get
        {
            return _BT_Simges;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(mnuEjecutarSimges_Click);
            System.Windows.Forms.ToolStripButton temp = _BT_Simges;

            if (temp is not null)
                temp.Click -= eventHandler;

            _BT_Simges = value;
            temp = _BT_Simges;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton BT_Gescal
    {
        get
        {
            return _BT_Gescal;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(mnuEjecutarGesCal_Click);
            System.Windows.Forms.ToolStripButton temp = _BT_Gescal;

            if (temp is not null)
                temp.Click -= eventHandler;

            _BT_Gescal = value;
            temp = _BT_Gescal;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton BT_Optiges
    {
        get
        {
            return _BT_Optiges;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(mnuEjecutarOptiGes_Click);
            System.Windows.Forms.ToolStripButton temp = _BT_Optiges;

            if (temp is not null)
                temp.Click -= eventHandler;

            _BT_Optiges = value;
            temp = _BT_Optiges;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton BT_Simrisk
    {
        get
        {
            return _BT_Simrisk;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(EjecutarSimRiskToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripButton temp = _BT_Simrisk;

            if (temp is not null)
                temp.Click -= eventHandler;

            _BT_Simrisk = value;
            temp = _BT_Simrisk;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem mnuImportarEsquemaToolStripMenuItem
    {
        get
        {
            return _mnuImportarEsquemaToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _mnuImportarEsquemaToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem EvalHidToolStripMenuItem
    {
        get
        {
            return _EvalHidToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _EvalHidToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem CrearArchivoDatosToolStripMenuItem
    {
        get
        {
            return _CrearArchivoDatosToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _CrearArchivoDatosToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem EjecutarEvalHidToolStripMenuItem
    {
        get
        {
            return _EjecutarEvalHidToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _EjecutarEvalHidToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ImportarProyectoEvalHidToolStripMenuItem
    {
        get
        {
            return _ImportarProyectoEvalHidToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ImportarProyectoEvalHidToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator13
    {
        get
        {
            return _ToolStripSeparator13;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ToolStripSeparator13 = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem TurcoToolStripMenuItem
    {
        get
        {
            return _TurcoToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(TurcoToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripMenuItem temp = _TurcoToolStripMenuItem;

            if (temp is not null)
                temp.Click -= eventHandler;

            _TurcoToolStripMenuItem = value;
            temp = _TurcoToolStripMenuItem;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton BT_EvalHid
    {
        get
        {
            return _BT_EvalHid;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _BT_EvalHid = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem mnuVerResultadosEvalHid
    {
        get
        {
            return _mnuVerResultadosEvalHid;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _mnuVerResultadosEvalHid = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ArchivoPrecipitacionesToolStripMenuItem
    {
        get
        {
            return _ArchivoPrecipitacionesToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ArchivoPrecipitacionesToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ArchivoETPToolStripMenuItem
    {
        get
        {
            return _ArchivoETPToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ArchivoETPToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ArchivoTemperaturaToolStripMenuItem
    {
        get
        {
            return _ArchivoTemperaturaToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ArchivoTemperaturaToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem EvalHidToolStripMenuItem1
    {
        get
        {
            return _EvalHidToolStripMenuItem1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _EvalHidToolStripMenuItem1 = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem CargaParámetrosSimulaciónToolStripMenuItem
    {
        get
        {
            return _CargaParámetrosSimulaciónToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _CargaParámetrosSimulaciónToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem
    {
        get
        {
            return _CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator14
    {
        get
        {
            return _ToolStripSeparator14;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ToolStripSeparator14 = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem MapsToolStripMenuItem
    {
        get
        {
            return _MapsToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _MapsToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ExportarTopologíaToolStripMenuItem
    {
        get
        {
            return _ExportarTopologíaToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ExportarTopologíaToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem GenerarDatosPrecipETPTempToolStripMenuItem
    {
        get
        {
            return _GenerarDatosPrecipETPTempToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _GenerarDatosPrecipETPTempToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem AsignaciónMúltipleDeParámetrosToolStripMenuItem
    {
        get
        {
            return _AsignaciónMúltipleDeParámetrosToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _AsignaciónMúltipleDeParámetrosToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ExportarResultadosABDToolStripMenuItem
    {
        get
        {
            return _ExportarResultadosABDToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(ExportarResultadosABDToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripMenuItem temp = _ExportarResultadosABDToolStripMenuItem;

            if (temp is not null)
                temp.Click -= eventHandler;
            _ExportarResultadosABDToolStripMenuItem = value;

            temp = _ExportarResultadosABDToolStripMenuItem;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ValidarDiseñoEsquemaToolStripMenuItem
    {
        get
        {
            return _ValidarDiseñoEsquemaToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(ValidarDiseñoEsquemaToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripMenuItem temp = _ValidarDiseñoEsquemaToolStripMenuItem;

            if (temp is not null)
                temp.Click -= eventHandler;

            _ValidarDiseñoEsquemaToolStripMenuItem = value;
            temp = _ValidarDiseñoEsquemaToolStripMenuItem;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator15
    {
        get
        {
            return _ToolStripSeparator15;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ToolStripSeparator15 = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ConfiguraciónToolStripMenuItem
    {
        get
        {
            return _ConfiguraciónToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(ConfiguraciónToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripMenuItem temp = _ConfiguraciónToolStripMenuItem;

            if (temp is not null)
                temp.Click -= eventHandler;

            _ConfiguraciónToolStripMenuItem = value;
            temp = _ConfiguraciónToolStripMenuItem;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem VisorGeográficoToolStripMenuItem
    {
        get
        {
            return _VisorGeográficoToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _VisorGeográficoToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripButton btnVisorGeografico
    {
        get
        {
            return _btnVisorGeografico;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _btnVisorGeografico = value;
    }

    internal virtual System.Windows.Forms.ToolStripButton btnVisorGeograficoLocal
    {
        get
        {
            return _btnVisorGeograficoLocal;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _btnVisorGeograficoLocal = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem OptiDiaToolStripMenuItem
    {
        get
        {
            return _OptiDiaToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _OptiDiaToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem DatosGeneralesToolStripMenuItem
    {
        get
        {
            return _DatosGeneralesToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _DatosGeneralesToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem DatosGeneralesProyectoToolStripMenuItem
    {
        get
        {
            return _DatosGeneralesProyectoToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(DatosGeneralesProyectoToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripMenuItem temp = _DatosGeneralesProyectoToolStripMenuItem;

            if (temp is not null)
                temp.Click -= eventHandler;

            _DatosGeneralesProyectoToolStripMenuItem = value;
            temp = _DatosGeneralesProyectoToolStripMenuItem;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem MapaToolStripMenuItem
    {
        get
        {
            return _MapaToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _MapaToolStripMenuItem = value;
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ExportarGeoJSonToolStripMenuItem
    {
        get
        {
            return _ExportarGeoJSonToolStripMenuItem;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set
        {
            System.EventHandler eventHandler = new(ExportarGeoJSonToolStripMenuItem_Click);
            System.Windows.Forms.ToolStripMenuItem temp = _ExportarGeoJSonToolStripMenuItem;

            if (temp is not null)
                temp.Click -= eventHandler;

            _ExportarGeoJSonToolStripMenuItem = value;
            temp = _ExportarGeoJSonToolStripMenuItem;

            if (temp is not null)
                temp.Click += eventHandler;
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator17
    {
        get
        {
            return _ToolStripSeparator17;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]

        set => _ToolStripSeparator17 = value;
    }
}
