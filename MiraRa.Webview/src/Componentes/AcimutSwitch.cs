/*
 * Draws an on/off switch as a coloured div between a left and a right label. A click flips value
 * and reports it through valueChanged, unless Disabled is set. The size parameter becomes a CSS
 * class suffix through a lookup table, applied once during initialization.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MiraRa.Webview.Pages.Componentes
{
	public class AcimutSwitch : ComponentBase
	{
		[Parameter]
		public string Color { get; set; } = "#2a72c7";

		[Parameter]
		public string label { get; set; } = "";

		[Parameter]
		public string rlabel { get; set; } = "";

		[Parameter]
		public bool value { get; set; } = false;

		[Parameter]
		public EventCallback<bool> valueChanged { get; set; }

		[Parameter]
		public bool Disabled { get; set; } = false;

		[Parameter]
		public Size size { get; set; } = Size.Small;

		/// <summary>
		/// Starts as "md" and is overwritten in OnInitialized, so size is read only once and a
		/// later change to the parameter does not resize the switch.
		/// </summary>
		private string classSize = sizeToClass[Size.Medium];

		private static Dictionary<Size, string> sizeToClass = new Dictionary<Size, string>() {
			{ Size.Large, "lg" },
			{ Size.Small, "sm" },
			{ Size.Medium, "md" }
		};

		public enum Size
		{
			Large,
			Small,
			Medium
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "d-flex align-items-center");
			builder.OpenElement(2, "label");
			builder.AddAttribute(3, "class", "ac-switch-label-left");
			builder.AddContent(4, label);
			builder.CloseElement();
			builder.AddMarkupContent(5, "\r\n\t");
			builder.OpenElement(6, "div");
			// The off state always uses the fixed grey, whatever Color is set to.
			builder.AddAttribute(7, "style", "background-color:" + (value ? Color : "#b5b3b3"));
			// For example, value true, size Small and not disabled gives "ac-switch-on
			// ac-switch-sm " with a trailing space where the disabled class would go.
			builder.AddAttribute(8, "class", (value ? "ac-switch-on" : "ac-switch-off") + " ac-switch-" + classSize + " " + (Disabled ? "ac-switch-disabled" : ""));
			builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, switchValue));
			builder.AddMarkupContent(10, "<span></span>");
			builder.CloseElement();
			builder.AddMarkupContent(11, "\r\n\t");
			builder.OpenElement(12, "label");
			builder.AddAttribute(13, "class", "ac-switch-label-right");
			builder.AddContent(14, rlabel);
			builder.CloseElement();
			builder.CloseElement();
		}

		protected void InitializeSize()
		{
			classSize = sizeToClass[size];
		}
		protected override void OnInitialized()
		{
			InitializeSize();
		}

		/// <summary>
		/// The local value flips before the parent is told, so the switch redraws at once. The task
		/// returned by valueChanged is not awaited, and a disabled switch ignores the click
		/// entirely.
		/// </summary>
		public void switchValue()
		{
			if (!Disabled)
			{
				value = !value;
				valueChanged.InvokeAsync(value);
			}
		}
	}
}
