/*
 * Runs the user-centre calls for user 10001 against the shared in-process server: it fetches
 * bills, submits a company invoice for one of them, and reads payment info, checking the fields
 * each response carries.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ralrinia.Api;
using Xunit;

namespace ralrinia.Tests
{
    [Collection("server")]
    public class UserCenterTests
    {
        [Fact]
        public async Task BillsInvoiceAndPaymentInfoOfTheSignedInUser()
        {
            // APP.UserId is static state; it is safe to set here only because the assembly
            // disables parallel test runs.
            APP.UserId = "10001";

            // getBills is called with null params; the test relies on exactly two bills for this
            // user.
            var history = (JArray)(await RequestApi.getBills(null))["history"];
            Assert.Equal(2, history.Count);
            foreach (var bill in history)
            {
                Assert.All(new[] { "description", "time", "userid", "fee", "tradeno", "type" }, key => Assert.NotNull(bill[key]));
                Assert.Equal("10001", (string)bill["userid"]);
            }

            // Built as UserInfoView.CompanyInvoiceButton builds it.
            var invoice = new JObject
            {
                { "title", "某某科技有限公司" }, { "code", "91110000MA01ABCD2X" }, { "email", "a@example.com" },
                { "phone", "13800138000" }, { "type", "2" }, { "appname", "winp" },
                { "bills", history[1]["tradeno"] }, { "fee", history[1]["fee"] }
            };
            // The invoice names the second bill's tradeno and fee, so history must hold at least
            // two entries.
            Assert.Equal("success", (string)(await RequestApi.SendInvoice(invoice))["info"]);

            var info = await RequestApi.getPaymentInfo(null);
            Assert.Equal("0", (string)info["status"]);
            Assert.Equal("10001", (string)info["userid"]);
            Assert.All(new[] { "vipendtime", "vipStatus", "svipendtime", "isinsvip", "viptextnum", "freetextnum", "viptextsize", "upsvipmonths" },
                key => Assert.NotNull(info[key]));
        }
    }
}
