/*
 * The program's About box (shown from Help > About and from the pages' menu): title, version and
 * copyright of the application, read from My.Application.Info.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MiraRa._2021
{
    /// <summary>
    /// Fills its labels on Load, not in the constructor: the handler reads the assembly info, uses
    /// the assembly's bare file name when the title is empty, copies the title into the window
    /// caption, and formats the version into the placeholder text that InitializeComponent sets.
    /// </summary>
    public class SplashScreen1 : Form
    {
        private Label ApplicationTitle;
        private Label Version;
        private Label Copyright;

        public SplashScreen1()
        {
            InitializeComponent();
            Load += SplashScreen1_Load;
        }

        private void InitializeComponent()
        {
            ApplicationTitle = new Label();
            Version = new Label();
            Copyright = new Label();
            // 
            // ApplicationTitle
            // 
            ApplicationTitle.Font = new System.Drawing.Font("Segoe UI", 18f, System.Drawing.FontStyle.Bold);
            ApplicationTitle.Location = new System.Drawing.Point(12, 20);
            ApplicationTitle.Size = new System.Drawing.Size(336, 40);
            ApplicationTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Version
            // 
            Version.Location = new System.Drawing.Point(12, 70);
            Version.Size = new System.Drawing.Size(336, 20);
            Version.Text = "Versión {0}.{1:00}";
            Version.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Copyright
            // 
            Copyright.Location = new System.Drawing.Point(12, 95);
            Copyright.Size = new System.Drawing.Size(336, 20);
            Copyright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SplashScreen1
            // 
            ClientSize = new System.Drawing.Size(360, 140);
            Controls.Add(ApplicationTitle);
            Controls.Add(Version);
            Controls.Add(Copyright);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private void SplashScreen1_Load(object sender, EventArgs e)
        {
            var Info = My.MyProject.Application.Info;
            if (!string.IsNullOrEmpty(Info.Title))
                ApplicationTitle.Text = Info.Title;
            else
                ApplicationTitle.Text = Path.GetFileNameWithoutExtension(Info.AssemblyName);
            Text = ApplicationTitle.Text;
            // The minor part is padded to two digits, so version 3.5 shows as Versión 3.05.
            Version.Text = string.Format(Version.Text, Info.Version.Major, Info.Version.Minor);
            Copyright.Text = Info.Copyright;
        }
    }
}
