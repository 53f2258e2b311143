/*
 * Renders a cancelled-payment page for the order named in the route, with a retry button. The
 * brand header and the button both run GoIndex, which sends the user to the order's cancelpay
 * route. While IsLoading is true, only the header and a LoadingPage component are drawn. Parameter
 * changes and disposal both cancel, dispose and clear the optional polling token source; disposal
 * also releases the persistence subscription.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Shared;

namespace PeltaLin.Client.Pages;

[Route("/cancelpaycustomer/{OrderGuid}")]
public class CancelPayCustomer: ComponentBase, IDisposable
{
    [Parameter] public string? OrderGuid { get; set; }
    public bool IsLoading { get; set; }
    private HttpClient client; 
    [Inject]
    PersistentComponentState ApplicationState { get; set; } 
    [Inject] 
    private NavigationManager NavigationManager { get; set; }
    [Inject] 
    private HttpClientHelper HttpClientHelper { get; set; }

    /// <summary>
    /// Sequence numbers are fixed per source position so the renderer can match frames between
    /// renders. The loading branch uses 0 to 9 and the main branch 10 to 25, so switching branches
    /// never gives a number to a different element.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (IsLoading)
        {
            builder.OpenElement(0, "header");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "header-container");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "brand");
            builder.OpenElement(5, "a");
            builder.AddAttribute(6, "class", "brand-logo");
            // In the loading header the click handler sits on the logo anchor, while the main
            // header puts it on the whole brand div.
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoIndex));
            builder.CloseElement();
            builder.AddMarkupContent(8, "<span class=\"brand-name\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenComponent<LoadingPage>(9);
            builder.CloseComponent();
            return;
        }
        builder.OpenElement(10, "header");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "header-container");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "brand");
        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoIndex));
        builder.AddMarkupContent(16, "<div class=\"brand-logo\"></div><span class=\"brand-name\"></span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(17, "main");
        builder.AddMarkupContent(18, "<section class=\"order-resume\"><div class=\"order-code-alert\"><p><strong>Pago cancelado</strong></p></div></section>");
        builder.OpenElement(19, "section");
        builder.AddAttribute(20, "class", "order-resume");
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "order-code-alert");
        builder.OpenElement(23, "button");
        // The Reintentar button runs GoIndex, the same navigation as the brand header, rather than
        // repeating a payment request itself.
        builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoIndex));
        builder.AddContent(25, "Reintentar");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        client = HttpClientHelper.GetClient();
    }
    protected override void OnParametersSet()
    {
        // The null-conditional calls do nothing when no token source exists. Clearing the field
        // afterwards keeps a later call here or in Dispose from touching a source that is already
        // disposed.
        pollingCancellationToken?.Cancel();
        pollingCancellationToken?.Dispose();
        pollingCancellationToken = null;
    }
    
    public void GoIndex()
    {
        // forceLoad false keeps the navigation inside the running app, and replace false adds a
        // new history entry. With OrderGuid abc, the target is /cancelpay/abc.
        NavigationManager.NavigateTo($"/cancelpay/{OrderGuid}", false,false);
    }

    private CancellationTokenSource? pollingCancellationToken;
    private PersistingComponentStateSubscription persistingSubscription;

    public void Dispose()
    {
        // This is the same teardown as OnParametersSet, followed by releasing the persistence
        // subscription.
        pollingCancellationToken?.Cancel();
        pollingCancellationToken?.Dispose();
        pollingCancellationToken = null;
        persistingSubscription.Dispose();
    }

}
