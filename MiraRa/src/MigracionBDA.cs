/*
 * Dialog shown when a model database (.bda) is opened: it lists the scenarios of the database and
 * converts the one the user picks, with Interprete, into the CSV tables written beside the
 * database, which Bda.MigracionBda then packs into the .mirara archive. Map coordinates are kept
 * as stored (factor 1, offset 0), as the GisCoordenadas the caller gives the migrated model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using MiraRa.Compartido.Database;
using MiraRa.Compartido.Proyecto;
using MiraRa.ImportarBDA;

namespace MiraRa.Webview.UserControls
{
    public class MigracionBDA : Form
    {
        private readonly string praBaseDatos;
        private Label lblEscenarios;
        private ListBox lstEscenarios;
        private Button btnAceptar;
        private Button btnCancelar;

        public MigracionBDA(string praBaseDatos)
        {
            this.praBaseDatos = praBaseDatos;
            InitializeComponent();
            Load += MigracionBDA_Load;
            btnAceptar.Click += btnAceptar_Click;
        }

        /// <summary>
        /// Escenarios de la base de datos, entre los que se elige el que se migra
        /// </summary>
        public List<EscenarioRow> ListaEscenarios { get; set; }

        public Proyecto proyecto { get; set; }

        private void InitializeComponent()
        {
            lblEscenarios = new Label();
            lstEscenarios = new ListBox();
            btnAceptar = new Button();
            btnCancelar = new Button();
            // 
            // lblEscenarios
            // 
            lblEscenarios.AutoSize = true;
            lblEscenarios.Location = new System.Drawing.Point(12, 9);
            lblEscenarios.Text = "Escenario que se importa:";
            // 
            // lstEscenarios
            // 
            lstEscenarios.Location = new System.Drawing.Point(12, 30);
            lstEscenarios.Size = new System.Drawing.Size(360, 160);
            lstEscenarios.DoubleClick += btnAceptar_Click;
            // 
            // btnAceptar
            // 
            btnAceptar.Location = new System.Drawing.Point(216, 200);
            btnAceptar.Size = new System.Drawing.Size(75, 25);
            btnAceptar.Text = "Aceptar";
            // 
            // btnCancelar
            // 
            btnCancelar.DialogResult = DialogResult.Cancel;
            btnCancelar.Location = new System.Drawing.Point(297, 200);
            btnCancelar.Size = new System.Drawing.Size(75, 25);
            btnCancelar.Text = "Cancelar";
            // 
            // MigracionBDA
            // 
            AcceptButton = btnAceptar;
            CancelButton = btnCancelar;
            ClientSize = new System.Drawing.Size(384, 237);
            Controls.Add(lblEscenarios);
            Controls.Add(lstEscenarios);
            Controls.Add(btnAceptar);
            Controls.Add(btnCancelar);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Importar modelo";
        }

        private void MigracionBDA_Load(object sender, EventArgs e)
        {
            lstEscenarios.DisplayMember = nameof(EscenarioRow.NomEscenario);
            lstEscenarios.DataSource = ListaEscenarios;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (lstEscenarios.SelectedItem is not EscenarioRow escenario)
                return;
            var interprete = new Interprete { factorX = 1, factorY = 1, deltaX = 0, deltaY = 0 };
            Cursor = Cursors.WaitCursor;
            try
            {
                interprete.ImportarBDA(praBaseDatos, escenario.CodEscenario);
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, "MiraRa");
                DialogResult = DialogResult.Cancel;
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
