/*
 * Shows a fixed viewer-options dialog with two check boxes, both starting checked, plus OK and
 * Cancel buttons. The buttons carry DialogResult values, so ShowDialog closes the form and returns
 * OK or Cancel without any handler. Enter and Escape map to them through AcceptButton and
 * CancelButton. The form keeps no state of its own: the caller reads CheckBox1.Checked and
 * chkTopologia.Checked through the internal properties after ShowDialog returns.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace MiraRa._2021
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class ConfiguracionVisores : Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Only builds the controls, so every new instance starts with both boxes checked; a caller
        /// wanting earlier choices must set them before showing.
        /// </summary>
        public ConfiguracionVisores() => InitializeComponent();

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // try/finally makes base.Dispose run even if disposing the container throws.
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

        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfiguracionVisores));
            grpVisoresFijos = new GroupBox();
            CheckBox1 = new CheckBox();
            chkTopologia = new CheckBox();
            btnAceptar = new Button();
            btnCancelar = new Button();
            grpVisoresFijos.SuspendLayout();
            SuspendLayout();
            // 
            // grpVisoresFijos
            // 
            grpVisoresFijos.Controls.Add(CheckBox1);
            grpVisoresFijos.Controls.Add(chkTopologia);
            resources.ApplyResources(grpVisoresFijos, "grpVisoresFijos");
            grpVisoresFijos.Name = "grpVisoresFijos";
            grpVisoresFijos.TabStop = false;
            // 
            // CheckBox1
            // 
            resources.ApplyResources(CheckBox1, "CheckBox1");
            CheckBox1.Checked = true;
            CheckBox1.CheckState = CheckState.Checked;
            CheckBox1.Name = "CheckBox1";
            CheckBox1.UseVisualStyleBackColor = true;
            // 
            // chkTopologia
            // 
            resources.ApplyResources(chkTopologia, "chkTopologia");
            chkTopologia.Checked = true;
            chkTopologia.CheckState = CheckState.Checked;
            chkTopologia.Name = "chkTopologia";
            chkTopologia.UseVisualStyleBackColor = true;
            // 
            // btnAceptar
            // 
            btnAceptar.DialogResult = DialogResult.OK;
            resources.ApplyResources(btnAceptar, "btnAceptar");
            btnAceptar.Name = "btnAceptar";
            btnAceptar.UseVisualStyleBackColor = true;
            // 
            // btnCancelar
            // 
            btnCancelar.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancelar, "btnCancelar");
            btnCancelar.Name = "btnCancelar";
            btnCancelar.UseVisualStyleBackColor = true;
            // 
            // ConfiguracionVisores
            // 
            AcceptButton = btnAceptar;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancelar;
            ControlBox = false;
            Controls.Add(btnCancelar);
            Controls.Add(btnAceptar);
            Controls.Add(grpVisoresFijos);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfiguracionVisores";
            ShowIcon = false;
            ShowInTaskbar = false;
            grpVisoresFijos.ResumeLayout(false);
            grpVisoresFijos.PerformLayout();
            ResumeLayout(false);

        }

        private GroupBox _grpVisoresFijos;

        internal virtual GroupBox grpVisoresFijos
        {
            get
            {
                return _grpVisoresFijos;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _grpVisoresFijos = value;
            }
        }

        private CheckBox _CheckBox1;

        /// <summary>
        /// Starts checked; its Checked state is read by the caller after the dialog closes, as with
        /// chkTopologia.
        /// </summary>
        internal virtual CheckBox CheckBox1
        {
            get
            {
                return _CheckBox1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _CheckBox1 = value;
            }
        }

        private CheckBox _chkTopologia;

        internal virtual CheckBox chkTopologia
        {
            get
            {
                return _chkTopologia;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _chkTopologia = value;
            }
        }

        private Button _btnAceptar;

        /// <summary>
        /// Its DialogResult of OK makes a click close a modal dialog with that result.
        /// </summary>
        internal virtual Button btnAceptar
        {
            get
            {
                return _btnAceptar;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _btnAceptar = value;
            }
        }

        private Button _btnCancelar;

        /// <summary>
        /// Its DialogResult of Cancel, together with CancelButton, lets a click or Escape close the
        /// dialog with Cancel.
        /// </summary>
        internal virtual Button btnCancelar
        {
            get
            {
                return _btnCancelar;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _btnCancelar = value;
            }
        }
    }
}
