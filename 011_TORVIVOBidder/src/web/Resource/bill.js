// What the bill pages (listImport, listCheck_bidList, listCheck, listTransform) share: the bill page's adapter is
// published to them as g7 (business.template's kind); the single projects of the imported bill with their amounts.
function showProjects(list) {
    byId('projects').innerHTML = rows(list, function (p) {
        return '<td>' + escapeHtml(p.projectCode) + '</td><td>' + escapeHtml(p.projectName) + '</td><td>' + escapeHtml(p.amountMoneyprojectName) + '</td>';
    });
}

var projectsTable = '<table><thead><tr><th>单项工程编号</th><th>单项工程名称</th><th>金额（元）</th></tr></thead><tbody id="projects"></tbody></table>';
