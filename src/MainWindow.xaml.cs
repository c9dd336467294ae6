/*
 * Main window that shows the chosen anchor and dubbing text, and opens panels over its root. The
 * constructor subscribes to the static Sended events, so a choice made in another view updates the
 * labels at once. The anchor panel is created once and then only hidden and shown again. The VIP
 * and user panels are built anew on each open and removed on close. Login state is read from the
 * settings through UserInfo.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ralrinia.Common;
using ralrinia.Models;
using ralrinia.UserComponent;
using ralrinia.Utils;
using ralrinia.Views;

namespace ralrinia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑: the dubbing text, and the panels that open over it.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created on the first open and kept afterwards, so its state survives between openings.
        /// </summary>
        private DubbingAnchor dubbingAnchor;

        private UserInfoView userInfoView;

        private VipView vipView;

        public MainWindow()
        {
            InitializeComponent();
            // A null anchor clears the label, because anchor?.name gives null.
            Delegate_DubbingAnchor.Sended += anchor => chosenAnchor.Text = anchor?.name;
            // For a null sample both names are null, so the label shows " - ".
            Delegate_DubbingAnchorSample.Sended += sample => chosenAnchor.Text = sample?.anchorName + " - " + sample?.name;
            Delegate_Text.Sended += text => dubbingText.Text = text;
            ChangeLoginStatus();
        }

        /// <summary>
        /// The panel must not already have a parent, since a WPF element can have only one logical
        /// parent. Callers therefore pass new panels, or add the anchor panel only once.
        /// </summary>
        private void ShowPanel(UserControl panel)
        {
            panel.Background = Brushes.White;
            root.Children.Add(panel);
        }

        private void ShowDubbingAnchor(object sender, RoutedEventArgs e)
        {
            // The first click creates and adds the panel. Later clicks only make visible again
            // what CloseDubbingAnchor collapsed.
            if (dubbingAnchor == null)
            {
                dubbingAnchor = new DubbingAnchor();
                ShowPanel(dubbingAnchor);
            }
            dubbingAnchor.Visibility = Visibility.Visible;
        }

        public void CloseDubbingAnchor()
        {
            // Callable only after ShowDubbingAnchor has run once; until then dubbingAnchor is
            // null.
            dubbingAnchor.Visibility = Visibility.Collapsed;
        }

        private void ShowVip(object sender, RoutedEventArgs e)
        {
            // Builds a fresh VipView on every open. vipView keeps only the latest one, and
            // CloseVip removes that one.
            vipView = new VipView();
            ShowPanel(vipView);
        }

        public void CloseVip()
        {
            root.Children.Remove(vipView);
        }

        private void ClickLoginStatus(object sender, RoutedEventArgs e)
        {
            // An empty userid means signed out. This includes an absent key, since
            // GetSettingString then returns "".
            if (UserInfo.GetSettingString("userid").Length == 0)
            {
                ShowLoginPopup(sender, e);
                return;
            }
            // A new view is built each time, and initUserInfo runs only after the view has been
            // added to root.
            userInfoView = new UserInfoView();
            ShowPanel(userInfoView);
            userInfoView.initUserInfo();
        }

        public void CloseUserInfo()
        {
            root.Children.Remove(userInfoView);
        }

        /// <summary>
        /// 登录: sign-in is a service that can't be had here, so this stand-in only tells the user
        /// to sign in; the settings keys in the README sign a user in.
        /// </summary>
        public void ShowLoginPopup(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("请先登录！", "");
        }

        /// <summary>
        /// 登录状态
        /// </summary>
        public void ChangeLoginStatus()
        {
            // Shows the first non-empty value among userName and telephone, or else "用户" plus the
            // id. For example, userid "42" with no name or phone gives "用户42".
            if (UserInfo.GetSettingString("userid").Length == 0)
            {
                loginStatus.Content = "未登录";
            }
            else if (UserInfo.GetSettingString("userName").Length > 0)
            {
                loginStatus.Content = UserInfo.GetSettingString("userName");
            }
            else if (UserInfo.GetSettingString("telephone").Length > 0)
            {
                loginStatus.Content = UserInfo.GetSettingString("telephone");
            }
            else
            {
                loginStatus.Content = "用户" + UserInfo.GetSettingString("userid");
            }
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void LoginOut(object sender, RoutedEventArgs e)
        {
            // Blanks every listed key rather than removing it. Each UpdateSettingString call
            // rewrites the settings file, so this loop writes it fourteen times.
            foreach (string key in new[] { "userid", "userName", "userImage", "localUserImage", "sid", "telephone", "vipStatus", "isinsvip",
                "vipendtime", "svipendtime", "viptextnum", "freetextnum", "viptextsize", "upsvipmonths" })
            {
                UserInfo.UpdateSettingString(key, "");
            }
            // The copies in APP are cleared too. The label then shows 未登录, because userid is now
            // empty.
            APP.UserId = APP.UserName = APP.UserImage = APP.SId = APP.Telephone = "";
            APP.VipStatus = APP.SvipStatus = APP.VipEndTime = APP.SvipEndTime = "";
            ChangeLoginStatus();
        }
    }
}
