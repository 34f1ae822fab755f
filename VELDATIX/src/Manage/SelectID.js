// 把勾选的行(name="chk")的值用逗号连起来放进隐藏域HSelectID,返回勾选的个数
function fillSel() {
    var a = [], c = document.getElementsByName('chk');
    for (var i = 0; i < c.length; i++) if (c[i].checked) a.push(c[i].value);
    document.getElementById('HSelectID').value = a.join(',');
    return a.length;
}
