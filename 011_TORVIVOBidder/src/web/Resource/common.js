// What the local pages share: their elements by id, text made safe for HTML, the adapters' JSON answers.
function byId(id) {
    return document.getElementById(id);
}

function escapeHtml(text) {
    return text == null ? '' : String(text).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;');
}

function parse(json) {
    return json ? JSON.parse(json) : null;
}

// The rows of a table: one <tr> a item, its cells made by cells(item, index).
function rows(items, cells) {
    var html = '';
    for (var i = 0; i < (items || []).length; i++) html += '<tr>' + cells(items[i], i) + '</tr>';
    return html;
}
