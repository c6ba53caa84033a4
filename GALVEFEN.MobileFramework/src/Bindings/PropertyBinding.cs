/*
 * Keeps two object paths in step. A PropertyBinding holds a source and a target PropertyChain and
 * copies values between them according to BindingMode, optionally through an IValueConverter.
 * Attach builds both chains, listening only on the sides the mode needs, performs one Apply, and
 * then subscribes to chain changes. Detach or Dispose releases the chains. Both copy directions
 * share the settingValue flag, so a write caused by the binding's own write is not sent back.
 */
namespace GALVEFEN.MobileFramework.Bindings
{
    using System;

    /// <summary>
    /// Convert receives the source value and the target's property type; ConvertBack receives the
    /// target value and the source's property type. Neither is called for a null value or when the
    /// other side's type is unknown.
    /// </summary>
    public interface IValueConverter
    {
        object Convert(object fromValue, Type type, object parameter);
        object ConvertBack(object toValue, Type type, object parameter);
    }

    public interface IBinding : IDisposable
    {
        IValueConverter Converter { get; }
        object ConverterParameter { get; }
        BindingMode Mode { get; }
        string SourcePath { get; }
        string TargetPath { get; }
        object Source { get; }
        object Target { get; }
        void Apply();
    }

    /// <summary>
    /// Default is OneWay itself, not a separate mode, so every Mode check treats the two
    /// identically.
    /// </summary>
    public enum BindingMode
    {
        OneWay,
        OneWayToSource,
        TwoWay,
        OneWaySinglePass,
        OneWayToSourceSinglePass,
        Default = OneWay
    }

    public class PropertyBinding : IBinding
    {
        protected bool disposed;
        /// <summary>
        /// Re-entrancy guard. For example, in TwoWay a source change writes the target; if the
        /// target raises its change event during that write, applyTargetToSource finds settingValue
        /// true and returns instead of writing back.
        /// </summary>
        protected bool settingValue;
        protected object objSource;
        protected object objTarget;

        protected IProperty propertyFrom;
        protected IProperty propertyTo;

        internal PropertyBinding(object objSource, object objTarget)
        {
            this.objSource = objSource;
            this.objTarget = objTarget;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (propertyFrom != null)
            {
                propertyFrom.Dispose();
                propertyFrom = null;
            }
            if (propertyTo != null)
            {
                propertyTo.Dispose();
                propertyTo = null;
            }
            objSource = null;
            objTarget = null;
        }

        public void Apply()
        {
            if (disposed)
                return;
            // TwoWay seeds from the source, so the initial value flows from source to target.
            if (Mode == BindingMode.OneWayToSource || Mode == BindingMode.OneWayToSourceSinglePass)
            {
                applyTargetToSource();
                return;
            }
            applySourceToTarget();
        }

        /// <summary>
        /// Apply needs both chains, so nothing is copied before this runs. The change handlers are
        /// added after Apply, so the initial copy causes no callback into this binding.
        /// </summary>
        public void Attach()
        {
            if (disposed)
                return;
            // OneWaySinglePass listens on neither side. OneWayToSourceSinglePass also listens on
            // neither side and copies target to source once in Apply.
            bool listenFrom = Mode == BindingMode.OneWay || Mode == BindingMode.TwoWay;
            bool listenTo = Mode == BindingMode.OneWayToSource || Mode == BindingMode.TwoWay;
            propertyFrom = new PropertyChain(objSource, SourcePath, listenFrom);
            propertyTo = new PropertyChain(objTarget, TargetPath, listenTo);
            Apply();
            if (listenFrom)
                propertyFrom.ValueChanged += (p) => {
                    applySourceToTarget();
                };
            if (listenTo)
                propertyTo.ValueChanged += (p) => {
                    applyTargetToSource();
                };
        }

        /// <summary>
        /// Unlike Dispose, this leaves disposed false and keeps the source, target and paths, so a
        /// later Attach rebuilds the chains.
        /// </summary>
        public void Detach()
        {
            if (disposed)
                return;
            if (propertyFrom != null)
            {
                propertyFrom.Dispose();
                propertyFrom = null;
            }
            if (propertyTo != null)
            {
                propertyTo.Dispose();
                propertyTo = null;
            }
        }

        public IValueConverter Converter { get; internal set; }
        public object ConverterParameter { get; internal set; }
        public BindingMode Mode { get; internal set; }
        public string SourcePath { get; internal set; }
        public string TargetPath { get; internal set; }
        public object Source { get; internal set; }
        public object Target { get; internal set; }

        /// <summary>
        /// If the source path breaks partway, propertyFrom.Value is null and null is written to the
        /// target. If the target path is broken, the chain drops the write. ValueType is null for
        /// an incomplete chain, so with a converter the result is also null.
        /// </summary>
        protected void applySourceToTarget()
        {
            if (settingValue)
                return;
            if (propertyFrom == null || propertyTo == null)
                return;
            settingValue = true;
            propertyTo.Value = convertValueFromSource(propertyFrom.Value, propertyTo.ValueType);
            settingValue = false;
        }

        protected void applyTargetToSource()
        {
            if (settingValue)
                return;
            if (propertyFrom == null || propertyTo == null)
                return;
            settingValue = true;
            propertyFrom.Value = convertValueFromTarget(propertyTo.Value, propertyFrom.ValueType);
            settingValue = false;
        }

        protected object convertValueFromSource(object value, Type targetType)
        {
            // A missing converter passes the value through; a null value or unknown type writes null.
            if (Converter == null)
                return value;
            if (value == null || targetType == null)
                return null;
            return Converter.Convert(value, targetType, ConverterParameter);
        }

        /// <summary>
        /// Mirrors convertValueFromSource, calling ConvertBack for the target-to-source direction.
        /// </summary>
        protected object convertValueFromTarget(object value, Type targetType)
        {
            if (Converter == null)
                return value;
            if (value == null || targetType == null)
                return null;
            return Converter.ConvertBack(value, targetType, ConverterParameter);
        }
    }
}
