// The home page (list.html, listElretix.html) over weldania7: the recent projects, open one, make a new one.
var solutions = [];

var homeHtml = '<h2>最近的工程</h2>'
    + '<table><thead><tr><th>工程</th><th>位置</th><th>打开时间</th><th></th></tr></thead><tbody id="solutions"></tbody></table>'
    + '<h2>新建工程</h2>'
    + '<p><label>地区 <select id="region"></select></label></p>'
    + '<p><label>招标文件 <input id="zbfile" size="60" onchange="tenderFileChanged()"></label> <button id="selectTenderFile" onclick="selectTenderFile()">选择…</button></p>'
    + '<p><label>投标人 <input id="bidder" size="40"></label></p>'
    + '<p><label>工程文件 <input id="file" size="60"></label></p>'
    + '<p><button id="new" onclick="newSolution()">新建工程</button></p>';

function escapeHtml(text) {
    return String(text).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;');
}

function loadSolutions() {
    solutions = JSON.parse(weldania7.getRecentSolutions());
    var rows = '';
    for (var i = 0; i < solutions.length; i++)
        rows += '<tr><td>' + escapeHtml(solutions[i].name) + '</td><td>' + escapeHtml(solutions[i].path) + '</td><td>' + escapeHtml(solutions[i].time)
            + '</td><td><button id="open' + i + '" onclick="openSolution(' + i + ')">打开</button></td></tr>';
    document.getElementById('solutions').innerHTML = rows || '<tr><td colspan="4">没有最近的工程</td></tr>';
}

function loadRegions() {
    var regions = JSON.parse(weldania7.getRegions()), options = '';
    for (var i = 0; i < regions.length; i++)
        options += '<option value="' + escapeHtml(regions[i].id) + '">' + escapeHtml(regions[i].id) + '（' + escapeHtml(regions[i].ext) + '）</option>';
    document.getElementById('region').innerHTML = options;
}

function openSolution(i) {
    weldania7.openSolution(solutions[i].path);
}

function selectTenderFile() {
    var file = weldania7.selectTenderFile(document.getElementById('region').value);
    if (!file) return;
    document.getElementById('zbfile').value = file;
    tenderFileChanged();
}

// The project is saved beside the tender file under its name, unless the user names another place.
function tenderFileChanged() {
    var zbfile = document.getElementById('zbfile').value;
    document.getElementById('file').value = zbfile ? zbfile.replace(/\.[^.\\\/]*$/, '') + '.GTB8' : '';
}

function newSolution() {
    weldania7.newSolution(document.getElementById('region').value, document.getElementById('zbfile').value,
        document.getElementById('bidder').value, document.getElementById('file').value);
}

window.onload = function () {
    document.getElementById('home').innerHTML = homeHtml;
    loadSolutions();
    loadRegions();
};
