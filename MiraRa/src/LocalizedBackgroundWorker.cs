/*
 * Runs BackgroundWorker jobs under one culture, picked by name when the worker is built and reused
 * for every run.
 */
namespace MiraRa._2021;

/**
 * By default, the BackgroundWorker does not pass the culture of the main thread to the
 * worker thread. This class overrides OnDoWork to set the given culture on the worker
 * thread, so there is no need to set the culture manually in the child thread.
 */
public class LocalizedBackgroundWorker : System.ComponentModel.BackgroundWorker
{
    public LocalizedBackgroundWorker(string idioma)
    {
        // CultureInfo throws here for a null or unrecognised name, so the worker is never created.
        _currentCulture = new(idioma);
    }

    private readonly System.Globalization.CultureInfo _currentCulture;

    protected override void OnDoWork(System.ComponentModel.DoWorkEventArgs e)
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = _currentCulture;
        System.Threading.Thread.CurrentThread.CurrentUICulture = _currentCulture;

        // Both cultures are set before DoWork handlers run, so their formatting and resource
        // lookups already use them.
        base.OnDoWork(e);
    }
}
