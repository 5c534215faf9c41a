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

// The fields of an edit group (the template's Resource/EditPages and HisPages JSON): a list of names or of {name, text}.
function fieldsOf(structure) {
    var list = parse(structure) || [], fields = [];
    for (var i = 0; i < list.length; i++)
        fields.push(typeof list[i] == 'string' ? { name: list[i], text: list[i] } : { name: list[i].name, text: list[i].text || list[i].name });
    return fields;
}

// The groups (business.fast or business.his jsLoadPageGroups) as the options of a select.
function groupOptions(groups) {
    var html = '';
    for (var i = 0; i < (groups || []).length; i++)
        html += '<option value="' + escapeHtml(groups[i].name) + '">' + escapeHtml(groups[i].type) + ' / ' + escapeHtml(groups[i].name) + '</option>';
    return html;
}
