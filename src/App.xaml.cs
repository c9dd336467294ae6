using System.Windows;
using ralrinia.Utils;

namespace ralrinia
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The setting serverUrl points the program at another server, such as the stand-in on this machine.
            string serverUrl = UserInfo.GetSettingString("serverUrl");
            if (serverUrl.Length > 0)
            {
                APP.BaseUrl_data = serverUrl;
                APP.BaseUrl_mainData = serverUrl;
            }
            base.OnStartup(e);
        }
    }
}
