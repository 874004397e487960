// Stand-in for the Silverlight runtime's XAML parser behind Application.LoadComponent: it reads a
// XAML file embedded in an assembly and builds its element tree on the component. It knows only
// what this stand-in holds; any other element or attribute is an error.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Loads "/Assembly;component/path" onto the component, whose FindName then knows every
        /// x:Name of the file.
        /// </summary>
        public static void Load(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Assembly assembly = Assembly.Load(new AssemblyName(parts[0]));
            using (Stream stream = assembly.GetManifestResourceStream(parts[1])
                ?? throw new InvalidOperationException("No XAML resource at " + resourceLocator))
            {
                FrameworkElement scope = (FrameworkElement)component;
                scope.NameScope = new Dictionary<string, object>();
                Fill(component, XDocument.Load(stream).Root, scope);
            }
        }

        private static void Fill(object target, XElement element, FrameworkElement scope)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || (attribute.Name == Xaml + "Class" && element.Parent == null))
                {
                    continue;
                }
                if (attribute.Name == Xaml + "Name")
                {
                    // A repeated x:Name makes Dictionary.Add throw ArgumentException, not a XAML
                    // parse error as in Silverlight.
                    scope.NameScope.Add(attribute.Value, target);
                }
                else if (attribute.Name.Namespace != XNamespace.None)
                {
                    throw Unknown("attribute", attribute.Name.ToString());
                }
                else
                {
                    // The text goes in as it stands: a value in braces is not read as a markup
                    // extension such as StaticResource, as Silverlight reads it.
                    SetAttribute(target, attribute.Name.LocalName, attribute.Value, scope);
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                int dot = name.IndexOf('.');
                if (dot >= 0)
                {
                    // A property element, such as Grid.RowDefinitions: each of its children goes into
                    // that property.
                    PropertyInfo property = target.GetType().GetProperty(name.Substring(dot + 1)) ?? throw Unknown("property element", name);
                    foreach (XElement item in child.Elements())
                    {
                        // The resource key is the item's x:Name; an x:Key attribute, which
                        // Silverlight takes as the key, throws here as an unknown attribute.
                        AddTo(target, property, Create(item, scope), (string)item.Attribute(Xaml + "Name"));
                    }
                }
                else
                {
                    // The target property is picked by the names Children or Content, whereas
                    // Silverlight follows the type's content-property attribute.
                    PropertyInfo content = target.GetType().GetProperty("Children") ?? target.GetType().GetProperty("Content")
                        ?? throw Unknown("child of", element.Name.LocalName);
                    AddTo(target, content, Create(child, scope), null);
                }
            }
        }

        private static object Create(XElement element, FrameworkElement scope)
        {
            if (element.Name.Namespace != Presentation)
            {
                throw Unknown("element", element.Name.ToString());
            }
            // Types are matched by simple name among this assembly's public types; Silverlight
            // resolves them through the CLR namespaces mapped to the XML namespace.
            object created = Activator.CreateInstance(FindType(element.Name.LocalName));
            if (created is Storyboard storyboard)
            {
                storyboard.NameScopeOwner = scope;
            }
            Fill(created, element, scope);
            return created;
        }

        private static void AddTo(object target, PropertyInfo property, object value, string key)
        {
            object current = property.GetValue(target);
            if (current is ResourceDictionary resources)
            {
                resources.Add(key, value);
            }
            else if (current is IList list)
            {
                list.Add(value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }

        private static void SetAttribute(object target, string name, string text, FrameworkElement scope)
        {
            int dot = name.IndexOf('.');
            if (dot >= 0)
            {
                // An attached property, such as Grid.Row: the owner's static RowProperty.
                FieldInfo field = FindType(name.Substring(0, dot)).GetField(name.Substring(dot + 1) + "Property")
                    ?? throw Unknown("attached property", name);
                DependencyProperty dp = (DependencyProperty)field.GetValue(null);
                ((DependencyObject)target).SetValue(dp, Convert(text, dp.PropertyType));
                return;
            }
            EventInfo handled = target.GetType().GetEvent(name);
            if (handled != null)
            {
                MethodInfo handler = scope.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw Unknown("event handler", text);
                handled.AddEventHandler(target, handler.CreateDelegate(handled.EventHandlerType, scope));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name) ?? throw Unknown("attribute", name);
            property.SetValue(target, Convert(text, property.PropertyType));
        }

        private static object Convert(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            CultureInfo invariant = CultureInfo.InvariantCulture;
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type == typeof(double) || type == typeof(int))
            {
                return System.Convert.ChangeType(text, type, invariant);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(Brush))
            {
                return new SolidColorBrush(ParseColor(text));
            }
            if (type == typeof(GridLength))
            {
                if (text == "Auto")
                {
                    return new GridLength(1, GridUnitType.Auto);
                }
                return text.EndsWith("*")
                    ? new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), invariant), GridUnitType.Star)
                    : new GridLength(double.Parse(text, invariant), GridUnitType.Pixel);
            }
            if (type == typeof(Thickness))
            {
                double[] sides = text.Split(',').Select(side => double.Parse(side, invariant)).ToArray();
                return sides.Length == 1 ? new Thickness(sides[0], sides[0], sides[0], sides[0])
                    : sides.Length == 2 ? new Thickness(sides[0], sides[1], sides[0], sides[1])
                    : new Thickness(sides[0], sides[1], sides[2], sides[3]);
            }
            if (type == typeof(Duration))
            {
                return new Duration(TimeSpan.Parse(text, invariant));
            }
            if (type == typeof(Cursor))
            {
                return typeof(Cursors).GetProperty(text)?.GetValue(null) ?? throw Unknown("cursor", text);
            }
            if (type == typeof(PropertyPath))
            {
                return new PropertyPath(text);
            }
            throw Unknown("value type", type.Name);
        }

        /// <summary>
        /// Reads #AARRGGBB, #RRGGBB or a colour's name, such as White.
        /// </summary>
        private static Color ParseColor(string text)
        {
            if (text.StartsWith("#") && (text.Length == 9 || text.Length == 7))
            {
                uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (text.Length == 7)
                {
                    argb |= 0xFF000000;
                }
                return new Color { A = (byte)(argb >> 24), R = (byte)(argb >> 16), G = (byte)(argb >> 8), B = (byte)argb };
            }
            System.Drawing.Color named = System.Drawing.Color.FromName(text);
            if (!named.IsKnownColor)
            {
                throw Unknown("colour", text);
            }
            return new Color { A = named.A, R = named.R, G = named.G, B = named.B };
        }

        private static Type FindType(string name)
        {
            return typeof(XamlLoader).Assembly.GetTypes().FirstOrDefault(type => type.IsPublic && type.Name == name)
                ?? throw Unknown("type", name);
        }

        /// <summary>
        /// Every failure comes as InvalidOperationException; Silverlight reports bad XAML as
        /// XamlParseException.
        /// </summary>
        private static InvalidOperationException Unknown(string what, string name)
        {
            return new InvalidOperationException(string.Format("XAML: unknown {0} '{1}'", what, name));
        }
    }
}
