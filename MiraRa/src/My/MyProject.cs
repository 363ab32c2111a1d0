/*
 * The My objects the shell reads, as a Visual Basic project has them: the application (its folder,
 * command line and the WebView2 environment), the computer (file system), the forms by their
 * default instances, and the entry point that shows the Main form.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.Devices;
using Microsoft.Web.WebView2.Core;

namespace MiraRa._2021.My
{
    internal static class MyProject
    {
        private static MyApplication m_Application;
        private static Computer m_Computer;
        private static MyForms m_Forms;

        internal static MyApplication Application => m_Application ??= new MyApplication();

        internal static Computer Computer => m_Computer ??= new Computer();

        internal static MyForms Forms => m_Forms ??= new MyForms();

        /// <summary>
        /// Default instances of the forms: each one is created when first used, and again after it
        /// has been closed and disposed.
        /// </summary>
        internal sealed class MyForms
        {
            private global::MiraRa._2021.Main m_Main;
            private global::MiraRa._2021.HerramientasExternas m_HerramientasExternas;
            private global::MiraRa._2021.SplashScreen1 m_SplashScreen1;

            public global::MiraRa._2021.Main Main
            {
                get
                {
                    if (m_Main is null || m_Main.IsDisposed)
                        m_Main = new global::MiraRa._2021.Main();
                    return m_Main;
                }
            }

            public global::MiraRa._2021.HerramientasExternas HerramientasExternas
            {
                get
                {
                    if (m_HerramientasExternas is null || m_HerramientasExternas.IsDisposed)
                        m_HerramientasExternas = new global::MiraRa._2021.HerramientasExternas();
                    return m_HerramientasExternas;
                }
            }

            public global::MiraRa._2021.SplashScreen1 SplashScreen1
            {
                get
                {
                    if (m_SplashScreen1 is null || m_SplashScreen1.IsDisposed)
                        m_SplashScreen1 = new global::MiraRa._2021.SplashScreen1();
                    return m_SplashScreen1;
                }
            }
        }
    }

    internal class MyApplication : WindowsFormsApplicationBase
    {
        /// <summary>
        /// Entorno de WebView2 de la ventana de inicio; sin asignar (null), EnsureCoreWebView2Async
        /// usa el entorno por defecto.
        /// </summary>
        public CoreWebView2Environment env { get; set; }

        [STAThread]
        internal static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            global::MiraRa._2021.Main.RunApplication();
        }
    }
}
