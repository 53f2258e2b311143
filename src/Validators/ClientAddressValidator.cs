using System.Text.RegularExpressions;
using FluentValidation;
using PeltaLin.Shared.ShopClient;

namespace PeltaLin.Client.Validators;

/// <summary>
/// A saved address: everything but the second line, and a phone that the checkout form accepts,
/// since the checkout copies it in and locks it.
/// </summary>
public class ClientAddressValidator : AbstractValidator<ClientAddress>
{
    public ClientAddressValidator()
    {
        RuleFor(a => a.AddressAlia).NotEmpty().WithMessage("Introduce un nombre para la dirección");
        RuleFor(a => a.Line1).NotEmpty().WithMessage("Introduce la calle y el número");
        RuleFor(a => a.Town).NotEmpty().WithMessage("Introduce la población");
        RuleFor(a => a.PostalCode).NotEmpty().WithMessage("Introduce el código postal");
        RuleFor(a => a.ContactName).NotEmpty().WithMessage("Introduce el nombre de contacto");
        RuleFor(a => a.Phone).NotEmpty().WithMessage("Introduce tu número de teléfono");
        RuleFor(a => a.Phone).Must(p => Regex.IsMatch(p.Replace(" ", ""), @"^\+?[0-9]{9,15}$")).When(a => !string.IsNullOrEmpty(a.Phone))
            .WithMessage("El número de teléfono no es válido");
    }
}
