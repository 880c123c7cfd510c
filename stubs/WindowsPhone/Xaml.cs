/*
 * Stand-in for Silverlight's XAML reader: makes the stand-in's objects from the app's XAML.
 * Attributes set properties (text converted to the property's type), hook events to the
 * component's methods of that name, or keep a {Binding Path[, ElementName=Name]} for Refresh;
 * attributes that only style a real screen are passed over. x:Name registers an object for
 * FindName. Property elements (Image.RenderTransform) fill what they name; other children are
 * content. Templates keep their XAML and are made when used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    internal static class Xaml
    {
        internal const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] Presentation = { "System.Windows.Controls", "System.Windows", "System.Windows.Media" };

        internal static void Load(object component, XElement root)
        {
            Apply(component, root, component);
        }

        internal static object Create(XElement element, object component)
        {
            object made = Activator.CreateInstance(TypeOf(element.Name));
            if (made is FrameworkTemplate template)
            {
                template.Xaml = element.Elements().Single();
                template.Component = component;
            }
            else
                Apply(made, element, component);
            return made;
        }

        static Type TypeOf(XName name)
        {
            string space = name.NamespaceName;
            // A clr-namespace here reads only the namespace part, ignores any assembly= part and
            // searches every loaded assembly, and the default namespace maps only to these three,
            // whereas Silverlight loads from the named assembly and maps more namespaces, such as
            // System.Windows.Shapes.
            IEnumerable<string> spaces = space.StartsWith("clr-namespace:") ? new[] { space.Substring(14).Split(';')[0] } : Presentation;
            foreach (string candidate in spaces)
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(candidate + "." + name.LocalName);
                    if (type != null)
                        return type;
                }
            throw new InvalidOperationException("No type for the XAML element " + name);
        }

        static void Apply(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName, text = attribute.Value;
                if (attribute.Name == XName.Get("Name", X))
                {
                    type.GetProperty("Name")?.SetValue(target, text);
                    if (component is FrameworkElement scope)
                        scope.Names[text] = target;
                    continue;
                }
                if (attribute.Name.Namespace != XNamespace.None)
                    continue;
                EventInfo handler = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (handler != null)
                {
                    MethodInfo method = component.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new MissingMethodException(component.GetType().FullName, text);
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, method));
                }
                else if (property != null && property.CanWrite && text.StartsWith("{Binding"))
                    Bind((FrameworkElement)target, property, text, component);
                else if (property != null && property.CanWrite)
                    property.SetValue(target, Convert(text, property.PropertyType));
            }
            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    Add(target, Create(child, component));
                    continue;
                }
                PropertyInfo property = type.GetProperty(child.Name.LocalName.Substring(dot + 1));
                foreach (XElement value in child.Elements())
                {
                    object made = Create(value, component);
                    if (property.GetValue(target) is IList list)
                        list.Add(made);
                    else
                        property.SetValue(target, made);
                }
            }
        }

        static void Add(object target, object child)
        {
            if (target is Panel panel)
                panel.Children.Add((UIElement)child);
            else if (target is PhoneApplicationPage page)
                page.Content = (UIElement)child;
            else if (target is ApplicationBar bar)
                bar.Buttons.Add(child);
            else
                throw new InvalidOperationException(target.GetType().Name + " holds no content");
        }

        /// <summary>Keeps "{Binding Path}" or "{Binding Path, ElementName=Name}" for Refresh.</summary>
        static void Bind(FrameworkElement target, PropertyInfo property, string text, object component)
        {
            // Parts other than Path and ElementName, such as Mode or Converter, are dropped here,
            // whereas Silverlight's Binding honours them.
            string path = null, elementName = null;
            foreach (string part in text.Trim('{', '}').Substring(7).Split(','))
            {
                string[] pair = part.Split('=');
                if (pair.Length == 1)
                    path = pair[0].Trim();
                else if (pair[0].Trim() == "Path")
                    path = pair[1].Trim();
                else if (pair[0].Trim() == "ElementName")
                    elementName = pair[1].Trim();
            }
            target.Bindings.Add(() =>
            {
                object source = elementName == null ? target.DataContext : ((FrameworkElement)component).FindName(elementName);
                object value = source?.GetType().GetProperty(path)?.GetValue(source);
                property.SetValue(target, Convert(value, property.PropertyType));
            });
        }

        static object Convert(object value, Type type)
        {
            if (!(value is string text) || type == typeof(string) || type == typeof(object))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(ImageSource))
                return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            if (type == typeof(Uri))
                return new Uri(text, UriKind.RelativeOrAbsolute);
            // Any other type goes to ChangeType, which reads text only into the base types such as
            // numbers and bools and throws for others, whereas Silverlight's type converters also
            // accept text for brushes, thicknesses and similar values.
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
