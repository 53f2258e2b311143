/*
 * Renders a heading at /TestAuthorization followed by an AuthorizeView, which greets the signed-in
 * user by identity name when authorization succeeds and otherwise shows a message saying the user
 * is not signed in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace PeltaLin.Client.Pages
{
    [Route("/TestAuthorization")]
    public class TestAuthorization : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>TestAuthorization</h3>\r\n\r\n");
            builder.OpenComponent<AuthorizeView>(1);
            // The Authorized fragment receives the current AuthenticationState and reads the
            // greeting name from context.User.Identity.Name.
            builder.AddAttribute(2, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(3, "h1");
                content.AddContent(4, "Hello, ");
                content.AddContent(5, context.User.Identity.Name);
                content.AddContent(6, "!");
                content.CloseElement();
                content.AddMarkupContent(7, "\r\n        ");
                content.AddMarkupContent(8, "<p>You can only see this content if you're authorized.</p>");
            }));
            // This fragment is shown instead when the user is not authorized, and it renders only
            // fixed markup.
            builder.AddAttribute(9, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.AddMarkupContent(10, "<h1>Authentication Failure!</h1>\r\n        ");
                content.AddMarkupContent(11, "<p>You're not signed in.</p>");
            }));
            builder.CloseComponent();
        }
    }
}
