using System;
using System.Runtime.CompilerServices;
using Microsoft.Web.WebView2.WinForms;

namespace MiraRa._2021;

public partial class Main : System.Windows.Forms.Form
{

    #region Windows form designer generated code

    internal virtual System.Windows.Forms.ToolStripMenuItem HelpMenu
    {
        get { return _HelpMenu; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _HelpMenu = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem AboutToolStripMenuItem
    {
        get
        {
            return _AboutToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = AboutToolStripMenuItem_Click;
            if (_AboutToolStripMenuItem != null)
            {
                _AboutToolStripMenuItem.Click -= ClickEventHandler;
            }

            _AboutToolStripMenuItem = value;
            if (_AboutToolStripMenuItem != null)
            {
                _AboutToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator2
    {
        get { return _ToolStripSeparator2; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStripSeparator2 = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton PrintPreviewToolStripButton
    {
        get
        {
            return _PrintPreviewToolStripButton;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = PrintPreviewToolStripMenuItem_Click;
            if (_PrintPreviewToolStripButton != null)
            {
                _PrintPreviewToolStripButton.Click -= ClickEventHandler;
            }

            _PrintPreviewToolStripButton = value;
            if (_PrintPreviewToolStripButton != null)
            {
                _PrintPreviewToolStripButton.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolTip ToolTip
    {
        get { return _ToolTip; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolTip = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripStatusLabel lblEstado
    {
        get { return _lblEstado; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _lblEstado = value;
        }
    }

    internal virtual System.Windows.Forms.StatusStrip StatusStrip
    {
        get { return _StatusStrip; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _StatusStrip = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton PrintToolStripButton
    {
        get
        {
            return _PrintToolStripButton;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = PrintToolStripMenuItem_Click;
            if (_PrintToolStripButton != null)
            {
                _PrintToolStripButton.Click -= ClickEventHandler;
            }

            _PrintToolStripButton = value;
            if (_PrintToolStripButton != null)
            {
                _PrintToolStripButton.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton NewToolStripButton
    {
        get
        {
            return _NewToolStripButton;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = Nuevo;
            if (_NewToolStripButton != null)
            {
                _NewToolStripButton.Click -= ClickEventHandler;
            }

            _NewToolStripButton = value;
            if (_NewToolStripButton != null)
            {
                _NewToolStripButton.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStrip ToolStrip
    {
        get { return _ToolStrip; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStrip = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton OpenToolStripButton
    {
        get
        {
            return _OpenToolStripButton;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = OpenFile;
            if (_OpenToolStripButton != null)
            {
                _OpenToolStripButton.Click -= ClickEventHandler;
            }

            _OpenToolStripButton = value;
            if (_OpenToolStripButton != null)
            {
                _OpenToolStripButton.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton SaveToolStripButton
    {
        get
        {
            return _SaveToolStripButton;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = SaveToolStripMenuItem_Click;
            if (_SaveToolStripButton != null)
            {
                _SaveToolStripButton.Click -= ClickEventHandler;
            }

            _SaveToolStripButton = value;
            if (_SaveToolStripButton != null)
            {
                _SaveToolStripButton.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator1
    {
        get { return _ToolStripSeparator1; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStripSeparator1 = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem PrintPreviewToolStripMenuItem
    {
        get
        {
            return _PrintPreviewToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = PrintPreviewToolStripMenuItem_Click;
            if (_PrintPreviewToolStripMenuItem != null)
            {
                _PrintPreviewToolStripMenuItem.Click -= ClickEventHandler;
            }

            _PrintPreviewToolStripMenuItem = value;
            if (_PrintPreviewToolStripMenuItem != null)
            {
                _PrintPreviewToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem PrintToolStripMenuItem
    {
        get
        {
            return _PrintToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = PrintToolStripMenuItem_Click;
            if (_PrintToolStripMenuItem != null)
            {
                _PrintToolStripMenuItem.Click -= ClickEventHandler;
            }

            _PrintToolStripMenuItem = value;
            if (_PrintToolStripMenuItem != null)
            {
                _PrintToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator4
    {
        get { return _ToolStripSeparator4; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStripSeparator4 = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem
    {
        get
        {
            return _ExitToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = ExitToolsStripMenuItem_Click;
            if (_ExitToolStripMenuItem != null)
            {
                _ExitToolStripMenuItem.Click -= ClickEventHandler;
            }

            _ExitToolStripMenuItem = value;
            if (_ExitToolStripMenuItem != null)
            {
                _ExitToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator5
    {
        get { return _ToolStripSeparator5; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStripSeparator5 = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem PrintSetupToolStripMenuItem
    {
        get
        {
            return _PrintSetupToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = PrintSetupToolStripMenuItem_Click;
            if (_PrintSetupToolStripMenuItem != null)
            {
                _PrintSetupToolStripMenuItem.Click -= ClickEventHandler;
            }

            _PrintSetupToolStripMenuItem = value;
            if (_PrintSetupToolStripMenuItem != null)
            {
                _PrintSetupToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem SaveAsToolStripMenuItem
    {
        get
        {
            return _SaveAsToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = SaveAsToolStripMenuItem_Click;
            if (_SaveAsToolStripMenuItem != null)
            {
                _SaveAsToolStripMenuItem.Click -= ClickEventHandler;
            }

            _SaveAsToolStripMenuItem = value;
            if (_SaveAsToolStripMenuItem != null)
            {
                _SaveAsToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem NewToolStripMenuItem
    {
        get
        {
            return _NewToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = Nuevo;
            if (_NewToolStripMenuItem != null)
            {
                _NewToolStripMenuItem.Click -= ClickEventHandler;
            }

            _NewToolStripMenuItem = value;
            if (_NewToolStripMenuItem != null)
            {
                _NewToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem FileMenu
    {
        get { return _FileMenu; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _FileMenu = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem OpenToolStripMenuItem
    {
        get
        {
            return _OpenToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = OpenFile;
            if (_OpenToolStripMenuItem != null)
            {
                _OpenToolStripMenuItem.Click -= ClickEventHandler;
            }

            _OpenToolStripMenuItem = value;
            if (_OpenToolStripMenuItem != null)
            {
                _OpenToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator3
    {
        get { return _ToolStripSeparator3; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStripSeparator3 = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem SaveToolStripMenuItem
    {
        get
        {
            return _SaveToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = SaveToolStripMenuItem_Click;
            if (_SaveToolStripMenuItem != null)
            {
                _SaveToolStripMenuItem.Click -= ClickEventHandler;
            }

            _SaveToolStripMenuItem = value;
            if (_SaveToolStripMenuItem != null)
            {
                _SaveToolStripMenuItem.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.MenuStrip MenuStrip
    {
        get { return _MenuStrip; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _MenuStrip = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ToolsMenu
    {
        get
        {
            return _ToolsMenu;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler DropDownOpeningEventHandler = ToolsMenu_DropDownOpening;
            if (_ToolsMenu != null)
            {
                _ToolsMenu.DropDownOpening -= DropDownOpeningEventHandler;
            }

            _ToolsMenu = value;
            if (_ToolsMenu != null)
            {
                _ToolsMenu.DropDownOpening += DropDownOpeningEventHandler;
            }
        }
    }

    public Main() : base()
    {
        FormClosing += new System.Windows.Forms.FormClosingEventHandler(Main_FormClosing);
        Load += new System.EventHandler(Main_Load);
        WebVELDEVIK = new WebView2();
        proyecto = new global::MiraRa.Compartido.Proyecto.Proyecto();
        clsPrint = new Print();
        VerFichas = true;
        //Básicamente establece que se deben mostrar las fichas en la primera carga
        CargandoTopoAsync = false;

        m_ChildFormNumber = 0;

        InitializeComponent();
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem MRU1
    {
        get
        {
            return _MRU1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = MRU_Click;
            if (_MRU1 != null)
            {
                _MRU1.Click -= ClickEventHandler;
            }

            _MRU1 = value;
            if (_MRU1 != null)
            {
                _MRU1.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem MRU2
    {
        get
        {
            return _MRU2;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = MRU_Click;
            if (_MRU2 != null)
            {
                _MRU2.Click -= ClickEventHandler;
            }

            _MRU2 = value;
            if (_MRU2 != null)
            {
                _MRU2.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator MRUSep
    {
        get { return _MRUSep; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _MRUSep = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem MRU3
    {
        get
        {
            return _MRU3;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = MRU_Click;
            if (_MRU3 != null)
            {
                _MRU3.Click -= ClickEventHandler;
            }

            _MRU3 = value;
            if (_MRU3 != null)
            {
                _MRU3.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem MRU4
    {
        get
        {
            return _MRU4;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = MRU_Click;
            if (_MRU4 != null)
            {
                _MRU4.Click -= ClickEventHandler;
            }

            _MRU4 = value;
            if (_MRU4 != null)
            {
                _MRU4.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem MRU5
    {
        get
        {
            return _MRU5;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = MRU_Click;
            if (_MRU5 != null)
            {
                _MRU5.Click -= ClickEventHandler;
            }

            _MRU5 = value;
            if (_MRU5 != null)
            {
                _MRU5.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem GisSimGesToolStripMenuItem
    {
        get
        {
            return _GisSimGesToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _GisSimGesToolStripMenuItem = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripLabel Escenario
    {
        get
        {
            return _Escenario;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Escenario = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem mnuVer
    {
        get
        {
            return _mnuVer;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler DropDownOpeningEventHandler = mnuVer_DropDownOpening;
            if (_mnuVer != null)
            {
                _mnuVer.DropDownOpening -= DropDownOpeningEventHandler;
            }

            _mnuVer = value;
            if (_mnuVer != null)
            {
                _mnuVer.DropDownOpening += DropDownOpeningEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator6
    {
        get
        {
            return _ToolStripSeparator6;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStripSeparator6 = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripButton1
    {
        get
        {
            return _ToolStripButton1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStripButton1 = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripSeparator ToolStripSeparator7
    {
        get { return _ToolStripSeparator7; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ToolStripSeparator7 = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripButton btnFicha
    {
        get
        {
            return _btnFicha;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = btnFicha_Click;
            if (_btnFicha != null)
            {
                _btnFicha.Click -= ClickEventHandler;
            }

            _btnFicha = value;
            if (_btnFicha != null)
            {
                _btnFicha.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem ModelosToolStripMenuItem
    {
        get
        {
            return _ModelosToolStripMenuItem;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler DropDownOpeningEventHandler = ModelosToolStripMenuItem_DropDownOpening;
            if (_ModelosToolStripMenuItem != null)
            {
                _ModelosToolStripMenuItem.DropDownOpening -= DropDownOpeningEventHandler;
            }

            _ModelosToolStripMenuItem = value;
            if (_ModelosToolStripMenuItem != null)
            {
                _ModelosToolStripMenuItem.DropDownOpening += DropDownOpeningEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem SimGesToolStripMenuItem
    {
        get { return _SimGesToolStripMenuItem; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _SimGesToolStripMenuItem = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem GescalToolStripMenuItem
    {
        get { return _GescalToolStripMenuItem; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _GescalToolStripMenuItem = value;
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem mnuSimGesParametros
    {
        get
        {
            return _mnuSimGesParametros;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = mnuSimGesParametros_Click;
            if (_mnuSimGesParametros != null)
            {
                _mnuSimGesParametros.Click -= ClickEventHandler;
            }

            _mnuSimGesParametros = value;
            if (_mnuSimGesParametros != null)
            {
                _mnuSimGesParametros.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem mnuCalidadParametros
    {
        get
        {
            return _mnuCalidadParametros;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = mnuCalidadParametros_Click;
            if (_mnuCalidadParametros != null)
            {
                _mnuCalidadParametros.Click -= ClickEventHandler;
            }

            _mnuCalidadParametros = value;
            if (_mnuCalidadParametros != null)
            {
                _mnuCalidadParametros.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem mnuGesCalCrearArchivosDeDatos
    {
        get
        {
            return _mnuGesCalCrearArchivosDeDatos;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = mnuGesCalCrearArchivosDeDatos_Click;
            if (_mnuGesCalCrearArchivosDeDatos != null)
            {
                _mnuGesCalCrearArchivosDeDatos.Click -= ClickEventHandler;
            }

            _mnuGesCalCrearArchivosDeDatos = value;
            if (_mnuGesCalCrearArchivosDeDatos != null)
            {
                _mnuGesCalCrearArchivosDeDatos.Click += ClickEventHandler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolStripMenuItem mnuSimGesCrearArchivosDeDatos
    {
        get
        {
            return _mnuSimGesCrearArchivosDeDatos;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler ClickEventHandler = mnuSimGesCrearArchivosDeDatos_Click;
            if (_mnuSimGesCrearArchivosDeDatos != null)
            {
                _mnuSimGesCrearArchivosDeDatos.Click -= ClickEventHandler;
            }

            _mnuSimGesCrearArchivosDeDatos = value;
            if (_mnuSimGesCrearArchivosDeDatos != null)
            {
                _mnuSimGesCrearArchivosDeDatos.Click += ClickEventHandler;
            }
        }
    }

    #endregion
}
