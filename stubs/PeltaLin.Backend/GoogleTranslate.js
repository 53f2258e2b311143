// Stand-in for Google's website translator (translate_a/element.js), whose translation service
// can't be had here or rebuilt: it gives google.translate.TranslateElement and calls the function
// named by the cb of its address. Where the page's address ends in #googtrans(xx) it sets the
// page's lang to xx and the googtrans cookie (/es/xx), leaving the text as it is.
(() => {
    class TranslateElement {
        constructor(options, elementId) {
            const match = /#googtrans\(([\w-]+)\)$/.exec(location.href);
            if (!match) return;
            document.documentElement.lang = match[1];
            document.cookie = `googtrans=/${options.pageLanguage}/${match[1]}; path=/`;
        }
    }
    window.google = window.google || {};
    window.google.translate = { TranslateElement };
    const cb = new URL(document.currentScript.src).searchParams.get("cb");
    if (cb && typeof window[cb] === "function") window[cb]();
})();
