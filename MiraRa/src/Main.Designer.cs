namespace MiraRa._2021;

public partial class Main : global::System.Windows.Forms.Form
{
    // Form overrides dispose to clean up the component list.
    [global::System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [global::System.STAThread()]
    public static void RunApplication()
    {
        global::System.Windows.Forms.Application.Run((global::System.Windows.Forms.Form)global::MiraRa._2021.My.MyProject.Forms.Main);

    }
}
