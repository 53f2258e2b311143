/*
 * Shows the signed-in user's orders as a list of collapsible panels. On initialization it loads a
 * list of OrderView from "orders/MyOrders" through the helper's HttpClient. BuildRenderTree builds
 * the markup by hand: a header whose brand navigates home, then, for each order, a summary button
 * followed by a details body. The details hold the badges, customer data, order lines with
 * toppings, the totals and a link. Open/closed state lives in _expanded, matched to _orderViews by
 * position; a click flips one flag and re-renders, and the CSS in PageStyle shows or hides the
 * body from the button's class.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Http;
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using System.Net.Http.Json;

namespace PeltaLin.Client.Pages;

[Authorize]
[Route("/MyOrders")]
public class MyOrders : ComponentBase
{
    [Inject]
    private RestaurantTimeService RestaurantTimeService { get; set; } = default!;
    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    /// <summary>
    /// Supplies the HttpClient used by OnInitializedAsync; its base address and handlers come from
    /// the helper.
    /// </summary>
    [Inject]
    private HttpClientHelper ClientHelper { get; set; } = default!;

    /// <summary>
    /// Holds one flag per order, matched by list position, where true means the panel is open.
    /// BuildRenderTree appends the flags as it goes and nothing ever removes them, so a panel keeps
    /// its state across re-renders.
    /// </summary>
    private List<bool> _expanded = new List<bool>();

    /// <summary>
    /// Stays null until the fetch completes, and BuildRenderTree checks for null before listing
    /// anything.
    /// </summary>
    private List<OrderView>? _orderViews;

    protected override async Task OnInitializedAsync()
    {
        // Blazor renders once while this await is still pending and again once it finishes.
        // GetFromJsonAsync throws on a non-success status, and that exception leaves _orderViews
        // null.
        _orderViews = await ClientHelper.GetClient().GetFromJsonAsync<List<OrderView>>("orders/MyOrders");
    }

    /// <summary>
    /// Precondition: index is below _expanded.Count. The render loop adds the flag before the button
    /// that calls this exists.
    /// </summary>
    private void CollapseClick(int index) 
    { 
        // Flips the flag for one order, for example false to true, which on the next render
        // changes the button class from collapse-disable to collapse-enable.
        _expanded[index] = !_expanded[index];
        // Asks for a re-render so the new class reaches the DOM.
        StateHasChanged(); 
    } 

    /// <summary>
    /// Every sequence number is a fixed literal tied to its source position, which lets the diff
    /// match frames between renders. Reusing the same numbers on each loop pass is expected, but
    /// computing them at run time would break that matching.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "header-container");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "brand");
        // Clicking the brand block navigates to the site root.
        builder.AddAttribute(5, "onclick", new Action(() => NavigationManager.NavigateTo("/")));
        builder.AddMarkupContent(6, "<div class=\"brand-logo\"></div>\r\n            <span class=\"brand-name\"></span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n\r\n");

        builder.OpenElement(8, "main");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d--f jc--c fw--w margin--lr");
        builder.AddMarkupContent(11, "<div class=\"d--f fd--c jc--fs fb--0\"></div>");

        // While loading, only the empty main shell and the style block render.
        if (_orderViews != null)
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "fg--1");
            builder.AddMarkupContent(14, "<h2>Mis pedidos</h2>\r\n        ");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d--f fd--c jc--c");

            for (var index = 0; index < _orderViews.Count; index++)
            {
                var order = _orderViews[index];
                // The index grows by one per pass, so at most one flag is appended each time, and
                // the count ends up equal to the number of orders. On later renders the existing
                // flags are kept as they are.
                if (_expanded.Count <= index)
                    _expanded.Add(false);
                // A C# for loop shares one index variable across all passes. Capturing index
                // directly would make every click see its final value, _orderViews.Count, and
                // CollapseClick would then index past the end. The copy gives each lambda its own
                // value.
                var clickedIndex = index;

                builder.OpenElement(17, "button");
                builder.AddAttribute(18, "onclick", new Action(() => CollapseClick(clickedIndex)));
                // This class drives both the plus or minus sign drawn by the :after rules and the
                // max-height rule on the body that follows.
                builder.AddAttribute(19, "class", "d--f fd--r fc--fs fw--w collapse-parent " + (_expanded[index] ? "collapse-enable" : "collapse-disable"));
                builder.AddAttribute(20, "style", "cursor: pointer;");

                builder.OpenElement(21, "p");
                builder.AddContent(22, "[");
                builder.AddContent(23, order.FriendlyCode);
                builder.AddContent(24, "]");
                builder.CloseElement();
                builder.AddMarkupContent(25, "\r\n                    ");

                builder.OpenElement(26, "p");
                builder.AddContent(27, order.GetTotalPriceWithShippingCosts().ToStringWithCurrency());
                builder.CloseElement();
                builder.AddMarkupContent(28, "\r\n                    ");

                builder.OpenElement(29, "p");
                // Only a positive Confirmed counts as confirmed, and only then is Delivered
                // checked. For example, Confirmed 1 with Delivered true shows "Enviado". Confirmed
                // 0 shows "Pendiente de confirmar" even when Delivered is true.
                builder.AddContent(30, order.Confirmed > 0
                    ? (order.Delivered ? "Enviado" : "Confirmado")
                    : "Pendiente de confirmar");
                builder.CloseElement();
                builder.AddMarkupContent(31, "\r\n                    ");

                builder.OpenElement(32, "p");
                // The "g" format gives the short date and short time in the current culture; the
                // details below use the full "F" form.
                builder.AddContent(33, order.CreatedTime.ToString("g"));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(34, "\r\n                ");

                // This div must be the next element sibling of the button, because the CSS rules
                // that open and close it use the "+" combinator. The text node between them does
                // not break the match.
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "collapse-body");
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "d--f fd--c jc--fs ai--b fw--w");

                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "d--f fd--r jc--fs ai--b fw--w");
                // Each badge is checked on its own, so zero to three badges can appear together.
                if (order.PaidOut)
                    builder.AddMarkupContent(41, "<span class=\"status-badge\">Pagado</span>");
                if (order.Confirmed > 0)
                    builder.AddMarkupContent(42, "<span class=\"status-badge\">Confirmado</span>");
                if (order.Delivered)
                    builder.AddMarkupContent(43, "<span class=\"status-badge\">Entregado</span>");
                builder.CloseElement();
                builder.AddMarkupContent(44, "\r\n                        ");

                builder.OpenElement(45, "p");
                builder.AddMarkupContent(46, "<strong>Código: </strong>");
                builder.AddContent(47, order.FriendlyCode);
                builder.CloseElement();
                builder.AddMarkupContent(48, "\r\n                        ");

                builder.OpenElement(49, "p");
                builder.AddMarkupContent(50, "<strong>Fecha de pedido: </strong>");
                builder.AddContent(51, order.CreatedTime.ToString("F"));
                builder.CloseElement();
                builder.AddMarkupContent(52, "\r\n                        ");

                builder.OpenElement(53, "p");
                builder.AddMarkupContent(54, "<strong>Nombre: </strong>");
                builder.AddContent(55, order.Name);
                builder.CloseElement();
                builder.AddMarkupContent(56, "\r\n                        ");

                builder.OpenElement(57, "p");
                builder.AddMarkupContent(58, "<strong>Comentario: </strong>");
                builder.AddContent(59, order.Comment);
                builder.CloseElement();
                builder.AddMarkupContent(60, "\r\n                        ");

                builder.OpenElement(61, "ul");
                builder.AddAttribute(62, "class", "d--f fd--c jc--fs ai--b fw--w");
                // Each line shows name, quantity and Price times Quantity; for example, 2.50 times
                // 3 shows 7.50.
                foreach (var line in order.OrderLines)
                {
                    builder.OpenElement(63, "li");
                    builder.AddAttribute(64, "class", "d--f fd--r jc--fs ai--b fw--w");
                    builder.OpenElement(65, "span");
                    builder.AddContent(66, line.Name);
                    builder.CloseElement();
                    builder.AddMarkupContent(67, "\r\n                                    ");
                    builder.AddMarkupContent(68, "<span> x </span>\r\n                                    ");
                    builder.OpenElement(69, "span");
                    builder.AddContent(70, line.Quantity);
                    builder.CloseElement();
                    builder.AddMarkupContent(71, "\r\n                                    ");
                    builder.OpenElement(72, "span");
                    builder.AddAttribute(73, "style", "margin-left: auto");
                    builder.AddContent(74, (line.Price * line.Quantity).ToStringWithCurrency());
                    builder.CloseElement();
                    builder.AddMarkupContent(75, "\r\n                                    ");

                    // The nested list holds the line's discount paragraph, if any, and one item
                    // per topping.
                    builder.OpenElement(76, "ul");
                    builder.AddAttribute(77, "class", "d--f fd--c jc--fs ai--b fw--w");
                    // The discount row shows only when the line's Discount is non-zero.
                    if (line.Discount != 0m)
                    {
                        builder.OpenElement(78, "p");
                        builder.AddMarkupContent(79, "<strong>Descuento: </strong>");
                        builder.AddContent(80, line.Discount.ToStringWithCurrency());
                        builder.CloseElement();
                    }
                    // Toppings are sorted by OrderLineToppingOrder for display only. Each row's
                    // amount comes from GetToppingLineTotal rather than from the row's own fields
                    // here.
                    foreach (var topping in line.Toppings.OrderBy(o => o.OrderLineToppingOrder))
                    {
                        builder.OpenElement(81, "li");
                        builder.AddAttribute(82, "class", "d--f fd--r jc--fs ai--b fw--w");
                        builder.OpenElement(83, "span");
                        builder.AddContent(84, topping.Name);
                        builder.CloseElement();
                        builder.AddMarkupContent(85, "\r\n                                                ");
                        builder.AddMarkupContent(86, "<span> x </span>\r\n                                                ");
                        builder.OpenElement(87, "span");
                        builder.AddContent(88, topping.Quantity);
                        builder.CloseElement();
                        builder.AddMarkupContent(89, "\r\n                                                ");
                        builder.OpenElement(90, "span");
                        builder.AddAttribute(91, "style", "margin-left: auto");
                        builder.AddContent(92, topping.GetToppingLineTotal().ToStringWithCurrency());
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    // These two closes end the nested list and then the line's li.
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Closes the list of order lines.
                builder.CloseElement();
                builder.AddMarkupContent(93, "\r\n                        ");

                builder.OpenElement(94, "p");
                builder.AddMarkupContent(95, "<strong>SubTotal: </strong>");
                // The subtotal and total discount come from OrderView methods and are shown as
                // returned.
                builder.AddContent(96, order.GetSubTotal().ToStringWithCurrency());
                builder.CloseElement();
                builder.AddMarkupContent(97, "\r\n                        ");

                builder.OpenElement(98, "p");
                builder.AddMarkupContent(99, "<strong>Descuento: </strong>");
                builder.AddContent(100, order.GetTotalDiscount().ToStringWithCurrency());
                builder.CloseElement();
                builder.AddMarkupContent(101, "\r\n                        ");

                builder.OpenElement(102, "p");
                builder.OpenElement(103, "a");
                builder.AddAttribute(104, "style", "text-decoration: underline");
                // Links to the order's detail page using OrderGuid.
                builder.AddAttribute(105, "href", "/Orders/" + order.OrderGuid);
                builder.AddMarkupContent(106, "Más información");
                builder.CloseElement();
                builder.CloseElement();

                // These two closes end the inner flex div and the collapse-body div.
                builder.CloseElement();
                builder.CloseElement();
                // A horizontal rule follows each order, including the last one.
                builder.AddMarkupContent(107, "\r\n                <hr>");
            }

            // These two closes end the list container and the fg--1 column, which exist only when
            // orders were loaded.
            builder.CloseElement();
            builder.CloseElement();
        }

        // These two closes end the div and the main element, which are opened whether or not the
        // orders have loaded.
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(108, "\r\n\r\n");
        // The style block is emitted as raw markup at the end of every render.
        builder.AddMarkupContent(109, PageStyle);
    }

    /// <summary>
    /// A closed body has max-height 0, and an open one gets 100vh with overflow-y hidden, so
    /// details taller than the viewport are cut off. The asymmetric transitions make closing snap
    /// faster than opening. The rest are flex utility classes whose names encode property and
    /// value.
    /// </summary>
    private const string PageStyle = """
<style>

.status-badge{
    color: var(--primary-text-color);
    background: var(--primary-bg-color);
    border-radius: 1rem;
    align-items: center;
    justify-content: center;
    padding: 0.7em;
    font-size: 0.8em;
}

.collapse-disable:after {
    content: "\002B";
    text-align: right;
    margin-left: auto; /* Push to flex end*/
}

.collapse-enable:after {
    content: "\2212";
    text-align: right;
    margin-left: auto; /* Push to flex end*/
}
.collapse-parent:hover{
  filter: brightness(85%);
}
.collapse-body{
    overflow-y: hidden;
}

.collapse-parent{
  background-color: var(--primary-bg-color);
  color: var(--primary-text-color);
  cursor: pointer;
  padding: 18px;
  width: 100%;
  border: none;
  text-align: left;
  outline: none;
}
button.collapse-disable + .collapse-body {
    max-height: 0;
    transition: max-height 0.5s cubic-bezier(0, 1, 0, 1)
}

button.collapse-enable + div.collapse-body {
    max-height: 100vh;
    transition: max-height 1s ease-in-out;
}

.d--none {
    display: none;
}
.d--block {
    display: block;
}


/* Flexbox
// ================================================== */
.d--f  { 
display: flex; 
padding: 1rem;
gap: 1rem;
max-width: 74rem;
}
.d--if { 
display: inline-flex;
padding: 1rem;
gap: 1rem;
max-width: 74rem;
 }

.margin--lr
{
margin-right: auto;
margin-left: auto;
}

/* Flex direction */
.fd--r  { flex-direction: row; } /* Default */
.fd--rr { flex-direction: row-reverse; }
.fd--c  { flex-direction: column; }
.fd--cr { flex-direction: column-reverse; }


/* Flex wrap */
.fw--n  { flex-wrap: nowrap; } /* Default */
.fw--w  { flex-wrap: wrap; }
.fw--wr { flex-wrap: wrap-reverse; }


/* Justify content */
.jc--fe { justify-content: flex-end; }
.jc--fs { justify-content: flex-start; } /* Default */
.jc--c  { justify-content: center; }
.jc--sa { justify-content: space-around; }
.jc--sb { justify-content: space-between; }


/* Align items */
.ai--fs { align-items: flex-start; }
.ai--c  { align-items: center; }
.ai--fe { align-items: flex-end; }
.ai--s  { align-items: stretch; } /* Default */
.ai--b  { align-items: baseline; }


/* Flex grow */
.fg--0 { flex-grow: 0; } /* Default */
.fg--1 { flex-grow: 1; }


/* Flex shrink */
.fs--0 { flex-shrink: 0; }
.fs--1 { flex-shrink: 1; } /* Default */


/* Flex basis */
.fb--a { flex-basis: auto; } /* Default */
.fb--0 { flex-basis: 0; }


/* Align self */
.as--a  { align-self: auto; } /* Default */
.as--fs { align-self: flex-start; }
.as--c  { align-self: center; }
.as--fe { align-self: flex-end; }
.as--s  { align-self: stretch; }
.as--b  { align-self: baseline }

</style>
""";
}
