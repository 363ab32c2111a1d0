/*
 * Preset versions of Radzen's numeric input that differ only in the defaults set in their
 * constructors: right alignment, bounds, and no spinner arrows except on InputIntegerUpDown.
 * Blazor applies parameters after construction, so values given in markup still override these
 * defaults.
 */
using Radzen;
using Radzen.Blazor;

namespace MiraRa.Webview.Clases
{
    public class InputDecimalPositive<T>: RadzenNumeric<T>
    {
        public InputDecimalPositive() : base()
        {
            ShowUpDown = false;
            // A lower bound of zero keeps negative values out.
            Min = 0;
            TextAlign = TextAlign.Right;
            Step = "0";
        }
    }
    public class InputDecimal<T>: RadzenNumeric<T>
    {
        public InputDecimal() : base()
        {
            ShowUpDown = false;                        
            // A null bound leaves the value open below.
            Min = null;          
            TextAlign= TextAlign.Right;
            Step = "0";
        }
    }
    public class InputInteger<T>: RadzenNumeric<T>
    {
        public InputInteger() : base()
        {
            ShowUpDown = false;            
            Min = null;           
            TextAlign = TextAlign.Right;
            Step = "0";
        }
    }

    public class InputIntegerUpDown<T> : RadzenNumeric<T>
    {
        public InputIntegerUpDown() : base()
        {
            ShowUpDown = true;           
            Min = null;           
            TextAlign = TextAlign.Right;
            // Each arrow click moves the value by one.
            Step = "1";
        }
    }

    public class InputPercentage<T> : RadzenNumeric<T>
    {
        public InputPercentage() : base()
        {
            int max = 1;
            ShowUpDown = false;
            Min = 0;
            // The upper bound of 1 means percentages are entered as fractions, for example 0.25
            // for 25%. Alignment is not set here, so Radzen's default applies.
            Max = max;         

            Step = "0";
        }
    }
}
public enum eTipoAccion { NoSet, Seleccionar, Editar, Ajustar, Cargar, Eliminar };
