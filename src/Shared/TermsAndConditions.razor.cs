/*
 * Renders a modal of legal terms in Spanish, picking between a notice filled with one restaurant's
 * fiscal details and a fixed platform text. OnInitializedAsync fetches two boolean settings and,
 * only when either is true, the fiscal record into fiscalInfo. BuildRenderTree tests the same two
 * flags on every render to choose BuildRestaurantTerms or BuildPlatformTerms. The restaurant
 * notice interleaves static markup with fiscalInfo values written as encoded text, while the
 * platform text is a static array of prebuilt paragraphs, each emitted as one markup frame. Both
 * sit inside a fixed shell of three nested divs plus a close element that forwards clicks to the
 * parent's Close callback, and all frames are built by hand with explicit sequence numbers, so any
 * edit must keep numbers unique and elements balanced.
 */
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using System.Net.Http.Json;
using System.Xml.Serialization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace PeltaLin.Client.Shared
{
    public partial class TermsAndConditions : ComponentBase
    {
        /// <summary>
        /// Supplied by the parent and invoked when the close element is clicked. Nothing in this
        /// component hides or removes the modal itself, so closing depends entirely on what the
        /// parent does inside the callback. If the parent binds nothing, the default EventCallback
        /// holds no delegate and a click on the close element has no effect.
        /// </summary>
        [Parameter]
        public EventCallback Close { get; set; }
        
        /// <summary>
        /// Starts as an empty instance so the field is never null, including on renders that happen
        /// before the fiscal request finishes or when it is never sent. OnInitializedAsync replaces
        /// it only on the restaurant path. BuildRestaurantTerms reads its properties directly
        /// without any null check on the object, relying on this invariant.
        /// </summary>
        public FiscalInfoView fiscalInfo = new FiscalInfoView();
        
        /// <summary>
        /// Assigned once in OnInitializedAsync from the injected helper and used only for the three
        /// requests made there; rendering never reads it.
        /// </summary>
        private HttpClient http { get; set; }
        
        /// <summary>
        /// Filled by dependency injection when the component is created, so it is already set by
        /// the time OnInitializedAsync runs. The component uses it for one thing only: obtaining
        /// the HttpClient that makes the settings and fiscal requests.
        /// </summary>
        [Inject] private HttpClientHelper HttpClientHelper { get; set; }

        /// <summary>
        /// Default false until the first request completes. Together with ShowRestaurantData it
        /// decides two things: whether fiscal data is fetched during initialization and which terms
        /// text BuildRenderTree emits.
        /// </summary>
        public bool IsRedsys;
        /// <summary>
        /// Second half of the branch condition. When both flags are false the fixed platform text
        /// is rendered and no fiscal data is requested at all, so fiscalInfo stays the empty
        /// instance.
        /// </summary>
        public bool ShowRestaurantData;
        /// <summary>
        /// Loads the settings in a fixed order: the two flags one after the other, then the fiscal
        /// record only if either flag is true. Each await finishes before the next request starts,
        /// so the requests never overlap. A non-success status from any endpoint makes
        /// GetFromJsonAsync throw; nothing here catches it, so any assignment after the failing
        /// call is skipped while values already assigned keep what they received.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // The request paths below are relative, so they resolve only if the returned client
            // has a BaseAddress; HttpClient throws for a relative URI when none is set.
            http = HttpClientHelper.GetClient();
            // The response body is deserialized straight into a bool, so the endpoint has to
            // answer with a JSON boolean. The second flag is requested only after this value has
            // been stored.
            IsRedsys = await http.GetFromJsonAsync<bool>("RestaurantConfig/GetResysEnable");
            // Requested even when IsRedsys is already true, so after a successful initialization
            // both fields reflect the server rather than one being left at its default.
            ShowRestaurantData = await http.GetFromJsonAsync<bool>("RestaurantConfig/GetShowRestaurantData");
            // Same condition as the branch test in BuildRenderTree, so after initialization fiscal
            // data has been fetched whenever the restaurant text is shown, and is never fetched
            // when the platform text is shown.
            if (IsRedsys || ShowRestaurantData)
            {
                // Only this branch replaces the empty FiscalInfoView created at declaration; a JSON
                // null keeps an empty one.
                var fiscalInfoResult = await http.GetFromJsonAsync<FiscalInfoView>("Restaurant/GetFiscalInformation");
                // Either operand of ?? is non-null, which keeps the invariant that
                // BuildRestaurantTerms can dereference fiscalInfo directly. Individual properties
                // of a fallback instance still hold whatever defaults FiscalInfoView gives them.
                fiscalInfo = fiscalInfoResult ?? new FiscalInfoView();
            }
        }

        /// <summary>
        /// Inline CSS for the headings of the platform text; the 24pt top margin is larger than the
        /// 12pt of BodyStyle, which separates a heading from the clause before it. The font family
        /// is wrapped in double quotes, which is why every style string is placed inside a
        /// single-quoted style attribute.
        /// </summary>
        private const string TitleStyle = "margin-top:24.0pt;margin-right:0cm;margin-bottom:0cm;margin-left:0cm;line-height:normal;font-size:15px;font-family:\"Calibri\",sans-serif;text-align:justify;background:white;";
        /// <summary>
        /// Used for paragraphs that hold only a non-breaking space; the 8pt bottom margin and 107%
        /// line height make each such paragraph a fixed vertical gap.
        /// </summary>
        private const string SpacerStyle = "margin-top:0cm;margin-right:0cm;margin-bottom:8.0pt;margin-left:0cm;line-height:107%;font-size:15px;font-family:\"Calibri\",sans-serif;text-align:justify;";
        /// <summary>
        /// Same spacing values as SpacerStyle but without text-align:justify. It is used by a
        /// single entry, the section 17 heading, which is built inline without the gray span that
        /// Paragraph adds.
        /// </summary>
        private const string PlainStyle = "margin-top:0cm;margin-right:0cm;margin-bottom:8.0pt;margin-left:0cm;line-height:107%;font-size:15px;font-family:\"Calibri\",sans-serif;";
        /// <summary>
        /// Default style for clause headings and body clauses of the platform text: 12pt top
        /// margin, no bottom margin, justified text on a white background.
        /// </summary>
        private const string BodyStyle = "margin-top:12.0pt;margin-right:0cm;margin-bottom:0cm;margin-left:0cm;line-height:normal;font-size:15px;font-family:\"Calibri\",sans-serif;text-align:justify;background:white;";
        /// <summary>
        /// Const concatenation is evaluated at compile time. Because BodyStyle ends in a semicolon,
        /// appending yields valid CSS ending in background:white;border:none; and that extra
        /// declaration is the only difference from BodyStyle.
        /// </summary>
        private const string BodyBorderStyle = BodyStyle + "border:none;";
        /// <summary>
        /// Identical to BodyStyle except for a 12pt left margin, used for numbered sub-items such
        /// as 3.1.1 so they sit indented under their parent clause.
        /// </summary>
        private const string IndentStyle = "margin-top:12.0pt;margin-right:0cm;margin-bottom:0cm;margin-left:12.0pt;line-height:normal;font-size:15px;font-family:\"Calibri\",sans-serif;text-align:justify;background:white;";
        /// <summary>
        /// Indented counterpart of BodyBorderStyle, built the same way by appending border:none; to
        /// IndentStyle, whose trailing semicolon keeps the result valid.
        /// </summary>
        private const string IndentBorderStyle = IndentStyle + "border:none;";

        /// <summary>
        /// Wraps text in a paragraph with the given inline style and a gray span. The text is
        /// inserted verbatim, not HTML-encoded, so entities such as &amp;aacute; and tags such as
        /// anchors or &lt;br&gt; inside the argument become real markup. For example
        /// Paragraph(BodyStyle, "2. X") yields a p whose single-quoted style attribute holds
        /// BodyStyle and whose span contains 2. X.
        /// </summary>
        private static string Paragraph(string style, string text)
        {
            // The style attribute is single-quoted because the style constants contain double
            // quotes around the font name; a double-quoted attribute would end at the first of
            // them. The span's attribute uses escaped double quotes, which cannot clash because it
            // holds no quotes of its own.
            return $"<p style='{style}'><span style=\"color:#404040;\">{text}</span></p>";
        }

        /// <summary>
        /// Built once when the type is initialized and shared by every instance, so the Paragraph
        /// calls and the interpolations run a single time. Each entry is one complete paragraph
        /// element, and array order is the order on screen. Most entries come from Paragraph. The
        /// heading, clause 1.2 and the section 17 heading are written inline because their markup
        /// differs: a strong wrapper, a period placed after the span, or no span at all. Each entry
        /// becomes its own markup block, so a tag opened in one entry cannot be closed by another.
        /// </summary>
        private static readonly string[] PlatformTerms =
        {
            $"<p style='{TitleStyle}'><strong><span style=\"color:#404040;\">CONDICIONES DE USO DE LA APLICACI&Oacute;N WEB DE SolroRo Systems S.L (&quot;SOLRORO&quot;)</span></strong></p>",
            Paragraph(SpacerStyle, "&nbsp;"),
            Paragraph(BodyStyle, "AVISO LEGAL IMPORTANTE"),
            Paragraph(BodyBorderStyle, "Esta p&aacute;gina (conjuntamente con nuestra <a href=\"https://solroro.example/politica-privacidad\"><span style=\"color:#404040;\">Pol&iacute;tica de Privacidad</span></a> y <a href=\"https://solroro.example/politica-de-cookies\"><span style=\"color:#404040;\">Pol&iacute;tica de Cookies</span></a>) recoge los t&eacute;rminos y condiciones (&quot;T&eacute;rminos y condiciones de la Web&quot;) en virtud de los cu&aacute;les SolroRo Systems S.L (en lo sucesivo &quot;SOLRORO&quot;) le proporciona sus servicios a trav&eacute;s de la p&aacute;gina web actual a trav&eacute;s de la cual podr&aacute; acceder a la web o a nuestros servicios (en lo sucesivo denominados conjuntamente &quot;Web&quot;). Por favor, lea atentamente estos t&eacute;rminos y condiciones antes de realizar un pedido en nuestra p&aacute;gina Web, dado que la compra de cualquier producto ofrecido en la Web estar&aacute; sujeto a estos t&eacute;rminos y condiciones. Debe entender, que mediante la realizaci&oacute;n de un pedido v&iacute;a Web (ahora o en el futuro), acepta someterse a los presentes t&eacute;rminos y condiciones. El uso de la Web actual se encuentra igualmente sujeto a estos T&eacute;rminos y Condiciones."),
            Paragraph(BodyBorderStyle, "Nos reservamos el derecho a modificar los presentes T&eacute;rminos y Condiciones. La &uacute;ltima actualizaci&oacute;n de los presentes t&eacute;rminos y condiciones tuvo lugar en la fecha en la parte superior de esta p&aacute;gina."),
            Paragraph(BodyBorderStyle, "Le recomendamos que se imprima una copia de estos T&eacute;rminos y condiciones para futuras referencias."),
            Paragraph(BodyBorderStyle, "El uso de su informaci&oacute;n personal facilitada a trav&eacute;s de la Web se regir&aacute; por nuestra&nbsp;Pol&iacute;tica de Privacidad."),
            Paragraph(BodyBorderStyle, "Para evitar cualquier duda, por favor tenga en cuenta que cualquier referencia al t&eacute;rmino &quot;Web&quot; en los presentes T&eacute;rminos y Condiciones, incluye cualquier versi&oacute;n actual o futura de la p&aacute;gina Web a trav&eacute;s de la cual Ud. puede acceder a nuestra p&aacute;gina web o servicios. Esta p&aacute;gina web es una herramienta proporcionada por SOLRORO al restaurante, quien se encarga de explotarla bajo su propia marca y responsabilidad.&nbsp;"),
            Paragraph(SpacerStyle, "&nbsp;"),
            Paragraph(TitleStyle, "I. T&Eacute;RMINOS Y CONDICIONES DE USO Y VENTA"),
            Paragraph(BodyStyle, "1. INTRODUCCI&Oacute;N Y NUESTRA FUNCI&Oacute;N"),
            Paragraph(BodyStyle, "1.1. Datos de la compa&ntilde;&iacute;a: SOLRORO es una sociedad inscrita en el Registro Mercantil de Murcia y con domicilio social en Calle Ejemplo 1, 30000, Murcia"),
            $"<p style='{BodyStyle}'><span style=\"color:#404040;\">1.2. CIF: El N&uacute;mero de Identificaci&oacute;n Fiscal de SOLRORO es B00000000</span>.</p>",
            Paragraph(BodyStyle, "1.3. Servicio: Le ofrecemos un servicio mediante el cual Ud. podr&aacute; realizar pedidos (&quot;Pedidos&quot;) de comida u otros (&quot;Productos&quot;) a los restaurantes u otros establecimientos (&quot;Restaurantes&quot;) que ofrecen el servicio de comida a domicilio, para recoger o para tomar en el propio restaurante.&nbsp;El contrato vinculante para la adquisici&oacute;n y compra de Productos es entre usted y el Restaurante en el que se realice su Pedido. SOLRORO, en todos los casos, concluir&aacute; la venta de los Productos en nombre de, y como agente comercial de los Restaurantes exclusivamente."),
            Paragraph(BodyStyle, "2. ACCESO Y CONDICIONES DE LA P&Aacute;GINA WEB"),
            Paragraph(BodyStyle, "2.1. Acceso a la Web: La mayor&iacute;a de las &aacute;reas de esta P&aacute;gina Web est&aacute;n abiertas a todo el mundo y se podr&aacute;n visitar y acceder sin necesidad de realizar un pedido y/o registrar sus datos."),
            Paragraph(BodyStyle, "2.2. Aceptaci&oacute;n de las condiciones: Mediante el acceso a cualquier parte de esta P&aacute;gina Web, usted est&aacute; aceptando las Condiciones de la P&aacute;gina Web. Si Ud. no acepta los t&eacute;rminos y condiciones de esta P&aacute;gina, deber&aacute; abandonarla inmediatamente, y no podr&aacute; efectuar pedidos a trav&eacute;s de la misma."),
            Paragraph(BodyStyle, "2.3. Revisi&oacute;n de los t&eacute;rminos: SOLRORO podr&aacute; revisar las Condiciones de esta P&aacute;gina Web en cualquier momento, por lo que le rogamos verifique el contenido de estas condiciones con periodicidad, ya que Ud. estar&aacute; sujeto a los t&eacute;rminos y condiciones vigentes en el momento en el que realice un pedido con nosotros."),
            Paragraph(BodyStyle, "2.4. Responsabilidad: Ser&aacute; de su exclusiva responsabilidad, llevar a cabo todo cuanto resulte necesario para tener acceso a la P&aacute;gina Web, y asegurarse que todas las personas que accedan a la P&aacute;gina Web a trav&eacute;s de su perfil y/o de su conexi&oacute;n a Internet conozcan las Condiciones de esta P&aacute;gina Web, y las cumplan."),
            Paragraph(BodyStyle, "3. SU STATUS"),
            Paragraph(BodyStyle, "3.1. Capacidad y mayor&iacute;a de edad: Al realizar un pedido a trav&eacute;s de la p&aacute;gina Web, usted garantiza que:"),
            Paragraph(IndentStyle, "3.1.1. tiene la capacidad legal necesaria para celebrar contratos vinculantes; y"),
            Paragraph(IndentStyle, "3.1.2. no es menor de 18 a&ntilde;os."),
            Paragraph(BodyStyle, "3.2. Conoces y aceptas que si t&uacute;, o alguien para el que est&aacute;s pidiendo la comida, tiene una alergia o intolerancia alimentaria, contactar&aacute;s directamente con el restaurante para verificar que la comida que van a prepararte cumple con tus necesidades antes de hacer directamente el pedido con &eacute;l.&nbsp;"),
            Paragraph(BodyStyle, "3.3 El alcohol y los cigarrillos: Adem&aacute;s, usted reconoce y acepta que:"),
            Paragraph(IndentStyle, "3.3.1. De conformidad con lo dispuesto en la Ley 11/2010 de 17 de diciembre de prevenci&oacute;n del consumo de bebidas alcoh&oacute;licas en menores de edad, est&aacute; prohibido vender bebidas alcoh&oacute;licas a menores de 18 a&ntilde;os, o por mayores de 18 a&ntilde;os para menores de 18 a&ntilde;os;"),
            Paragraph(IndentStyle, "3.3.2. De conformidad con la ley 42/2010, de 30 de diciembre, y la ley 28/2005, de 26 de diciembre, de medidas sanitarias frente al tabaquismo y reguladora de la venta, el suministro, el consumo y la publicidad de los productos del tabaco, no est&aacute; permitida la venta de cigarrillos a menores de 18 a&ntilde;os;"),
            Paragraph(IndentStyle, "3.3.3. Los pedidos que contengan tanto alcohol como cigarrillos no pueden ser aceptados por personas menores de 18 a&ntilde;os."),
            Paragraph(BodyStyle, "4. C&Oacute;MO REALIZAR UN PEDIDO Y C&Oacute;MO SE PROCESA"),
            Paragraph(BodyStyle, "4.1. Recogida de su pedido: Una vez haya seleccionado los Productos que desea pedir del men&uacute; del restaurante elegido, podr&aacute; encargar su pedido haciendo clic en el bot&oacute;n de &quot;pedir&quot;, &quot;realizar mi pedido&quot; o &quot;similar&quot;. T&eacute;ngase en cuenta que es importante que revise la informaci&oacute;n que introduzca y corrija cualesquiera errores antes de hacer clic en el bot&oacute;n de &quot;pagar&quot; puesto que una vez que haga clic en esta entrada ya no podr&aacute;n corregirse errores."),
            Paragraph(BodyStyle, "4.2. Modificaci&oacute;n o cancelaci&oacute;n de su pedido: Una vez que usted haya realizado su pedido y se haya autorizado su pago no podr&aacute; cancelar su pedido ni podr&aacute; solicitar su reembolso. (para m&aacute;s detalles sobre la cancelaci&oacute;n de pedidos v&eacute;ase el apartado 4.4). Si desea modificar o cancelar su pedido, usted podr&aacute; ponerse en contacto con el restaurante con el fin de comunicarles los cambios solicitados. Sin embargo, no podemos garantizar que el restaurante vaya a estar de acuerdo con sus cambios, ya que pueden haber iniciado la preparaci&oacute;n de su pedido."),
            Paragraph(BodyStyle, "4.3. Autorizaci&oacute;n de pago: Cuando el pago realizado no resulte autorizado, su pedido no ser&aacute; procesado ni comunicado al restaurante."),
            Paragraph(BodyStyle, "4.4. Gesti&oacute;n del pedido y posibles rechazos del restaurante: Tras la recepci&oacute;n de su pedido, SOLRORO procesar&aacute; su solicitud y le enviar&aacute; por correo electr&oacute;nico una notificaci&oacute;n de que su pedido ha sido recibido y que su solicitud est&aacute; en proceso."),
            Paragraph(BodyStyle, "Por favor, tenga en cuenta que cualquier p&aacute;gina de confirmaci&oacute;n que pueda ver en la Web y cualquier confirmaci&oacute;n de pedido que usted pueda recibir v&iacute;a e-mail solamente implica que su pedido ha sido recibido y est&aacute; siendo procesado por nosotros, pero no necesariamente que su pedido haya sido aceptado por el restaurante. Nosotros intentamos que todos nuestros restaurantes acepten todos los pedidos y tratamos de comunicar inmediatamente cualquier rechazo de un pedido. Trataremos de notificarle el posible rechazo de su pedido a la mayor brevedad posible (por lo general por correo electr&oacute;nico) pero, los restaurantes pueden rechazar pedidos en cualquier momento, por estar demasiado ocupados o, debido a condiciones meteorol&oacute;gicas adversas o por cualquier otro motivo. En caso de que el restaurante rechace su pedido, se proceder&aacute; al abono, con la mayor inmediatez posible, del importe del pedido. Tenga en cuenta que el restaurante puede decidir, o no, devolver el importe completo o establecer unos gastos de gesti&oacute;n, en cuyo caso se descontar&iacute;an del abono."),
            Paragraph(BodyStyle, "4.5. Entrega de su pedido:&nbsp;Los tiempos estimados de las entregas y recogidas son facilitados por los restaurantes y son s&oacute;lo estimaciones. Ni nosotros ni los restaurantes garantizamos que los pedidos ser&aacute;n entregados o est&eacute;n disponibles para su recogida en los tiempos estimados."),
            Paragraph(BodyStyle, "4.6 Finalizaci&oacute;n del proceso de pedido: El proceso de contrataci&oacute;n finalizar&aacute; cuando el pedido le haya sido CONFIRMADO por parte del restaurante."),
            Paragraph(BodyStyle, "5. PRECIO Y PAGO"),
            Paragraph(BodyStyle, "5.1. IVA y gastos de env&iacute;o: Los precios ser&aacute;n los indicados en esta P&aacute;gina Web. Estos precios incluyen el IVA pero excluyen los gastos de entrega, que se a&ntilde;adir&aacute;n al importe total adeudado en su caso (si usted optara por la entrega en lugar de la recogida)."),
            Paragraph(BodyStyle, "5.2. Fijaci&oacute;n de precios incorrecta: Esta P&aacute;gina Web contiene un gran n&uacute;mero de men&uacute;s y es posible que algunos de los men&uacute;s contengan un precio incorrecto. Si el precio correcto de un pedido fuera superior al precio establecido en la P&aacute;gina Web, deber&aacute; ponerse en contacto con el restaurante. En estos casos, ni SOLRORO ni el restaurante estar&aacute;n obligados a entregar el pedido al precio incorrecto inferior ni a compensarle por la incorrecci&oacute;n en el precio."),
            Paragraph(BodyStyle, "5.3. M&eacute;todos de pago: El pago de los pedidos a trav&eacute;s de la p&aacute;gina web deber&aacute; realizarse mediante una tarjeta de cr&eacute;dito o de d&eacute;bito aceptada por la pasarela de pago que gestiona los pagos con tarjeta (Stripe), o bien mediante los sistemas Google Pay y Apple Pay, o bien en efectivo, este &uacute;ltimo &uacute;nicamente en el caso de un pedido en mesa en el propio restaurante."),
            Paragraph(BodyStyle, "5.4. Pagos con tarjeta: Al realizar un pago con una tarjeta de cr&eacute;dito o d&eacute;bito, se le podr&aacute; pedir que muestre la tarjeta con la que realiz&oacute; el pago en el momento de la entrega como prueba de identificaci&oacute;n y para que pueda comprobar el restaurante que la tarjeta cumplen con los datos del recibo del pedido. T&eacute;ngase en cuenta que en ocasiones pueden ocurrir retrasos en el proceso de pagos y operaciones; lo que puede traducirse en retrasos de hasta sesenta (60) d&iacute;as en el cobro en su cuenta bancaria o en el cargo en su tarjeta de cr&eacute;dito o d&eacute;bito."),
            Paragraph(BodyStyle, "5.5. Cupones prepago y cupones descuento: Un cup&oacute;n prepago o cup&oacute;n descuento podr&aacute; aplicarse a su pedido si utiliza un cup&oacute;n promocional o c&oacute;digo reconocido por el Sitio Web y emitido por SOLRORO y son abonados mediante tarjeta de cr&eacute;dito/d&eacute;bito, en el caso de que el cup&oacute;n no cubra la cantidad total del pedido.&nbsp;"),
            Paragraph(BodyStyle, "5.6. Pedidos Rechazados:&nbsp;Debido a las pr&aacute;cticas bancarias habituales, una vez que haya realizado un pedido mediante tarjeta de cr&eacute;dito o d&eacute;bito y el pago haya sido autorizado, su banco o entidad emisora de su tarjeta retendr&aacute;n el importe total de su pedido. Si su pedido es rechazado posteriormente por el restaurante (conforme se establece en el apartado 4.4 anterior) o cancelado por cualquier otra raz&oacute;n, su banco o entidad emisora de la tarjeta no nos efectuar&aacute;n la transferencia para el pago del pedido, y en su lugar liberar&aacute;n la cantidad correspondiente de nuevo en su cuenta. Sin embargo, esto puede durar en algunas ocasiones entre 3 y 15 d&iacute;as h&aacute;biles (o m&aacute;s, dependiendo de su banco o entidad emisora de su tarjeta). Usted reconoce y acepta que ni nosotros ni el restaurante somos responsables de un posible retraso por parte de su banco o entidad emisora de su tarjeta, en liberar el importe de su cuenta."),
            Paragraph(BodyStyle, "6. ATENCI&Oacute;N AL CLIENTE"),
            Paragraph(BodyStyle, "Tenga en cuenta que SOLRORO proporciona &uacute;nicamente un servicio de plataforma de pedidos al restaurante, que este explota bajo su propia marca, por lo que nuestro servicio de atenci&oacute;n al cliente va enfocado al restaurante. Nosotros no tenemos poder de decisi&oacute;n sobre las pol&iacute;ticas de pago, devoluciones, productos, ofertas o promociones que el restaurante haya elegido. Por lo que cualquier consulta o petici&oacute;n de esta &iacute;ndole deber&aacute; ser dirigida al propio restaurante."),
            Paragraph(BodyStyle, "Tenga en cuenta que el contrato vinculante para la adquisici&oacute;n y compra de Productos es entre usted y el Restaurante en el que realice su pedido. Asimismo, tenga en cuenta que no tenemos ning&uacute;n control sobre los restaurantes y sobre la calidad de los productos o servicios que ofrecen, y que no podemos hacernos cargo de ninguna responsabilidad o indemnizaci&oacute;n que pudiera corresponder al restaurante."),
            Paragraph(BodyStyle, "7. LICENCIA"),
            Paragraph(BodyStyle, "7.1. Condiciones permitidas de uso: Usted podr&aacute; utilizar esta p&aacute;gina web, as&iacute; como imprimir y descargarse extractos de la misma para su uso personal no-comercial, siempre y cuando respete las siguientes normas:"),
            Paragraph(IndentStyle, "7.1.1. No podr&aacute; llevar a cabo un uso fraudulento de la P&aacute;gina Web (como pirater&iacute;a o &quot;scrapping&quot;)."),
            Paragraph(IndentStyle, "7.1.2. Salvo que se establezca lo contrario, los derechos de autor o copyright y el resto de derechos de propiedad intelectual e industrial en esta P&aacute;gina Web y del contenido publicado en la misma (incluido aunque no limitado, fotograf&iacute;as e im&aacute;genes gr&aacute;ficas) son titularidad de SOLRORO o de los licenciantes de SOLRORO. Estas obras se encuentran protegidas por las leyes y convenios sobre propiedad intelectual y derechos de autor en todo el mundo, y todos los derechos se encuentran reservados. A los efectos de las Condiciones de esta P&aacute;gina Web, se encuentra prohibido todo uso de extractos de esta P&aacute;gina Web distinto del establecido en el apartado 7.1."),
            Paragraph(IndentStyle, "7.1.3. Queda prohibido modificar las copias digitales o en papel de ning&uacute;n contenido que imprima conforme al apartado 7.1, y no podr&aacute; utilizar ning&uacute;n dibujo, foto ni ning&uacute;n otro gr&aacute;fico, secuencia de video o de audio, de forma independiente a cualquier texto que los acompa&ntilde;e."),
            Paragraph(IndentStyle, "7.1.4. Deber&aacute; asegurar que la condici&oacute;n de SOLRORO como autor del contenido en esta P&aacute;gina Web sea siempre reconocido."),
            Paragraph(IndentStyle, "7.1.5. No podr&aacute; usar ninguno de los contenidos de esta P&aacute;gina Web ni la propia P&aacute;gina Web a efectos comerciales sin obtener una licencia de SOLRORO para hacerlo."),
            Paragraph(BodyStyle, "7.2. Limitaciones de uso: Sin perjuicio de lo establecido en el apartado 4.1, no podr&aacute; reproducirse ni almacenarse ninguna parte de esta P&aacute;gina Web en ninguna otra p&aacute;gina Web, ni incluirse en ning&uacute;n sistema ni servicio electr&oacute;nico de recuperaci&oacute;n, p&uacute;blico ni privado, sin permiso escrito previo."),
            Paragraph(BodyStyle, "7.3. Derechos reservados: Queda reservado todo derecho no expresamente otorgado en las Condiciones de esta P&aacute;gina Web."),
            Paragraph(BodyStyle, "8. ACCESO AL SERVICIO"),
            Paragraph(BodyStyle, "8.1. Disponibilidad de p&aacute;gina web: A pesar de que SOLRORO trata de garantizar que esta P&aacute;gina Web est&eacute; disponible con normalidad veinticuatro (24) horas al d&iacute;a, SOLRORO no ser&aacute; responsable si esta P&aacute;gina Web no estuviera disponible en cualquier momento o durante cualquier per&iacute;odo de tiempo."),
            Paragraph(BodyStyle, "8.2. Suspensi&oacute;n del acceso: El acceso a esta P&aacute;gina Web podr&aacute; ser suspendido temporalmente y sin preaviso."),
            Paragraph(BodyStyle, "8.3. Seguridad de la informaci&oacute;n: Lamentablemente, la transmisi&oacute;n de informaci&oacute;n a trav&eacute;s de internet no es completamente segura. Si bien adoptaremos las medidas necesarias para proteger la informaci&oacute;n sobre usted, no podemos garantizar la seguridad de sus datos transmitidos a la P&aacute;gina Web; cualquier transmisi&oacute;n ser&aacute; a su propio riesgo."),
            Paragraph(BodyStyle, "9. CONTENIDOS Y CONDUCTA DEL USUARIO"),
            Paragraph(BodyStyle, "9.1. General:"),
            Paragraph(IndentStyle, "9.1.1. A excepci&oacute;n de la informaci&oacute;n relativa a sus datos personales, la cual se encuentra sujeta a las [Pol&iacute;ticas de Privacidad] de SOLRORO, todo contenido que usted introduzca o cuelgue en esta P&aacute;gina Web, (incluido aunque no limitado art&iacute;culos) ser&aacute; considerado como no confidencial y no privado. Mediante la inclusi&oacute;n de dicho contenido Usted reconoce y garantiza que posee o dispone de todos los derechos sobre el mismo. Ud. reconoce que SOLRORO no tendr&aacute; ninguna responsabilidad con respecto a dicho contenido y que podr&aacute; copiarlo, revelarlo, distribuirlo, incorporarlo e utilizarlo de cualquier otra forma incluidos los datos, im&aacute;genes, sonidos, texto y el resto de elementos incluidos en el mismo, para cualesquiera efectos comerciales o no comerciales."),
            Paragraph(IndentStyle, "9.1.2. Usted manifiesta y garantiza que cualquier Contenido del Usuario que Ud. publique, o cuelgue no incumple ninguna de las restricciones contenidas en los p&aacute;rrafos 9.2 y 9.3 siguientes."),
            Paragraph(BodyStyle, "9.2. Pol&iacute;ticas del Contenido del Usuario: Queda terminantemente prohibido publicar, colgar o descargar en o desde la Web, cualquier Contenido del Usuario (incluidas Opiniones) que:"),
            Paragraph(IndentStyle, "9.2.1. Incumpla cualquier ley local, nacional o internacional aplicable;"),
            Paragraph(IndentStyle, "9.2.2. Sea ilegal o fraudulento;"),
            Paragraph(IndentStyle, "9.2.3. Suponga publicidad no autorizada; o"),
            Paragraph(IndentStyle, "9.2.4. Contenga virus o cualesquiera otros programas da&ntilde;inos."),
            Paragraph(BodyStyle, "9.3. Pol&iacute;ticas de las Opiniones de los Usuarios: En particular (pero sin limitaci&oacute;n), los comentarios y opiniones que publique a trav&eacute;s del Sitio Web no deben:"),
            Paragraph(IndentStyle, "9.3.1. Contener ning&uacute;n contenido difamatorio, obsceno ni ofensivo;"),
            Paragraph(IndentStyle, "9.3.2. Promover la violencia ni la discriminaci&oacute;n;"),
            Paragraph(IndentStyle, "9.3.3. Infringir los derechos de propiedad intelectual o industrial de ninguna otra persona;"),
            Paragraph(IndentStyle, "9.3.4. Infringir ninguna obligaci&oacute;n legal frente a un tercero (como, por ejemplo, obligaci&oacute;n de confidencialidad);"),
            Paragraph(IndentStyle, "9.3.5. Promover actividades ilegales ni invadir la privacidad de terceros;"),
            Paragraph(IndentStyle, "9.3.6. Dar la impresi&oacute;n de que ha sido creado por nosotros; ni"),
            Paragraph(IndentStyle, "9.3.7. Utilizarse haci&eacute;ndose pasar por otra persona o falseando su vinculaci&oacute;n con cualquier otra persona."),
            Paragraph(BodyStyle, "9.4. Eliminaci&oacute;n de Opiniones: Las acciones no permitidas que se enumeran en los apartados 9.2 y 9.3 anteriores no tienen car&aacute;cter exhaustivo. SOLRORO se reserva el derecho (pero no est&aacute; obligado a menos que la ley as&iacute; se lo exija) a eliminar o modificar en cualquier momento las opiniones y dem&aacute;s contenidos publicados y colgados por los usuarios en la Web, que SOLRORO considera que incumple las prohibiciones previstas en los puntos 9.2 o 9.3 anteriores, o que sea censurable o implique cualquier da&ntilde;o o responsabilidad a SOLRORO, o a terceros."),
            Paragraph(BodyStyle, "9.5. Uso de las Opiniones: La Opiniones y el resto de Contenido de los Usuarios, tienen exclusivamente fines informativos y no constituyen asesoramiento alguno por nuestra parte. Las Opiniones y Contenidos de los usuarios reflejan las opiniones de los usuarios que han realizado pedidos a trav&eacute;s de la web o de terceros, y cualquier declaraci&oacute;n o consejo proporcionadas por dichas personas son s&oacute;lo de ellos. En consecuencia, y en la medida que la legislaci&oacute;n lo permita, no asumimos ninguna responsabilidad frente a terceros por las Opiniones y el Contenido de los Usuarios, incluido y sin limitaci&oacute;n, cualquier error, difamaci&oacute;n, obscenidad, omisiones o falsedades que puedan contener dichos materiales."),
            Paragraph(BodyStyle, "9.6. Responsabilidad: Usted se compromete a mantenernos indemne de cualquier p&eacute;rdida, da&ntilde;o y/o reclamaci&oacute;n (y dem&aacute;s costes relacionados) en que pudiera incurrir o reclamar contra nosotros un restaurante o tercero como consecuencia de las Opiniones o el Contenido incluido en nuestra Web en incumplimiento de cualquiera de las declaraciones y garant&iacute;as, acuerdos o restricciones establecidas en el presente apartado 9."),
            Paragraph(BodyStyle, "9.7. La divulgaci&oacute;n a las autoridades y los tribunales: SOLRORO cooperar&aacute; plenamente con cualquiera autoridad que le solicite o le requiera revelar la identidad o localizaci&oacute;n de qui&eacute;n haya publicado Opiniones o contenido en incumplimiento de los apartados 9.2 o 9.3 o cualquier otra restricci&oacute;n aplicable, eximi&eacute;ndonos en la medida que la ley lo permita de cualquier responsabilidad por dicha revelaci&oacute;n."),
            Paragraph(BodyStyle, "10. LINKS A, Y DESDE, OTRAS P&Aacute;GINAS WEB"),
            Paragraph(BodyStyle, "10.1. Sitios web de terceros: Los links a p&aacute;ginas web de terceros en esta P&aacute;gina Web se proporcionan exclusivamente a efectos de su comodidad. Si usted utilizara estos v&iacute;nculos abandonar&iacute;a esta P&aacute;gina Web. SOLRORO no ha revisado todas estas p&aacute;ginas web de terceros y no las controla (y no es responsable de estas p&aacute;ginas, ni de su contenido ni disponibilidad). SOLRORO no las garantiza ni realiza ninguna manifestaci&oacute;n en relaci&oacute;n con las mismas, con el material que aparezca en ellas, ni con los resultados de su utilizaci&oacute;n. Si usted decide acceder a cualquiera de estas p&aacute;ginas web de terceros vinculadas a esta P&aacute;gina Web, lo har&aacute; totalmente a su propio riesgo."),
            Paragraph(BodyStyle, "10.2. Permiso de redireccionamiento: Usted podr&aacute; redireccionarse a la p&aacute;gina principal de esta Web (www.solroro.example), siempre y cuando lo haga:"),
            Paragraph(IndentStyle, "10.2.1. De una forma razonable y cumpliendo con la legalidad aplicable, sin que perjudique la reputaci&oacute;n de SOLRORO ni se aproveche de la misma."),
            Paragraph(IndentStyle, "10.2.2. No deber&aacute; generar ning&uacute;n link desde una p&aacute;gina web que no sea de su titularidad o de forma que pudiera sugerir alguna asociaci&oacute;n con SOLRORO que no exista."),
            Paragraph(IndentStyle, "10.2.3. La p&aacute;gina web desde la que usted se vincule deber&aacute; cumplir con los est&aacute;ndares de contenido establecidos en las Condiciones de esta P&aacute;gina Web (en particular el p&aacute;rrafo 9 (Contenidos de los usuarios y Opiniones);"),
            Paragraph(IndentStyle, "10.2.4. SOLRORO tendr&aacute; derecho a retirar el permiso de redirecci&oacute;n en cualquier momento."),
            Paragraph(BodyStyle, "&nbsp;"),
            Paragraph(BodyStyle, "11. EXONERACI&Oacute;N DE RESPONSABILIDAD"),
            Paragraph(BodyBorderStyle, "11.1. Informaci&oacute;n de la Web: A pesar de que SOLRORO trata de garantizar que la informaci&oacute;n en esta P&aacute;gina Web sea correcta, no aseguramos que sea precisa o completa. SOLRORO podr&aacute; realizar cambios en los contenidos de esta P&aacute;gina Web, o en los servicios y precios descritos en la misma, en cualquier momento y sin preaviso. El contenido de esta P&aacute;gina Web podr&aacute; no encontrarse actualizado y SOLRORO no se compromete a que est&eacute; actualizado."),
            Paragraph(BodyBorderStyle, "11.2. Alergias, dietas y otra informaci&oacute;n de los men&uacute;s: Cuando un restaurante empieza a trabajar con SOLRORO, es su responsabilidad proveernos de informaci&oacute;n actualizada sobre su carta. Nosotros incluimos esta informaci&oacute;n en una p&aacute;gina dentro de nuestra web. Cuando esta informaci&oacute;n incluye informaci&oacute;n sobre alergias u otro tipo de especificaci&oacute;n diet&eacute;tica, intentamos hacer todo lo que podemos para replicar esa informaci&oacute;n de manera exacta tal y como aparece en el men&uacute; del restaurante. Si t&uacute; tienes alguna preocupaci&oacute;n sobre alergias, intolerancias o alguna otra preferencia diet&eacute;tica (tanto si es para ti o para alguna persona para la que est&aacute;s haciendo el pedido), debes siempre contactar directamente al restaurante para verificar si la comida que vas a elegir se adapta a tus necesidades.&nbsp;<br>&nbsp;<br>&nbsp;Por favor, no dejes un comentario al restaurante en el apartado de comentarios sobre alergias o intolerancias. Es importante que hables directamente con el restaurante que prepara tu comida para asegurarte de que el pedido realmente cumple tus requerimientos.&nbsp;"),
            Paragraph(BodyBorderStyle, "11.3. Acciones y omisiones del restaurante:&nbsp;La relaci&oacute;n jur&iacute;dica correspondiente a la entrega y compra de un pedido de comida es entre usted y el restaurante con el que realiza su pedido. No tenemos ning&uacute;n control sobre las acciones u omisiones de ning&uacute;n restaurante. Mediante el uso de la Web, usted acepta y reconoce, sin car&aacute;cter limitativo, que:"),
            Paragraph(IndentBorderStyle, "11.3.1. Que no ofrecemos ninguna garant&iacute;a de que los Productos solicitados a un restaurante a trav&eacute;s de la web vayan a ser de calidad satisfactoria o adecuada en su opini&oacute;n, y que no nos responsabilizamos de ello."),
            Paragraph(IndentBorderStyle, "11.3.2. Los tiempos estimados de entregas y recogidas son proporcionados por los restaurantes y son s&oacute;lo estimaciones. Ni nosotros ni los restaurantes garantizamos que los pedidos ser&aacute;n entregados o estar&aacute;n disponibles para su recogida dentro de dichos tiempos estimados."),
            Paragraph(IndentBorderStyle, "11.3.3. Animamos a todos nuestros restaurantes a aceptar todos los pedidos y comunicar cualquier rechazo con car&aacute;cter inmediato para notific&aacute;rselo a Ud. (por lo general por correo electr&oacute;nico) a la mayor brevedad posible. Sin embargo, no podemos garantizar que los restaurantes aceptan todos los pedidos ya que pueden rechazar pedidos en cualquier momento, porque est&eacute;n demasiado ocupados, debido a las condiciones meteorol&oacute;gicas o por cualquier otra raz&oacute;n."),
            Paragraph(IndentBorderStyle, "11.3.4. Las declaraciones anteriores no afectan a sus derechos legales contra de cualquier restaurante."),
            Paragraph(BodyBorderStyle, "11.4. Exclusi&oacute;n: El acceso a esta P&aacute;gina Web y nuestros servicios, se permite sobre la base de que excluimos en la medida de lo legalmente permitido cualquier manifestaci&oacute;n, garant&iacute;a, condici&oacute;n y/o obligaci&oacute;n (incluidas cualesquiera condiciones impuestas por ley que, de no ser por las Condiciones de esta P&aacute;gina Web, ser&iacute;an de aplicaci&oacute;n en relaci&oacute;n con esta P&aacute;gina Web y con los servicios que prestamos)."),
            Paragraph(BodyStyle, "12. RESPONSABILIDAD"),
            Paragraph(BodyBorderStyle, "12.1. General: Nada de lo contenido en las Condiciones de esta P&aacute;gina Web excluye ni limita nuestra responsabilidad por fallecimiento o lesiones personales, derivados de negligencia por parte de SOLRORO, ni la responsabilidad de SOLRORO por declaraci&oacute;n falsa fraudulenta ni por ninguna otra responsabilidad que no pueda ser excluida ni limitada en virtud de la ley aplicable. Nada de lo contenido en las Condiciones de esta P&aacute;gina Web afecta a sus derechos legales."),
            Paragraph(BodyBorderStyle, "12.2. Exenci&oacute;n de responsabilidad: Sin perjuicio de lo dispuesto en la cl&aacute;usula 12.1, bajo ninguna circunstancia SOLRORO responder&aacute;, aunque que surja de o en relaci&oacute;n con el Servicio o el Sitio Web, ni contractual, ni extracontractual ni por negligencia, (incluyendo el uso, imposibilidad de uso o los resultados del uso del Servicio o el Sitio Web) de:"),
            Paragraph(IndentBorderStyle, "12.2.1. cualquier p&eacute;rdida de beneficios, ventas, negocios o ingresos;"),
            Paragraph(IndentBorderStyle, "12.2.2. p&eacute;rdida o corrupci&oacute;n de datos, informaci&oacute;n o software;"),
            Paragraph(IndentBorderStyle, "12.2.3. la p&eacute;rdida de oportunidades de negocio;"),
            Paragraph(IndentBorderStyle, "12.2.4. p&eacute;rdida de los ahorros anticipados;"),
            Paragraph(IndentBorderStyle, "12.2.5. la p&eacute;rdida del fondo de comercio, o"),
            Paragraph(IndentBorderStyle, "12.2.6. cualquier p&eacute;rdida indirecta o consecuente."),
            Paragraph(BodyBorderStyle, "12.3. Limitaci&oacute;n de la responsabilidad:&nbsp;De conformidad con las cl&aacute;usulas 11, 12.1 y 12.2, la responsabilidad total de SOLRORO frente a usted en relaci&oacute;n con la utilizaci&oacute;n por parte de usted de la P&aacute;gina Web y de los servicios que prestamos, incluida (e efecto</span><span style=\"color:#404040;\">s meramente ilustrativos) la responsabilidad por incumplimiento de las Condiciones de esta P&aacute;gina Web y la responsabilidad extracontractual (incluida, a t&iacute;tulo de ejemplo, la negligencia), se encuentra limitada a un importe equivalente a dos veces el valor de su pedido o 80&euro;, el que sea inferior."),
            Paragraph(BodyBorderStyle, "12.4. Costes adicionales: Si la utilizaci&oacute;n por parte de usted del contenido de esta P&aacute;gina Web tuviera como consecuencia la necesidad de mantenimiento, reparaci&oacute;n o correcci&oacute;n de equipos, software o datos, usted asumir&aacute; todos los gastos asociados, incluyendo, sin limitaci&oacute;n los gastos relacionados con el mantenimiento, reparaci&oacute;n o adaptaci&oacute;n de cualquier equipo, software o datos que usted puede poseer, arrendamiento, licencia o cualquier otro uso."),
            Paragraph(BodyStyle, "13. RESOLUCI&Oacute;N"),
            Paragraph(BodyBorderStyle, "13.1. Causas de resoluci&oacute;n: SOLRORO podr&aacute; resolver o suspender (a su discreci&oacute;n) tanto su derecho de uso de esta P&aacute;gina Web como la utilizaci&oacute;n de los servicios, de forma inmediata, notific&aacute;ndoselo por escrito (incluido a trav&eacute;s de correo electr&oacute;nico) si:"),
            Paragraph(IndentBorderStyle, "13.1.1. si utilizara la Web incumpliendo lo dispuesto en la estipulaci&oacute;n 7.1 (Licencia)"),
            Paragraph(IndentBorderStyle, "13.1.2. si incumpliera lo dispuesto en la estipulaci&oacute;n 10.2 (Links a, y desde, otras p&aacute;ginas web);"),
            Paragraph(IndentBorderStyle, "13.1.3. si usted incumpliera cualquier otro t&eacute;rmino de las Condiciones de esta P&aacute;gina Web."),
            Paragraph(BodyBorderStyle, "13.2. Obligaciones en caso de resoluci&oacute;n del contrato: Con la resoluci&oacute;n o suspensi&oacute;n, usted deber&aacute; destruir inmediatamente todos los extractos de esta P&aacute;gina Web descargados o impresos."),
            Paragraph(BodyStyle, "14. COMUNICACIONES ESCRITAS"),
            Paragraph(BodyBorderStyle, "Mediante la utilizaci&oacute;n de nuestra p&aacute;gina, Ud. acepta que las comunicaciones se le efect&uacute;en ser&aacute;n principalmente electr&oacute;nicas. Le contactaremos por e-mail o le facilitaremos la informaci&oacute;n public&aacute;ndola en nuestra Web. A efectos contractuales Ud. acepta estos medios de comunicaci&oacute;n y reconoce la validez de los contratos, notificaciones, informaci&oacute;n y otras comunicaciones que le facilitemos por estos medios. Esta condici&oacute;n no afecta a los derechos que le pudieran corresponder."),
            Paragraph(BodyStyle, "15. ACONTECIMIENTOS FUERA DE NUESTRO CONTROL"),
            Paragraph(BodyBorderStyle, "15.1. No nos hacemos responsables de ning&uacute;n fallo en la ejecuci&oacute;n o retraso en la ejecuci&oacute;n de ninguna de nuestras obligaciones en virtud del presente Contrato que sea debida a hechos que se encuentren fuera de nuestro control (&quot;Fuerza Mayor&quot;)."),
            Paragraph(BodyBorderStyle, "15.2. Por Fuerza Mayor se entender&aacute; cualquier acto, evento, omisi&oacute;n o accidente que se encuentre fuera de nuestro control e incluye en particular (sin limitaci&oacute;n) los siguientes:"),
            Paragraph(IndentBorderStyle, "15.2.1. huelgas, paros o cualquier otra acci&oacute;n industrial;"),
            Paragraph(IndentBorderStyle, "15.2.2. revueltas civiles, motines, invasiones, ataques terroristas, guerras (declaradas o no), amenazas o preparaciones de guerra;"),
            Paragraph(IndentBorderStyle, "15.2.3. fuego, explosi&oacute;n, tormenta, inundaci&oacute;n, terremoto, hundimiento, epidemias y cualquier otro desastre natural;"),
            Paragraph(IndentBorderStyle, "15.2.4. imposibilidad de utilizar el ferrocarril, barcos, aviones, transportes a motor o cualquier otro tipo de transporte p&uacute;blico o privado;"),
            Paragraph(IndentBorderStyle, "15.2.5. imposibilidad de uso de las redes de telecomunicaciones p&uacute;blicas o privadas y"),
            Paragraph(IndentBorderStyle, "15.2.6. los actos, decretos, legislaci&oacute;n, regulaci&oacute;n o restricciones de cualquier gobierno."),
            Paragraph(BodyBorderStyle, "15.3. Nuestras obligaciones bajo el presente Contrato quedar&aacute;n suspendidas durante el tiempo que dure el supuesto de Fuerza Mayor y dispondremos de una ampliaci&oacute;n del plazo para el cumplimiento de nuestras obligaciones por la duraci&oacute;n de dicho per&iacute;odo. Trataremos por todos los medios de poner fin al evento de fuerza mayor o encontrar una soluci&oacute;n mediante la cual podamos llevar a cabo nuestras obligaciones conforme a los presentes T&eacute;rminos de sitio Web a pesar de la Causa de Fuerza Mayor."),
            Paragraph(BodyStyle, "16. CONDICIONES ADICIONALES"),
            Paragraph(BodyBorderStyle, "16.1. Pol&iacute;tica de privacidad: Estamos comprometidos con la protecci&oacute;n de su privacidad y seguridad. Todos los datos personales que recopilemos de usted ser&aacute;n procesados conforme a nuestras&nbsp;Pol&iacute;ticas de Privacidad&nbsp;y lo dispuesto en la Ley Org&aacute;nica 15/1999, de 13 de diciembre, de Protecci&oacute;n de Datos de Car&aacute;cter Personal. Usted deber&aacute; revisar nuestras Pol&iacute;ticas de Privacidad, las cuales se encuentran incorporadas en las Condiciones de esta P&aacute;gina Web mediante esta referencia y que&nbsp;se encuentran aqu&iacute; disponibles."),
            Paragraph(BodyBorderStyle, "16.2. Otras condiciones: Tambi&eacute;n debe revisar nuestra&nbsp;Pol&iacute;tica de Cookies&nbsp;para obtener informaci&oacute;n sobre c&oacute;mo y por qu&eacute; utilizamos cookies para mejorar la calidad del sitio y el servicio, nuestros&nbsp;T&eacute;rminos y Condiciones de cupones descuento&nbsp;para obtener informaci&oacute;n sobre el uso de cr&eacute;ditos y descuentos promocionales en el sitio web y nuestros&nbsp;t&eacute;rminos y condiciones de concursos&nbsp;para obtener informaci&oacute;n sobre los&nbsp;T&eacute;rminos y Condiciones de los Concursos&nbsp;que podamos ejecutar de vez en cuando. Todos ellos se incorporan a estos T&eacute;rminos del Sitio Web por esta referencia."),
            Paragraph(BodyBorderStyle, "16.3. Nulidad: Si cualquier estipulaci&oacute;n, o parte de la misma, de las Condiciones de esta P&aacute;gina Web fuera declarada ilegal, nula o no aplicable de otra forma, por cualquier juzgado o autoridad competente, dicha estipulaci&oacute;n o parte de la misma ser&aacute; eliminada de las Condiciones de esta P&aacute;gina Web, y el resto de Condiciones de esta P&aacute;gina Web ser&aacute;n de aplicaci&oacute;n como si la estipulaci&oacute;n, o parte de la misma, ilegal, nula o no aplicable, nunca se hubiera acordado."),
            Paragraph(BodyBorderStyle, "16.4. Acuerdo completo: Cualquier falta (total o parcial), o retraso en la, aplicaci&oacute;n de cualquier estipulaci&oacute;n de las Condiciones de esta P&aacute;gina Web por parte de usted no ser&aacute; interpretado como una renuncia de sus o nuestros derechos y acciones."),
            Paragraph(BodyBorderStyle, "16.5. Renuncia: cualquier incumplimiento o retraso por usted o por nosotros en la aplicaci&oacute;n (en su totalidad o en parte) de cualquier disposici&oacute;n de estos T&eacute;rminos del Sitio Web no ser&aacute; interpretado como una renuncia a su o nuestros derechos o acciones."),
            Paragraph(BodyBorderStyle, "16.6. Cesi&oacute;n: Usted no podr&aacute; ceder ninguno de sus derechos ni obligaciones en virtud de las Condiciones de esta P&aacute;gina Web sin nuestro previo consentimiento escrito. Podremos transmitir cualquiera de nuestros derechos u obligaciones conforme a las Condiciones de esta P&aacute;gina Web, sin necesidad de consentimiento previo escrito por parte de usted, a cualquier negocio con el que constituyamos una joint venture, que compremos, o al que seamos vendidos."),
            Paragraph(BodyBorderStyle, "16.7. Encabezamientos: Los enunciados en las Condiciones de esta P&aacute;gina Web se han incluido a efectos de conveniencia y no afectar&aacute;n a su interpretaci&oacute;n."),
            Paragraph(BodyBorderStyle, "SOLRORO perseguir&aacute; el incumplimiento de la presente condiciones, as&iacute; como cualquier utilizaci&oacute;n indebida de su p&aacute;gina web."),
            Paragraph(BodyBorderStyle, "&nbsp;"),
            $"<p style='{PlainStyle}'>17. LEY APLICABLE Y JURISDICCI&Oacute;N</p>",
            Paragraph(BodyBorderStyle, "Las Condiciones de esta P&aacute;gina Web se regir&aacute;n e interpretar&aacute;n de conformidad con la ley espa&ntilde;ola. SOLRORO y el usuario, con renuncia expresa a cualquier otro fuero o legislaci&oacute;n aplicable que pudiere corresponderles, se someten a la legislaci&oacute;n de Derecho com&uacute;n espa&ntilde;ola y a la jurisdicci&oacute;n de los Juzgados y Tribunales de la ciudad de Murcia (Espa&ntilde;a), salvo que la legislaci&oacute;n aplicable determine de forma imperativa otro fuero o legislaci&oacute;n distinta.")
        };

        /// <summary>
        /// The framework calls this on every render. The builder records a list of frames that is
        /// diffed against the previous render by matching sequence numbers, so every call site
        /// needs a number of its own. The method emits the fixed modal shell and delegates the body
        /// content to one of two builders, chosen by the same flags OnInitializedAsync used. Every
        /// OpenElement here is matched by a CloseElement before returning, and each branch method
        /// also closes everything it opens.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Attributes must be added right after OpenElement and before any child content,
            // because the builder accepts attributes only while the element has no content yet;
            // this order repeats for every element below.
            builder.OpenElement(0, "div");
            // The id and the active class are constant, so the wrapper is always rendered in its
            // active state while this component is in the tree; taking it away is left to the
            // parent.
            builder.AddAttribute(1, "id", "modal-wrapper");
            builder.AddAttribute(2, "class", "active");
            // Second level of the shell. It carries a fixed id and the modal and active classes,
            // and it closes second to last after the body content.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "id", "choose-service");
            builder.AddAttribute(5, "class", "modal active");
            // Innermost shell element holding the close control and the terms text.
            builder.OpenElement(6, "div");
            // The inline declarations take precedence over same-named rules that come from the
            // modal-body class, unless those rules are marked !important.
            builder.AddAttribute(7, "style", "text-align: left; line-height: normal; font-size: smaller;");
            builder.AddAttribute(8, "class", "modal-body");
            // Empty clickable element with no text or children, so anything visible about it comes
            // from the close-button class.
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "close-button");
            // Creating the handler from the Close callback keeps that callback's own receiver and
            // delegate, so the parent is the component notified after the click. The handler is
            // rebuilt on each render, which picks up a new Close value after the parent
            // re-renders.
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            // Closes the close-button div immediately; the terms content that follows is its
            // sibling, not its child.
            builder.CloseElement();
            // While OnInitializedAsync is still waiting, ComponentBase renders once with both
            // flags still false, so the platform text appears first. It may be replaced by the
            // restaurant text on the render that follows completion.
            if (IsRedsys || ShowRestaurantData)
            {
                // Uses sequence numbers 20 to 154. These never overlap the 200+ range of the
                // platform branch, so switching branches shows up as a change in the diff.
                BuildRestaurantTerms(builder);
            }
            else
            {
                // No fiscal data is read on this path, so the empty fiscalInfo is never shown.
                BuildPlatformTerms(builder);
            }
            // The three closes match, in order, the body div (6), the modal div (3) and the
            // wrapper div (0).
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits a strong element holding value as text and consumes two sequence numbers: the
        /// element takes sequence and its text takes sequence + 1. Callers therefore skip one
        /// number after each call. For instance AddStrong(builder, 23, ...) uses 23 and 24, and the
        /// next AddContent uses 25. Giving sequence + 1 to another call site would let two
        /// different locations share a number.
        /// </summary>
        private static void AddStrong(RenderTreeBuilder builder, int sequence, object value)
        {
            builder.OpenElement(sequence, "strong");
            // AddContent with an object renders the value's ToString() as text, so values of any
            // type are shown as HTML-encoded text and never parsed as markup.
            builder.AddContent(sequence + 1, value);
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the restaurant notice. Fixed passages that need entities or tags go through
        /// AddMarkupContent. Passages that embed fiscalInfo values are built as p elements whose
        /// text parts use AddContent and whose values are wrapped by AddStrong. Because AddContent
        /// encodes, the literal text in those calls uses real accented characters rather than
        /// entities; an entity such as &amp;aacute; there would appear on screen exactly as typed.
        /// Every number in this method must differ from every other one used here and in
        /// BuildRenderTree.
        /// </summary>
        private void BuildRestaurantTerms(RenderTreeBuilder builder)
        {
            // Heading plus line break as one markup frame; nothing is interpolated, so a single
            // frame is enough.
            builder.AddMarkupContent(20, "<h1>AVISO LEGAL Y T&Eacute;RMINOS DE USO</h1><br>");

            // Opening paragraph naming the legal entity: Taxname first, then the full address,
            // then CommercialName as the short name used in the later sections.
            builder.OpenElement(21, "p");
            builder.AddContent(22, "En este espacio, el USUARIO, podrá encontrar toda la información relativa a los términos y condiciones legales que definen las relaciones entre los usuarios y nosotros, ");
            // Taxname takes 23 and 24, so the text that follows starts at 25.
            AddStrong(builder, 23, fiscalInfo.Taxname);
            builder.AddContent(25, ", con domicilio en ");
            // The address is a single strong element holding six values separated by ", ". With
            // values A to F it reads A, B, C, D, E, F in bold. An empty string still keeps its
            // separators, which gives two commas with only a space between them.
            builder.OpenElement(26, "strong");
            builder.AddContent(27, fiscalInfo.FiscalAddress);
            builder.AddContent(28, ", ");
            builder.AddContent(29, fiscalInfo.PostalCode);
            builder.AddContent(30, ", ");
            builder.AddContent(31, fiscalInfo.Town);
            builder.AddContent(32, ", ");
            builder.AddContent(33, fiscalInfo.Province);
            builder.AddContent(34, ", ");
            builder.AddContent(35, fiscalInfo.Country);
            // Closes only the address strong; the paragraph opened at 21 stays open for the
            // trailing text.
            builder.CloseElement();
            builder.AddContent(36, " (en adelante ");
            // The surrounding text introduces CommercialName as the name that replaces Taxname
            // from here on, and each later section reads that same property.
            AddStrong(builder, 37, fiscalInfo.CommercialName);
            builder.AddContent(39, "), como responsables de esta web. Como usuario, es importante que conozcas estos términos antes de continuar tu navegación. Como responsables de esta web, asumimos el compromiso de procesar la información de nuestros usuarios y clientes con plenas garantías y cumplir con los requisitos nacionales y europeos que regulan la recopilación y uso de los datos personales de nuestros usuarios. Esta web, por tanto, cumple rigurosamente con el RGPD (REGLAMENTO (UE) 2016/679 de protección de datos) y la LSSI-CE la Ley 34/2002, de 11 de julio, de servicios de la sociedad de la información y de comercio electrónico.");
            // Closes the paragraph opened at 21, after the long text at 39.
            builder.CloseElement();

            // The leading <br> spaces this section from the previous one, and heading and
            // paragraph share one frame because neither contains data.
            builder.AddMarkupContent(40, "<br><h2>CONDICIONES GENERALES DE USO</h2>");
            // Fixed text with entities and typographic quotes written as entities, which is why it
            // is markup rather than AddContent.
            builder.AddMarkupContent(41, "<p>Las presentes Condiciones Generales regulan el uso (incluyendo el mero acceso) de las p&aacute;ginas de la web, integrantes del sitio web, incluidos los contenidos y servicios puestos a disposici&oacute;n en ellas. Toda persona que acceda a la web, (&ldquo;Usuario&rdquo;) acepta someterse a las Condiciones Generales vigentes en cada momento del portal.</p><br>");

            // Heading alone in its frame because the paragraph that follows interpolates
            // CommercialName and must be built element by element.
            builder.AddMarkupContent(42, "<h2>COMPROMISOS Y OBLIGACIONES DE LOS USUARIOS</h2>");
            // Paragraph that ends with a colon; the three fixed paragraphs after it list the
            // prohibited uses.
            builder.OpenElement(43, "p");
            builder.AddContent(44, "El Usuario queda informado, y acepta, que el acceso a la presente web no supone, en modo alguno, el inicio de una relación comercial con ");
            AddStrong(builder, 45, fiscalInfo.CommercialName);
            builder.AddContent(47, ". De esta forma, el usuario se compromete a utilizar el sitio Web, sus servicios y contenidos sin contravenir la legislación vigente, la buena fe y el orden público. Queda prohibido el uso de la web, con fines ilícitos o lesivos, o que, de cualquier forma, puedan causar perjuicio o impedir el normal funcionamiento del sitio web. Respecto de los contenidos de esta web, se prohíbe:");
            builder.CloseElement();
            // Each listed prohibition is its own markup frame with its own number, in the order 48
            // to 50.
            builder.AddMarkupContent(48, "<p>Su reproducci&oacute;n, distribuci&oacute;n o modificaci&oacute;n, total o parcial, a menos que se cuente con la autorizaci&oacute;n de sus leg&iacute;timos titulares.</p>");
            builder.AddMarkupContent(49, "<p>Cualquier vulneraci&oacute;n de los derechos del prestador o de los leg&iacute;timos titulares.</p>");
            builder.AddMarkupContent(50, "<p>Su utilizaci&oacute;n para fines comerciales o publicitarios.</p>");
            // This paragraph uses 142 and 144 for the name and its following text, then 53 to 55
            // for the URL and the closing text. The order of the numbers differs from the order of
            // the calls, but each number is still used at one call site only.
            builder.OpenElement(51, "p");
            builder.AddContent(52, "En la utilización de la web, el Usuario se compromete a no llevar a cabo ninguna conducta que pudiera dañar la imagen, los intereses y los derechos de ");
            AddStrong(builder, 142, fiscalInfo.CommercialName);
            builder.AddContent(144, " o de terceros o que pudiera dañar, inutilizar o sobrecargar el portal (");
            // The URL is shown as bold plain text and not as a link, because AddContent encodes it
            // and no anchor element is built.
            AddStrong(builder, 53, fiscalInfo.URL);
            builder.AddContent(55, ") o que impidiera, de cualquier forma, la normal utilización de la web. No obstante, el Usuario debe ser consciente de que las medidas de seguridad de los sistemas informáticos en Internet no son enteramente fiables y que, por tanto, no puede garantizar la inexistencia de virus u otros elementos que puedan producir alteraciones en los sistemas informáticos (software y hardware) del Usuario o en sus documentos electrónicos y ficheros contenidos en los mismos.\u00A0");
            builder.CloseElement();

            // Section break and heading share a frame; the refund paragraph that follows needs
            // CommercialName and is built element by element.
            builder.AddMarkupContent(56, "<br><h2>POL&Iacute;TICA DE COMPRA Y DEVOLUCIONES</h2>");
            // The refund rule names CommercialName as the one who decides, so this paragraph
            // cannot be a single markup frame.
            builder.OpenElement(57, "p");
            builder.AddContent(58, "Al realizar un pedido a través de esta web, no se realizará ningún tipo de devolución o reembolso salvo causa justificada y bajo el criterio de ");
            AddStrong(builder, 59, fiscalInfo.CommercialName);
            builder.AddContent(61, ". En ningún caso se considera causa justificada para una devolución ni el retraso en la hora de la entrega ni la disconformidad del usuario con la cantidad o calidad del producto recibido. Se considera causa justificada para un reembolso el olvido de uno o más productos en el pedido, así como la llegada del pedido en malas condiciones, siempre y cuando estas puedan justificarse.");
            builder.CloseElement();

            // This heading and the shipping paragraph contain no data, so each stays a single
            // markup frame; the paragraph ends with its own <br>.
            builder.AddMarkupContent(62, "<br><h2>POL&Iacute;TICA DE ENV&Iacute;OS</h2>");
            builder.AddMarkupContent(63, "<p>Los plazos de entrega a domicilio y a recoger son estimados y dependen de la demanda global del restaurante. Nos esforzamos para intentar complacer a nuestros clientes, pero advertimos que las entregas pueden sufrir demoras. Al ser precios variables, el coste del env&iacute;o a domicilio ser&aacute; mostrado en el proceso de compra en funci&oacute;n de la direcci&oacute;n del destinatario. Se puede a&ntilde;adir un cargo base en concepto de &quot;Servicio&quot;.</p><br>");

            // Alcohol section: all five frames from 64 to 69 are static markup, each paragraph in
            // its own frame.
            builder.AddMarkupContent(64, "<h2>VENTA DE BEBIDAS ALCOH&Oacute;LICAS</h2>");
            builder.AddMarkupContent(65, "<p>El comercio es responsable y conoce la legislaci&oacute;n vigente de los pa&iacute;ses a los que env&iacute;a los producto.</p>");
            builder.AddMarkupContent(66, "<p>Este comerciante se compromete a no permitir ninguna transacci&oacute;n que sea ilegal, o se considere por las marcas de tarjetas de cr&eacute;dito o el banco adquiriente, que pueda o tenga el potencial de da&ntilde;ar la buena voluntad de los mismos o influir de manera negativa en ellos. Las siguientes actividades est&aacute;n prohibidas en virtud de los programas de las marcas de tarjetas: la venta u oferta de un producto o servicio que no sea de plena conformidad con todas las leyes aplicables al Comprador, Banco Emisor, Comerciante, Titular de la tarjeta, o tarjetas. Adem&aacute;s, las siguientes actividades tambi&eacute;n est&aacute;n prohibidas expl&iacute;citamente: &laquo;Venta de bebidas alcoh&oacute;licas a menores de 18 a&ntilde;os&raquo;.</p>");
            builder.AddMarkupContent(67, "<p>De conformidad con la legislaci&oacute;n aplicable, est&aacute; prohibida la venta de bebidas alcoh&oacute;licas a menores de 18 a&ntilde;os. El restaurante se reserva el derecho a suspender o anular la entrega de un Pedido, con independencia de su naturaleza y grado de ejecuci&oacute;n, en caso de que sospeche que el Comprador es menor de edad, reserv&aacute;ndose para tal supuesto la posibilidad de exigir la exhibici&oacute;n de DNI o documento de identidad equivalente a la persona que reciba el Pedido.</p>");
            // The hour range in this text is static content and is not read from fiscalInfo or any
            // setting.
            builder.AddMarkupContent(68, "<p>As&iacute; mismo, el restaurante se reserva el derecho a suspender o anular la entrega de bebidas alcoh&oacute;licas que integren un Pedido de acuerdo con la normativa sobre l&iacute;mites horarios para la venta de bebidas alcoh&oacute;licas que resulte aplicable al establecimiento de referencia. Con car&aacute;cter general, podr&aacute; denegarse la entrega de bebidas alcoh&oacute;licas en caso de que el Pedido se haya formalizado durante el horario comprendido entre las 21.30 horas y las 8 horas del d&iacute;a siguiente.</p>");
            builder.AddMarkupContent(69, "<p>El restaurante recomienda el consumo responsable.</p><br>");

            // Security section: the first paragraph names CommercialName, the second is static
            // markup.
            builder.AddMarkupContent(70, "<h2>MEDIDAS DE SEGURIDAD</h2>");
            builder.OpenElement(71, "p");
            // Accented characters are typed directly because this string goes through AddContent
            // and is encoded.
            builder.AddContent(72, "Los datos personales comunicados por el usuario pueden ser almacenados en bases de datos automatizadas o no, cuya titularidad corresponde en exclusiva a ");
            AddStrong(builder, 73, fiscalInfo.CommercialName);
            builder.AddContent(75, ", asumiendo ésta todas las medidas de índole técnica, organizativa y de seguridad que garantizan la confidencialidad, integridad y calidad de la información contenida en las mismas de acuerdo con lo establecido en la normativa vigente en protección de datos.");
            builder.CloseElement();
            // Static paragraph ending in a non-breaking space entity and a <br>, which is why it
            // is markup.
            builder.AddMarkupContent(76, "<p>La comunicaci&oacute;n entre los usuarios utiliza un canal seguro, y los datos transmitidos son cifrados gracias a protocolos a https, por tanto, garantizamos las mejores condiciones de seguridad para que la confidencialidad de los usuarios est&eacute; garantizada.&nbsp;</p><br>");

            // Complaints section: two paragraphs, both built element by element because they
            // contain the email address.
            builder.AddMarkupContent(77, "<h2>RECLAMACIONES</h2>");
            builder.OpenElement(78, "p");
            // The paragraph begins with the bold name and has no text before it, so the strong
            // element is its first child.
            AddStrong(builder, 79, fiscalInfo.CommercialName);
            builder.AddContent(81, " informa que existen hojas de reclamación a disposición de usuarios y clientes. El Usuario podrá realizar reclamaciones solicitando su hoja de reclamación o remitiendo un correo electrónico a ");
            // Email appears in this paragraph and the next one; both read the same property, so
            // the two addresses shown always match.
            AddStrong(builder, 82, fiscalInfo.Email);
            builder.AddContent(84, " indicando su nombre y apellidos, el servicio y/o producto adquirido y exponiendo los motivos de su reclamación.");
            builder.CloseElement();
            // Second complaints paragraph, using 85 to 89 for its text, the bold email and the
            // form text.
            builder.OpenElement(85, "p");
            builder.AddContent(86, "El usuario/comprador podrá notificarnos la reclamación a través de correo electrónico a: ");
            AddStrong(builder, 87, fiscalInfo.Email);
            // The form fields run together as one line of text with no breaks, since AddContent
            // cannot carry markup such as <br> or a list.
            builder.AddContent(89, ", si lo desea, adjuntando el siguiente formulario de reclamación: El servicio/producto: Adquirido el día: Nombre del usuario: Domicilio del usuario: Firma del usuario (solo si se presenta en papel): Fecha: Motivo de la reclamación:");
            builder.CloseElement();

            // Heading for the dispute-resolution section, one markup frame with a leading <br>.
            builder.AddMarkupContent(90, "<br><h2>PLATAFORMA DE RESOLUCI&Oacute;N DE CONFLICTOS</h2>");
            // Contains a literal anchor element, which requires AddMarkupContent; with AddContent
            // the tag would be shown as text.
            builder.AddMarkupContent(91, "<p>Por si puede ser de tu inter&eacute;s, para someter tus reclamaciones puedes utilizar tambi&eacute;n la plataforma de resoluci&oacute;n de litigios que facilita la Comisi&oacute;n Europea y que se encuentra disponible en el siguiente enlace: <a href=\"http://ec.europa.eu/consumers/odr/\">http://ec.europa.eu/consumers/odr/</a></p><br>");

            // Intellectual property section: two paragraphs with the name, then two static
            // paragraphs.
            builder.AddMarkupContent(92, "<h2>DERECHOS DE PROPIEDAD INTELECTUAL E INDUSTRIAL</h2>");
            builder.OpenElement(93, "p");
            builder.AddContent(94, "En virtud de lo dispuesto en los artículos 8 y 32.1, párrafo segundo, de la Ley de Propiedad Intelectual, quedan expresamente prohibidas la reproducción, la distribución y la comunicación pública, incluida su modalidad de puesta a disposición, de la totalidad o parte de los contenidos de esta página web, con fines comerciales, en cualquier soporte y por cualquier medio técnico, sin la autorización de ");
            // The name appears twice in this paragraph, at 95 and 98, each AddStrong consuming two
            // numbers.
            AddStrong(builder, 95, fiscalInfo.CommercialName);
            builder.AddContent(97, ". El usuario se compromete a respetar los derechos de Propiedad Intelectual e Industrial titularidad de ");
            AddStrong(builder, 98, fiscalInfo.CommercialName);
            builder.AddContent(100, ".");
            builder.CloseElement();
            // In the paragraph opened at 101, markup and text frames are mixed: 145 is markup so
            // its entities decode, while 148 is encoded text. The children use 145 to 148 although
            // the element itself is 101.
            builder.OpenElement(101, "p");
            builder.AddMarkupContent(145, "El usuario conoce y acepta que la totalidad del sitio web, conteniendo sin car&aacute;cter exhaustivo el texto, software, contenidos (incluyendo estructura, selecci&oacute;n, ordenaci&oacute;n y presentaci&oacute;n de los mismos) podcast, fotograf&iacute;as, material audiovisual y gr&aacute;ficos, est&aacute; protegida por marcas, derechos de autor y otros derechos leg&iacute;timos, de acuerdo con los tratados internacionales en los que Espa&ntilde;a es parte y otros derechos de propiedad y leyes de Espa&ntilde;a. En el caso de que un usuario o un tercero consideren que se ha producido una violaci&oacute;n de sus leg&iacute;timos derechos de propiedad intelectual por la introducci&oacute;n de un determinado contenido en la web, deber&aacute; notificar dicha circunstancia a ");
            AddStrong(builder, 146, fiscalInfo.CommercialName);
            builder.AddContent(148, " indicando:");
            builder.CloseElement();
            // The two fixed requirement paragraphs that finish the notification instructions, each
            // in its own markup frame.
            builder.AddMarkupContent(102, "<p>Datos personales del interesado titular de los derechos presuntamente infringidos, o indicar la representaci&oacute;n con la que act&uacute;a en caso de que la reclamaci&oacute;n la presente un tercero distinto del interesado.</p>");
            builder.AddMarkupContent(103, "<p>Se&ntilde;alar los contenidos protegidos por los derechos de propiedad intelectual y su ubicaci&oacute;n en la web, la acreditaci&oacute;n de los derechos de propiedad intelectual se&ntilde;alados y declaraci&oacute;n expresa en la que el interesado se responsabiliza de la veracidad de las informaciones facilitadas en la notificaci&oacute;n&nbsp;</p><br>");

            // External links section: one paragraph with the name, two static paragraphs, then one
            // paragraph naming the name three times.
            builder.AddMarkupContent(104, "<h2>ENLACES EXTERNOS</h2>");
            builder.OpenElement(105, "p");
            builder.AddContent(106, "Las páginas de la web , podrían proporcionar enlaces a otros sitios web propios y contenidos que son propiedad de terceros. El único objeto de los enlaces es proporcionar al Usuario la posibilidad de acceder a dichos enlaces. ");
            // Takes 107 and 108, so the closing sentence uses 109.
            AddStrong(builder, 107, fiscalInfo.CommercialName);
            builder.AddContent(109, " no se responsabiliza en ningún caso de los resultados que puedan derivarse al Usuario por acceso a dichos enlaces.");
            builder.CloseElement();
            // Static paragraph with two trailing non-breaking space entities, kept as markup for
            // that reason.
            builder.AddMarkupContent(110, "<p>Asimismo, el usuario encontrar&aacute; dentro de este sitio, p&aacute;ginas, promociones, programas de afiliados que acceden a los h&aacute;bitos de navegaci&oacute;n de los usuarios para establecer perfiles. Esta informaci&oacute;n siempre es an&oacute;nima y no se identifica al usuario.&nbsp;&nbsp;</p>");
            builder.AddMarkupContent(111, "<p>La Informaci&oacute;n que se proporcione en estos Sitios patrocinados o enlaces de afiliados est&aacute; sujeta a las pol&iacute;ticas de privacidad que se utilicen en dichos Sitios y no estar&aacute; sujeta a esta pol&iacute;tica de privacidad. Por lo que recomendamos ampliamente a los Usuarios a revisar detalladamente las pol&iacute;ticas de privacidad de los enlaces de afiliados.&nbsp;</p>");
            // Three name mentions: 114, then 149 and 152, each followed by the text after it at
            // 116, 151 and 154.
            builder.OpenElement(112, "p");
            builder.AddContent(113, "El Usuario que se proponga establecer cualquier dispositivo técnico de enlace desde su sitio web al portal deberá obtener la autorización previa y escrita de ");
            AddStrong(builder, 114, fiscalInfo.CommercialName);
            builder.AddContent(116, ". El establecimiento del enlace no implica en ningún caso la existencia de relaciones entre ");
            AddStrong(builder, 149, fiscalInfo.CommercialName);
            builder.AddContent(151, " y el propietario del sitio en el que se establezca el enlace, ni la aceptación o aprobación por parte de ");
            AddStrong(builder, 152, fiscalInfo.CommercialName);
            builder.AddContent(154, " de sus contenidos o servicios.");
            builder.CloseElement();

            // Disclaimer section: heading, an intro paragraph and four list items, all static
            // markup.
            builder.AddMarkupContent(117, "<br><h2>EXCLUSI&Oacute;N DE GARANT&Iacute;AS Y RESPONSABILIDAD</h2>");
            builder.AddMarkupContent(118, "<p>El Prestador no otorga ninguna garant&iacute;a ni se hace responsable, en ning&uacute;n caso, de los da&ntilde;os y perjuicios de cualquier naturaleza que pudieran traer causa de:</p>");
            // Each item is wrapped in its own single-item list and frame, so the browser shows
            // four separate lists rather than one list of four items.
            builder.AddMarkupContent(119, "<ul><li aria-level=\"1\">La falta de disponibilidad, mantenimiento y efectivo funcionamiento de la web, o de sus servicios y contenidos;</li></ul>");
            builder.AddMarkupContent(120, "<ul><li aria-level=\"1\">La existencia de virus, programas maliciosos o lesivos en los contenidos;</li></ul>");
            builder.AddMarkupContent(121, "<ul><li aria-level=\"1\">El uso il&iacute;cito, negligente, fraudulento o contrario a este Aviso Legal;</li></ul>");
            builder.AddMarkupContent(122, "<ul><li aria-level=\"1\">La falta de licitud, calidad, fiabilidad, utilidad y disponibilidad de los servicios prestados por terceros y puestos a disposici&oacute;n de los usuarios en el sitio web.</li></ul>");
            // Closing paragraph of the disclaimer section, ending with a <br> before the next
            // heading.
            builder.AddMarkupContent(123, "<p>El prestador no se hace responsable bajo ning&uacute;n concepto de los da&ntilde;os que pudieran dimanar del uso ilegal o indebido de la presente p&aacute;gina web.&nbsp;</p><br>");

            // Jurisdiction section: one paragraph with the name and the province.
            builder.AddMarkupContent(124, "<h2>LEY APLICABLE Y JURISDICCI&Oacute;N</h2>");
            builder.OpenElement(125, "p");
            builder.AddContent(126, "Con carácter general las relaciones de ");
            AddStrong(builder, 127, fiscalInfo.CommercialName);
            builder.AddContent(129, " con los Usuarios de sus servicios telemáticos, presentes en esta web se encuentran sometidas a la legislación y jurisdicción españolas y a los tribunales de ");
            // Province is read again here as the place of the courts, so the court named follows
            // the same address data shown in the opening paragraph.
            AddStrong(builder, 130, fiscalInfo.Province);
            builder.AddContent(132, ".");
            builder.CloseElement();

            // Contact section: one paragraph with email and phone, then a static closing
            // paragraph.
            builder.AddMarkupContent(133, "<br><h2>CONTACTO</h2>");
            builder.OpenElement(134, "p");
            builder.AddContent(135, "En caso de que cualquier Usuario tuviese alguna duda acerca de estas Condiciones legales o cualquier comentario sobre el portal, por favor diríjase a: ");
            AddStrong(builder, 136, fiscalInfo.Email);
            builder.AddContent(138, " o al teléfono ");
            // Phone is the last child of the paragraph, with no trailing text or period after it;
            // it takes 139 and 140, leaving 141 for the closing frame.
            AddStrong(builder, 139, fiscalInfo.Phone);
            // Closes the contact paragraph opened at 134 before the closing markup frame.
            builder.CloseElement();
            // 154 is the highest number in this branch. New content must stay below 200 to avoid
            // the platform range.
            builder.AddMarkupContent(141, "<p>De parte del equipo que formamos te agradecemos el tiempo dedicado en leer este Aviso Legal&nbsp;</p>");
        }

        /// <summary>
        /// Emits every entry of PlatformTerms in array order as raw markup, with no data from
        /// fiscalInfo. The entries never change at run time, so each render produces the same
        /// frames and the diff finds nothing to update after the first render of this branch.
        /// </summary>
        private void BuildPlatformTerms(RenderTreeBuilder builder)
        {
            // Bounded by the array length, so adding or removing entries needs no change to the
            // loop itself.
            for (var index = 0; index < PlatformTerms.Length; index++)
            {
                // Each entry gets the sequence number 200 plus its index. With N entries this uses
                // 200 to 200+N−1, which stays above the restaurant range of 20 to 154 for any N.
                // Inserting an entry moves every later entry up by one number.
                builder.AddMarkupContent(200 + index, PlatformTerms[index]);
            }
        }
    }
}
