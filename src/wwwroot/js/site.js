// Global functions that the components call through JavaScript interop.

function removeInitLoadingDiv() {
    var div = document.getElementById("initLoadingDiv");
    if (div) div.remove();
}
