// Stand-in for the restaurant platform's backend: the restaurant's customers and companies.
using Microsoft.AspNetCore.Mvc;
using PeltaLin.Shared;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("Client")]
public class ClientController : ControllerBase
{
    private readonly BackendStore _store;

    public ClientController(BackendStore store)
    {
        _store = store;
    }

    /// <summary>
    /// The company of a link; JSON null when the guid is unknown.
    /// </summary>
    [HttpGet("GetBusinessData/{businessDataGuid}")]
    public IActionResult GetBusinessData(string businessDataGuid)
    {
        var company = _store.Seed.BusinessData.FirstOrDefault(b => string.Equals(b.Guid, businessDataGuid, StringComparison.OrdinalIgnoreCase));
        return company == null ? Content("null", "application/json") : Ok(company);
    }

    /// <summary>
    /// The customer with this phone, from their latest stored order, for the restaurant's own link
    /// only; nobody for any other guid.
    /// </summary>
    [HttpGet("GetByPhone/{phone}/{restaurantGuid}")]
    public IEnumerable<ClientView> GetByPhone(string phone, string restaurantGuid)
    {
        if (!string.Equals(restaurantGuid, _store.Seed.RestaurantGuid, StringComparison.OrdinalIgnoreCase))
            return [];
        lock (_store.Orders)
            return _store.Orders.Select(o => o.Order).Where(o => o.PhoneTrim != null && o.PhoneTrim == phone.Replace(" ", ""))
                .OrderByDescending(o => o.CreatedTime).Take(1)
                .Select(o => new ClientView
                {
                    Name = o.Name, Mail = o.Mail, Phone = o.Phone, LastOrder = o.CreatedTime,
                    Line1 = o.DeliveryAddress?.Line1, Line2 = o.DeliveryAddress?.Line2, Town = o.DeliveryAddress?.Town
                }).ToList();
    }
}
