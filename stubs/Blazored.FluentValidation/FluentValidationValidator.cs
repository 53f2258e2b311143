// Stand-in for the Blazored.FluentValidation package, which is not served here: the
// FluentValidationValidator component, with the members this program calls. It hands the work on
// to the FluentValidation package.
using FluentValidation;
using FluentValidation.Internal;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Blazored.FluentValidation;

/// <summary>
/// Validates the model of the surrounding EditForm with its registered IValidator and puts the
/// messages into the form's EditContext. Renders nothing.
/// </summary>
public class FluentValidationValidator : ComponentBase, IDisposable
{
    [CascadingParameter]
    private EditContext CurrentEditContext { get; set; }

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    private EditContext _subscribedContext;
    private ValidationMessageStore _messages;

    protected override void OnParametersSet()
    {
        if (CurrentEditContext == null)
            throw new InvalidOperationException($"{nameof(FluentValidationValidator)} needs a cascading EditContext, as inside an EditForm.");
        if (_subscribedContext == CurrentEditContext)
            return;
        Unsubscribe();
        _messages = new ValidationMessageStore(CurrentEditContext);
        CurrentEditContext.OnValidationRequested += OnValidationRequested;
        CurrentEditContext.OnFieldChanged += OnFieldChanged;
        _subscribedContext = CurrentEditContext;
    }

    /// <summary>
    /// Validates the whole model with the given options and returns whether it passed.
    /// </summary>
    public bool Validate(Action<ValidationStrategy<object>> options = null)
    {
        return Run(options, null).IsValid;
    }

    private void OnValidationRequested(object sender, ValidationRequestedEventArgs e) => Run(null, null);

    private void OnFieldChanged(object sender, FieldChangedEventArgs e) => Run(null, e.FieldIdentifier);

    private ValidationResult Run(Action<ValidationStrategy<object>> options, FieldIdentifier? onlyField)
    {
        var model = CurrentEditContext.Model;
        var validator = (IValidator)ServiceProvider.GetService(typeof(IValidator<>).MakeGenericType(model.GetType()));
        if (validator == null)
            return new ValidationResult();

        var result = validator.Validate(ValidationContext<object>.CreateWithOptions(model, options ?? (_ => { })));
        if (onlyField is null)
            _messages.Clear();
        else
            _messages.Clear(onlyField.Value);
        foreach (var error in result.Errors)
        {
            var field = ToFieldIdentifier(model, error.PropertyName);
            if (onlyField is null || field.Equals(onlyField.Value))
                _messages.Add(field, error.ErrorMessage);
        }
        CurrentEditContext.NotifyValidationStateChanged();
        return result;
    }

    /// <summary>
    /// Turns a property path such as "DeliveryAddress.Line1" into the object that owns the last
    /// property and that property's name.
    /// </summary>
    private static FieldIdentifier ToFieldIdentifier(object model, string propertyPath)
    {
        var owner = model;
        var parts = propertyPath.Split('.');
        for (var i = 0; i < parts.Length - 1 && owner != null; i++)
            owner = owner.GetType().GetProperty(parts[i])?.GetValue(owner);
        return new FieldIdentifier(owner ?? model, parts[^1]);
    }

    private void Unsubscribe()
    {
        if (_subscribedContext == null)
            return;
        _subscribedContext.OnValidationRequested -= OnValidationRequested;
        _subscribedContext.OnFieldChanged -= OnFieldChanged;
    }

    public void Dispose() => Unsubscribe();
}
