// Stand-in for the restaurant platform's backend: orders placed by guests and signed-in customers, kept in memory.
using Microsoft.AspNetCore.Mvc;
using PeltaLin.Server.Services;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("orders")]
public class OrdersController : ControllerBase
{
    private readonly BackendStore _store;
    private readonly JwtBearerValidationService _jwt;

    public OrdersController(BackendStore store, JwtBearerValidationService jwt)
    {
        _store = store;
        _jwt = jwt;
    }

    /// <summary>
    /// Stores an order that is paid later (on delivery, at pickup or at the table).
    /// </summary>
    [HttpPost("InitiateCashpayment")]
    public InitiateCashpaymentResponse InitiateCashpayment(OrderView order)
    {
        if (!CanTake(order))
            return new InitiateCashpaymentResponse { HasErrors = true };
        return new InitiateCashpaymentResponse { orderGuid = Store(order, awaitingPayment: false).OrderGuid };
    }

    /// <summary>
    /// Stores an order paid online, which waits for its payment at the gateway in use. Cancelling
    /// the payment sends the guest to the page that offers to try again. A restaurant with no
    /// gateway refuses it.
    /// </summary>
    [HttpPost("initiatepayment")]
    public InitiatepaymentResponse Initiatepayment(OrderView order)
    {
        var seed = _store.Seed;
        if (!CanTake(order) || string.IsNullOrEmpty(seed.Config.StripeApiKey) && !seed.RedsysEnabled)
            return new InitiatepaymentResponse { HasErrors = true };
        var stored = Store(order, awaitingPayment: true);
        var host = $"{Request.Scheme}://{Request.Host}";
        return _store.Payments.Start(new PaymentSession
        {
            Reference = stored.OrderGuid,
            Amount = stored.GetTotalPriceWithShippingCosts(),
            Description = $"Pedido {stored.FriendlyCode} en {seed.RestaurantName}",
            SuccessUrl = host + "/LoadingOrders/{CHECKOUT_SESSION_ID}",
            ReturnUrl = $"{host}/OrdersRedsys/{stored.OrderGuid}",
            CancelUrl = $"{host}/cancelpaycustomer/{stored.OrderGuid}"
        }, seed.RedsysEnabled, host);
    }

    /// <summary>
    /// Marks the order of a paid card checkout session paid and gives its guid; again for a second
    /// call.
    /// </summary>
    [HttpGet("ConfirmPay/{sessionId}")]
    public IActionResult ConfirmPay(string sessionId)
    {
        var session = _store.Payments.Find(sessionId);
        return session?.Paid == true && Paid(session) ? Content(session.Reference, "text/plain") : NotFound();
    }

    /// <summary>
    /// Marks paid the order that the bank gateway's signed answer says is paid.
    /// </summary>
    [HttpPost("ConfirmPayRedsysInternalCall")]
    public IActionResult ConfirmPayRedsysInternalCall(RedsysRequest answer)
    {
        var session = _store.Payments.PaidSession(answer);
        return session != null && Paid(session) ? Ok() : BadRequest();
    }

    private bool Paid(PaymentSession session)
    {
        lock (_store.Orders)
        {
            var stored = _store.Orders.FirstOrDefault(o => o.Order.OrderGuid == session.Reference);
            if (stored == null)
                return false;
            stored.AwaitingPayment = false;
            stored.Order.PaidOut = true;
            return true;
        }
    }

    [HttpGet("GetOrderResume/{orderGuid}")]
    public ActionResult<OrderResumeView> GetOrderResume(string orderGuid)
    {
        var order = Find(orderGuid);
        if (order == null)
            return NotFound();
        var seed = _store.Seed;
        return new OrderResumeView
        {
            order = order,
            HidePrices = seed.Config.HidePrices,
            RestaurantName = seed.RestaurantName,
            RestaurantAddress = seed.RestaurantAddress,
            RestaurantPhone = seed.RestaurantPhone,
            InLocalPendingPaymentMessage = seed.InLocalPendingPaymentMessage,
            PayCreditInLocalSuccessMessage = seed.PayCreditInLocalSuccessMessage,
            PayCashInLocalSuccessMessage = seed.PayCashInLocalSuccessMessage
        };
    }

    [HttpGet("GetOrder/{orderGuid}")]
    public ActionResult<OrderView> GetOrder(string orderGuid)
    {
        var order = Find(orderGuid);
        return order == null ? NotFound() : order;
    }

    /// <summary>
    /// The orders of the signed-in customer, newest first.
    /// </summary>
    [HttpGet("MyOrders")]
    public ActionResult<List<OrderView>> MyOrders()
    {
        var email = Request.SignedInEmail(_jwt);
        if (email == null)
            return Unauthorized();
        lock (_store.Orders)
            return _store.Orders.Where(o => !o.AwaitingPayment && string.Equals(o.Owner, email, StringComparison.OrdinalIgnoreCase))
                .Select(o => o.Order).Reverse().OrderByDescending(o => o.CreatedTime).ToList();
    }

    private OrderView Find(string orderGuid)
    {
        lock (_store.Orders)
            return _store.Orders.FirstOrDefault(o => o.Order.OrderGuid == orderGuid)?.Order;
    }

    /// <summary>
    /// An order is taken when it has lines and says where it goes: an address with a postal code
    /// or a zone for delivery, a table for the restaurant.
    /// </summary>
    private static bool CanTake(OrderView order) =>
        order.OrderLines.Count > 0 && order.DeliveryMethodSelected switch
        {
            DeliveryMethods.Delivery => !string.IsNullOrEmpty(order.DeliveryAddress?.PostalCode) || order.PolygonZoneId != 0,
            DeliveryMethods.InLocal => order.OrderSaleLocationView?.IdSaleLocation > 0,
            _ => true
        };

    private OrderView Store(OrderView order, bool awaitingPayment)
    {
        lock (_store.Orders)
        {
            order.OrderGuid = Guid.NewGuid().ToString();
            order.FriendlyCode = (1001 + _store.Orders.Count).ToString();
            order.CreatedTime = _store.Now;
            order.Confirmed = 0;
            order.Delivered = order.IsCancel = order.PaidOut = false;
            order.Delay = 0;
            var coupon = _store.Seed.Coupons.FirstOrDefault(c => string.Equals(c.Code, order.CouponCode, StringComparison.OrdinalIgnoreCase));
            if (coupon?.UsesLeft > 0)
                coupon.UsesLeft--;
            _store.Orders.Add(new StoredOrder { Order = order, Owner = Request.SignedInEmail(_jwt), AwaitingPayment = awaitingPayment });
        }
        return order;
    }
}
