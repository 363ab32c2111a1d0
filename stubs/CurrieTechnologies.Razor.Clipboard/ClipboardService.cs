/*
 * Stands in for the package CurrieTechnologies.Razor.Clipboard, which the package registry does not serve.
 * Only what the pages call: ClipboardService.ReadTextAsync / WriteTextAsync over the browser's
 * navigator.clipboard through IJSRuntime. The browser allows the
 * clipboard only in a secure context (https or localhost), and reading asks the user's permission.
 */
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace CurrieTechnologies.Razor.Clipboard
{
    public class ClipboardService
    {
        private readonly IJSRuntime jsRuntime;

        public ClipboardService(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Texto del portapapeles del navegador
        /// </summary>
        public ValueTask<string> ReadTextAsync()
        {
            return jsRuntime.InvokeAsync<string>("navigator.clipboard.readText");
        }

        /// <summary>
        /// Escribe el texto en el portapapeles del navegador
        /// </summary>
        public ValueTask WriteTextAsync(string text)
        {
            return jsRuntime.InvokeVoidAsync("navigator.clipboard.writeText", text);
        }
    }
}
