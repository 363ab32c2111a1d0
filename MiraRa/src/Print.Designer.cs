using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MiraRa._2021
{
    public class Print : Component
    {
        public Print(IContainer Container) : this()
        {
            Container.Add(this);
        }

        public Print()
        {
            InitializeComponent();
        }

        private IContainer components;

        // Component overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is object)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.  
        // Do not modify it using the code editor.

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Print));
            this.PrintPreviewDialog1 = new PrintPreviewDialog();
            this.PrintDocument1 = new PrintDocument();
            this.PrintDialog1 = new PrintDialog();
            this.PageSetupDialog1 = new PageSetupDialog();
            this.PrintPreviewDialog1.AutoScrollMargin = new Size(0, 0);
            this.PrintPreviewDialog1.AutoScrollMinSize = new Size(0, 0);
            this.PrintPreviewDialog1.ClientSize = new Size(400, 300);
            this.PrintPreviewDialog1.Document = this.PrintDocument1;
            this.PrintPreviewDialog1.Enabled = true;
            this.PrintPreviewDialog1.Icon = (Icon)resources.GetObject("PrintPreviewDialog1.Icon");
            this.PrintPreviewDialog1.Name = "PrintPreviewDialog1";
            this.PrintPreviewDialog1.Visible = false;
            this.PrintDialog1.Document = this.PrintDocument1;
            this.PrintDialog1.UseEXDialog = true;
            this.PageSetupDialog1.Document = this.PrintDocument1;
        }

        internal virtual PrintPreviewDialog PrintPreviewDialog1
        {
            get { return _PrintPreviewDialog1; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _PrintPreviewDialog1 = value; }
        }

        internal virtual PrintDocument PrintDocument1
        {
            get { return _PrintDocument1; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                PrintPageEventHandler PrintPageEventHandler = PrintDocument1_PrintPage;
                QueryPageSettingsEventHandler QueryPageSettingsEventHandler = PrintDocument1_QueryPageSettings;
                if (_PrintDocument1 is object)
                {
                    _PrintDocument1.PrintPage -= PrintPageEventHandler;
                    _PrintDocument1.QueryPageSettings -= QueryPageSettingsEventHandler;
                }

                _PrintDocument1 = value;
                if (_PrintDocument1 is object)
                {
                    _PrintDocument1.PrintPage += PrintPageEventHandler;
                    _PrintDocument1.QueryPageSettings += QueryPageSettingsEventHandler;
                }
            }
        }

        internal virtual PrintDialog PrintDialog1
        {
            get { return _PrintDialog1; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _PrintDialog1 = value; }
        }

        internal virtual PageSetupDialog PageSetupDialog1
        {
            get { return _PageSetupDialog1; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _PageSetupDialog1 = value; }
        }

        private System.Drawing.Image img;

        private void PrintDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            float f;
            if (PageSetupDialog1.PageSettings.Landscape == true)
            {
                f = e.PageSettings.PrintableArea.Height * (float)(img.Height / (double)img.Width);
                e.Graphics.DrawImage(img, 0, 20 + (e.PageSettings.PrintableArea.Width - f) / 2, e.PageSettings.PrintableArea.Height, f);
            }
            else
            {
                f = e.PageSettings.PrintableArea.Width * (float)(img.Height / (double)img.Width);
                e.Graphics.DrawImage(img, 0, 20 + (e.PageSettings.PrintableArea.Height - f) / 2, e.PageSettings.PrintableArea.Width, f);
            }
            using (var font = new Font("Arial", 10))
                e.Graphics.DrawString(My.MyProject.Forms.Main.Text, font, Brushes.Black, 0, 0);
        }

        private void PrintDocument1_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
        }

        public void PrintPreview()
        {
            PageSetup();
            PrintPreviewDialog1.ShowDialog();
        }

        public void l()
        {
            PageSetup();
            PrintDialog1.AllowSelection = false;
            PrintDialog1.AllowSomePages = false;
            PrintDialog1.Document = PrintDocument1;
            if (PrintDialog1.ShowDialog() == DialogResult.OK)
                PrintDocument1.Print();
        }

        public void PageSetup()
        {
            if (!string.IsNullOrEmpty(My.MyProject.Forms.Main.proyecto.Escenario.praBaseDatos))
            {
                var Fondo = My.MyProject.Forms.Main.PanelFondo;
                img = new Bitmap(Fondo.Width, Fondo.Height);
                using (var g = Graphics.FromImage(img)) g.CopyFromScreen(Fondo.PointToScreen(Point.Empty), Point.Empty, Fondo.Size);
                PrintDocument1.DocumentName = My.MyProject.Forms.Main.Text;
                PrintDocument1.DefaultPageSettings.Landscape = Orientacion();
                PageSetupDialog1.AllowMargins = false;
                PageSetupDialog1.Document = PrintDocument1;
                if (PageSetupDialog1.ShowDialog() == DialogResult.OK)
                {
                }
            }
        }

        private bool Orientacion()
        {
            if (img.Width > img.Height)
                return true;
            else
            {
                return false;
            }
        }

        private PageSetupDialog _PageSetupDialog1;
        private PrintDocument _PrintDocument1;
        private PrintDialog _PrintDialog1;
        private PrintPreviewDialog _PrintPreviewDialog1;
    }

}
