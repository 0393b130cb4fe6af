// The partial class that Silverlight's build generates from App.xaml, written by hand in its form.
namespace puzzle
{
    public partial class App : System.Windows.Application
    {
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/puzzle;component/App.xaml", System.UriKind.Relative));
        }
    }
}
