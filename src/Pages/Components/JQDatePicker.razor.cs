using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PeltaLin.Client.Pages.Components;

/// <summary>
/// A date picker limited to the days from MinDate to MaxDate, drawn as the browser's own date
/// input. Picking a day in range raises ValueChanged with that day.
/// </summary>
public class JQDatePicker : ComponentBase
{
    [Parameter] public string Id { get; set; }
    [Parameter] public DateTimeOffset? Value { get; set; }
    [Parameter] public EventCallback<DateTimeOffset?> ValueChanged { get; set; }
    [Parameter] public DateTime? MinDate { get; set; }
    [Parameter] public DateTime? MaxDate { get; set; }
    /// <summary>
    /// How the chosen day is written; the browser's date input writes it in the browser's
    /// language, so here it only titles the input.
    /// </summary>
    [Parameter] public string Format { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "type", "date");
        builder.AddAttribute(3, "class", "mb");
        builder.AddAttribute(4, "title", Value?.ToString(Format));
        builder.AddAttribute(5, "min", MinDate?.ToString("yyyy-MM-dd"));
        builder.AddAttribute(6, "max", MaxDate?.ToString("yyyy-MM-dd"));
        builder.AddAttribute(7, "value", Value?.ToString("yyyy-MM-dd"));
        builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        builder.CloseElement();
    }

    private async Task OnChange(ChangeEventArgs e)
    {
        if (!DateTime.TryParseExact(e.Value?.ToString(), "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out var date)
            || date < MinDate || date > MaxDate)
            return;
        Value = new DateTimeOffset(date);
        await ValueChanged.InvokeAsync(Value);
    }
}
