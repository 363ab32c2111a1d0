using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MiraRa.Compartido.Proyecto;
using MiraRa.Webview.Pages;
using MiraRa.Webview.UserControls;
using Microsoft.VisualBasic.CompilerServices;

namespace MiraRa._2021
{
    public class SeriesTemporales : Form
    {
        public SeriesTemporales(Proyecto _proyecto)
        {
            Load += DatosGeneralesSimulacion_Load;
            Closing += DatosGeneralesSimulacion_Closing;
            // Llamada necesaria para el diseñador.
            InitializeComponent();
            proyecto = _proyecto;
            proyecto.CierraVentana += proyecto_CierraVentana;
            WebMap = new Pagina<Webview.Pages.SeriesTemporales>(proyecto);
        }

        void proyecto_CierraVentana(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private IContainer components;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MiraRa.Compartido.Proyecto.Proyecto _proyecto;

        public MiraRa.Compartido.Proyecto.Proyecto proyecto { get => _proyecto; set => _proyecto = value; }

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SeriesTemporales));
            SuspendLayout();
            AutoScaleDimensions = new SizeF(7.0f, 15.0f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1105, 674);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 3, 4, 3);
            Name = "SeriesTemporales";
            ResumeLayout(false);
        }

        private Pagina<Webview.Pages.SeriesTemporales> WebMap;

        private void DatosGeneralesSimulacion_Load(object sender, EventArgs e)
        {
            WebMap.Dock = DockStyle.Fill;
            Controls.Add(WebMap);
        }

        private void DatosGeneralesSimulacion_Closing(object sender, CancelEventArgs e)
        {
            WebMap.Dispose();
            proyecto.CierraVentana -= proyecto_CierraVentana;
        }
    }
}
