// Stand-in for the Silverlight browser plug-in: it creates puzzle.App, raises Startup, runs the
// dispatcher in real time and delivers the user's actions, one a line, from standard input.
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

public static class Program
{
    public static void Main()
    {
        puzzle.App app = Start();
        bool ended = false;
        var input = new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;)
            {
                string action = line;
                Deployment.Current.Dispatcher.BeginInvoke(() => Console.Write(Deliver(app, action)));
            }
            // Ends once what the last actions queue in turn, such as an error report, has run.
            Deployment.Current.Dispatcher.BeginInvoke(() => Deployment.Current.Dispatcher.BeginInvoke(() => ended = true));
        });
        input.IsBackground = true;
        input.Start();
        Deployment.Current.Dispatcher.Run(() => ended);
        app.RaiseExit();
    }

    public static puzzle.App Start()
    {
        var app = new puzzle.App();
        app.RaiseStartup();
        return app;
    }

    /// <summary>
    /// Carries out one input line and returns what it prints. An action reaches only what a user
    /// could reach: a visible element, inside an open popup if it stands in one.
    /// </summary>
    public static string Deliver(Application app, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var reachable = app.RootVisual.Reachable().Cast<FrameworkElement>().ToList();
        if (words.SequenceEqual(new[] { "show" }))
            return string.Concat(reachable.Select(Describe));
        FrameworkElement target = words.Length > 1 ? reachable.FirstOrDefault(e => Label(e) == words[1]) : null;
        switch (words.FirstOrDefault(), target)
        {
            case ("click", Button button):
                button.RaiseClick();
                break;
            case ("click", FrameworkElement element):
                element.RaiseMouseLeftButtonDown();
                break;
            case ("enter", FrameworkElement element):
                element.RaiseMouseEnter();
                break;
            case ("leave", FrameworkElement element):
                element.RaiseMouseLeave();
                break;
            case ("select", ComboBox box) when words.Length == 3 && int.TryParse(words[2], out int index) && index >= 0 && index < box.Items.Count:
                box.SelectedIndex = index;
                break;
            default:
                return "not delivered: " + line + Environment.NewLine;
        }
        return "";
    }

    /// <summary>
    /// An element's x:Name or, for a tile, the number it shows.
    /// </summary>
    static string Label(FrameworkElement element) => element.Name ?? (element as ContentControl)?.Content as string;

    static string Describe(FrameworkElement e)
    {
        string state = e switch
        {
            TextBlock text => " \"" + text.Text + "\"",
            Shape shape => " fill " + shape.Fill,
            Popup popup => popup.IsOpen ? " open" : " closed",
            MediaElement media => " " + media.CurrentState + (media.IsMuted ? " muted" : ""),
            ComboBox box => " " + (box.Items.ElementAtOrDefault(box.SelectedIndex) as ContentControl)?.Content,
            _ => "",
        };
        return $"{e.GetType().Name} {Label(e)} at {e.GetValue(Canvas.LeftProperty)},{e.GetValue(Canvas.TopProperty)} size {e.Width}x{e.Height}{state}{Environment.NewLine}";
    }
}
