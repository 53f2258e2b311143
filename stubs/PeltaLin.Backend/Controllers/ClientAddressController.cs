// Stand-in for the restaurant platform's backend: the saved addresses of the signed-in customer,
// the one whose bearer token comes with the call.
using Microsoft.AspNetCore.Mvc;
using PeltaLin.Server.Services;
using PeltaLin.Shared.ShopClient;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("api/ClientAddress")]
public class ClientAddressController : ControllerBase
{
    private readonly BackendStore _store;
    private readonly JwtBearerValidationService _jwt;

    public ClientAddressController(BackendStore store, JwtBearerValidationService jwt)
    {
        _store = store;
        _jwt = jwt;
    }

    private List<SeedUser> Users => _store.Seed.Users;

    [HttpGet]
    public ActionResult<List<ClientAddress>> Get()
    {
        lock (Users)
            return SignedInUser() is { } user ? user.Addresses.ToList() : Unauthorized();
    }

    /// <summary>
    /// Stores a new address under a new id.
    /// </summary>
    [HttpPost]
    public ActionResult<ClientAddress> Post(ClientAddress address)
    {
        lock (Users)
        {
            if (SignedInUser() is not { } user)
                return Unauthorized();
            address.Id = Users.SelectMany(u => u.Addresses).Select(a => a.Id).DefaultIfEmpty().Max() + 1;
            user.Addresses.Add(address);
            return address;
        }
    }

    [HttpPut("{id}")]
    public IActionResult Put(int id, ClientAddress address)
    {
        lock (Users)
        {
            if (SignedInUser() is not { } user)
                return Unauthorized();
            var index = user.Addresses.FindIndex(a => a.Id == id);
            if (index < 0)
                return NotFound();
            address.Id = id;
            user.Addresses[index] = address;
            return NoContent();
        }
    }

    [HttpDelete("{id}")]
    public IActionResult Delete(int id)
    {
        lock (Users)
        {
            if (SignedInUser() is not { } user)
                return Unauthorized();
            return user.Addresses.RemoveAll(a => a.Id == id) > 0 ? NoContent() : NotFound();
        }
    }

    /// <summary>
    /// The account of the e-mail in a valid bearer token. Callers hold the lock on Users.
    /// </summary>
    private SeedUser SignedInUser() => AccountsController.Find(Users, Request.SignedInEmail(_jwt));
}
