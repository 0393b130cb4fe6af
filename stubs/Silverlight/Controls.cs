// Stand-in for Silverlight's controls and shapes: only the members that src/ and Page.xaml use,
// and the click that stubs/Host delivers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; } = 11;
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }

        internal override IEnumerable<UIElement> Parts => new[] { Content }.OfType<UIElement>();

        internal override void AddChild(UIElement child) => Content = child;
    }

    public class UserControl : ContentControl { }

    public class ComboBoxItem : ContentControl { }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Silverlight's Button has no public method that raises Click; this one calls the handlers
        /// directly.
        /// </summary>
        public void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class Canvas : FrameworkElement
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);
        public List<UIElement> Children { get; } = new List<UIElement>();

        internal override IEnumerable<UIElement> Parts => Children;

        internal override void AddChild(UIElement child) => Children.Add(child);
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>
    /// Carries no AddedItems or RemovedItems, which Silverlight's SelectionChangedEventArgs does.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class ComboBox : Control
    {
        int selectedIndex = -1;
        public List<object> Items { get; } = new List<object>();
        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        internal override void AddChild(UIElement child) => Items.Add(child);
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Opens its Source on the dispatcher, then plays it if AutoPlay says so; a play ends on the
    /// dispatcher and rests in Paused, as a clip played to its end does. No sound is heard.
    /// </summary>
    public class MediaElement : FrameworkElement
    {
        Uri source;
        public bool AutoPlay { get; set; } = true;
        public bool IsMuted { get; set; }
        /// <summary>
        /// Setting Position here only stores the value; Silverlight's MediaElement seeks to it.
        /// </summary>
        public TimeSpan Position { get; set; }
        public MediaElementState CurrentState { get; private set; }

        public Uri Source
        {
            get => source;
            set
            {
                source = value;
                CurrentState = MediaElementState.Opening;
                Deployment.Current.Dispatcher.BeginInvoke(Open);
            }
        }

        void Open()
        {
            // A missing file throws here instead of raising MediaFailed as Silverlight does, and
            // no MediaOpened or MediaEnded is ever raised.
            BitmapImage.Read(source);
            CurrentState = MediaElementState.Stopped;
            if (AutoPlay)
                Play();
        }

        public void Play()
        {
            CurrentState = MediaElementState.Playing;
            Deployment.Current.Dispatcher.BeginInvoke(() => CurrentState = MediaElementState.Paused);
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Popup : FrameworkElement
    {
        public bool IsOpen { get; set; }
        public UIElement Child { get; set; }

        internal override IEnumerable<UIElement> Parts => IsOpen ? new[] { Child } : Enumerable.Empty<UIElement>();

        internal override void AddChild(UIElement child) => Child = child;
    }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public class Rectangle : Shape { }
}
