// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: builds the tree of an
// embedded XAML file onto its component, with only what App.xaml and Page.xaml use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    static class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly Dictionary<string, Type> Types = typeof(UIElement).Assembly.GetTypes()
            .Where(type => typeof(UIElement).IsAssignableFrom(type)).ToDictionary(type => type.Name);

        /// <summary>
        /// resourceLocator has the form "/assembly;component/file.xaml", as InitializeComponent gives it.
        /// </summary>
        internal static void Load(object component, Uri resourceLocator)
        {
            // The embedded resource must be named exactly App.xaml or Page.xaml, with no namespace
            // in front.
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using Stream xaml = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
            Fill(component, XElement.Load(xaml), component);
        }

        /// <summary>
        /// Sets target's attributes, hooks its events to the component's methods and adds its child
        /// elements; property elements such as Application.Resources are left empty.
        /// </summary>
        static void Fill(object target, XElement xml, object component)
        {
            foreach (XAttribute attribute in xml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                string[] owner = name.Split('.');
                // x:Name is the only x: attribute acted on; x:Class and the others are ignored.
                if (attribute.Name.Namespace == X)
                {
                    if (name == "Name")
                        ((FrameworkElement)component).Names[((FrameworkElement)target).Name = value] = target;
                }
                else if (owner.Length == 2)
                {
                    // The owner of an attached property must be a UIElement type, such as Canvas.
                    var property = (DependencyProperty)Types[owner[0]].GetField(owner[1] + "Property").GetValue(null);
                    ((DependencyObject)target).SetValue(property, Parse(value, property.DefaultValue.GetType()));
                }
                else if (target.GetType().GetEvent(name) is EventInfo e)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, value));
                else
                {
                    PropertyInfo property = target.GetType().GetProperty(name);
                    property.SetValue(target, Parse(value, property.PropertyType));
                }
            }
            foreach (XElement child in xml.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                var element = (UIElement)Activator.CreateInstance(Types[child.Name.LocalName]);
                Fill(element, child, component);
                ((UIElement)target).AddChild(element);
            }
        }

        static object Parse(string value, Type type)
        {
            if (type == typeof(Brush))
            {
                // Takes only #RRGGBB, which is given alpha FF, or #AARRGGBB. Silverlight also
                // accepts colour names.
                uint argb = uint.Parse(value.TrimStart('#'), NumberStyles.HexNumber) | (value.Length == 7 ? 0xFF000000 : 0);
                return new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
            }
            if (type == typeof(Uri))
                return new Uri(value, UriKind.Relative);
            // Convert.ChangeType turns no string into an enum, so a value such as
            // Visibility="Collapsed" throws here, unlike Silverlight's parser.
            return type == typeof(object) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
