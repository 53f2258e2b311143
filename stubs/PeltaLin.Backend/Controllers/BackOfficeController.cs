// Stand-in for the restaurant's back office: a page that lists the stored orders and moves their
// status on (accepted, delayed, delivered, cancelled), as the restaurant's staff would.
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Mvc;

namespace PeltaLin.Backend.Controllers;

/// <summary>
/// Renders each stored order, last stored first, as an HTML table with a form per move; posting a
/// move changes that order under the same lock on the order list that the order endpoints take,
/// then redirects back to the table.
/// </summary>
[Route("backoffice")]
public class BackOfficeController : ControllerBase
{
    private readonly BackendStore _store;

    public BackOfficeController(BackendStore store)
    {
        _store = store;
    }

    [HttpGet("")]
    public ContentResult Index()
    {
        var html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Back office</title></head><body><h1>Pedidos</h1><table border=\"1\">");
        html.Append("<tr><th>Código</th><th>Cliente</th><th>Total</th><th>Confirmado</th><th>Retraso</th><th>Entregado</th><th>Pagado</th><th>Cancelado</th><th></th></tr>");
        lock (_store.Orders)
            foreach (var order in _store.Orders.Select(o => o.Order).Reverse())
            {
                html.Append($"<tr><td>{order.FriendlyCode}</td><td>{WebUtility.HtmlEncode(order.Name)}</td><td>{order.GetTotalPriceWithShippingCosts().ToStringWithCurrency()}</td>");
                html.Append($"<td>{order.Confirmed}</td><td>{order.Delay}</td><td>{order.Delivered}</td><td>{order.PaidOut}</td><td>{order.IsCancel}</td><td>");
                foreach (var move in new[] { "accept", "delay", "deliver", "cancel" })
                    html.Append($"<form method=\"post\" action=\"/backoffice/orders/{order.OrderGuid}/{move}\" style=\"display:inline\"><button>{move}</button></form>");
                html.Append("</td></tr>");
            }
        return Content(html.Append("</table></body></html>").ToString(), "text/html");
    }

    /// <summary>
    /// accept confirms the order, delay adds 15 minutes, deliver marks it delivered, cancel
    /// cancels it.
    /// </summary>
    [HttpPost("orders/{orderGuid}/{move}")]
    public IActionResult Move(string orderGuid, string move)
    {
        lock (_store.Orders)
        {
            var order = _store.Orders.FirstOrDefault(o => o.Order.OrderGuid == orderGuid)?.Order;
            if (order == null)
                return NotFound();
            switch (move)
            {
                case "accept": order.Confirmed = 1; break;
                case "delay": order.Delay += 15; break;
                case "deliver": order.Delivered = true; break;
                case "cancel": order.IsCancel = true; break;
                default: return BadRequest();
            }
        }
        return Redirect("/backoffice");
    }
}
