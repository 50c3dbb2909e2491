// Stand-in for Xamarin.Forms: bindable properties and bindings.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default, TwoWay, OneWay, OneWayToSource, OneTime
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }
        internal BindingPropertyChangedDelegate PropertyChanged;

        /// <summary>
        /// This stub ignores declaringType, while Xamarin.Forms keeps it as DeclaringType. There
        /// are also no validate or coerce callbacks here, so any value is accepted.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null)
        {
            if (defaultValue == null && returnType.IsValueType)
                defaultValue = Activator.CreateInstance(returnType);
            return new BindableProperty
            {
                PropertyName = propertyName,
                ReturnType = returnType,
                DefaultValue = defaultValue,
                DefaultBindingMode = defaultBindingMode,
                PropertyChanged = propertyChanged
            };
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null) =>
            Create(propertyName, returnType, declaringType, defaultValue);
    }

    public class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, BindingExpression> bindings = new Dictionary<BindableProperty, BindingExpression>();
        object bindingContext;
        bool bindingContextSet;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => bindingContext;
            set
            {
                bindingContextSet = value != null;
                ApplyBindingContext(value ?? InheritedBindingContext);
            }
        }

        internal virtual object InheritedBindingContext => null;

        internal void InheritBindingContext(object context)
        {
            if (!bindingContextSet)
                ApplyBindingContext(context);
        }

        void ApplyBindingContext(object context)
        {
            if (ReferenceEquals(context, bindingContext))
                return;
            bindingContext = context;
            foreach (var binding in new List<BindingExpression>(bindings.Values))
                binding.Apply(context);
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
        }

        public object GetValue(BindableProperty property) =>
            values.TryGetValue(property, out var value) ? value : property.DefaultValue;

        public void SetValue(BindableProperty property, object value) => SetValue(property, value, false);

        internal void SetValue(BindableProperty property, object value, bool fromBinding)
        {
            var oldValue = GetValue(property);
            if (Equals(oldValue, value))
                return;
            values[property] = value;
            property.PropertyChanged?.Invoke(this, oldValue, value);
            OnPropertyChanged(property.PropertyName);
            if (!fromBinding && bindings.TryGetValue(property, out var binding))
                binding.UpdateSource();
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            // Only Binding is accepted here. Another BindingBase, such as a TemplateBinding, fails
            // this cast with InvalidCastException, whereas Xamarin.Forms handles it.
            var expression = new BindingExpression(this, targetProperty, (Binding)binding);
            bindings[targetProperty] = expression;
            expression.Apply(bindingContext);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
    }

    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty property;
        readonly Binding binding;
        readonly BindingMode mode;
        object source;

        public BindingExpression(BindableObject target, BindableProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
            mode = binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;
        }

        bool SelfPath => string.IsNullOrEmpty(binding.Path) || binding.Path == ".";

        public void Apply(object context)
        {
            if (source is INotifyPropertyChanged oldSource)
                oldSource.PropertyChanged -= Source_PropertyChanged;
            source = context;
            if (source is INotifyPropertyChanged newSource && mode != BindingMode.OneTime)
                newSource.PropertyChanged += Source_PropertyChanged;
            UpdateTarget();
        }

        void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty PropertyName refreshes nothing in this stub, while Xamarin.Forms
            // treats it as every property having changed.
            if (!SelfPath && e.PropertyName == binding.Path)
                UpdateTarget();
        }

        void UpdateTarget()
        {
            if (source == null || mode == BindingMode.OneWayToSource)
                return;
            // Path is read as one public property name. A dotted or indexed path, which
            // Xamarin.Forms follows, makes GetProperty return null and this line throw.
            var value = SelfPath ? source : source.GetType().GetProperty(binding.Path).GetValue(source);
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, property.ReturnType, null, CultureInfo.CurrentUICulture);
            if (binding.StringFormat != null)
                value = string.Format(binding.StringFormat, value);
            target.SetValue(property, TypeConversion.ConvertTo(value, property.ReturnType), true);
        }

        public void UpdateSource()
        {
            if (source == null || SelfPath || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource))
                return;
            var sourceProperty = source.GetType().GetProperty(binding.Path);
            var value = target.GetValue(property);
            if (binding.Converter != null)
                value = binding.Converter.ConvertBack(value, sourceProperty.PropertyType, null, CultureInfo.CurrentUICulture);
            sourceProperty.SetValue(source, TypeConversion.ConvertTo(value, sourceProperty.PropertyType));
        }
    }
}
