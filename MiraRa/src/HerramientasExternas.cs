/*
 * Dialog to edit the external tools listed at the end of the Tools menu: a grid with one row per
 * tool (Titulo). Aceptar keeps the list as XML in the HerramientasExternas setting, from which the
 * menu is rebuilt each time it opens; Cancelar leaves the setting as it was.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MiraRa._2021
{
    public class HerramientasExternas : Form
    {
        private DataGridView grdHerramientas;
        private Button btnAceptar;
        private Button btnCancelar;
        private readonly HerramientasDataSet dsHerramientas = new HerramientasDataSet();

        public HerramientasExternas()
        {
            InitializeComponent();
            // Es la instancia por defecto de My.Forms: se vuelve a mostrar sin recrearla, así que
            // la lista se lee cada vez que se hace visible.
            VisibleChanged += HerramientasExternas_VisibleChanged;
            btnAceptar.Click += btnAceptar_Click;
        }

        private void InitializeComponent()
        {
            grdHerramientas = new DataGridView();
            btnAceptar = new Button();
            btnCancelar = new Button();
            // 
            // grdHerramientas
            // 
            grdHerramientas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdHerramientas.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdHerramientas.Location = new System.Drawing.Point(12, 12);
            grdHerramientas.Size = new System.Drawing.Size(360, 200);
            grdHerramientas.DataSource = dsHerramientas.Herramientas;
            // 
            // btnAceptar
            // 
            btnAceptar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnAceptar.Location = new System.Drawing.Point(216, 224);
            btnAceptar.Size = new System.Drawing.Size(75, 25);
            btnAceptar.Text = "Aceptar";
            // 
            // btnCancelar
            // 
            btnCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancelar.DialogResult = DialogResult.Cancel;
            btnCancelar.Location = new System.Drawing.Point(297, 224);
            btnCancelar.Size = new System.Drawing.Size(75, 25);
            btnCancelar.Text = "Cancelar";
            // 
            // HerramientasExternas
            // 
            CancelButton = btnCancelar;
            ClientSize = new System.Drawing.Size(384, 261);
            Controls.Add(grdHerramientas);
            Controls.Add(btnAceptar);
            Controls.Add(btnCancelar);
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Herramientas externas";
        }

        private void HerramientasExternas_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                return;
            dsHerramientas.Herramientas.Clear();
            string Herramientas = My.MySettingsProperty.Settings.HerramientasExternas;
            if (!string.IsNullOrEmpty(Herramientas))
                dsHerramientas.ReadXml(new StringReader(Herramientas));
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            grdHerramientas.EndEdit();
            BindingContext[dsHerramientas.Herramientas].EndCurrentEdit();
            My.MySettingsProperty.Settings.HerramientasExternas = dsHerramientas.Herramientas.Rows.Count == 0 ? "" : dsHerramientas.GetXml();
            My.MySettingsProperty.Settings.Save();
            DialogResult = DialogResult.OK;
        }
    }
}
