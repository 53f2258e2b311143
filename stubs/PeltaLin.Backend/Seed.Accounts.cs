// Stand-in for the restaurant platform's backend: the shop's customer accounts that it starts from.
using PeltaLin.Shared.ShopClient;

namespace PeltaLin.Backend;

public partial class Seed
{
    public List<SeedUser> Users { get; set; } = new();
}

/// <summary>
/// A customer account with its saved addresses; the reset token is the one of the last reset link
/// sent, until it is used.
/// </summary>
public class SeedUser
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string ResetToken { get; set; }
    public List<ClientAddress> Addresses { get; set; } = new();
}
