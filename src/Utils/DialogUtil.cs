using System.Linq;
using System.Windows;

namespace ralrinia.Utils
{
    public class DialogUtil
    {
        /// <summary>
        /// 关闭主播选择框, leaving the chosen anchor as it was.
        /// </summary>
        public static void CloseAnchorDialog()
        {
            (Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow).CloseDubbingAnchor();
        }
    }
}
