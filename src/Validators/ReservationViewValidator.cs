/*
 * Checks the reservation contact form before it is sent.
 */
using FluentValidation;
using PeltaLin.Shared;

namespace PeltaLin.Client.Validators;

/// <summary>
/// The reservation's contact form: name, phone and e-mail are needed.
/// </summary>
public class ReservationViewValidator : AbstractValidator<ReservationView>
{
    public ReservationViewValidator()
    {
        RuleFor(r => r.Name).NotEmpty().WithMessage("Introduce tu nombre");
        // Both rules run, so an empty value gets both messages. +34612345678 passes: an optional
        // plus, then 11 digits, within the allowed 9 to 15.
        RuleFor(r => r.PhoneTrim).NotEmpty().WithMessage("Introduce tu número de teléfono")
            .Matches(@"^\+?[0-9]{9,15}$").WithMessage("El número de teléfono no es válido");
        // Unlike table orders at checkout, a reservation always needs an e-mail.
        RuleFor(r => r.Mail).NotEmpty().WithMessage("Introduce tu correo electrónico")
            .EmailAddress().WithMessage("El correo electrónico no es válido");
    }
}
