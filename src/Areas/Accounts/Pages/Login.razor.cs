/*
 * Builds the sign-in page directly with a render tree builder: an edit form bound to one login
 * model, a forgotten-password button outside that form, and paragraphs for an error or a notice. A
 * valid submit sends the model to the auth service and moves to the root page on success, while
 * the button reuses the form's e-mail to ask for a reset link; each handler sets Error or Message
 * for the next render.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using PeltaLin.UserIdentity;
using TaltaZa.Client.Areas.Accounts;

namespace PeltaLin.Client.Areas.Accounts.Pages
{
    /// <summary>
    /// Sign-in with e-mail and password; a signed-in customer goes on to the shop. A forgotten
    /// password asks for a reset link to the e-mail typed in.
    /// </summary>
    [Route("/login")]
    public class Login : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        private IAuthService AuthService { get; set; } = default!;

        /// <summary>
        /// Kept for the page's life and shared by the form, both inputs and both handlers, so the
        /// reset request sends whatever e-mail the form currently holds.
        /// </summary>
        private readonly ShopLoginModel loginModel = new ShopLoginModel();
        private string Error;
        private string Message;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position so that render diffs match elements
            // across renders; the two optional paragraphs keep their own numbers whether they
            // appear or not.
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "center");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "login-form column-gap");
            builder.AddMarkupContent(4, "<h2>Iniciar sesión</h2>\n");
            builder.OpenComponent<EditForm>(5);
            builder.AddAttribute(6, "class", "column-gap");
            builder.AddAttribute(7, "Model", loginModel);
            builder.AddAttribute(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleLogin));
            // The form's edit context is ignored and the fragment is BuildLoginForm, whose
            // sequence numbers restart from zero in its own builder.
            builder.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => BuildLoginForm));
            builder.CloseComponent();

            // This button is outside the EditForm, so a click neither submits nor validates the
            // form; HandleForgotPassword checks the e-mail itself.
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "class", "link-button");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create(this, HandleForgotPassword));
            builder.AddContent(13, "¿Has olvidado tu contraseña?");
            builder.CloseElement();

            if (!string.IsNullOrEmpty(Error))
            {
                builder.OpenElement(14, "p");
                builder.AddAttribute(15, "class", "text-danger");
                builder.AddContent(16, Error);
                builder.CloseElement();
            }
            if (!string.IsNullOrEmpty(Message))
            {
                builder.OpenElement(17, "p");
                builder.AddContent(18, Message);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildLoginForm(RenderTreeBuilder builder)
        {
            // The validator applies the model's data annotations and the summary lists any
            // failures; OnValidSubmit runs only when none remain.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n<label>Correo electrónico:</label>\n");

            builder.OpenComponent<InputText>(3);
            builder.AddAttribute(4, "type", "email");
            builder.AddAttribute(5, "Value", loginModel.Email);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => loginModel.Email = value));
            // InputText needs this expression to know which field it edits, which ties its
            // validation messages to loginModel.Email.
            builder.AddAttribute(7, "ValueExpression", (Expression<Func<string>>)(() => loginModel.Email));
            builder.CloseComponent();

            builder.AddMarkupContent(8, "\n\n<label>Contraseña:</label>\n");

            builder.OpenComponent<InputText>(9);
            builder.AddAttribute(10, "type", "password");
            builder.AddAttribute(11, "Value", loginModel.Password);
            builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => loginModel.Password = value));
            builder.AddAttribute(13, "ValueExpression", (Expression<Func<string>>)(() => loginModel.Password));
            builder.CloseComponent();

            builder.AddMarkupContent(14, "\n\n<button class=\"login-button\" type=\"submit\">Iniciar sesión</button>");
        }

        /// <summary>
        /// Clears any notice first. On success it leaves for the root page; on failure it shows the
        /// service's error, which appears once the handler completes and the component re-renders.
        /// </summary>
        private async Task HandleLogin()
        {
            Message = null;
            var result = await AuthService.Login(loginModel);
            if (result.Successful)
                NavigationManager.NavigateTo("/");
            else
                Error = result.Error;
        }

        private async Task HandleForgotPassword()
        {
            // Both are cleared first, so after this handler at most one of them is set.
            Error = Message = null;
            if (string.IsNullOrWhiteSpace(loginModel.Email))
            {
                Error = "Introduce tu correo electrónico para recibir el enlace";
                return;
            }
            var result = await AuthService.ForgotPassword(new ShopForgotPasswordModel { Email = loginModel.Email });
            if (result.Successful)
                Message = "Te hemos enviado un enlace para cambiar la contraseña";
            else
                Error = result.Error;
        }
    }
}
