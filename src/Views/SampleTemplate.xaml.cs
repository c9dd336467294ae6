/*
 * Lets the user pick a text template: clicking an item copies that TemplateModel's content into
 * the static Delegate_Text.Send member, and nothing is closed afterwards.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ralrinia.Common;
using ralrinia.Models;

namespace ralrinia.Views
{
    /// <summary>
    /// SampleTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class SampleTemplate
    {
        public SampleTemplate()
        {
            InitializeComponent();

            this.DataContext = new CommonViewModel();
        }

        /// <summary>
        /// 主窗口实例
        /// </summary>
        private readonly MainWindow _mainWindow =
            Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        private void ChooseTemplate(object sender, MouseButtonEventArgs e)
        {
            // Both conditional accesses make Send null when the sender or its DataContext is not a
            // TemplateModel.
            Delegate_Text.Send = ((sender as FrameworkElement)?.DataContext as TemplateModel)?.content;
        }
    }
}
