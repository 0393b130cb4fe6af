// The partial class that Silverlight's build generates from Page.xaml, written by hand in its form.
namespace puzzle
{
    public partial class Page : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Canvas LayoutRoot;
        internal System.Windows.Shapes.Rectangle back;
        internal System.Windows.Controls.TextBlock clock1;
        internal System.Windows.Shapes.Rectangle ngame;
        internal System.Windows.Shapes.Rectangle mutebtn;
        internal System.Windows.Shapes.Rectangle helpbtn;
        internal System.Windows.Controls.ComboBox selectgame;
        internal System.Windows.Controls.MediaElement mmove;
        internal System.Windows.Controls.Primitives.Popup helpc;
        internal System.Windows.Controls.Button hbtn;
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/puzzle;component/Page.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Canvas)(this.FindName("LayoutRoot")));
            this.back = ((System.Windows.Shapes.Rectangle)(this.FindName("back")));
            this.clock1 = ((System.Windows.Controls.TextBlock)(this.FindName("clock1")));
            this.ngame = ((System.Windows.Shapes.Rectangle)(this.FindName("ngame")));
            this.mutebtn = ((System.Windows.Shapes.Rectangle)(this.FindName("mutebtn")));
            this.helpbtn = ((System.Windows.Shapes.Rectangle)(this.FindName("helpbtn")));
            this.selectgame = ((System.Windows.Controls.ComboBox)(this.FindName("selectgame")));
            this.mmove = ((System.Windows.Controls.MediaElement)(this.FindName("mmove")));
            this.helpc = ((System.Windows.Controls.Primitives.Popup)(this.FindName("helpc")));
            this.hbtn = ((System.Windows.Controls.Button)(this.FindName("hbtn")));
        }
    }
}
