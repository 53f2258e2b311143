// Global functions that the components call through JavaScript interop.

function removeInitLoadingDiv() {
    var div = document.getElementById("initLoadingDiv");
    if (div) div.remove();
}

// The dialogs are rendered by the components; these only stop the page behind from scrolling.
function showModal() {
    document.body.classList.add("modal-open");
}

function hideModal() {
    document.body.classList.remove("modal-open");
}

// Called after every render of the menu pages, so it only wires what is not wired yet: the
// family links scroll to their section, the arrows scroll the family bar.
function loadJCode() {
    document.querySelectorAll("#nav-links [data-go-to]:not([data-wired])").forEach(function (link) {
        link.setAttribute("data-wired", "");
        link.addEventListener("click", function (e) {
            e.preventDefault();
            var target = document.getElementById(link.getAttribute("data-go-to"));
            if (target) target.scrollIntoView({ behavior: "smooth" });
        });
    });
    [["slide-left", -200], ["slide-right", 200]].forEach(function (arrow) {
        var button = document.getElementById(arrow[0]);
        if (button && !button.hasAttribute("data-wired")) {
            button.setAttribute("data-wired", "");
            button.addEventListener("click", function () {
                var bar = document.getElementById("nav-links-wrapper");
                if (bar) bar.scrollBy({ left: arrow[1], behavior: "smooth" });
            });
        }
    });
}

// The postal code list shows its arrows only when it overflows. It is called while the list is
// being rendered, so it looks once the DOM is there.
function isScrollVisible() {
    setTimeout(function () {
        var list = document.getElementById("postal-code-list");
        if (!list) return;
        var overflows = list.scrollHeight > list.clientHeight;
        ["scrollUpButton", "scrollDownButton"].forEach(function (id) {
            var button = document.getElementById(id);
            if (button) button.style.visibility = overflows ? "visible" : "hidden";
        });
    }, 0);
}

function scrollUp() {
    var list = document.getElementById("postal-code-list");
    if (list) list.scrollBy({ top: -100, behavior: "smooth" });
}

function scrollDown() {
    var list = document.getElementById("postal-code-list");
    if (list) list.scrollBy({ top: 100, behavior: "smooth" });
}

// Posts the page's hidden #frmRedsys form to the bank's payment gateway.
function GoRedsys() {
    document.getElementById("frmRedsys").submit();
}

// Sends the guest to the card checkout of the session, through Stripe.js.
function striperedirect(sessionId, key) {
    Stripe(key).redirectToCheckout({ sessionId: sessionId });
}
