// The map of the delivery zones (Google Maps): each zone drawn with its terms. The Maps script is
// loaded before these run.
import { toPaths } from "./GoogleMapAutocomplete.razor.js";

const colors = ["#1e88e5", "#e53935", "#43a047", "#fb8c00", "#8e24aa"];

// Fits the map to the box of all zones; with no zones the box is empty (south-west above
// north-east) and the map is left as it is.
export function initPolygonMap(box) {
    const map = new google.maps.Map(document.getElementById("google-polygonMaps"), { mapTypeId: "roadmap" });
    map.zones = 0;
    if (box.swLat <= box.neLat) {
        map.fitBounds(new google.maps.LatLngBounds({ lat: box.swLat, lng: box.swLng }, { lat: box.neLat, lng: box.neLng }));
    }
    return map;
}

// Draws one zone (its paths as points {Lat, Lng}) and opens its label in the middle of it.
export function addPolygonArray(map, polygonsJson, label) {
    const paths = toPaths(polygonsJson);
    const color = colors[map.zones++ % colors.length];
    new google.maps.Polygon({ paths, map, strokeColor: color, strokeWeight: 2, fillColor: color, fillOpacity: 0.25 });
    const box = new google.maps.LatLngBounds();
    paths.flat().forEach(point => box.extend(point));
    const content = document.createElement("div");
    content.textContent = label;
    new google.maps.InfoWindow({ content, position: box.getCenter() }).open({ map });
}
