// Shows the fields that ScriptHelper maps for the SEO analysis in a small box on the page: each
// field's name, its role and its length in words; in on-page edit, each property with its role.
(function () {
    function words(text) {
        var found = text.replace(/<[^>]*>/g, " ").match(/\S+/g);
        return found ? found.length : 0;
    }

    function lines() {
        var result = [];
        if (typeof DorvoRixPropertyData !== "undefined") {
            for (var i = 0; i < DorvoRixPropertyData.length; i++) {
                result.push(DorvoRixPropertyData[i].propertyName + ": " + DorvoRixPropertyData[i].contentfield);
            }
        }
        for (var j = 0; j < DorvoRixSelectors.length; j++) {
            var mapping = DorvoRixSelectors[j];
            // The part after "|" is kept for on-page edit and not used here.
            var field = document.querySelector(mapping.selector.split("|")[0]);
            result.push(mapping.name + ": " + mapping.contentfield + ", " + (field ? words(field.value) : 0) + " words");
        }
        return result;
    }

    function show() {
        var box = document.getElementById("dorvorix-box");
        if (!box) {
            box = document.createElement("div");
            box.id = "dorvorix-box";
            box.style.cssText = "position: fixed; right: 8px; bottom: 8px; padding: 6px; background: #fff; border: 1px solid #888; font: 12px sans-serif;";
            document.body.appendChild(box);
        }
        box.innerHTML = "";
        var all = lines();
        for (var i = 0; i < all.length; i++) {
            var line = document.createElement("div");
            line.appendChild(document.createTextNode(all[i]));
            box.appendChild(line);
        }
    }

    document.addEventListener("DOMContentLoaded", show);
    document.addEventListener("input", show);
})();
