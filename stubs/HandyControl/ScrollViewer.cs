// Stand-in for the HandyControl package, which is not served here: the hc:ScrollViewer that
// Views/DubbingAnchor.xaml uses, as a plain WPF ScrollViewer.
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class ScrollViewer : System.Windows.Controls.ScrollViewer
    {
    }
}
