/*
 * Renders the site footer with one icon link for each social or web address that is present, a
 * rule, and three clickable labels for the legal texts. Three public flags choose which legal
 * modal is mounted after the footer. Each label handler sets its flag and then calls the page's
 * "showModal" JavaScript function. The Close callback of each modal clears the same flag and calls
 * "hideModal". Because the handlers run as event callbacks, Blazor re-renders after them, which
 * mounts or removes the matching modal component.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PeltaLin.Shared.View;

namespace PeltaLin.Client.Shared;

public class FooterSection : ComponentBase
{
    [Inject]
    private IJSRuntime JS { get; set; }

    /// <summary>
    /// Must be set before the first render: BuildRenderTree reads its properties without a null
    /// check.
    /// </summary>
    [Parameter]
    public SocialMediaUrlsView socialMediaUrlsView { get; set; }
    /// <summary>
    /// The three flags are independent, and each one adds its modal after the footer. Changing them
    /// from outside takes effect only at the next render.
    /// </summary>
    public bool ShowPrivacyPolitics = false;
    public bool ShowTermsConditions = false;
    public bool ShowCookiesPolicy = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "footer");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "foter-centered");

        // Each link renders only when its address is neither null nor empty. An address of only
        // spaces still counts as present. The anchors have no text, so the icon comes from the
        // social CSS classes.
        if (this.socialMediaUrlsView.InstagramUrl != null && this.socialMediaUrlsView.InstagramUrl != "")
        {
            // Each optional link has its own fixed sequence numbers, so render diffing matches the
            // elements correctly whether or not the earlier links are present.
            builder.OpenElement(3, "a");
            builder.AddAttribute(4, "class", "social instagram");
            builder.AddAttribute(5, "target", "_blank");
            builder.AddAttribute(6, "href", this.socialMediaUrlsView.InstagramUrl);
            builder.CloseElement();
        }
        if (this.socialMediaUrlsView.FaceBoookUrl != null && this.socialMediaUrlsView.FaceBoookUrl != "")
        {
            builder.OpenElement(7, "a");
            builder.AddAttribute(8, "class", "social facebook");
            builder.AddAttribute(9, "target", "_blank");
            builder.AddAttribute(10, "href", this.socialMediaUrlsView.FaceBoookUrl);
            builder.CloseElement();
        }
        if (this.socialMediaUrlsView.TwitterUrl != null && this.socialMediaUrlsView.TwitterUrl != "")
        {
            builder.OpenElement(11, "a");
            builder.AddAttribute(12, "class", "social twitter");
            builder.AddAttribute(13, "target", "_blank");
            builder.AddAttribute(14, "href", this.socialMediaUrlsView.TwitterUrl);
            builder.CloseElement();
        }
        if (this.socialMediaUrlsView.TripadvisorUrl != null && this.socialMediaUrlsView.TripadvisorUrl != "")
        {
            builder.OpenElement(15, "a");
            builder.AddAttribute(16, "class", "social tripadvisor");
            builder.AddAttribute(17, "target", "_blank");
            builder.AddAttribute(18, "href", this.socialMediaUrlsView.TripadvisorUrl);
            builder.CloseElement();
        }
        if (this.socialMediaUrlsView.WebUrl != null && this.socialMediaUrlsView.WebUrl != "")
        {
            builder.OpenElement(19, "a");
            builder.AddAttribute(20, "class", "social web");
            builder.AddAttribute(21, "target", "_blank");
            builder.AddAttribute(22, "href", this.socialMediaUrlsView.WebUrl);
            builder.CloseElement();
        }
        if (this.socialMediaUrlsView.GoogleMaps != null && this.socialMediaUrlsView.GoogleMaps != "")
        {
            builder.OpenElement(23, "a");
            builder.AddAttribute(24, "class", "social maps");
            builder.AddAttribute(25, "target", "_blank");
            builder.AddAttribute(26, "href", this.socialMediaUrlsView.GoogleMaps);
            builder.CloseElement();
        }

        // The line break and indentation are emitted as part of the markup after the rule.
        builder.AddMarkupContent(27, "<hr>\r\n        ");

        builder.OpenElement(28, "span");
        builder.AddAttribute(29, "style", "cursor: pointer;");
        // On screen the order is terms, privacy, cookies; each label calls the open handler for
        // its own modal.
        builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenTermsConditions));
        builder.AddContent(31, "Términos y condiciones");
        builder.CloseElement();
        builder.AddContent(32, " - ");
        builder.OpenElement(33, "span");
        builder.AddAttribute(34, "style", "cursor: pointer;");
        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenPrivacyPolitics));
        builder.AddContent(36, "Política de privacidad");
        builder.CloseElement();
        builder.AddContent(37, " - ");
        builder.OpenElement(38, "span");
        builder.AddAttribute(39, "style", "cursor: pointer;");
        builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenCookiesPolicy));
        builder.AddContent(41, "Política de cookies");
        builder.CloseElement();

        // The first close ends the centered div and the second ends the footer, so the modals are
        // rendered as siblings after the footer.
        builder.CloseElement();
        builder.CloseElement();

        if (ShowPrivacyPolitics)
        {
            builder.OpenComponent<PrivatePolicy>(42);
            // The close callback takes no arguments, so the untyped Create overload is enough.
            builder.AddAttribute(43, "Close", EventCallback.Factory.Create(this, ClosePrivacyPolitics));
            builder.CloseComponent();
        }
        if (ShowTermsConditions)
        {
            builder.OpenComponent<TermsAndConditions>(44);
            builder.AddAttribute(45, "Close", EventCallback.Factory.Create(this, CloseTermsConditions));
            builder.CloseComponent();
        }
        if (ShowCookiesPolicy)
        {
            builder.OpenComponent<CookiesPolicy>(46);
            builder.AddAttribute(47, "Close", EventCallback.Factory.Create(this, CloseCookiesPolicy));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// The flag is set before the JavaScript await. When the handler yields, Blazor can already
    /// re-render with the modal included, while showModal is still running.
    /// </summary>
    private async Task OpenPrivacyPolitics()
    {
        ShowPrivacyPolitics = true;
        await this.JS.InvokeVoidAsync("showModal");
    }
    /// <summary>
    /// Same pattern as opening: the flag is cleared first, then the page is told to hide the modal.
    /// </summary>
    private async Task ClosePrivacyPolitics()
    {
        ShowPrivacyPolitics = false;
        await this.JS.InvokeVoidAsync("hideModal");
    }

    private async Task OpenTermsConditions()
    {
        ShowTermsConditions = true;
        await this.JS.InvokeVoidAsync("showModal");
    }

    private async Task CloseTermsConditions()
    {
        ShowTermsConditions = false;
        await this.JS.InvokeVoidAsync("hideModal");
    }

    private async Task OpenCookiesPolicy()
    {
        ShowCookiesPolicy = true;
        await this.JS.InvokeVoidAsync("showModal");
    }

    private async Task CloseCookiesPolicy()
    {
        ShowCookiesPolicy = false;
        await this.JS.InvokeVoidAsync("hideModal");
    }
}
