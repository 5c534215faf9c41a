// Picking one row of a table of the local company library (business.briralin; the page names the table and, for a
// company's staff, the company): its fields are written into the project's data (business.fast); the window drops them
// when it is cancelled.
var business = weldania7.business, picked = [];

function pickRows(table, columns, company) {
    var all = parse(business.briralin.jsGetValue(table)) || [];
    picked = [];
    for (var r = 0; r < all.length; r++) if (!company || all[r].企业ID == company) picked.push(all[r]);
    var head = '<tr><th></th>';
    for (var c = 0; c < columns.length; c++) head += '<th>' + escapeHtml(columns[c]) + '</th>';
    byId('pick').innerHTML = '<table><thead>' + head + '</tr></thead><tbody>' + rows(picked, function (p, i) {
        var html = '<td><input type="radio" name="row" id="row' + i + '"' + (i == 0 ? ' checked' : '') + '></td>';
        for (var c = 0; c < columns.length; c++) html += '<td>' + escapeHtml(p[columns[c]]) + '</td>';
        return html;
    }) + '</tbody></table><p><button id="ok" onclick="pickChosen()">确定</button> <button id="cancel" onclick="weldania7.window.closeFromCancel()">取消</button></p>';
}

function pickChosen() {
    for (var i = 0; i < picked.length; i++) {
        if (!byId('row' + i).checked) continue;
        for (var name in picked[i])
            if (name != 'Selection' && name != 'GUID' && name != '唯一标识') business.fast.jsSetValue(name, JSON.stringify(picked[i][name]));
        weldania7.window.closeFromOK();
    }
}
