namespace MiraRa._2021;

using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;

// Form overrides dispose to clean up the component list.
[DesignerGenerated()]
public class MapaExterno : System.Windows.Forms.Form
{
    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components is not null)
                components.Dispose();
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    // Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(MapaExterno));
        SuspendLayout();
        // 
        // MapaExterno
        // 
        AutoScaleDimensions = new(7.0f, 15.0f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new(957, 561);
        Icon = (Icon)resources.GetObject("$this.Icon");
        Margin = new(4, 3, 4, 3);
        MinimumSize = new(800, 600);
        Name = "MapaExterno";
        Text = "Mapa";
        ResumeLayout(false);
    }

    public WebView2 WebMap;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MiraRa.Compartido.Proyecto.Proyecto _Proyecto;

    public MapaExterno(MiraRa.Compartido.Proyecto.Proyecto proyecto) : base()
    {
        Load += MapaExterno_Load;
        WebMap = new();
        InitializeComponent();
        _Proyecto = proyecto;
    }

#pragma warning disable CA1822
    public MiraRa.Compartido.Proyecto.Proyecto Proyecto
    {
        get
        {
            return _Proyecto;
        }
    }
#pragma warning restore CA1822

    private void MapaExterno_Load(object sender, EventArgs e)
    {
        var temp = new MiraRa.Webview.UserControls.Pagina<MiraRa.Webview.Pages.Mapa>(Proyecto);
        temp.Dock = DockStyle.Fill;
        Controls.Add(temp);
    }
}
