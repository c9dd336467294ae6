/*
 * Lets the user preview and pick a dubbing voice from two groups: plain voice entries and voice
 * samples. Each handler gets its item by casting the clicked element's DataContext back to a
 * model. Preview handlers pass that model's url to the shared NAudio player. Use handlers store
 * the model in a static Send member and then ask the main window to close this control.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NAudio.Wave;
using Newtonsoft.Json;
using ralrinia.Common;
using ralrinia.Models;
using ralrinia.Utils;

namespace ralrinia.Views
{
    /// <summary>
    /// DubbingAnchor.xaml 的交互逻辑
    /// </summary>
    public partial class DubbingAnchor : UserControl
    {
        /// <summary>
        /// 主窗口实例
        /// </summary>
        private readonly MainWindow _mainWindow =
            Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public DubbingAnchor()
        {
            InitializeComponent();

            // Sizing follows this control's own size, not the main window's.
            this.SizeChanged += DubbingAnchor_SizeChanged;

            // XAML bindings resolve against this AnchorViewModel, and each list item's DataContext
            // is the model that the handlers below cast back.
            this.DataContext = new AnchorViewModel();
        }

        private void DubbingAnchor_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sizes the root at 70% of the width and 68% of the height, so a 1000 by 800 control
            // gives a 700 by 544 root.
            this.dubbingAnchorRoot.Width = this.ActualWidth * 0.7;
            this.dubbingAnchorRoot.Height = this.ActualHeight * 0.68;
        }

        #region 窗体动作

        /// <summary>
        /// 关闭
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            // Closing goes through DialogUtil here, while the use handlers close through the main
            // window.
            DialogUtil.CloseAnchorDialog();
        }

        #endregion

        #region 非情感主播

        /// <summary>
        /// 试听
        /// </summary>
        private void NonEmotionalAnchor_Audition(object sender, MouseButtonEventArgs e)
        {
            // The cast yields null when the sender is not a FrameworkElement or its DataContext is
            // not a DubbingAnchorModel.
            var anchorModel = (sender as FrameworkElement)?.DataContext as DubbingAnchorModel;

            NAudioPlayerUtil.Instance.Play(anchorModel.url, false);
        }

        /// <summary>
        /// 使用
        /// </summary>
        private void NonEmotionalAnchor_Use(object sender, MouseButtonEventArgs e)
        {
            Delegate_DubbingAnchor.Send = (sender as FrameworkElement)?.DataContext as DubbingAnchorModel;
            // The chosen model is stored before the main window closes the control.
            this._mainWindow.CloseDubbingAnchor();
        }
        #endregion

        #region 情感主播

        /// <summary>
        /// 试听
        /// </summary>
        private void EmotionalAnchor_Audition(object sender, RoutedEventArgs e)
        {
            var sampleModel = (sender as FrameworkElement)?.DataContext as DubbingAnchorSampleModel;

            NAudioPlayerUtil.Instance.Play(sampleModel.url, false);
        }

        /// <summary>
        /// 使用
        /// </summary>
        private void EmotionalAnchor_Use(object sender, RoutedEventArgs e)
        {
            Delegate_DubbingAnchorSample.Send = (sender as FrameworkElement)?.DataContext as DubbingAnchorSampleModel;
            this._mainWindow.CloseDubbingAnchor();
        }
        #endregion
    }
}
