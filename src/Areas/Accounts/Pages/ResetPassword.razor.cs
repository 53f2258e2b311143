/*
 * Renders a password-reset page as a hand-built Blazor render tree. On initialization it copies
 * the token and email from the current URL's query string into the model. Rendering then shows an
 * access-denied heading unless both values are present, and otherwise an EditForm whose body comes
 * from BuildResetForm. A valid submit runs HandleResetPassword, which sends the model to the
 * injected auth service. On success it navigates to /login; otherwise it stores the returned
 * error, which the next render shows below the content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using TaltaZa.Client.Areas.Accounts;
using PeltaLin.UserIdentity;
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace PeltaLin.Client.Areas.Accounts.Pages
{
    [Route("/ResetPassword/")]
    public class ResetPassword : ComponentBase
    {

        #region Injections

        [Inject]
        private HttpClient Http { get; set; } = default!;
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        private IAuthService AuthService { get; set; } = default!;

        #endregion

        #region Variables
        /// <summary>
        /// The form bindings, the query-string setup and the submit call all use this one instance,
        /// so edits made in the form reach the service request.
        /// </summary>
        private ShopResetPasswordModel resetPasswordModel = new ShopResetPasswordModel();

        /// <summary>
        /// Copied from the "token" query value; when it is null or empty, the page shows the
        /// access-denied heading instead of the form.
        /// </summary>
        public string token = "";
        /// <summary>
        /// Rendered as a paragraph whenever it is not empty; it is set only from a failed reset
        /// result and never cleared here.
        /// </summary>
        string? Error = "";
        private bool loading;

        [Parameter]
        public string mail { get; set; } = "";
        #endregion

        #region Rendering

        /// <summary>
        /// Sequence numbers are tied to source positions, so the renderer can match frames across
        /// renders; each branch therefore uses its own numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "center");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "login-form column-gap");

            if (string.IsNullOrEmpty(resetPasswordModel.Email) || string.IsNullOrEmpty(token))
            {
                builder.AddMarkupContent(4, "<h2>Acceso denegado</h2>");
            }
            else
            {
                builder.AddMarkupContent(5, "<h2>Introduce una nueva contraseña</h2>\n");
                builder.OpenComponent<EditForm>(6);
                builder.AddAttribute(7, "class", "column-gap");
                builder.AddAttribute(8, "Model", resetPasswordModel);
                builder.AddAttribute(9, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleResetPassword));
                // The EditContext argument is ignored; the form body is always built by the same
                // method on this component.
                builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(context => BuildResetForm));
                builder.CloseComponent();
            }

            if (!string.IsNullOrEmpty(Error))
            {
                builder.OpenElement(11, "p");
                builder.AddContent(12, Error);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// DataAnnotationsValidator checks the model's attributes, so OnValidSubmit fires only when
        /// they pass, and ValidationSummary lists any failures.
        /// </summary>
        private void BuildResetForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\n");
            builder.OpenComponent<ValidationSummary>(2);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n<label>Nueva contraseña:</label>\n");

            builder.OpenComponent<InputText>(4);
            builder.AddAttribute(5, "type", "password");
            builder.AddAttribute(6, "Value", resetPasswordModel.Password);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => resetPasswordModel.Password = value));
            // ValueExpression lets InputText find the field for validation messages, so it must
            // name the same property that Value and ValueChanged use.
            builder.AddAttribute(8, "ValueExpression", (Expression<Func<string>>)(() => resetPasswordModel.Password));
            builder.CloseComponent();

            builder.AddMarkupContent(9, "\n\n<label>Confirmar nueva contraseña:</label>\n");

            builder.OpenComponent<InputText>(10);
            builder.AddAttribute(11, "type", "password");
            builder.AddAttribute(12, "Value", resetPasswordModel.ConfirmPassword);
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => resetPasswordModel.ConfirmPassword = value));
            builder.AddAttribute(14, "ValueExpression", (Expression<Func<string>>)(() => resetPasswordModel.ConfirmPassword));
            builder.CloseComponent();

            builder.AddMarkupContent(15, "\n\n<button class=\"login-button\" type=\"submit\">Cambiar contraseña</button>");
        }

        #endregion

        #region Public Methods

        protected override async Task OnInitializedAsync()
        {
            var uri = new UriBuilder(NavigationManager.Uri);
            var query = HttpUtility.ParseQueryString(uri.Query);

            // ParseQueryString returns URL-decoded values and null for a missing key.
            token = query["token"];
            resetPasswordModel.Token = token;
            resetPasswordModel.Email = query["email"];
        }


        private async Task HandleResetPassword()
        {
            // Every submit waits three seconds before the request; loading blocks a second submit
            // meanwhile.
            if (loading)
                return;
            loading = true;
            await Task.Delay(3000);
            ShopRegisterResult result = await AuthService.ResetPassword(resetPasswordModel);
            // The flag is cleared before the result is checked, so after a failure the user can
            // submit again.
            loading = false;

            if (result.Successful)
            {
                NavigationManager.NavigateTo("/login");
            }
            else
            {
                Error = result.Error;
            }
        }


        #endregion

    }
}
