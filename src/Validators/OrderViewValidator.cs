using FluentValidation;
using PeltaLin.Shared;

namespace PeltaLin.Client.Validators;

/// <summary>
/// The checkout form: a delivery or take-away order needs the customer's name, e-mail and phone,
/// and a delivery its address; an order at the table asks only an optional e-mail.
/// </summary>
public class OrderViewValidator : AbstractValidator<OrderView>
{
    public OrderViewValidator()
    {
        When(o => o.DeliveryMethodSelected != DeliveryMethods.InLocal, () =>
        {
            RuleFor(o => o.Name).NotEmpty().WithMessage("Introduce tu nombre");
            RuleFor(o => o.Mail).NotEmpty().WithMessage("Introduce tu correo electrónico");
            RuleFor(o => o.Phone).NotEmpty().WithMessage("Introduce tu número de teléfono");
            RuleFor(o => o.PhoneTrim).Matches(@"^\+?[0-9]{9,15}$").When(o => !string.IsNullOrEmpty(o.Phone))
                .WithMessage("El número de teléfono no es válido");
        });
        RuleFor(o => o.Mail).EmailAddress().When(o => !string.IsNullOrEmpty(o.Mail)).WithMessage("El correo electrónico no es válido");
        When(o => o.DeliveryMethodSelected == DeliveryMethods.Delivery, () =>
        {
            RuleFor(o => o.DeliveryAddress.Line1).NotEmpty().WithMessage("Introduce la calle y el número");
            RuleFor(o => o.DeliveryAddress.PostalCode).NotEmpty().WithMessage("Introduce el código postal");
            RuleFor(o => o.DeliveryAddress.Town).NotEmpty().WithMessage("Introduce la población");
        });
    }
}
