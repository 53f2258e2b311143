/*
 * Shows a modal with a fixed Spanish cookies policy rendered as raw markup, plus a close button
 * that invokes the parent's Close callback. The component keeps no open or closed state of its
 * own, and its wrapper and modal carry "active" classes from the moment they are mounted. The
 * parent controls visibility: FooterSection mounts it only while its cookies flag is set, and
 * clears that flag in the callback it passes as Close. Element ids and class names are fixed
 * strings, so the page CSS and scripts must use the same names for the modal to appear and be
 * styled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PeltaLin.Client.Helper;

namespace PeltaLin.Client.Shared;

public class CookiesPolicy : ComponentBase
{
    /// <summary>
    /// Passed to AddMarkupContent, so the tags become live HTML rather than escaped text. Any edit
    /// has to stay well-formed HTML, or the surrounding modal elements may be closed wrongly.
    /// </summary>
    private const string PolicyMarkup = @"
            <h1>COOKIES</h1>
            <p>&nbsp;</p>
            <h2>¿QUÉ SON LAS COOKIES?</h2>
            <p>&nbsp;</p>
            <p>Una cookie es un fichero que se descarga en su ordenador al acceder a determinadas páginas web. Las cookies permiten a una página web, entre otras cosas, almacenar y recuperar información sobre hábitos de navegación de un usuario o de su equipo y, dependiendo de la información que contengan y de la forma que utilice su equipo, pueden utilizarse para reconocer al usuario.</p>
            <p>&nbsp;</p>
            <h2>¿Para qué utiliza las cookies esta página web y cuáles son?</h2>
            <p>&nbsp;</p>
            <p>Esta página web utiliza las cookies para una serie de finalidades, incluidas:</p>
            <p>Análisis: son aquellas cookies que bien, tratadas por nosotros o por terceros, nos permiten cuantificar el número de usuarios y así realizar la medición y análisis estadístico de la utilización que hacen los usuarios del servicio. Para ello se analiza su navegación en nuestra página web con el fin de mejorar la experiencia del usuario.</p>
            <p>El detalle de las cookies utilizadas en esta página web es el siguiente:</p>
            <p>&nbsp;</p>
            <h2>Estrictamente necesarias:&nbsp;</h2>
            <p>&nbsp;</p>
            <ul><li>Información:&nbsp;</li></ul>
            <p>&nbsp;</p>
            <p>Sesión, registro, datos del carrito de compra, datos para distinguir los servicios gratuitos de los servicios de pago</p>
            <p>&nbsp;</p>
            <ul><li>Propósito:&nbsp;</li></ul>
            <p>&nbsp;</p>
            <p>Gestión del registro Prestar servicios de la sociedad de la información solicitados por el usuario y conforme a los términos y condiciones aplicables</p>
            <p>&nbsp;</p>
            <p>Analíticas</p>
            <p>&nbsp;</p>
            <ul><li>
                    Google:&nbsp;
                    <ul><li>Información: Número de visitas, páginas o secciones visitadas, tiempo de navegación, detalles sobre los navegadores usados</li>
                        <li>Propósito: Informes estadísticos sobre como los usuarios encuentran la página web, cómo la utilizan y si esta funciona correctamente. Crear informes sobre patrones generales de visitas al sitio web</li></ul></li></ul>
            <p>&nbsp;</p>
            <p>Nota: Las cookies de tipo 'Propias' son utilizadas sólo por el propietario de esta web y las cookies 'De terceros' son utilizadas, por el prestador del servicio que está&nbsp;detallado en el cuadro anterior.</p>
            <p>&nbsp;</p>
            <h2>¿Cómo puedo desactivar o eliminar estas cookies?</h2>
            <p>&nbsp;</p>
            <p>Puede usted permitir, bloquear o eliminar las cookies instaladas en su equipo mediante la configuración de las opciones del navegador instalado en su ordenador:</p>
            <p>&nbsp;</p>
            <p>Complemento de inhabilitación para navegadores de Google Analytics</p>
            <p>&nbsp;</p>
            <p>Si desea rechazar las cookies analíticas de Google Analytics en todos los navegadores, de forma que no se envíe información suya a Google Analytics, puede descargar un complemento que realiza esta función desde este enlace: https://tools.google.com/dlpage/gaoptout.</p>";

    [Inject]
    private HttpClientHelper HttpClientHelper { get; set; }

    /// <summary>
    /// The only way to dismiss the modal. If no callback is bound, a click on the close button
    /// changes nothing, because this component never hides itself.
    /// </summary>
    [Parameter]
    public EventCallback Close { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The "active" classes are fixed, so the modal is visible whenever the component is in the
        // tree.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "modal-wrapper");
        builder.AddAttribute(2, "class", "active");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "choose-service");
        builder.AddAttribute(5, "class", "modal active");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "modal-body");
        // Inline style overrides the modal body's text alignment, line height and font size for
        // the long policy text.
        builder.AddAttribute(8, "style", "text-align: left; line-height: normal; font-size: smaller;");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "close-button");
        // The click goes to the Close callback. Close takes no arguments, so the mouse event data
        // is dropped.
        builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        // The close button has no content; its look comes entirely from the close-button class.
        builder.CloseElement();

        // The policy comes after the close button, inside the modal body, so the button sits above
        // the text.
        builder.AddMarkupContent(12, PolicyMarkup);

        // These three closes match the body, modal and wrapper opened above, in reverse order of
        // opening.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
