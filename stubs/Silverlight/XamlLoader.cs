// Stand-in for the XAML parser of Silverlight 2's runtime (behind Application.LoadComponent): builds a
// component's tree from its embedded XAML, names included, and hooks the events the XAML names.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Walks the XAML recursively, creating one object per element by reflection. Unlike
    /// Silverlight, which resolves each element's namespace (including clr-namespace mappings to
    /// the application's own types), this stub ignores the namespace. It looks only in its own
    /// assembly under a fixed list of namespaces, so any other element throws "Unknown XAML
    /// element".
    /// </summary>
    internal static class XamlLoader
    {
        private static readonly XNamespace _x = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly string[] _namespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media",
            "System.Windows.Media.Animation", "System.Windows.Media.Imaging"
        };

        /// <summary>
        /// The root element of the XAML is the component itself.
        /// </summary>
        public static void Load(object component, Stream xaml)
        {
            var names = new Dictionary<string, object>();
            Fill(component, XDocument.Load(xaml).Root, component, names);
            FrameworkElement element = component as FrameworkElement;
            if (element != null)
            {
                element.NameScope = names;
            }
        }

        private static object Create(XElement e, object component, Dictionary<string, object> names)
        {
            object created = Activator.CreateInstance(FindType(e.Name.LocalName));
            Fill(created, e, component, names);
            return created;
        }

        /// <summary>
        /// A XAML element name is a type of the stand-in's Silverlight namespaces.
        /// </summary>
        private static Type FindType(string name)
        {
            Type type = _namespaces.Select(ns => typeof(XamlLoader).Assembly.GetType(ns + "." + name)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new InvalidOperationException("Unknown XAML element " + name);
            }
            return type;
        }

        private static void Fill(object target, XElement e, object component, Dictionary<string, object> names)
        {
            foreach (XAttribute a in e.Attributes())
            {
                if (a.IsNamespaceDeclaration || (a.Name.Namespace == _x && a.Name.LocalName != "Name"))
                {
                    continue;
                }
                if (a.Name.Namespace == _x)
                {
                    names[a.Value] = target;
                    if (target.GetType().GetProperty("Name") != null)
                    {
                        SetProperty(target, "Name", a.Value);
                    }
                }
                else if (a.Name.LocalName.Contains("."))
                {
                    // An attached property, such as Canvas.Left, set through the owner's static setter.
                    string[] parts = a.Name.LocalName.Split('.');
                    MethodInfo setter = FindType(parts[0]).GetMethod("Set" + parts[1]);
                    setter.Invoke(null, new[] { target, Convert(a.Value, setter.GetParameters()[1].ParameterType) });
                }
                else if (target.GetType().GetEvent(a.Name.LocalName) != null)
                {
                    EventInfo ev = target.GetType().GetEvent(a.Name.LocalName);
                    ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, component, a.Value));
                }
                else
                {
                    SetProperty(target, a.Name.LocalName, a.Value);
                }
            }
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName.Contains("."))
                {
                    // A property element, such as UserControl.Resources or Canvas.Clip.
                    string property = child.Name.LocalName.Split('.')[1];
                    foreach (XElement value in child.Elements())
                    {
                        object created = Create(value, component, names);
                        if (property == "Resources")
                        {
                            ResourceDictionary resources = (ResourceDictionary)target.GetType().GetProperty("Resources").GetValue(target);
                            resources[(string)value.Attribute(_x + "Key") ?? (string)value.Attribute(_x + "Name")] = created;
                        }
                        else
                        {
                            target.GetType().GetProperty(property).SetValue(target, created);
                        }
                    }
                }
                else
                {
                    AddContent(target, Create(child, component, names));
                }
            }
        }

        private static void AddContent(object target, object content)
        {
            if (target is Panel)
            {
                ((Panel)target).Children.Add((UIElement)content);
            }
            else if (target is UserControl)
            {
                ((UserControl)target).Content = (UIElement)content;
            }
            else
            {
                ((ContentControl)target).Content = content;
            }
        }

        private static void SetProperty(object target, string name, string value)
        {
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null)
            {
                throw new InvalidOperationException("Unknown XAML attribute " + name + " on " + target.GetType().Name);
            }
            property.SetValue(target, Convert(value, property.PropertyType));
        }

        /// <summary>
        /// Values are converted only by Enum.Parse or Convert.ChangeType. Silverlight's parser also
        /// turns strings into brushes, thicknesses and markup extensions such as {StaticResource}.
        /// Here ChangeType throws for such target types, and a string property keeps the literal
        /// text.
        /// </summary>
        private static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
