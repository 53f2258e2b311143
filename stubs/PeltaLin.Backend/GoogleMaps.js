// Stand-in for the Google Maps JavaScript API (places and geometry), which can't be had here: a
// small google.maps with only what the shop's modules call. The map draws the shapes and info
// windows on a plain background, the autocomplete suggests the addresses below (the backend's
// seed), and containsLocation really tests whether a point lies in a polygon.
const addresses = /*ADDRESSES*/[];

const plain = text => text.normalize("NFD").replace(/[\u0300-\u036f]/g, "").toLowerCase();
const literal = p => typeof p.toJSON === "function" ? p.toJSON() : { lat: p.lat, lng: p.lng };

class LatLng {
    constructor(lat, lng) { this.point = { lat, lng }; }
    toJSON() { return { ...this.point }; }
}

class LatLngBounds {
    constructor(sw, ne) {
        this.sw = null;
        this.ne = null;
        if (sw) this.extend(sw);
        if (ne) this.extend(ne);
    }
    extend(p) {
        const { lat, lng } = literal(p);
        this.sw = this.sw ? { lat: Math.min(this.sw.lat, lat), lng: Math.min(this.sw.lng, lng) } : { lat, lng };
        this.ne = this.ne ? { lat: Math.max(this.ne.lat, lat), lng: Math.max(this.ne.lng, lng) } : { lat, lng };
        return this;
    }
    contains(p) {
        const { lat, lng } = literal(p);
        return this.sw !== null && lat >= this.sw.lat && lat <= this.ne.lat && lng >= this.sw.lng && lng <= this.ne.lng;
    }
    getCenter() { return new LatLng((this.sw.lat + this.ne.lat) / 2, (this.sw.lng + this.ne.lng) / 2); }
}

// Draws its shapes as SVG in the element, the bounds it was fitted to filling it.
class Map {
    constructor(element) {
        this.element = element;
        this.shapes = [];
        this.windows = [];
        this.bounds = new LatLngBounds();
    }
    fitBounds(bounds) {
        this.bounds = bounds;
        this.draw();
    }
    draw() {
        const width = this.element.clientWidth || 600, height = this.element.clientHeight || 400, pad = 30;
        const { sw, ne } = this.bounds.sw ? this.bounds : { sw: { lat: -1, lng: -1 }, ne: { lat: 1, lng: 1 } };
        const cos = Math.cos((sw.lat + ne.lat) / 2 * Math.PI / 180);
        const scale = Math.min((width - 2 * pad) / (((ne.lng - sw.lng) * cos) || 1e-9), (height - 2 * pad) / ((ne.lat - sw.lat) || 1e-9));
        const x = p => width / 2 + (p.lng - (sw.lng + ne.lng) / 2) * cos * scale;
        const y = p => height / 2 - (p.lat - (sw.lat + ne.lat) / 2) * scale;
        const svg = this.shapes.map(s => `<path fill-rule="evenodd" d="${s.paths.map(path => "M" + path.map(p => x(p) + "," + y(p)).join("L") + "Z").join("")}"
            fill="${s.options.fillColor || "#d33"}" fill-opacity="${s.options.fillOpacity ?? 0.3}" stroke="${s.options.strokeColor || "#d33"}" stroke-width="${s.options.strokeWeight ?? 2}"/>`).join("");
        this.element.style.position = "relative";
        this.element.style.overflow = "hidden";
        this.element.style.background = "#eef0e6";
        this.element.innerHTML = `<svg width="${width}" height="${height}" style="position:absolute;left:0;top:0">${svg}</svg>`;
        for (const w of this.windows) {
            const box = document.createElement("div");
            box.className = "gm-style-iw";
            box.style.cssText = "position:absolute;transform:translate(-50%,-100%);max-width:220px;padding:6px 8px;background:#fff;border-radius:6px;box-shadow:0 1px 4px rgba(0,0,0,.35);font:12px sans-serif;color:#222";
            box.style.left = x(w.position) + "px";
            box.style.top = y(w.position) + "px";
            box.append(w.content);
            this.element.append(box);
        }
    }
}

class Polygon {
    constructor(options) {
        this.options = options;
        this.paths = options.paths.map(path => path.map(literal));
        if (options.map) {
            options.map.shapes.push(this);
            options.map.draw();
        }
    }
}

class InfoWindow {
    constructor(options) {
        this.content = options.content;
        this.position = literal(options.position);
    }
    open(options) {
        options.map.windows.push(this);
        options.map.draw();
    }
}

// The address's place as the Places service gives it.
const place = a => ({
    formatted_address: text(a),
    address_components: [[a.route, "route"], [a.streetNumber, "street_number"], [a.locality, "locality", "political"], [a.postalCode, "postal_code"]]
        .filter(c => c[0]).map(([name, ...types]) => ({ long_name: name, short_name: name, types })),
    geometry: { location: new LatLng(a.lat, a.lng) }
});
const text = a => `${a.route}${a.streetNumber ? " " + a.streetNumber : ""}, ${a.postalCode} ${a.locality}`;

// Suggests, under the input, the addresses that hold every word typed, those within the bounds
// first; picking one fills the input and fires place_changed.
class Autocomplete {
    constructor(input) {
        this.input = input;
        this.listeners = [];
        this.place = {};
        this.bounds = null;
        this.list = document.createElement("div");
        this.list.className = "pac-container";
        this.list.style.cssText = "position:absolute;z-index:10000;background:#fff;border:1px solid #ccc;font:14px sans-serif;color:#222;display:none";
        document.body.append(this.list);
        input.setAttribute("autocomplete", "off");
        input.addEventListener("input", () => this.suggest());
        input.addEventListener("blur", () => this.list.style.display = "none");
    }
    suggest() {
        const words = plain(this.input.value).split(/[\s,]+/).filter(w => w);
        const found = words.length === 0 ? [] : addresses.filter(a => words.every(w => plain(text(a)).includes(w)))
            .sort((a, b) => (this.bounds && this.bounds.contains(b) ? 1 : 0) - (this.bounds && this.bounds.contains(a) ? 1 : 0)).slice(0, 5);
        this.list.replaceChildren(...found.map(a => {
            const item = document.createElement("div");
            item.className = "pac-item";
            item.style.cssText = "padding:6px 10px;cursor:pointer;border-top:1px solid #eee";
            item.textContent = text(a);
            item.addEventListener("mousedown", e => {
                e.preventDefault();
                this.input.value = text(a);
                this.place = place(a);
                this.list.style.display = "none";
                this.listeners.forEach(f => f());
            });
            return item;
        }));
        const r = this.input.getBoundingClientRect();
        Object.assign(this.list.style, { left: r.left + scrollX + "px", top: r.bottom + scrollY + "px", width: r.width + "px", display: found.length ? "block" : "none" });
    }
    addListener(event, handler) {
        if (event === "place_changed") this.listeners.push(handler);
    }
    getPlace() { return this.place; }
    setBounds(bounds) { this.bounds = bounds; }
}

// Even-odd ray casting over every path of the polygon.
function containsLocation(point, polygon) {
    const { lat, lng } = literal(point);
    let inside = false;
    for (const path of polygon.paths)
        for (let i = 0, j = path.length - 1; i < path.length; j = i++)
            if ((path[i].lat > lat) !== (path[j].lat > lat)
                && lng < (path[j].lng - path[i].lng) * (lat - path[i].lat) / (path[j].lat - path[i].lat) + path[i].lng)
                inside = !inside;
    return inside;
}

window.google = { maps: { LatLngBounds, Map, Polygon, InfoWindow, places: { Autocomplete }, geometry: { poly: { containsLocation } } } };
