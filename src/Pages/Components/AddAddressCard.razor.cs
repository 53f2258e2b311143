/*
 * Renders one saved client address as a card. The card shows the address alias as a heading, a
 * column of labelled contact and location lines, and two icon buttons that raise the parent's
 * Update and Delete callbacks. It ends with a style block that defines the flex helper classes
 * used in the markup. The render tree is built by hand, so each builder call carries a fixed
 * sequence number that the renderer uses to match output between renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using PeltaLin.Shared.ShopClient;

namespace PeltaLin.Client.Pages.Components;

public class AddAddressCard : ComponentBase
{
	/// <summary>
	/// Inline SVG markup inserted unencoded inside the Update button. Its size comes from the svg
	/// rule in Styles.
	/// </summary>
	private const string EditIcon =
		"<svg version=\"1.1\" id=\"Capa_1\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" x=\"0px\" y=\"0px\" viewBox=\"0 0 194.436 194.436\" style=\"enable-background:new 0 0 194.436 194.436;\" xml:space=\"preserve\"><g><path d=\"M192.238,34.545L159.894,2.197C158.487,0.79,156.579,0,154.59,0c-1.989,0-3.897,0.79-5.303,2.196l-32.35,32.35\r\n        \t\tc-0.004,0.004-0.008,0.01-0.013,0.014L54.876,96.608c-1.351,1.352-2.135,3.166-2.193,5.076l-1.015,33.361\r\n        \t\tc-0.063,2.067,0.731,4.068,2.193,5.531c1.409,1.408,3.317,2.196,5.303,2.196c0.076,0,0.153-0.001,0.229-0.004l33.36-1.018\r\n        \t\tc1.909-0.058,3.724-0.842,5.075-2.192l94.41-94.408C195.167,42.223,195.167,37.474,192.238,34.545z M154.587,61.587L132.847,39.85\r\n        \t\tl21.743-21.743l21.738,21.741L154.587,61.587z M89.324,126.85l-22.421,0.685l0.682-22.422l54.655-54.656l21.741,21.738\r\n        \t\tL89.324,126.85z\"></path>\r\n        \t<path d=\"M132.189,117.092c-4.142,0-7.5,3.357-7.5,7.5v54.844H15.001V69.748h54.844c4.142,0,7.5-3.357,7.5-7.5s-3.358-7.5-7.5-7.5\r\n        \t\tH7.501c-4.142,0-7.5,3.357-7.5,7.5v124.687c0,4.143,3.358,7.5,7.5,7.5h124.687c4.142,0,7.5-3.357,7.5-7.5v-62.344\r\n        \t\tC139.689,120.449,136.331,117.092,132.189,117.092z\"></path></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g></svg>";

	/// <summary>
	/// Inline SVG markup inserted unencoded inside the Delete button. It is sized by the same svg
	/// rule as the edit icon.
	/// </summary>
	private const string DeleteIcon =
		"<svg version=\"1.1\" id=\"Layer_1\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" x=\"0px\" y=\"0px\" viewBox=\"0 0 473 473\" style=\"enable-background:new 0 0 473 473;\" xml:space=\"preserve\"><g><path d=\"M324.285,215.015V128h20V38h-98.384V0H132.669v38H34.285v90h20v305h161.523c23.578,24.635,56.766,40,93.477,40\r\n        \t\tc71.368,0,129.43-58.062,129.43-129.43C438.715,277.276,388.612,222.474,324.285,215.015z M294.285,215.015\r\n        \t\tc-18.052,2.093-34.982,7.911-50,16.669V128h50V215.015z M162.669,30h53.232v8h-53.232V30z M64.285,68h250v30h-250V68z M84.285,128\r\n        \t\th50v275h-50V128z M164.285,403V128h50v127.768c-21.356,23.089-34.429,53.946-34.429,87.802c0,21.411,5.231,41.622,14.475,59.43\r\n        \t\tH164.285z M309.285,443c-54.826,0-99.429-44.604-99.429-99.43s44.604-99.429,99.429-99.429s99.43,44.604,99.43,99.429\r\n        \t\tS364.111,443,309.285,443z\"></path>\r\n\t\t\t<polygon points=\"342.248,289.395 309.285,322.358 276.323,289.395 255.11,310.608 288.073,343.571 255.11,376.533 276.323,397.746 \r\n        \t\t309.285,364.783 342.248,397.746 363.461,376.533 330.498,343.571 363.461,310.608 \t\"></polygon></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g> <g></g></svg>";

	/// <summary>
	/// Emitted as a plain style element after the card, so its rules are not scoped to this
	/// component: the svg width and every helper class apply to the whole page while a card is
	/// shown.
	/// </summary>
	private const string Styles =
		"<style>\r\n/* Flexbox\r\n// ================================================== */\r\n.d--f  { \r\ndisplay: flex; \r\npadding: 1rem;\r\ngap: 1rem;\r\n}\r\n.d--if { \r\ndisplay: inline-flex; \r\npadding: 1rem;\r\ngap: 1rem;\r\n\r\n}\r\n\r\nsvg\r\n{\r\n\twidth: 2rem;\r\n}\r\n\r\n.transparent {\r\n    background-color: transparent;\r\n    background-repeat: no-repeat;\r\n    border: none;\r\n    cursor: pointer;\r\n    overflow: hidden;\r\n    outline: none;\r\n}\r\n\r\n/* Flex direction */\r\n.fd--r  { flex-direction: row; } /* Default */\r\n.fd--rr { flex-direction: row-reverse; }\r\n.fd--c  { flex-direction: column; }\r\n.fd--cr { flex-direction: column-reverse; }\r\n\r\n\r\n/* Flex wrap */\r\n.fw--n  { flex-wrap: nowrap; } /* Default */\r\n.fw--w  { flex-wrap: wrap; }\r\n.fw--wr { flex-wrap: wrap-reverse; }\r\n\r\n\r\n/* Justify content */\r\n.jc--fe { justify-content: flex-end; }\r\n.jc--fs { justify-content: flex-start; } /* Default */\r\n.jc--c  { justify-content: center; }\r\n.jc--sa { justify-content: space-around; }\r\n.jc--sb { justify-content: space-between; }\r\n\r\n\r\n/* Align items */\r\n.ai--fs { align-items: flex-start; }\r\n.ai--c  { align-items: center; }\r\n.ai--fe { align-items: flex-end; }\r\n.ai--s  { align-items: stretch; } /* Default */\r\n.ai--b  { align-items: baseline; }\r\n\r\n\r\n/* Flex grow */\r\n.fg--0 { flex-grow: 0; } /* Default */\r\n.fg--1 { flex-grow: 1; }\r\n\r\n\r\n/* Flex shrink */\r\n.fs--0 { flex-shrink: 0; }\r\n.fs--1 { flex-shrink: 1; } /* Default */\r\n\r\n\r\n/* Flex basis */\r\n.fb--a { flex-basis: auto; } /* Default */\r\n.fb--0 { flex-basis: 0; }\r\n\r\n\r\n/* Align self */\r\n.as--a  { align-self: auto; } /* Default */\r\n.as--fs { align-self: flex-start; }\r\n.as--c  { align-self: center; }\r\n.as--fe { align-self: flex-end; }\r\n.as--s  { align-self: stretch; }\r\n.as--b  { align-self: baseline }\r\n\r\n</style>";

	/// <summary>
	/// Source of every displayed field; it must be set before the first render, since each field is
	/// read from it without a null check.
	/// </summary>
	[Parameter] public ClientAddress ClientAddress { get; set; }

	/// <summary>
	/// Carries no argument, so the parent has to know which address the click refers to, for
	/// example by creating one callback per card.
	/// </summary>
	[Parameter] public EventCallback Delete { get; set; }
	[Parameter] public EventCallback Update { get; set; }

	/// <summary>
	/// Sequence numbers must stay constant for a given position in the output and rise in source
	/// order. Renumbering or reusing them makes the renderer diff the wrong frames. Close calls
	/// take no number.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		// Flex row with padding and gap that grows to fill its parent, centres items vertically
		// and wraps the buttons under the text when space runs out.
		builder.AddAttribute(1, "class", "d--f fg--1 ai--c fw--w");

		builder.OpenElement(2, "h4");
		builder.AddContent(3, ClientAddress.AddressAlia);
		builder.CloseElement();
		// Whitespace text nodes between elements reproduce the spacing of equivalent Razor markup.
		builder.AddMarkupContent(4, "\r\n\t");

		builder.OpenElement(5, "div");
		// Inline-flex column that takes the free width, so the two buttons keep their natural size
		// at the end of the row.
		builder.AddAttribute(6, "class", "d--if fd--c fg--1");

		builder.OpenElement(7, "p");
		// The label goes in as raw markup so the strong tag renders, while AddContent on the next
		// line encodes the address value as text.
		builder.AddMarkupContent(8, "<strong>Nombre de contacto: </strong>");
		builder.AddContent(9, ClientAddress.ContactName);
		builder.CloseElement();
		builder.AddMarkupContent(10, "\r\n\t\t");

		builder.OpenElement(11, "p");
		builder.AddMarkupContent(12, "<strong>Teléfono: </strong>");
		builder.AddContent(13, ClientAddress.Phone);
		builder.CloseElement();
		builder.AddMarkupContent(14, "\r\n\t\t");

		builder.OpenElement(15, "p");
		builder.AddMarkupContent(16, "<strong>Línea 1: </strong>");
		builder.AddContent(17, ClientAddress.Line1);
		builder.CloseElement();
		builder.AddMarkupContent(18, "\r\n\t\t");

		builder.OpenElement(19, "p");
		builder.AddMarkupContent(20, "<strong>Línea 2: </strong>");
		builder.AddContent(21, ClientAddress.Line2);
		builder.CloseElement();
		builder.AddMarkupContent(22, "\r\n\t\t");

		builder.OpenElement(23, "p");
		builder.AddMarkupContent(24, "<strong>Código Postal: </strong>");
		builder.AddContent(25, ClientAddress.PostalCode);
		builder.CloseElement();
		builder.AddMarkupContent(26, "\r\n\t\t");

		builder.OpenElement(27, "p");
		builder.AddMarkupContent(28, "<strong>Población: </strong>");
		builder.AddContent(29, ClientAddress.Town);
		builder.CloseElement();

		// Closes the column of detail paragraphs opened by the inner div; the outer card div is
		// closed only after both buttons.
		builder.CloseElement();
		builder.AddMarkupContent(30, "\r\n\t");

		builder.OpenElement(31, "button");
		// fg--0 keeps the button from growing, and transparent strips its background, border and
		// outline so only the icon shows.
		builder.AddAttribute(32, "class", "fg--0 transparent");
		// Passing an EventCallback as the onclick attribute makes a click invoke the parent's
		// handler and then re-render the parent.
		builder.AddAttribute(33, "onclick", Update);
		builder.AddMarkupContent(34, EditIcon);
		builder.CloseElement();
		builder.AddMarkupContent(35, "\r\n\t");

		builder.OpenElement(36, "button");
		builder.AddAttribute(37, "class", "fg--0 transparent");
		builder.AddAttribute(38, "onclick", Delete);
		builder.AddMarkupContent(39, DeleteIcon);
		builder.CloseElement();

		builder.CloseElement();
		builder.AddMarkupContent(40, "\r\n\r\n\r\n");
		builder.AddMarkupContent(41, Styles);
	}
}
