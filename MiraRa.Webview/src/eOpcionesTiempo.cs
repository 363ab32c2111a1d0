namespace MiraRa.Webview.Pages
{
    /// <summary>
    /// Time-step choices; apart from Fecha and otra, each value counts the periods in a year.
    /// </summary>
    internal enum eOpcionesTiempo
    {
        Fecha = 1,
        Dias360 = 360,
        Mensual = 12,
        Semanal = 48,
        Dias10 = 36,
        Semanas2 = 24,
        otra = 0
    }
}
