// Stand-in for the payment gateways, which can't be had here: a card checkout (Stripe-like) and a
// bank gateway (Redsys-like). This keeps their payment sessions and signs what the bank gateway
// and the backend send each other; their pages are in Controllers/PaymentGatewayController.cs.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Backend;

/// <summary>
/// A payment of an amount for an order or a reservation (Reference, its guid).
/// </summary>
public class PaymentSession
{
    public string Id { get; set; }
    public string Reference { get; set; }
    public decimal Amount { get; set; }
    public string Description { get; set; }
    /// <summary>Where the card checkout sends the guest once paid; {CHECKOUT_SESSION_ID} stands for the session's id.</summary>
    public string SuccessUrl { get; set; }
    /// <summary>Where the bank gateway sends the guest once paid, with its signed answer in the query.</summary>
    public string ReturnUrl { get; set; }
    public string CancelUrl { get; set; }
    public bool Paid { get; set; }
}

public class Payments
{
    public const string SignatureVersion = "HMAC_SHA256_V1";
    private readonly byte[] _key = RandomNumberGenerator.GetBytes(32);

    public List<PaymentSession> Sessions { get; } = new();

    /// <summary>
    /// Opens the session and answers as the gateway in use does: the bank gateway's form, posted to
    /// connectionUrl on the host, or the card checkout's session id.
    /// </summary>
    public InitiatepaymentResponse Start(PaymentSession session, bool redsys, string host)
    {
        session.Id = "cs_" + Guid.NewGuid().ToString("N");
        lock (Sessions)
            Sessions.Add(session);
        if (!redsys)
            return new InitiatepaymentResponse { SessionId = session.Id };
        var request = Sign(new Dictionary<string, string>
        {
            ["Ds_Merchant_Order"] = session.Id,
            ["Ds_Merchant_Amount"] = ((int)(session.Amount * 100)).ToString(),
            ["Ds_Merchant_MerchantData"] = session.Reference,
            ["Ds_Merchant_UrlOK"] = session.ReturnUrl,
            ["Ds_Merchant_UrlKO"] = session.CancelUrl
        });
        request.ConnectionUrl = host + "/payment-gateway/redsys";
        return new InitiatepaymentResponse { RedsysRequest = request };
    }

    public PaymentSession Find(string id)
    {
        lock (Sessions)
            return Sessions.FirstOrDefault(s => s.Id == id);
    }

    /// <summary>
    /// The parameters as base64 JSON, signed.
    /// </summary>
    public RedsysRequest Sign(Dictionary<string, string> parameters)
    {
        var encoded = Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(parameters));
        return new RedsysRequest { Ds_SignatureVersion = SignatureVersion, Ds_MerchantParameters = encoded, Ds_Signature = Signature(encoded) };
    }

    /// <summary>
    /// The parameters of a signed request, or null when the signature does not match them.
    /// </summary>
    public Dictionary<string, string> Read(RedsysRequest request)
    {
        if (request?.Ds_MerchantParameters == null || request.Ds_Signature != Signature(request.Ds_MerchantParameters))
            return null;
        return JsonSerializer.Deserialize<Dictionary<string, string>>(Convert.FromBase64String(request.Ds_MerchantParameters));
    }

    /// <summary>
    /// The session that the bank gateway's signed answer says is paid, or null.
    /// </summary>
    public PaymentSession PaidSession(RedsysRequest answer)
    {
        var parameters = Read(answer);
        if (parameters?.GetValueOrDefault("Ds_Response") != "0000")
            return null;
        var session = Find(parameters.GetValueOrDefault("Ds_Order"));
        return session?.Paid == true ? session : null;
    }

    private string Signature(string data) => Convert.ToBase64String(HMACSHA256.HashData(_key, Encoding.UTF8.GetBytes(data)));
}
