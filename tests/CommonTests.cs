using Com.LorveNo.Www.TreeControl;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        /// <summary>The T_PowerMes cookie: a role's permission string comes back; an empty or altered cookie gives no permission.</summary>
        [Fact]
        public void PermissionCookieRoundTrip()
        {
            string powers = "a_a,a_b,a_c,a_d,a_e,a_f,b_a,b_b,b_c,b_d,b_e,b_f";
            string cookie = Common.EncryptString.MyEncrypt(powers, true);
            Assert.Equal(powers, Common.EncryptString.DeMyEnncrypt(cookie, 6));
            Assert.Equal(cookie, System.Web.HttpUtility.UrlEncode(cookie));

            Assert.Equal("", Common.EncryptString.DeMyEnncrypt(null, 6));
            Assert.Equal("", Common.EncryptString.DeMyEnncrypt("", 6));
            char c = cookie[40] == '0' ? '1' : '0';
            string altered = cookie.Substring(0, 40) + c + cookie.Substring(41);
            Assert.Equal("", Common.EncryptString.DeMyEnncrypt(altered, 6));
            Assert.Equal("", Common.EncryptString.DeMyEnncrypt(powers, 6));
        }

        /// <summary>Two users answer their confirm dialogs at once: the other page's DialogBox, made and clicked 取消 while
        /// this page's OnSelect runs, changes neither this dialog's type nor its 确定.</summary>
        [Fact]
        public void DialogBoxKeepsEachPagesTypeAndButton()
        {
            var mine = new DialogBox { DialogType = EDialogBoxType.Confirm };
            string seen = null;
            mine.OnSelect += (s, e) => { new DialogBox().RaisePostBackEvent("OnCancel"); seen = mine.DialogType + "/" + mine.ClickType; };
            mine.RaisePostBackEvent("OnConfirm");
            Assert.Equal("Confirm/Confirm", seen);
        }
    }
}
