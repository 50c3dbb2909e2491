// Stand-in for Xamarin.Forms.Xaml: loads a page's embedded XAML onto the object that InitializeComponent passes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    [Flags]
    public enum XamlCompilationOptions
    {
        Skip = 1, Compile = 2
    }

    /// <summary>
    /// Nothing reads this option here: each page's XAML is parsed from its embedded resource when
    /// InitializeComponent runs, whereas in Xamarin.Forms the XamlC build step compiles pages
    /// marked Compile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message)
        {
        }
    }

    public static class Extensions
    {
        static readonly ConditionalWeakTable<Assembly, Dictionary<string, XElement>> documents = new ConditionalWeakTable<Assembly, Dictionary<string, XElement>>();

        /// <summary>
        /// Finds the page's XAML by matching the x:Class of each .xaml resource in the assembly to
        /// the calling type's full name; Xamarin.Forms locates it through the resource id recorded
        /// for the type.
        /// </summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var assembly = callingType.Assembly;
            var byClass = documents.GetValue(assembly, a => a.GetManifestResourceNames()
                .Where(name => name.EndsWith(".xaml"))
                .Select(name => XDocument.Load(a.GetManifestResourceStream(name)).Root)
                .ToDictionary(root => (string)root.Attribute(XamlLoader.X + "Class")));
            new XamlLoader(view, assembly).LoadRoot(byClass[callingType.FullName]);
            return view;
        }
    }

    sealed class XamlLoader
    {
        public static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly XNamespace Forms = "http://xamarin.com/schemas/2014/forms";
        static readonly object NoValue = new object();

        readonly object root;
        readonly Assembly assembly;
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public XamlLoader(object root, Assembly assembly)
        {
            this.root = root;
            this.assembly = assembly;
            if (root is Element element)
                element.NameScope = names;
        }

        // The objects that enclose the one being loaded, innermost first, for resource lookups.
        sealed class Scope
        {
            public object Owner;
            public Scope Outer;
            public bool InTemplate;
        }

        public void LoadRoot(XElement element) => Populate(root, element, new Scope { Owner = root });

        object Create(XElement element, Scope scope)
        {
            if (element.Name == X + "String")
                return element.Value;
            var type = ResolveType(element.Name);
            if (type == typeof(DataTemplate))
            {
                var content = element.Elements().Single();
                var templateScope = new Scope { Owner = scope.Owner, Outer = scope.Outer, InTemplate = true };
                return new DataTemplate(() => Create(content, templateScope));
            }
            if (!element.HasElements && !string.IsNullOrWhiteSpace(element.Value))
                return TypeConversion.ConvertTo(element.Value.Trim(), type);
            var instance = Activator.CreateInstance(type);
            Populate(instance, element, new Scope { Owner = instance, Outer = scope, InTemplate = scope.InTemplate });
            return instance;
        }

        void Populate(object instance, XElement element, Scope scope)
        {
            var name = (string)element.Attribute(X + "Name");
            if (name != null && !scope.InTemplate)
            {
                names[name] = instance;
                root.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.SetValue(root, instance);
            }
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != X))
            {
                var local = attribute.Name.LocalName;
                if (local.Contains("."))
                    SetAttached(instance, attribute, scope);
                else if (instance.GetType().GetEvent(local) is EventInfo eventInfo)
                    eventInfo.AddEventHandler(instance, Delegate.CreateDelegate(eventInfo.EventHandlerType, root, attribute.Value));
                else
                {
                    var property = instance.GetType().GetProperty(local);
                    SetProperty(instance, property, Evaluate(attribute.Value, property.PropertyType, element, scope));
                }
            }
            var contentName = instance.GetType().GetCustomAttribute<ContentPropertyAttribute>()?.Name;
            foreach (var child in element.Elements())
            {
                var local = child.Name.LocalName;
                if (local.Contains("."))
                {
                    var property = instance.GetType().GetProperty(local.Substring(local.IndexOf('.') + 1));
                    foreach (var value in child.Elements())
                        Assign(instance, property, value, scope);
                }
                else if (contentName != null)
                    Assign(instance, instance.GetType().GetProperty(contentName), child, scope);
                else
                    Add(instance, child, Create(child, scope));
            }
        }

        void Assign(object instance, PropertyInfo property, XElement element, Scope scope)
        {
            var value = element.Name == Forms + "OnPlatform" ? ChooseOnPlatform(element, property.PropertyType, scope) : Create(element, scope);
            if (value == NoValue)
                return;
            if (property.CanWrite && property.PropertyType.IsInstanceOfType(value))
                property.SetValue(instance, value);
            else
                Add(property.GetValue(instance), element, value);
        }

        static void Add(object collection, XElement element, object value)
        {
            var key = (string)element.Attribute(X + "Key");
            if (collection is ResourceDictionary resources && key != null)
                resources[key] = value;
            else
                collection.GetType().GetMethod("Add", new[] { value.GetType() }).Invoke(collection, new[] { value });
        }

        object ChooseOnPlatform(XElement element, Type type, Scope scope)
        {
            var on = element.Elements(Forms + "On").FirstOrDefault(e => ((string)e.Attribute("Platform")).Split(',').Select(p => p.Trim()).Contains(Device.RuntimePlatform));
            if (on == null)
                return NoValue;
            var value = (string)on.Attribute("Value");
            return value != null ? Evaluate(value, type, on, scope) : Create(on.Elements().Single(), scope);
        }

        void SetAttached(object instance, XAttribute attribute, Scope scope)
        {
            var parts = attribute.Name.LocalName.Split('.');
            var owner = ResolveType(attribute.Name.Namespace == XNamespace.None ? Forms + parts[0] : attribute.Name.Namespace + parts[0]);
            var property = (BindableProperty)owner.GetField(parts[1] + "Property").GetValue(null);
            ((BindableObject)instance).SetValue(property, TypeConversion.ConvertTo(Evaluate(attribute.Value, property.ReturnType, attribute.Parent, scope), property.ReturnType));
        }

        static void SetProperty(object instance, PropertyInfo property, object value)
        {
            if (value == NoValue)
                return;
            if (value is BindingBase binding && property.PropertyType != typeof(BindingBase))
            {
                var bindable = (BindableProperty)instance.GetType().GetField(property.Name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
                ((BindableObject)instance).SetBinding(bindable, binding);
            }
            else
                property.SetValue(instance, TypeConversion.ConvertTo(value, property.PropertyType));
        }

        // An attribute's value: a markup extension, or text converted to the property's type.
        object Evaluate(string text, Type type, XElement element, Scope scope)
        {
            // Text starting with the {} escape is converted with the escape still in it;
            // Xamarin.Forms removes the leading {} first, so "{}{0:F2}" gives {0:F2}.
            if (!text.StartsWith("{") || text.StartsWith("{}"))
                return TypeConversion.ConvertTo(text, type);
            var inner = text.Substring(1, text.Length - 2).Trim();
            var space = inner.IndexOf(' ');
            var extension = space < 0 ? inner : inner.Substring(0, space);
            var arguments = SplitArguments(space < 0 ? "" : inner.Substring(space + 1));
            var positional = arguments.TryGetValue("", out var first) ? first : null;
            switch (extension)
            {
                case "Binding":
                    var binding = new Binding(positional);
                    // Only Mode, StringFormat, Converter and Path are read; other Binding
                    // arguments that Xamarin.Forms honours, such as Source or ConverterParameter,
                    // are dropped without error.
                    foreach (var argument in arguments)
                    {
                        if (argument.Key == "Mode")
                            binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), argument.Value);
                        else if (argument.Key == "StringFormat")
                            binding.StringFormat = argument.Value;
                        else if (argument.Key == "Converter")
                            binding.Converter = (IValueConverter)Evaluate(argument.Value, typeof(IValueConverter), element, scope);
                        else if (argument.Key == "Path")
                            binding.Path = argument.Value;
                    }
                    return binding;
                case "StaticResource":
                    return FindResource(positional, scope) ?? throw new XamlParseException("StaticResource not found for key " + positional);
                case "DynamicResource":
                    // Resolved once while loading, and a missing key gives no value, so a plain
                    // property keeps what it had; Xamarin.Forms instead links the property so it
                    // follows later changes or additions to the resource.
                    return FindResource(positional, scope) ?? NoValue;
                case "x:Static":
                    var dot = positional.LastIndexOf('.');
                    var typeName = positional.Substring(0, dot).Split(':');
                    var owner = ResolveType(element.GetNamespaceOfPrefix(typeName[0]) + typeName[1]);
                    var member = positional.Substring(dot + 1);
                    return owner.GetProperty(member)?.GetValue(null) ?? owner.GetField(member).GetValue(null);
                case "x:Reference":
                    return names[positional];
                case "OnPlatform":
                    // Only the argument named after the current platform is used; a Default
                    // argument, which Xamarin.Forms falls back to, is ignored here.
                    return arguments.TryGetValue(Device.RuntimePlatform, out var chosen) ? Evaluate(chosen, type, element, scope) : NoValue;
            }
            // Other extensions that Xamarin.Forms provides, such as x:Type, x:Null,
            // TemplateBinding or OnIdiom, end here.
            throw new XamlParseException("Unknown markup extension " + extension);
        }

        static Dictionary<string, string> SplitArguments(string text)
        {
            var arguments = new Dictionary<string, string>();
            var depth = 0;
            var quoted = false;
            var start = 0;
            for (var i = 0; i <= text.Length; i++)
            {
                var c = i < text.Length ? text[i] : ',';
                if (c == '\'')
                    quoted = !quoted;
                else if (!quoted && c == '{')
                    depth++;
                else if (!quoted && c == '}')
                    depth--;
                else if (!quoted && depth == 0 && c == ',')
                {
                    var argument = text.Substring(start, i - start).Trim();
                    var equals = argument.IndexOf('=');
                    if (argument.Length > 0)
                    {
                        var key = equals < 0 || argument.StartsWith("{") ? "" : argument.Substring(0, equals).Trim();
                        arguments[key] = (key == "" ? argument : argument.Substring(equals + 1)).Trim().Trim('\'');
                    }
                    start = i + 1;
                }
            }
            return arguments;
        }

        static object FindResource(string key, Scope scope)
        {
            for (; scope != null; scope = scope.Outer)
            {
                var resources = scope.Owner as ResourceDictionary ?? (scope.Owner as Element)?.Resources;
                if (resources != null && resources.TryGetValue(key, out var value))
                    return value;
            }
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var found) ? found : null;
        }

        Type ResolveType(XName name)
        {
            if (name.Namespace == Forms)
                return typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName, true);
            var parts = name.NamespaceName.Substring("clr-namespace:".Length).Split(';');
            var typeAssembly = parts.Length > 1 ? Assembly.Load(parts[1].Substring("assembly=".Length)) : assembly;
            return typeAssembly.GetType(parts[0] + "." + name.LocalName, true);
        }
    }
}
