// The home page (list.html, listElretix.html) over weldania7: the recent projects, open one, make a new one (from an
// earlier one, if picked).
var solutions = [];

var homeHtml = '<h2>最近的工程</h2>'
    + '<table><thead><tr><th>工程</th><th>位置</th><th>打开时间</th><th></th></tr></thead><tbody id="solutions"></tbody></table>'
    + '<h2>新建工程</h2>'
    + '<p><label>地区 <select id="region"></select></label></p>'
    + '<p><label>招标文件 <input id="zbfile" size="60" onchange="tenderFileChanged()"></label> <button id="selectTenderFile" onclick="selectTenderFile()">选择…</button></p>'
    + '<p><label>往期工程（可选） <input id="hisfile" size="60"></label> <button id="selectHisSolution" onclick="selectHisSolution()">选择…</button></p>'
    + '<p><label>投标人 <input id="bidder" size="40"></label></p>'
    + '<p><label>工程文件 <input id="file" size="60"></label></p>'
    + '<p><button id="new" onclick="newSolution()">新建工程</button></p>';

function loadSolutions() {
    solutions = parse(weldania7.getRecentSolutions());
    byId('solutions').innerHTML = rows(solutions, function (p, i) {
        return '<td>' + escapeHtml(p.name) + '</td><td>' + escapeHtml(p.path) + '</td><td>' + escapeHtml(p.time)
            + '</td><td><button id="open' + i + '" onclick="openSolution(' + i + ')">打开</button></td>';
    }) || '<tr><td colspan="4">没有最近的工程</td></tr>';
}

function loadRegions() {
    var regions = parse(weldania7.getRegions()), options = '';
    for (var i = 0; i < regions.length; i++)
        options += '<option value="' + escapeHtml(regions[i].id) + '">' + escapeHtml(regions[i].id) + '（' + escapeHtml(regions[i].ext) + '）</option>';
    byId('region').innerHTML = options;
}

function openSolution(i) {
    weldania7.openSolution(solutions[i].path);
}

function selectTenderFile() {
    var file = weldania7.selectTenderFile(byId('region').value);
    if (!file) return;
    byId('zbfile').value = file;
    tenderFileChanged();
}

// An earlier project whose data the new one takes.
function selectHisSolution() {
    var file = weldania7.selectHisSolution();
    if (file) byId('hisfile').value = file;
}

// The project is saved beside the tender file under its name, unless the user names another place.
function tenderFileChanged() {
    var zbfile = byId('zbfile').value;
    byId('file').value = zbfile ? zbfile.replace(/\.[^.\\\/]*$/, '') + '.GTB8' : '';
}

function newSolution() {
    weldania7.newSolution(byId('region').value, byId('zbfile').value,
        byId('bidder').value, byId('file').value, byId('hisfile').value);
}

window.onload = function () {
    byId('home').innerHTML = homeHtml;
    loadSolutions();
    loadRegions();
};
