/*
 * Shows a modal choice among eight aquifer model types, as radio buttons in one group box, and
 * turns the chosen one into an integer code. The caller can seed or read that code through
 * TipoAcuifero, and can set EsOptiges to disable the types that mode does not allow. When the form
 * loads, Depósito is checked. Pressing the single button, or Enter, maps the checked radio button
 * to its code, stores it in m_Tipo and closes the form. The caller therefore reads TipoAcuifero
 * after the form has closed.
 */
using System;
using System.Windows.Forms;

namespace MiraRa._2021
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class AcuiferosTipos : Form
    {
        /// <summary>
        /// Container for non-control components; the shown code never assigns it, so Dispose has to
        /// tolerate null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public AcuiferosTipos()
        {
            // Load is wired before the controls exist, which works because Load only fires when
            // the form is first shown, after InitializeComponent has run.
            Load += AcuiferosTipos_Load;
            // Creates every control and, through the Button1 setter, hooks Button1_Click;
            // EsOptiges touches the radio buttons, so it can only be used after this call, which
            // the constructor guarantees.
            InitializeComponent();
        }

        // Form reemplaza a Dispose para limpiar la lista de componentes.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // Skips the container when none was created.
            if (disposing && components is not null)
                components.Dispose();
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AcuiferosTipos));
            GroupBox1 = new GroupBox();
            rRectangular1Rio = new RadioButton();
            rRectangular2Rios = new RadioButton();
            r3Niveles = new RadioButton();
            rAutovalores = new RadioButton();
            rManantial = new RadioButton();
            rPluricelular = new RadioButton();
            rUnicelular = new RadioButton();
            rDeposito = new RadioButton();
            Button1 = new Button();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // GroupBox1
            // 
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.Controls.Add(rRectangular1Rio);
            GroupBox1.Controls.Add(rRectangular2Rios);
            GroupBox1.Controls.Add(r3Niveles);
            GroupBox1.Controls.Add(rAutovalores);
            GroupBox1.Controls.Add(rManantial);
            GroupBox1.Controls.Add(rPluricelular);
            GroupBox1.Controls.Add(rUnicelular);
            GroupBox1.Controls.Add(rDeposito);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.TabStop = false;
            // 
            // rRectangular1Rio
            // 
            resources.ApplyResources(rRectangular1Rio, "rRectangular1Rio");
            rRectangular1Rio.Name = "rRectangular1Rio";
            rRectangular1Rio.TabStop = true;
            rRectangular1Rio.UseVisualStyleBackColor = true;
            // 
            // rRectangular2Rios
            // 
            resources.ApplyResources(rRectangular2Rios, "rRectangular2Rios");
            rRectangular2Rios.Name = "rRectangular2Rios";
            rRectangular2Rios.TabStop = true;
            rRectangular2Rios.UseVisualStyleBackColor = true;
            // 
            // r3Niveles
            // 
            resources.ApplyResources(r3Niveles, "r3Niveles");
            r3Niveles.Name = "r3Niveles";
            r3Niveles.TabStop = true;
            r3Niveles.UseVisualStyleBackColor = true;
            // 
            // rAutovalores
            // 
            resources.ApplyResources(rAutovalores, "rAutovalores");
            rAutovalores.Name = "rAutovalores";
            rAutovalores.TabStop = true;
            rAutovalores.UseVisualStyleBackColor = true;
            // 
            // rManantial
            // 
            resources.ApplyResources(rManantial, "rManantial");
            rManantial.Name = "rManantial";
            rManantial.TabStop = true;
            rManantial.UseVisualStyleBackColor = true;
            // 
            // rPluricelular
            // 
            resources.ApplyResources(rPluricelular, "rPluricelular");
            rPluricelular.Name = "rPluricelular";
            rPluricelular.TabStop = true;
            rPluricelular.UseVisualStyleBackColor = true;
            // 
            // rUnicelular
            // 
            resources.ApplyResources(rUnicelular, "rUnicelular");
            rUnicelular.Name = "rUnicelular";
            rUnicelular.TabStop = true;
            rUnicelular.UseVisualStyleBackColor = true;
            // 
            // rDeposito
            // 
            resources.ApplyResources(rDeposito, "rDeposito");
            rDeposito.Name = "rDeposito";
            rDeposito.TabStop = true;
            rDeposito.UseVisualStyleBackColor = true;
            // 
            // Button1
            // 
            resources.ApplyResources(Button1, "Button1");
            Button1.Name = "Button1";
            Button1.UseVisualStyleBackColor = true;
            // 
            // AcuiferosTipos
            // 
            AcceptButton = Button1;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(Button1);
            Controls.Add(GroupBox1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AcuiferosTipos";
            ShowIcon = false;
            ShowInTaskbar = false;
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ResumeLayout(false);

        }

        private GroupBox _GroupBox1;

        internal virtual GroupBox GroupBox1
        {
            get
            {
                return _GroupBox1;
            }
            // Synchronized makes this setter lock on the form instance, so concurrent assignments
            // to the property are serialized; the other control properties use the same pattern.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox1 = value;
            }
        }

        private RadioButton _rDeposito;

        internal virtual RadioButton rDeposito
        {
            get
            {
                return _rDeposito;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _rDeposito = value;
            }
        }

        private RadioButton _rUnicelular;

        internal virtual RadioButton rUnicelular
        {
            get
            {
                return _rUnicelular;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _rUnicelular = value;
            }
        }

        private RadioButton _rPluricelular;

        internal virtual RadioButton rPluricelular
        {
            get
            {
                return _rPluricelular;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _rPluricelular = value;
            }
        }

        private Button _Button1;

        /// <summary>
        /// Unlike the radio button properties, this setter also moves the Click subscription, so
        /// Button1_Click always follows whichever button is stored.
        /// </summary>
        internal virtual Button Button1
        {
            get
            {
                return _Button1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // The same delegate is used to unhook and to hook, so replacing the button never
                // leaves the handler firing from the old button or attached twice.
                EventHandler value2 = Button1_Click;
                // On the first assignment from InitializeComponent there is no previous button to
                // unhook.
                if (_Button1 is not null)
                {
                    _Button1.Click -= value2;
                }

                _Button1 = value;
                if (_Button1 is not null)
                {
                    _Button1.Click += value2;
                }
            }
        }

        private RadioButton _rManantial;

        internal virtual RadioButton rManantial
        {
            get
            {
                return _rManantial;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _rManantial = value;
            }
        }

        private RadioButton _rAutovalores;

        internal virtual RadioButton rAutovalores
        {
            get
            {
                return _rAutovalores;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _rAutovalores = value;
            }
        }

        private RadioButton _r3Niveles;

        internal virtual RadioButton r3Niveles
        {
            get
            {
                return _r3Niveles;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _r3Niveles = value;
            }
        }

        private RadioButton _rRectangular1Rio;

        internal virtual RadioButton rRectangular1Rio
        {
            get
            {
                return _rRectangular1Rio;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _rRectangular1Rio = value;
            }
        }

        private RadioButton _rRectangular2Rios;

        internal virtual RadioButton rRectangular2Rios
        {
            get
            {
                return _rRectangular2Rios;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _rRectangular2Rios = value;
            }
        }

        /// Variables para el control del tipo de acuífero elegido
        private int m_Tipo;
        /// <summary>
        /// All radio buttons sit in GroupBox1, so at most one is checked and at most one branch
        /// assigns. For example, with rManantial checked m_Tipo becomes 111, and rAutovalores
        /// yields 117. If none is checked, m_Tipo keeps the value last given through TipoAcuifero,
        /// or 0.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            // 110 Depósito, 111 Manantial, 112 Acuífero unicelular
            // 113 Acuífero Pluricelular, 114 Tres Niveles
            // 115 Rectangular 1 rio, 116 Rectangular 2 ríos
            if (rDeposito.Checked)
                m_Tipo = 110;
            if (rUnicelular.Checked)
                m_Tipo = 112;
            if (rPluricelular.Checked)
                m_Tipo = 113;
            if (rManantial.Checked)
                m_Tipo = 111;
            if (rAutovalores.Checked)
                m_Tipo = 117;
            if (r3Niveles.Checked)
                m_Tipo = 114;
            if (rRectangular1Rio.Checked)
                m_Tipo = 115;
            if (rRectangular2Rios.Checked)
                m_Tipo = 116;

            // With ControlBox false and no cancel button, this Close is the only shown way the
            // dialog ends, so TipoAcuifero always holds the result after the form closes.
            Close();
        }

        /// <summary>
        /// Setting this only changes the stored code, not which radio button is checked, because
        /// Load always checks rDeposito and Button1_Click overwrites m_Tipo whenever a button is
        /// checked.
        /// </summary>
        public int TipoAcuifero
        {
            get
            {
                return m_Tipo;
            }
            set
            {
                m_Tipo = value;
            }
        }

        private bool _EsOptiges;
        /// <summary>
        /// When true, only Depósito, Unicelular and Pluricelular stay enabled; when false, all
        /// eight are enabled again, so the property can be toggled either way. It does not change
        /// which button is checked.
        /// </summary>
        public bool EsOptiges
        {
            get
            {
                return _EsOptiges;
            }
            set
            {
                _EsOptiges = value;
                if (_EsOptiges)
                {
                    rUnicelular.Enabled = true;
                    rPluricelular.Enabled = true;
                    // Disabled radio buttons cannot be picked by the user, which limits
                    // Button1_Click to codes 110, 112 or 113 in this mode.
                    r3Niveles.Enabled = false;
                    rAutovalores.Enabled = false;
                    rDeposito.Enabled = true;
                    rManantial.Enabled = false;
                    rRectangular1Rio.Enabled = false;
                    rRectangular2Rios.Enabled = false;
                }
                else
                {
                    rUnicelular.Enabled = true;
                    rPluricelular.Enabled = true;
                    r3Niveles.Enabled = true;
                    rAutovalores.Enabled = true;
                    rDeposito.Enabled = true;
                    rManantial.Enabled = true;
                    rRectangular1Rio.Enabled = true;
                    rRectangular2Rios.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Runs on first show, after any EsOptiges or TipoAcuifero assignment by the caller.
        /// </summary>
        private void AcuiferosTipos_Load(object sender, EventArgs e)
        {
            // Depósito is enabled in both EsOptiges modes, so the dialog never opens with a
            // disabled type selected, and it opens with code 110 chosen.
            rDeposito.Checked = true;
        }
    }
}
