/*
 * Sends every backend call through one shared path: each public method passes its base URL and
 * parameters to Post, whose path argument the compiler fills with the calling method's name. Post
 * adds the same seven identity and session fields from APP to the parameters, POSTs them as a
 * UTF-8 JSON body, and parses the reply as a JObject.
 */
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ralrinia.Api
{
    /// <summary>
    /// 后台接口: each call POSTs its param as JSON to its base URL plus "/" and the call's own name.
    /// </summary>
    public static class RequestApi
    {
        /// <summary>
        /// One client is shared by all calls.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// 主播列表
        /// </summary>
        public static Task<JObject> getAnchorDatas(JObject param) => Post(APP.BaseUrl_mainData, param);

        /// <summary>
        /// 主播类别
        /// </summary>
        public static Task<JObject> getAnchorType(JObject param) => Post(APP.BaseUrl_mainData, param);

        /// <summary>
        /// 消费记录
        /// </summary>
        public static Task<JObject> getBills(JObject param) => Post(APP.BaseUrl_data, param);

        /// <summary>
        /// 开发票
        /// </summary>
        public static Task<JObject> SendInvoice(JObject param) => Post(APP.BaseUrl_data, param);

        /// <summary>
        /// 会员信息
        /// </summary>
        public static Task<JObject> getPaymentInfo(JObject param) => Post(APP.BaseUrl_data, param);

        /// <summary>
        /// 优惠券
        /// </summary>
        public static Task<JObject> getCouponInfo(JObject param) => Post(APP.BaseUrl_data, param);

        /// <summary>
        /// 支付宝支付二维码
        /// </summary>
        public static Task<JObject> aliPayQRcode(JObject param) => Post(APP.BaseUrl_data, param);

        /// <summary>
        /// 微信支付二维码
        /// </summary>
        public static Task<JObject> getWXPayBarcode(JObject param) => Post(APP.BaseUrl_data, param);

        private static async Task<JObject> Post(string baseUrl, JObject param, [CallerMemberName] string path = "")
        {
            // A null param becomes an empty object; otherwise the caller's own object receives the
            // added fields.
            var body = param ?? new JObject();
            // These assignments replace any same-named keys the caller supplied.
            body["appid"] = APP.AppId;
            body["userid"] = APP.UserId;
            body["sid"] = APP.SId;
            body["machineid"] = APP.MachineId;
            body["version"] = APP.Version;
            body["df"] = APP.Df;
            body["timestamp"] = APP.TimeStamp;
            using (var content = new StringContent(body.ToString(), Encoding.UTF8, "application/json"))
            using (var response = await client.PostAsync(baseUrl + "/" + path, content))
            {
                // The body is parsed whatever the status code, and JObject.Parse throws if it is
                // not a JSON object.
                return JObject.Parse(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
