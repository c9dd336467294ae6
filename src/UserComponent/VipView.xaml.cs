/*
 * Runs the membership purchase panel. It shows the user's account state, lets the user pick a VIP,
 * SVIP, SVIP-upgrade or character-pack item and a payment channel, and turns that choice into a
 * payment QR code. The chosen item is held in info. The price radio buttons, the three tab
 * handlers and the upgrade month combo box replace it, and each replacement is followed by
 * createRQCodeBtn, which refreshes the coupon badge and the price text. ClickPay builds an order
 * from info, paymentWay and the coupon deduction, asks the chosen payment service for a QR link
 * and passes it to ToPay. Account data is cached in UserInfo settings, and OrderFinish refreshes
 * it at construction and when the panel closes.
 */
using ralrinia.Api;
using ralrinia.Common;
using ralrinia.Models;
using ralrinia.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace ralrinia.UserComponent
{
    /// <summary>
    /// VipView.xaml 的交互逻辑
    /// </summary>
    public partial class VipView : UserControl
    {
        // 定义基础会员和超级会员数组
        private Collection<VipInfoModel> VipInfoModels = new Collection<VipInfoModel>();
        /// <summary>
        /// Both lists are replaced in Vip_Loaded by the lists bound to the price controls. The last
        /// SVIP entry supplies the monthly prices used to build upgrade offers.
        /// </summary>
        private Collection<VipInfoModel> SVipInfoModels = new Collection<VipInfoModel>();
        private Collection<VipInfoModel> CharacterPackInfoModels = new Collection<VipInfoModel>();

        /// <summary>
        /// The currently selected product, read by createRQCodeBtn and ClickPay. Vip_Loaded sets it
        /// to null when the upgrade card is selected but upgrading is disabled, and ClickPay then
        /// refuses to order.
        /// </summary>
        public VipInfoModel info { get; set; }
        /// <summary>
        /// Positions within each list, kept so that switching tabs restores the previous choice.
        /// selectSvipIndex 3 means the upgrade card.
        /// </summary>
        public int selectVipIndex { get; set; }
        public int selectSvipIndex { get; set; }
        public int selectCharacterPackIndex { get; set; }

        /// <summary>
        /// CouponPrice holds only the whole-number part of the coupon amount. It stays "0" unless a
        /// coupon that has not expired is loaded, so without one the deductions below subtract
        /// zero.
        /// </summary>
        private string ExistCoupon = "0";
        private string CouponPrice = "0";

        /// <summary>
        /// Created only when a coupon that has not expired is found; it drives the countdown
        /// display.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// "0" selects WeChat and "1" selects Alipay. The click handlers set it, and ClickPay
        /// branches on it.
        /// </summary>
        private string paymentWay = "0";

        /// <summary>
        /// Upgrade month entries of the form "N个月 ￥total"; the number before '个' is parsed back out
        /// when an entry is selected.
        /// </summary>
        private ObservableCollection<string> UpSvipPriceList = new ObservableCollection<string>();

        /// <summary>
        /// The first open MainWindow, looked up once when the control is created; login prompts and
        /// closing go through it.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// The constructor sets up bindings and the Loaded hook, then starts background refreshes
        /// of account and coupon data.
        /// </summary>
        public VipView()
        {
            InitializeComponent();
            this.DataContext = new VipViewModel();//绑定数据模型


            this.Loaded += Vip_Loaded;
            selectVipIndex = 0;
            selectSvipIndex = 0;
            // Both calls are async void and are not awaited. Each runs only until its first await,
            // so the constructor returns before either request completes.
            OrderFinish();
            InitCouponInfo();
        }

        /// <summary>
        /// Runs when the control is shown. It picks up the bound price lists, restores the selected
        /// product for the visible tab and rebuilds the upgrade month list.
        /// </summary>
        private void Vip_Loaded(object sender, RoutedEventArgs e)
        {

            // These buttons must be collapsed for createRQCodeBtn to update the coupon badges.
            this.CharacterPackBtn1.Visibility = Visibility.Collapsed;
            this.CharacterPackBtn2.Visibility = Visibility.Collapsed;
            // Casts the bound item sources so the selection indexes can be used against them. The
            // cast fails if a source has another type.
            VipInfoModels = (Collection<VipInfoModel>)this.vipPrice.ItemsSource;
            SVipInfoModels = (Collection<VipInfoModel>)this.svipPrice.ItemsSource;
            CharacterPackInfoModels = (Collection<VipInfoModel>)this.characterPackPrice.ItemsSource;
            string userid = UserInfo.GetSettingString("userid");
            // This early check only affects the info choice just below. The month list section
            // further down re-evaluates the setting and may enable scrolling again.
            if ("0" == UserInfo.GetSettingString("upsvipmonths") || "" == userid || userid == null)
            {
                this.upSvipScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            if (vipView.Visibility == Visibility.Visible)
            {
                info = VipInfoModels[selectVipIndex];
            }
            if (svipView.Visibility == Visibility.Visible)
            {
                // Upgrade selected. When upgrading is disabled there is no valid product, so info
                // is cleared and the month list is not rebuilt on this pass.
                if (selectSvipIndex == 3)
                {
                    if (this.upSvipScroll.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled)
                    {
                        info = null;
                        return;
                    }
                    if (this.upSvip.SelectedItem == null)
                    {
                        return;
                    }
                    string monthStr = this.upSvip.SelectedItem.ToString();
                    // The list price is cut at '.', then at '价', and the text after '价' is parsed.
                    // For example, "原价199.00" becomes "原价199" and then 199; this figure and the
                    // promotion price are each multiplied by the chosen month count.
                    int price = int.Parse(SVipInfoModels.Last().price.Split('.')[0].Split(new char[] { '价' })[1]);
                    int promotionPrice = int.Parse(SVipInfoModels.Last().promotionPrice.Split(new char[] { '.' })[0]);
                    int month = int.Parse(monthStr.Split(new char[] { '个' })[0]);
                    // Builds a one-off upgrade product from the last SVIP entry, passing 6 as the
                    // first argument and the month count as the quantity.
                    info = new VipInfoModel(6, SVipInfoModels.Last().title, SVipInfoModels.Last().productId, (price * month).ToString(), (promotionPrice * month).ToString(), month.ToString(), SVipInfoModels.Last().textsize, SVipInfoModels.Last().productType, false);
                }
                else
                {
                    info = SVipInfoModels[selectSvipIndex];
                }
            }

            // 加载用户信息
            LoadUserInfo();
            // Upgrading is offered only when the cached month limit is a non-empty value other
            // than "0".
            if ("0" == UserInfo.GetSettingString("upsvipmonths") || "" == UserInfo.GetSettingString("upsvipmonths") || UserInfo.GetSettingString("upsvipmonths") == null)
            {
                this.upSvipScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                return;
            }
            else
            {
                UpSvipPriceList.Clear();
                // Builds one entry for each month from 1 to the limit. For example, with a
                // promotion price of "30.00" and a limit of 3 the entries are "1个月 ￥30", "2个月 ￥60"
                // and "3个月 ￥90". An entry whose price fails to parse shows an error message and is
                // skipped.
                int maxMonth = int.Parse(UserInfo.GetSettingString("upsvipmonths"));
                for (int i = 1; i <= maxMonth; i++)
                {
                    try
                    {
                        string itemtext = i.ToString() + "个月 ￥" + (int.Parse(SVipInfoModels.Last().promotionPrice.Split('.')[0]) * i).ToString();
                        UpSvipPriceList.Add(itemtext);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                // Selects the first month by default; setting SelectedItem can raise
                // upSvip_SelectionChanged.
                this.upSvip.ItemsSource = UpSvipPriceList;
                this.upSvip.SelectedItem = UpSvipPriceList[0];
                this.upSvipScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
        }

        //加载用户信息
        public void LoadUserInfo()
        {
            // Without a user id, both name fields show the not-logged-in text and the promotional
            // lines. Avatars and the price text are left untouched.
            if (UserInfo.GetSettingString("userid") == "" || UserInfo.GetSettingString("userid") == null)
            {
                this.userName.Text = "您还未登录";
                this.userName2.Text = "您还未登录";
                this.svipTime.Text = "开通超级会员专享海量功能";
                this.vipTime.Text = "开通会员专享海量功能";
                return;
            }
            // Display name falls back from user name to telephone to user id, choosing the first
            // non-empty one.
            userName.Text = UserInfo.GetSettingString("userName").Length > 0 ? UserInfo.GetSettingString("userName") : UserInfo.GetSettingString("telephone").Length > 0 ? UserInfo.GetSettingString("telephone") : UserInfo.GetSettingString("userid");
            userName2.Text = userName.Text;
            userName3.Text = userName.Text;
            // SVIP status takes precedence: an SVIP user sees the SVIP expiry, and the VIP line
            // only notes that they already hold SVIP.
            if (UserInfo.GetSettingString("isinsvip").Equals("1"))
            {
                this.svipTime.Text = "超级会员到期时间：" + UserInfo.GetSettingString("svipendtime");
                this.vipTime.Text = "您已是超级会员";
            }
            else
            {
                if (UserInfo.GetSettingString("vipStatus").Equals("1"))
                {
                    // Parses the first four characters of vipendtime as a year. If that year is
                    // more than 30 years past the current year, the lifetime text is shown instead
                    // of the date.
                    if (int.Parse(UserInfo.GetSettingString("vipendtime").Substring(0, 4)) - DateTime.Now.Year > 30)
                    {
                        this.vipTime.Text = "会员到期时间：终身会员";
                    }
                    else
                    {
                        this.vipTime.Text = "会员到期时间：" + UserInfo.GetSettingString("vipendtime");
                    }

                }
                else
                {
                    this.vipTime.Text = "开通会员专享海量功能";
                }
                this.svipTime.Text = "开通超级会员专享海量功能";
            }
            // Uses the locally cached avatar when one is set, otherwise a default remote image.
            if (UserInfo.GetSettingString("localUserImage") != null && "" != UserInfo.GetSettingString("localUserImage"))
            {
                HeadImage.ImageSource = new BitmapImage(new Uri(UserInfo.GetSettingString("localUserImage")));
                HeadImage2.ImageSource = new BitmapImage(new Uri(UserInfo.GetSettingString("localUserImage")));
            }
            else
            {
                HeadImage.ImageSource = new BitmapImage(new Uri("https://cdn.voiceapp.example/dyapp/image/touxiang2.png"));
                HeadImage2.ImageSource = new BitmapImage(new Uri("https://cdn.voiceapp.example/dyapp/image/touxiang2.png"));
            }
            // Requires info to be set, since createRQCodeBtn reads its fields.
            createRQCodeBtn();
        }

        private async void InitCouponInfo()
        {
            try
            {
                // Coupon data is read from the first element of "coupo". A status other than "0"
                // leaves the coupon area as it is, and any exception, such as a missing field or
                // an unparsable end time, hides the coupon area.
                JObject res1 = await RequestApi.getCouponInfo(null);
                if ("0" == res1["status"].ToString())
                {
                    // Only an end time later than now counts as a valid coupon.
                    DateTime endtime = Convert.ToDateTime(res1["coupo"][0]["endtime"].ToString());
                    if (endtime > DateTime.Now)
                    {
                        ExistCoupon = "1";
                        CouponPrice = res1["coupo"][0]["price"].ToString().Split('.')[0];
                        this.couponTitle.Text = res1["coupo"][0]["desc"].ToString();
                        this.couponPrice.Text = res1["coupo"][0]["price"].ToString().Split('.')[0];
                        _timer = new DispatcherTimer();
                        _timer.Interval = TimeSpan.FromSeconds(1);
                        _timer.Tick += (s, e) =>
                        {
                            DateTime now = DateTime.Now;
                            // Counts down to the next local midnight, not to the coupon's end
                            // time. At 22:15:30, for example, remaining is 1:44:30, shown as "01",
                            // "44" and "30".
                            TimeSpan remaining = now.Date.AddDays(1) - now;
                            this.hour.Text = remaining.Hours.ToString("00");
                            this.minute.Text = remaining.Minutes.ToString("00");
                            this.second.Text = remaining.Seconds.ToString("00");
                        };
                        _timer.Start();
                        return;
                    }
                    // The coupon exists but has expired, so it is hidden.
                    ExistCoupon = "0";
                    this.coupon.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {
                ExistCoupon = "0";
                this.coupon.Visibility = Visibility.Collapsed;
            }

        }

        // 右侧价格选择框选择项改变
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Takes the product from the clicked button's data context.
            VipInfoModel VipInfo = (sender as FrameworkElement).DataContext as VipInfoModel;
            info = VipInfo;
            // Choosing the upgrade card resets the month box to its first entry.
            if (VipInfo.title == "升级svip")
            {
                this.upSvip.SelectedIndex = 0;
            }
            // 选中的会员卡 index<3 为普通会员 其余为svip;
            if (info.index < 3)
            {
                selectVipIndex = info.index;
            }
            else
            {
                // For example, a card with index 5 stores selectSvipIndex 2.
                selectSvipIndex = info.index - 3;
            }
            createRQCodeBtn();
        }

        /// <summary>
        /// Character packs keep their own index, used by ShowCharacterPack when that tab is shown
        /// again.
        /// </summary>
        private void CharacterPack_Checked(object sender, RoutedEventArgs e)
        {
            VipInfoModel VipInfo = (sender as FrameworkElement).DataContext as VipInfoModel;
            info = VipInfo;
            selectCharacterPackIndex = info.index;
            createRQCodeBtn();
        }

        //选择微信支付
        private void ClickWxCharge(object sender, MouseButtonEventArgs e)
        {
            // The chosen channel gets the red border and the other gets the grey one. Only the
            // price text is refreshed here; a QR code is requested only through ClickPay.
            wxCharge.BorderBrush = new SolidColorBrush(Color.FromRgb(253, 85, 92));
            zhiCharge.BorderBrush = new SolidColorBrush(Color.FromRgb(226, 226, 226));
            this.zhiCanvas.Visibility = Visibility.Collapsed;
            this.wxCanvas.Visibility = Visibility.Visible;
            paymentWay = "0";
            createRQCodeBtn();
        }

        //选择支付宝支付
        private void ClickZhiCharge(object sender, MouseButtonEventArgs e)
        {
            zhiCharge.BorderBrush = new SolidColorBrush(Color.FromRgb(253, 85, 92));
            wxCharge.BorderBrush = new SolidColorBrush(Color.FromRgb(226, 226, 226));
            this.wxCanvas.Visibility = Visibility.Collapsed;
            this.zhiCanvas.Visibility = Visibility.Visible;
            paymentWay = "1";
            createRQCodeBtn();
        }


        //立刻购买绑定方法
        private async void ClickPay(object sender, RoutedEventArgs e)
        {
            // When there is no user id, the login popup is shown but execution continues. The id
            // is checked again after the order parameters are built, and the method returns there.
            string userid = UserInfo.GetSettingString("userid");
            if ("" == userid || userid == null)
            {
                _mainWindow.ShowLoginPopup(null, null);
            }
            if (info == null)
            {
                MessageBox.Show("请重新选择商品");
                return;
            }
            // Shows the loading indicator until ToPay swaps in the generated code.
            ChangeQRCodeStatus("0");
            if (paymentWay == "0")
            {
                dscText.Text = "请使用微信扫一扫支付";
            }
            else
            {
                dscText.Text = "请使用支付宝扫一扫支付";
            }
            JObject param = new JObject();
            // Above 90, the coupon amount is deducted from the whole-number part of the promotion
            // price, except for product type "5". For example, "199.00" with coupon "20" gives fee
            // "179". Otherwise the promotion price string is sent unchanged.
            if (Convert.ToInt32(info.promotionPrice.Split('.')[0]) > 90 && info.productType != "5")
            {
                param.Add("fee", (Convert.ToInt32(info.promotionPrice.Split('.')[0]) - Convert.ToInt32(CouponPrice.Split('.')[0])).ToString());
            }
            else
            {
                param.Add("fee", info.promotionPrice);
            }
            param.Add("originPrice", info.price);
            param.Add("neednotifyadd", 1);
            param.Add("type", info.productType);//2 vip 3svip 4升级svip
            param.Add("productName", info.productId);
            param.Add("quantity", info.quantity);
            if (UserInfo.GetSettingString("userid").Length == 0)
            {
                return;
            }
            else
            {
                try
                {
                    if (paymentWay == "1")
                    {
                        param.Add("descinfo", "支付宝支付");
                        param.Add("subject", "支付宝支付");
                        // Alipay reports success with code "10000" and returns the link in
                        // qr_code. WeChat reports success with status "0" and returns code_url.
                        // Any other result, or an exception, shows the same failure message.
                        JObject res1 = await RequestApi.aliPayQRcode(param);
                        if (res1["code"].ToString().Equals("10000"))
                        {
                            ToPay(res1["qr_code"].ToString());
                            return;
                        }
                        else
                        {
                            MessageBox.Show("获取支付二维码失败", "");
                            return;
                        }
                    }
                    else
                    {
                        JObject res2 = await RequestApi.getWXPayBarcode(param);
                        if (res2["status"].ToString().Equals("0"))
                        {
                            ToPay(res2["code_url"].ToString());
                            return;
                        }
                        else
                        {
                            MessageBox.Show("获取支付二维码失败", "");
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("获取支付二维码失败", "");
                }
            }
        }

        //生成付款按钮方法
        private void createRQCodeBtn()
        {
            // The coupon badges are updated only while CharacterPackBtn1 is collapsed. Otherwise
            // the badge state is left as it was.
            if (this.CharacterPackBtn1.Visibility == Visibility.Collapsed)
            {
                // Indexes below 3 get the VIP badge and indexes of 3 and above get the SVIP badge,
                // but only when the whole-number price exceeds 90, the same threshold ClickPay
                // uses for deducting the coupon.
                if (info.index < 3 && Convert.ToInt32(info.promotionPrice.Split('.')[0]) > 90)
                {
                    unSelectedCoupon.Visibility = Visibility.Collapsed;
                    selectedVipCoupon.Visibility = Visibility.Visible;
                    selectedSvipCoupon.Visibility = Visibility.Collapsed;
                }
                else if (info.index >= 3 && Convert.ToInt32(info.promotionPrice.Split('.')[0]) > 90)
                {
                    unSelectedCoupon.Visibility = Visibility.Collapsed;
                    selectedVipCoupon.Visibility = Visibility.Collapsed;
                    selectedSvipCoupon.Visibility = Visibility.Visible;
                }
                else
                {
                    unSelectedCoupon.Visibility = Visibility.Visible;
                    selectedVipCoupon.Visibility = Visibility.Collapsed;
                    selectedSvipCoupon.Visibility = Visibility.Collapsed;
                }
            }
            // Type "4" shows the selected month entry text. Types "2" and "3" show the price after
            // any coupon deduction together with the title. Every other type is described as a
            // character pack.
            if (info.productType == "4")
            {
                // Fails if no month entry is selected.
                textDesc.Content = "升级成为超级会员：" + "￥" + this.upSvip.SelectedItem.ToString();
            }
            else if (info.productType == "2")
            {
                if (Convert.ToInt32(info.promotionPrice.Split('.')[0]) > 90)
                {
                    // Shows the same deducted amount that ClickPay sends as the fee.
                    textDesc.Content = "开通普通会员：" + "￥" + (Convert.ToInt32(info.promotionPrice.Split('.')[0]) - Convert.ToInt32(CouponPrice.Split('.')[0])).ToString() + "/" + info.title;
                }
                else
                {
                    textDesc.Content = "开通普通会员：" + "￥" + info.promotionPrice + "/" + info.title;
                }
            }
            else if (info.productType == "3")
            {
                if (Convert.ToInt32(info.promotionPrice.Split('.')[0]) > 90)
                {
                    textDesc.Content = "开通超级会员：" + "￥" + (Convert.ToInt32(info.promotionPrice.Split('.')[0]) - Convert.ToInt32(CouponPrice.Split('.')[0])).ToString() + "/" + info.title;
                }
                else
                {
                    textDesc.Content = "开通超级会员：" + "￥" + info.promotionPrice + "/" + info.title;
                }
            }
            else
            {
                textDesc.Content = "购买字符包：" + "￥" + info.promotionPrice;
            }
        }

        //跳转支付方法
        private void ToPay(string code_url)
        {
            // Clears any previous code first, so a failed generation never leaves an old code on
            // screen.
            erImage.Source = null;
            if (UserInfo.GetSettingString("userid").Length > 0)
            {
                try
                {
                    // The image is shown only after CreateEr.Create succeeds. On an exception the
                    // message is only stored in the local parameter, so the loading indicator
                    // stays visible.
                    erImage.Source = CreateEr.Create(code_url);
                    ChangeQRCodeStatus("1");
                }
                catch (Exception ex)
                {
                    code_url = ex.Message;
                }
            }
        }

        //更新用户信息方法
        private async void OrderFinish()
        {
            // A failed request keeps the cached settings, as another status does.
            try
            {
                JObject res = await RequestApi.getPaymentInfo(null);
                // On status "0" every cached account field is overwritten from the response. A
                // missing field throws and stops the remaining updates, and the exception is
                // swallowed. The main window's login status is refreshed in every case.
                if (res["status"].ToString().Equals("0"))
                {
                    UserInfo.UpdateSettingString("userid", res["userid"].ToString());
                    UserInfo.UpdateSettingString("vipendtime", res["vipendtime"].ToString());
                    UserInfo.UpdateSettingString("vipStatus", res["vipStatus"].ToString());
                    UserInfo.UpdateSettingString("svipendtime", res["svipendtime"].ToString());
                    UserInfo.UpdateSettingString("isinsvip", res["isinsvip"].ToString());
                    UserInfo.UpdateSettingString("viptextnum", res["viptextnum"].ToString());
                    UserInfo.UpdateSettingString("freetextnum", res["freetextnum"].ToString());
                    UserInfo.UpdateSettingString("viptextsize", res["viptextsize"].ToString());
                    UserInfo.UpdateSettingString("upsvipmonths", res["upsvipmonths"].ToString());
                }
            }
            catch (Exception)
            {
            }
            (Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow).ChangeLoginStatus();
        }

        //刷新支付二维码
        private void ClickRefresh(object sender, MouseButtonEventArgs e)
        {
            // Without a user id this prompts for login and resets the user display. Otherwise it
            // recomputes the badge and price text; it does not request a new QR code.
            if (UserInfo.GetSettingString("userid").Length == 0)
            {
                _mainWindow.ShowLoginPopup(null, null);
                LoadUserInfo();
            }
            else
            {
                createRQCodeBtn();
            }
        }

        //展示普通会员价格库
        public void ShowVip(object sender, MouseButtonEventArgs e)
        {
            // Shows the VIP tab and sets the coupon area visible again, even if InitCouponInfo hid
            // it.
            this.vipView.Visibility = Visibility.Visible;
            this.svipView.Visibility = Visibility.Collapsed;
            this.CharacterPackView.Visibility = Visibility.Collapsed;
            this.coupon.Visibility = Visibility.Visible;
            textDesc.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9E3C"));
            // Both payment icons use the VIP-tab image; the other tabs use another one.
            wxImage.Source = new BitmapImage(new Uri("../Assets/images/selectedPayWay.png", UriKind.Relative));
            zhiImage.Source = new BitmapImage(new Uri("../Assets/images/selectedPayWay.png", UriKind.Relative));
            // Restores the last VIP choice; this throws if the bound list is shorter than
            // selectSvipIndex's counterpart index.
            info = VipInfoModels[selectVipIndex];
            createRQCodeBtn();
        }

        //展示SVip会员价格库
        public void ShowSvip(object sender, MouseButtonEventArgs e)
        {
            this.vipView.Visibility = Visibility.Collapsed;
            this.svipView.Visibility = Visibility.Visible;
            this.CharacterPackView.Visibility = Visibility.Collapsed;
            textDesc.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AD2CFF"));
            this.coupon.Visibility = Visibility.Visible;

            wxImage.Source = new BitmapImage(new Uri("../Assets/images/selectzhi.png", UriKind.Relative));
            zhiImage.Source = new BitmapImage(new Uri("../Assets/images/selectzhi.png", UriKind.Relative));
            // Restores the last SVIP card. When that card is the upgrade card, the upgrade product
            // is rebuilt from the selected month the same way Vip_Loaded does.
            if (selectSvipIndex != 3)
            {
                info = SVipInfoModels[selectSvipIndex];
            }
            else
            {
                // When upgrading is disabled, the QR area is put into loading state and the user
                // is asked to choose another product; info keeps its previous value.
                if (this.upSvipScroll.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled)
                {
                    ChangeQRCodeStatus("0");
                    MessageBox.Show("请重新选择商品！");
                    return;
                }
                if (this.upSvip.SelectedItem == null)
                {
                    return;
                }
                string monthStr = this.upSvip.SelectedItem.ToString();
                int price = int.Parse(SVipInfoModels.Last().price.Split('.')[0].Split(new char[] { '价' })[1]);
                int promotionPrice = int.Parse(SVipInfoModels.Last().promotionPrice.Split(new char[] { '.' })[0]);
                int month = int.Parse(monthStr.Split(new char[] { '个' })[0]);
                info = new VipInfoModel(6, SVipInfoModels.Last().title, SVipInfoModels.Last().productId, (price * month).ToString(), (promotionPrice * month).ToString(), month.ToString(), SVipInfoModels.Last().textsize, SVipInfoModels.Last().productType, false);
            }

            createRQCodeBtn();
        }



        //展示字符包内容
        public void ShowCharacterPack(object sender, MouseButtonEventArgs e)
        {
            // Collapsing these buttons lets createRQCodeBtn update the coupon badges on this tab
            // as well. The coupon area itself is hidden here.
            this.CharacterPackBtn1.Visibility = Visibility.Collapsed;
            this.CharacterPackBtn2.Visibility = Visibility.Collapsed;
            this.coupon.Visibility = Visibility.Collapsed;
            this.vipView.Visibility = Visibility.Collapsed;
            this.svipView.Visibility = Visibility.Collapsed;
            this.CharacterPackView.Visibility = Visibility.Visible;
            textDesc.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF303A"));
            wxImage.Source = new BitmapImage(new Uri("../Assets/images/selectzhi.png", UriKind.Relative));
            zhiImage.Source = new BitmapImage(new Uri("../Assets/images/selectzhi.png", UriKind.Relative));
            // Restores the last character pack choice.
            info = CharacterPackInfoModels[selectCharacterPackIndex];
            createRQCodeBtn();
        }

        //更新升级Svip样式
        private void ChangeUpdateSvipStatus(string status)
        {
            // Status "0" collapses both character pack buttons and any other value shows them.
            // This also decides whether createRQCodeBtn touches the coupon badges.
            if ("0" == status)
            {
                this.CharacterPackBtn1.Visibility = Visibility.Collapsed;
                this.CharacterPackBtn2.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.CharacterPackBtn1.Visibility = Visibility.Visible;
                this.CharacterPackBtn2.Visibility = Visibility.Visible;
            }
        }

        //点击关闭按钮或者完成绑定方法
        private void ClickClose(object sender, MouseButtonEventArgs e)
        {
            // Closes the panel first, then refreshes cached account data in the background so that
            // a completed payment is reflected.
            _mainWindow.CloseVip();
            OrderFinish();
        }
        private void ClickFinish(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseVip();
            OrderFinish();
        }

        //切换二维码以及刷新图片样式
        private void ChangeQRCodeStatus(string status)
        {
            // "0" shows the loading indicator in place of the code, and any other value shows the
            // code image.
            if ("0" == status)
            {
                this.erImage.Visibility = Visibility.Collapsed;
                this.qrLoading.Visibility = Visibility.Visible;
            }
            else
            {
                this.erImage.Visibility = Visibility.Visible;
                this.qrLoading.Visibility = Visibility.Collapsed;
            }
        }

        //禁止鼠标滚轮切换会员套餐
        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the wheel event handled keeps scrolling over the combo box from changing its
            // selection.
            e.Handled = true;
        }

        //会员套餐选择发生变化
        private void ChooseUpSvipPrice(object sender, RoutedEventArgs e)
        {
            var model = (sender as FrameworkElement).DataContext;
        }

        //会员套餐选择框选择选项发生改变
        private void upSvip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reacts only while the upgrade product is selected. The rebuilt model copies the
            // title of the last SVIP entry, so later changes pass this check only if that title
            // matches.
            if (info.title != "升级svip")
            {
                return;
            }
            if (this.upSvip.SelectedItem == null)
            {
                return;
            }
            // Parses the month count from text such as "3个月 ￥90", the part before '个', and
            // multiplies both prices by it.
            string monthStr = this.upSvip.SelectedItem.ToString();
            int price = int.Parse(SVipInfoModels.Last().price.Split('.')[0].Split(new char[] { '价' })[1]);
            int promotionPrice = int.Parse(SVipInfoModels.Last().promotionPrice.Split(new char[] { '.' })[0]);
            int month = int.Parse(monthStr.Split(new char[] { '个' })[0]);
            // info is replaced with the new upgrade product, and the price text is refreshed to
            // match.
            info = new VipInfoModel(6, SVipInfoModels.Last().title, SVipInfoModels.Last().productId, (price * month).ToString(), (promotionPrice * month).ToString(), month.ToString(), SVipInfoModels.Last().textsize, SVipInfoModels.Last().productType, false);

            createRQCodeBtn();
        }


    }
}
