// DialogBox 控件的客户端脚本（遮盖层由 BackGround 控件输出）

//显示提示框：sMsg 为已转义的消息文本
function TreeDialogBoxShowMsg(sMsg) {
    var pDiv = document.getElementById("TreeDialogBoxDiv");
    var pBack = document.getElementById("TreeDialogBoxBackGround");
    var pLb = document.getElementById("TreeDialogBoxTable_Table_MsgLb");
    if (pDiv == null) {
        return false;
    }
    if (pLb != null) {
        pLb.innerHTML = sMsg;
    }
    var pDoc = document.documentElement;
    var iScrollTop = pDoc.scrollTop || document.body.scrollTop;
    var iScrollLeft = pDoc.scrollLeft || document.body.scrollLeft;
    var iWidth = pDoc.clientWidth || document.body.clientWidth;
    var iHeight = pDoc.clientHeight || document.body.clientHeight;
    //遮盖层盖住整个页面
    if (pBack != null) {
        pBack.style.width = Math.max(pDoc.scrollWidth, document.body.scrollWidth, iWidth) + "px";
        pBack.style.height = Math.max(pDoc.scrollHeight, document.body.scrollHeight, iHeight) + "px";
        pBack.style.display = "block";
    }
    //提示框居中
    pDiv.style.left = Math.max(0, iScrollLeft + (iWidth - 398) / 2) + "px";
    pDiv.style.top = Math.max(0, iScrollTop + (iHeight - 206) / 2) + "px";
    pDiv.style.display = "block";
    var pButton = document.getElementById(pDiv.getAttribute("defaultButton")) || document.getElementById("treebtConfirm");
    if (pButton != null && pButton.offsetWidth > 0) {
        pButton.focus();
    }
    return true;
}

//隐藏提示框：返回 true，服务器按钮照常提交
function TreeDialogBoxHiddenMsg() {
    var pDiv = document.getElementById("TreeDialogBoxDiv");
    var pBack = document.getElementById("TreeDialogBoxBackGround");
    if (pDiv != null) {
        pDiv.style.display = "none";
    }
    if (pBack != null) {
        pBack.style.display = "none";
    }
    return true;
}

//输入框获得焦点：清掉默认提示文字
function TreeDialogBoxInputTextOnFocus(pText) {
    if (pText.value == pText.defaultValue) {
        pText.value = "";
    }
    return true;
}

//输入框失去焦点：没有输入时恢复默认提示文字
function TreeDialogBoxInputTextOnBlur(pText) {
    if (pText.value == "") {
        pText.value = pText.defaultValue;
    }
    return true;
}
