// Stand-in for the payment gateways, which can't be had here: Stripe.js and the card checkout's
// page (Stripe-like), and the bank gateway's page (Redsys-like). Each page lets the guest pay or
// cancel and sends the browser back to the shop.
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using PeltaLin.Shared;

namespace PeltaLin.Backend.Controllers;

[Route("payment-gateway")]
public class PaymentGatewayController : ControllerBase
{
    /// <summary>
    /// Stripe(key).redirectToCheckout({ sessionId }) opens the checkout page of the session, on the
    /// host the script came from.
    /// </summary>
    private const string StripeJs = """
        // Stand-in for Stripe.js: Stripe(key).redirectToCheckout({ sessionId }) opens the card checkout stand-in.
        (function () {
            var checkout = new URL("checkout/", document.currentScript.src);
            window.Stripe = function (key) {
                return {
                    redirectToCheckout: function (options) {
                        location.href = new URL(encodeURIComponent(options.sessionId), checkout).href;
                        return Promise.resolve({});
                    }
                };
            };
        })();
        """;

    private readonly Payments _payments;

    public PaymentGatewayController(BackendStore store)
    {
        _payments = store.Payments;
    }

    [HttpGet("stripe.js")]
    public ContentResult Script() => Content(StripeJs, "text/javascript");

    [HttpGet("checkout/{sessionId}")]
    public IActionResult Checkout(string sessionId)
    {
        var session = _payments.Find(sessionId);
        return session == null ? NotFound() : Page("Pago con tarjeta", session, $"checkout/{sessionId}", "");
    }

    [HttpPost("checkout/{sessionId}/pay")]
    public IActionResult PayCheckout(string sessionId)
    {
        var session = _payments.Find(sessionId);
        if (session == null)
            return NotFound();
        session.Paid = true;
        return Redirect(session.SuccessUrl.Replace("{CHECKOUT_SESSION_ID}", session.Id));
    }

    [HttpPost("checkout/{sessionId}/cancel")]
    public IActionResult CancelCheckout(string sessionId)
    {
        var session = _payments.Find(sessionId);
        return session == null ? NotFound() : Redirect(session.CancelUrl);
    }

    /// <summary>
    /// Where the shop's form posts its signed request.
    /// </summary>
    [HttpPost("redsys")]
    public IActionResult Redsys([FromForm] RedsysRequest request)
    {
        var session = _payments.Find(_payments.Read(request)?.GetValueOrDefault("Ds_Merchant_Order"));
        if (session == null)
            return BadRequest("Firma no válida");
        var fields = string.Join("", new[] { ("Ds_SignatureVersion", request.Ds_SignatureVersion), ("Ds_MerchantParameters", request.Ds_MerchantParameters), ("Ds_Signature", request.Ds_Signature) }
            .Select(f => $"<input type=\"hidden\" name=\"{f.Item1}\" value=\"{WebUtility.HtmlEncode(f.Item2)}\">"));
        return Page("Pasarela bancaria", session, "redsys", fields);
    }

    /// <summary>
    /// Marks the session paid and sends the guest to the shop's return address with the signed
    /// answer.
    /// </summary>
    [HttpPost("redsys/pay")]
    public IActionResult PayRedsys([FromForm] RedsysRequest request)
    {
        var parameters = _payments.Read(request);
        var session = _payments.Find(parameters?.GetValueOrDefault("Ds_Merchant_Order"));
        if (session == null)
            return BadRequest("Firma no válida");
        session.Paid = true;
        var answer = _payments.Sign(new Dictionary<string, string>
        {
            ["Ds_Order"] = session.Id,
            ["Ds_Amount"] = parameters["Ds_Merchant_Amount"],
            ["Ds_Response"] = "0000",
            ["Ds_MerchantData"] = parameters["Ds_Merchant_MerchantData"]
        });
        return Redirect(QueryHelpers.AddQueryString(parameters["Ds_Merchant_UrlOK"], new Dictionary<string, string>
        {
            ["Ds_SignatureVersion"] = answer.Ds_SignatureVersion,
            ["Ds_MerchantParameters"] = answer.Ds_MerchantParameters,
            ["Ds_Signature"] = answer.Ds_Signature
        }));
    }

    [HttpPost("redsys/cancel")]
    public IActionResult CancelRedsys([FromForm] RedsysRequest request)
    {
        var url = _payments.Read(request)?.GetValueOrDefault("Ds_Merchant_UrlKO");
        return url == null ? BadRequest("Firma no válida") : Redirect(url);
    }

    /// <summary>
    /// The gateway's page: what is paid, its amount, and the two buttons, which post the fields
    /// to path/pay and path/cancel.
    /// </summary>
    private ContentResult Page(string title, PaymentSession session, string path, string fields) => Content($$"""
        <!DOCTYPE html>
        <html lang="es"><head><meta charset="utf-8"><meta name="viewport" content="width=device-width, initial-scale=1.0"><title>{{title}}</title>
        <style>body { font-family: sans-serif; max-width: 420px; margin: 60px auto; padding: 0 16px; } button { width: 100%; padding: 12px; margin-top: 12px; font-size: 1rem; }</style></head>
        <body><h1>{{title}}</h1><p>{{WebUtility.HtmlEncode(session.Description)}}</p><h2>Importe: {{session.Amount.ToStringWithCurrency()}}</h2>
        <form method="post" action="/payment-gateway/{{path}}/pay">{{fields}}<button>Pagar</button></form>
        <form method="post" action="/payment-gateway/{{path}}/cancel">{{fields}}<button>Cancelar</button></form>
        </body></html>
        """, "text/html");
}
