// The address input's place autocomplete (Google Maps Places), and the zone polygons that the
// shop tests a place against. The Maps script is loaded before these run.
let autocomplete;

export function initMap() {
    autocomplete = new google.maps.places.Autocomplete(document.getElementById("gmaps-input"), {
        fields: ["address_components", "geometry"],
        types: ["address"]
    });
}

// Hands each chosen place to the component as plain JSON: its components and its point. Enter
// without a choice gives a place without geometry, which is no address.
export function addCallback(dotNetRef, methodName) {
    autocomplete.addListener("place_changed", () => {
        const place = autocomplete.getPlace();
        if (!place.geometry) return;
        dotNetRef.invokeMethodAsync(methodName, {
            address_components: place.address_components,
            geometry: { location: place.geometry.location.toJSON() }
        });
    });
}

// Suggests the places within the box of the zones first.
export function setupBound(sw, ne) {
    autocomplete.setBounds(new google.maps.LatLngBounds(sw, ne));
}

// pathJson: the zone's paths, each a list of points {Lat, Lng}.
export function createNewPolygon(pathJson) {
    return new google.maps.Polygon({ paths: toPaths(pathJson) });
}

export function setAddressValue(attributeName, text) {
    document.querySelector("[" + attributeName + "]").value = text;
}

export function toPaths(pathJson) {
    return JSON.parse(pathJson).map(path => path.map(p => ({ lat: p.Lat, lng: p.Lng })));
}
