/*
 * Shows a user panel that switches between five sections (my info, spending records, record
 * choice, invoice form, about) by making one visible and collapsing the rest. Account details come
 * from UserInfo settings, and FlushUserInfo rewrites those settings from the server before
 * redrawing. Spending records are fetched with RequestApi.getBills and kept in
 * recordsOfConsumptionList. The invoice handlers read that list, together with a record picked
 * through PreInvoice, to build a request for RequestApi.SendInvoice. The main window is looked up
 * once and used to close the panel, log out and refresh login status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using ralrinia.Api;
using ralrinia.Models;
using ralrinia.Utils;

namespace ralrinia.UserComponent {
    /// <summary>
    /// UserInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class UserInfoView : UserControl {
        /// <summary>
        /// Holds the records from the last fully parsed getBills reply; both invoice handlers
        /// refuse to proceed while it is empty, and only initRecordsOfConsumption fills it.
        /// </summary>
        private List<RecordsOfConsumptionModle> recordsOfConsumptionList = new List<RecordsOfConsumptionModle>();
        /// <summary>
        /// Taken from the application's open windows when the control is constructed; it is null if
        /// no MainWindow is open at that moment.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public UserInfoView() {
            InitializeComponent();
            // Starts the control on the "my info" section and checks userInfoMenu1 before the
            // control is shown.
            RadioButton1_Checked(null, null);

            Loaded += UserInfoView_Loaded;
           
        }

        //窗口加载时
        private void UserInfoView_Loaded(object sender, RoutedEventArgs e) {
            
            // Loaded fires each time the control enters the visual tree. It sets the remote avatar
            // only when there is no local one, which initUserInfo sets.
            if (UserInfo.GetSettingString("localUserImage").Length == 0) {
                this.userImage.ImageSource = new BitmapImage(new Uri(UserInfo.GetSettingString("userImage")));
            }

        }

        //初始化用户信息
        public void initUserInfo() {

            //存在本地的头像
            if (UserInfo.GetSettingString("localUserImage") != null && "" != UserInfo.GetSettingString("localUserImage")) {
                // Both null and empty are ruled out, and a set value replaces whatever avatar
                // Loaded may already have shown.
                this.userImage.ImageSource = new BitmapImage(new Uri(UserInfo.GetSettingString("localUserImage")));
            }

            // The display name falls back in order: userName, then telephone, then "用户" plus the
            // id, so a user with userid "1024" and neither of the others shows "用户1024".
            if (UserInfo.GetSettingString("userName").Length > 0) {
                this.userName.Text = UserInfo.GetSettingString("userName") ;
            } else if (UserInfo.GetSettingString("telephone").Length > 0) {
                this.userName.Text = UserInfo.GetSettingString("telephone");
            }
            else {
                this.userName.Text = "用户" + UserInfo.GetSettingString("userid");
            }
            if (UserInfo.GetSettingString("userid").Length > 0) {
                this.userId.Text = UserInfo.GetSettingString("userid");
            }

            // The super-VIP flag is checked first, so a user with both flags set sees only the
            // super-VIP end time.
            if (UserInfo.GetSettingString("isinsvip") == "1") {
                this.vipInfo.Text = "超级会员：" + UserInfo.GetSettingString("svipendtime");
            }
            //普通会员
            else if (UserInfo.GetSettingString("vipStatus") == "1") {
                // The first four characters of vipendtime are read as a year. An end year 31 years
                // after the current year shows as lifetime, while exactly 30 years ahead still
                // shows the stored end time.
                if (int.Parse(UserInfo.GetSettingString("vipendtime").Substring(0, 4)) - DateTime.Now.Year > 30) {
                    this.vipInfo.Text = "普通会员：终身会员";
                }
                else {
                    this.vipInfo.Text = "普通会员：" + UserInfo.GetSettingString("vipendtime");
                }
            }
            else {
                this.vipInfo.Text = "您还不是VIP会员，充值会员享特权";
            }

            this.currentVersion.Text = APP.CurrentVersion;
           

        }

        /// <summary>
        /// Runs as async void each time the records section opens; any exception, including a
        /// missing key, is swallowed in the catch below.
        /// </summary>
        public async void initRecordsOfConsumption() {
            // A failed request or an unexpected reply is kept here, so it does not end the program.
            try {
                JObject jobject = await RequestApi.getBills(null);

                List<RecordsOfConsumptionModle> resultList = new List<RecordsOfConsumptionModle>();
                // Every history entry must carry all six keys. One missing key throws before the
                // list is bound, so both the displayed list and the cached list keep their
                // previous contents.
                foreach (JObject changeItem in jobject["history"]) {
                    RecordsOfConsumptionModle itemModle = new RecordsOfConsumptionModle(changeItem["description"].ToString(),
                        changeItem["time"].ToString(),
                        changeItem["userid"].ToString(),
                        changeItem["fee"].ToString(),
                        changeItem["tradeno"].ToString(),
                        changeItem["type"].ToString());
                    resultList.Add(itemModle);
                }

                // The view is pointed at the new list before the old one is cleared, so clearing
                // never empties what is on screen.
                this.recordsOfConsumption.ItemsSource = resultList;

                recordsOfConsumptionList.Clear();
                recordsOfConsumptionList = resultList;
            }
            catch (Exception) {
            }

        }

        //点击“我的信息”
        public void RadioButton1_Checked(object sender, RoutedEventArgs e) {

            // Each menu handler checks its own radio button and makes exactly one of the five
            // section panels visible.
            this.userInfoMenu1.IsChecked = true;

            visibilityMyInfo.Visibility = Visibility.Visible;
            visibilityRecordsOfConsumption.Visibility = Visibility.Collapsed;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Collapsed;
            visibilityInvoice.Visibility = Visibility.Collapsed;
            visibilityAboutUs.Visibility = Visibility.Collapsed;
        }

        //点击“消费记录”
        public void RadioButton2_Checked(object sender, RoutedEventArgs e) {
            this.userInfoMenu2.IsChecked = true;

            visibilityMyInfo.Visibility = Visibility.Collapsed;
            visibilityRecordsOfConsumption.Visibility = Visibility.Visible;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Collapsed;
            visibilityInvoice.Visibility = Visibility.Collapsed;
            visibilityAboutUs.Visibility = Visibility.Collapsed;

            // Opening this section refetches the bills every time, so the cached list follows the
            // latest server reply.
            initRecordsOfConsumption();
        }
        //选择一个消费记录
        private void RadioButton3_Checked(object sender, RoutedEventArgs e) {

            // Shows the section where the user picks which spending record to invoice.
            this.userInfoMenu3.IsChecked = true;

            visibilityMyInfo.Visibility = Visibility.Collapsed;
            visibilityRecordsOfConsumption.Visibility = Visibility.Collapsed;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Visible;
            visibilityInvoice.Visibility = Visibility.Collapsed;
            visibilityAboutUs.Visibility = Visibility.Collapsed;

        }

        //点击“关于我们”
        public void RadioButton4_Checked(object sender, RoutedEventArgs e) {
            this.userInfoMenu4.IsChecked = true;

            visibilityMyInfo.Visibility = Visibility.Collapsed;
            visibilityRecordsOfConsumption.Visibility = Visibility.Collapsed;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Collapsed;
            visibilityInvoice.Visibility = Visibility.Collapsed;
            visibilityAboutUs.Visibility = Visibility.Visible;
        }

       

        //关闭信息弹窗
        private void CloseShowUserInfoPopup(object sender, RoutedEventArgs e) {
            // Closing the panel is handled by the main window, not by this control.
            _mainWindow.CloseUserInfo();
        }
        //退出登录
        private void LoginOut(object sender, RoutedEventArgs e) {
            // The panel is closed first, then the main window's logout handler runs with null
            // arguments.
            _mainWindow.CloseUserInfo();
            _mainWindow.LoginOut(null, null);
        }



        //点击选择开公司发票
        private void SelectedCompanyInvoice(object sender, RoutedEventArgs e) {
            // The company form and its submit button are shown together, and the person form and
            // button are hidden, so only one invoice type can be submitted.
            companyInvoice.Visibility = Visibility.Visible;
            companyInvoiceButton.Visibility = Visibility.Visible;
            personInvoice.Visibility = Visibility.Collapsed;
            personInvoiceButton.Visibility = Visibility.Collapsed;

            companyInvoiceButton.Visibility = Visibility.Visible;
            personInvoiceButton.Visibility= Visibility.Collapsed;
        }
        //点击选择开个人发票
        private void SelectedPersonInvoice(object sender, RoutedEventArgs e) {
            companyInvoice.Visibility = Visibility.Collapsed;
            companyInvoiceButton.Visibility = Visibility.Collapsed;
            personInvoice.Visibility = Visibility.Visible;
            personInvoiceButton.Visibility = Visibility.Visible;

            companyInvoiceButton.Visibility = Visibility.Collapsed;
            personInvoiceButton.Visibility = Visibility.Visible;
        }
        //点击开公司发票按钮
        private async void CompanyInvoiceButton(object sender, RoutedEventArgs e) {

            // All four fields must be non-blank after trimming, and the phone must be at least 10
            // characters after trimming. The payload below still sends the untrimmed text.
            if(companyName.Text.Trim().Length <= 0 || companyNumber.Text.Trim().Length <= 0 || companyEmail.Text.Trim().Length <= 0 || componyPhoneNumber.Text.Trim().Length <= 0) {
                MessageBox.Show("请将信息填写完整！", "");
                return;
            }
            if(componyPhoneNumber.Text.Trim().Length < 10) {
                MessageBox.Show("请输入正确的手机号！", "");
                return;
            }

            JObject jobject = new JObject();
            jobject.Add("title", companyName.Text);
            jobject.Add("code", companyNumber.Text);
            jobject.Add("email", companyEmail.Text);
            jobject.Add("phone", componyPhoneNumber.Text);
            // Type "2" marks a company invoice; the person handler sends "1" with the same other
            // keys.
            jobject.Add("type", "2");
            jobject.Add("appname", "winp");

            if (recordsOfConsumptionList.Count == 0) {
                MessageBox.Show("未消费，无法开票！");
                return;
            }
            // Uses the record last chosen through PreInvoice, otherwise the first loaded record.
            // The choice is static, so it carries over to later invoices and other instances until
            // PreInvoice replaces it.
            RecordsOfConsumptionModle selectedRecord = recordsOfConsumptionModle ?? recordsOfConsumptionList[0];
            jobject.Add("bills", selectedRecord.tradeno);
            jobject.Add("fee", selectedRecord.fee);

            Invoice(jobject);

        }

        //点击开个人发票按钮
        private void PersonInvoiceButton(object sender, RoutedEventArgs e) {

            // Same checks as the company form, applied to the person fields.
            if (personName.Text.Trim().Length <= 0 || personNumber.Text.Trim().Length <= 0 || personEmail.Text.Trim().Length <= 0 || personPhoneNumber.Text.Trim().Length <= 0) {
                MessageBox.Show("请将信息填写完整！", "");
                return;
            }
            if (personPhoneNumber.Text.Trim().Length < 10) {
                MessageBox.Show("请输入正确的手机号！", "");
                return;
            }

            JObject jobject = new JObject();
            jobject.Add("title", personName.Text);
            jobject.Add("code", personNumber.Text);
            jobject.Add("email", personEmail.Text);
            jobject.Add("phone", personPhoneNumber.Text);
            jobject.Add("type", "1");
            jobject.Add("appname", "winp");

            if (recordsOfConsumptionList.Count == 0) {
                MessageBox.Show("未消费过，无法开票！", "");
                return;
            }

            // Same record choice as the company path: the PreInvoice selection, or else the first
            // loaded record.
            RecordsOfConsumptionModle selectedRecord = recordsOfConsumptionModle ?? recordsOfConsumptionList[0];
            jobject.Add("bills", selectedRecord.tradeno);
            jobject.Add("fee", selectedRecord.fee);

            Invoice(jobject);
        }

        /// <summary>
        /// Reports success only when the reply's info field is "success"; it returns nothing to the
        /// caller, so the invoice form stays as filled.
        /// </summary>
        private async void Invoice(JObject param) {
            
            try {
                JObject m = await RequestApi.SendInvoice(param);
                // Any info value other than "success", or a failed request, is reported as a failure.
                if(m["info"].ToString() == "success") {
                    MessageBox.Show("发票创建成功，工作人员会在七个工作日内为您处理，请注意邮箱查收！", "");
                }
                else {
                    MessageBox.Show("发票创建失败，请联系客服！", "");
                }
            }
            catch (Exception) {
                MessageBox.Show("发票创建失败，请联系客服！", "");
            }

        }
        
        //复制用户Id
        private void copyUserId(object sender, RoutedEventArgs e) {
            // Copies the displayed id text, not the stored setting.
            Clipboard.SetDataObject(userId.Text);
        }

        //刷新会员信息
        private async void FlushVipInfo(object sender, RoutedEventArgs e) {
            // The refresh starts without being awaited, then the button counts down one second per
            // step, for example 5 gives "4s", "3s", "2s", "1s", "0s", before the label is
            // restored.
            int count = 5;
            // FlushUserInfo is async void, so the server call runs alongside the countdown and may
            // finish before or after it.
            FlushUserInfo();
            for (int i = count - 1; i >= 0; i--) {
                flushVip.Content = i.ToString() + "s";
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            flushVip.Content = "刷新会员";
        }
        /// <summary>
        /// 刷新会员信息
        /// </summary>
        public async void FlushUserInfo() {
            try {
                JObject jobject = await RequestApi.getPaymentInfo(null);
                // Status "0" means the refresh succeeded. On any other status, or a failed request,
                // the cached settings stay, but the view and login status are still redrawn from them below.
                if (jobject["status"].ToString().Equals("0")) {
                    // Eight settings are rewritten from the reply. A key missing from a status-0
                    // reply throws partway through, which leaves the earlier keys updated and the
                    // later ones unchanged.
                    UserInfo.UpdateSettingString("userid", jobject["userid"].ToString());
                    UserInfo.UpdateSettingString("vipendtime", jobject["vipendtime"].ToString());
                    UserInfo.UpdateSettingString("vipStatus", jobject["vipStatus"].ToString());
                    UserInfo.UpdateSettingString("svipendtime", jobject["svipendtime"].ToString());
                    UserInfo.UpdateSettingString("isinsvip", jobject["isinsvip"].ToString());
                    UserInfo.UpdateSettingString("viptextnum", jobject["viptextnum"].ToString());
                    UserInfo.UpdateSettingString("freetextnum", jobject["freetextnum"].ToString());
                    UserInfo.UpdateSettingString("viptextsize", jobject["viptextsize"].ToString());
                } 
            }
            catch (Exception) {
            }
            
            // Runs after both success and failure, so the view and main window always show
            // whatever settings are now stored.
            initUserInfo();
            // Lets the main window redraw its login and VIP state from the updated settings.
            _mainWindow.ChangeLoginStatus();
        }

        //点击申请开发票
        private void PreInvoice(object sender, RoutedEventArgs e) {
            // Checks the record-choice menu item while showing the invoice form, so the menu stays
            // on that step.
            this.userInfoMenu3.IsChecked = true;

            visibilityMyInfo.Visibility = Visibility.Collapsed;
            visibilityRecordsOfConsumption.Visibility = Visibility.Collapsed;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Collapsed;
            visibilityInvoice.Visibility = Visibility.Visible;
            visibilityAboutUs.Visibility = Visibility.Collapsed;

            // The clicked element's DataContext is the record it belongs to. A DataContext of any
            // other type stores null, and the invoice then uses the first loaded record.
            UserInfoView.recordsOfConsumptionModle = (sender as FrameworkElement).DataContext as RecordsOfConsumptionModle;
        }

        /// <summary>
        /// Static, so the chosen record is shared by every instance of this view and outlives any
        /// one of them.
        /// </summary>
        private static RecordsOfConsumptionModle recordsOfConsumptionModle;

        //点选消费记录
        private void OneOfTheConsumptionRecordsForInvoice(object sender, RoutedEventArgs e) {
            // Returns to the records section, which refetches the bills.
            RadioButton2_Checked(null, null);
        }


    }
    

    

}
