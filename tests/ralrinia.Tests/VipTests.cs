/*
 * Checks the product lists VipViewModel builds and the pay requests made from them. The first test
 * pins the indexes, product types, id prefix and price-string formats that the view code parses.
 * The second builds a pay param the way the view does, requests a code text from both aliPayQRcode
 * and getWXPayBarcode, and checks that each carries the order's fee.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ralrinia.Api;
using ralrinia.Common;
using ralrinia.Models;
using Xunit;

namespace ralrinia.Tests
{
    [Collection("server")]
    public class VipTests
    {
        [Fact]
        public void ProductListsKeepTheShapeVipViewReliesOn()
        {
            var viewModel = new VipViewModel();

            Assert.Equal(new[] { 0, 1, 2 }, viewModel.VipInfoModels.Select(m => m.index));
            Assert.All(viewModel.VipInfoModels, m => Assert.Equal("2", m.productType));
            // SVIP indexes continue from the VIP ones, so the two lists together number 0 to 6;
            // the last SVIP entry alone has type 4.
            Assert.Equal(new[] { 3, 4, 5, 6 }, viewModel.SVipInfoModels.Select(m => m.index));
            Assert.Equal(new[] { "3", "3", "3", "4" }, viewModel.SVipInfoModels.Select(m => m.productType));
            Assert.Equal("升级svip", viewModel.SVipInfoModels.Last().title);
            // Character-pack indexes restart at 0 and run without gaps, whatever the list length.
            Assert.Equal(Enumerable.Range(0, viewModel.CharacterPackInfoModels.Count), viewModel.CharacterPackInfoModels.Select(m => m.index));
            Assert.All(viewModel.CharacterPackInfoModels, m => Assert.Equal("5", m.productType));

            var all = viewModel.VipInfoModels.Concat(viewModel.SVipInfoModels).Concat(viewModel.CharacterPackInfoModels).ToList();
            Assert.All(all, m => Assert.StartsWith(APP.WinKeyPreFix, m.productId));
            // As VipView.createRQCodeBtn and upSvip_SelectionChanged parse them.
            Assert.All(all, m => Convert.ToInt32(m.promotionPrice.Split('.')[0]));
            var upgrade = viewModel.SVipInfoModels.Last();
            // The price text must hold 价 before its whole number; "原价98.00" splits at '.' into
            // "原价98", then at 价 into "98".
            int price = int.Parse(upgrade.price.Split('.')[0].Split(new char[] { '价' })[1]);
            int promotionPrice = int.Parse(upgrade.promotionPrice.Split(new char[] { '.' })[0]);
            // The upgrade's promotion price must be positive and no higher than its listed price.
            Assert.True(price >= promotionPrice && promotionPrice > 0);
        }

        /// <summary>
        /// The param as VipView.ClickPay builds it.
        /// </summary>
        private static JObject PayParam(VipInfoModel info)
        {
            var param = new JObject();
            param.Add("fee", info.promotionPrice);
            param.Add("originPrice", info.price);
            param.Add("neednotifyadd", 1);
            param.Add("type", info.productType);
            param.Add("productName", info.productId);
            param.Add("quantity", info.quantity);
            return param;
        }

        [Fact]
        public async Task PayAnswersAQrCodeTextForTheOrder()
        {
            // Uses a different user id from UserCenterTests; because APP.UserId is static, each
            // test sets its own.
            APP.UserId = "10002";
            var info = new VipViewModel().VipInfoModels[0];

            var ali = PayParam(info);
            // Only the first request adds descinfo and subject; the second request sends the bare
            // param.
            ali.Add("descinfo", "支付宝支付");
            ali.Add("subject", "支付宝支付");
            var res1 = await RequestApi.aliPayQRcode(ali);
            Assert.Equal("10000", (string)res1["code"]);
            // The answer must contain "fee=" followed by this order's promotion price.
            Assert.Contains("fee=" + info.promotionPrice, (string)res1["qr_code"]);

            var res2 = await RequestApi.getWXPayBarcode(PayParam(info));
            Assert.Equal("0", (string)res2["status"]);
            Assert.Contains("fee=" + info.promotionPrice, (string)res2["code_url"]);
            // The two pay calls must return different texts for the same order.
            Assert.NotEqual((string)res1["qr_code"], (string)res2["code_url"]);
        }
    }
}
