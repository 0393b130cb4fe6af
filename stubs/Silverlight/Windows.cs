// Stand-in for the Silverlight 2 runtime, which these machines lack: System.Windows with only the
// members that src/ calls, and the few calls that stubs/Host makes as the browser plug-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyProperty
    {
        internal readonly object DefaultValue;

        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty property, object value)
        {
            values[property] = value;
        }

        public object GetValue(DependencyProperty property)
        {
            return values.TryGetValue(property, out object value) ? value : property.DefaultValue;
        }
    }

    public enum Visibility { Visible, Collapsed }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public event MouseEventHandler MouseEnter, MouseLeave;
        public event MouseButtonEventHandler MouseLeftButtonDown;

        public void RaiseMouseEnter() => MouseEnter?.Invoke(this, new MouseEventArgs());
        public void RaiseMouseLeave() => MouseLeave?.Invoke(this, new MouseEventArgs());
        /// <summary>
        /// Only this element's handlers run. Silverlight routes MouseLeftButtonDown up through the
        /// parents until a handler marks it Handled.
        /// </summary>
        public void RaiseMouseLeftButtonDown() => MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());

        /// <summary>
        /// What a user can reach, as the hit test does: this element and what it shows, if visible.
        /// </summary>
        public IEnumerable<UIElement> Reachable()
        {
            // Lists an element before its parts, depth first, so Deliver's FirstOrDefault takes
            // the first match in that order.
            return Visibility == Visibility.Visible ? Parts.SelectMany(part => part.Reachable()).Prepend(this) : Enumerable.Empty<UIElement>();
        }

        internal virtual IEnumerable<UIElement> Parts => Enumerable.Empty<UIElement>();

        internal virtual void AddChild(UIElement child) => throw new InvalidOperationException(GetType().Name + " takes no child");
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;

        /// <summary>
        /// Finds only the names that a XAML load registered on this element as its component.
        /// Silverlight's FindName also searches the namescope of any element it is called on.
        /// </summary>
        public object FindName(string name) => Names.TryGetValue(name, out object found) ? found : null;
    }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        public static void LoadComponent(object component, Uri resourceLocator) => XamlLoader.Load(component, resourceLocator);

        public void RaiseStartup() => Startup?.Invoke(this, new StartupEventArgs());
        public void RaiseExit() => Exit?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Raises UnhandledException and tells whether a handler marked the error Handled.
        /// </summary>
        internal bool Report(Exception error)
        {
            var e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = error };
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : RoutedEventArgs { }

    public class MouseButtonEventArgs : MouseEventArgs { }
}

namespace System.Windows.Browser
{
    /// <summary>
    /// Stand-in for the browser page that holds the plug-in: a script sent to it is printed on
    /// standard error.
    /// </summary>
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        /// <summary>
        /// Prints the script and always returns null, while Silverlight runs the script in the page
        /// and returns its result.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
