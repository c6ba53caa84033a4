/*
 * Factory for PropertyBinding objects: each overload sets the mode and the source and target
 * paths, and the second overload also sets a converter and its parameter.
 */
namespace GALVEFEN.MobileFramework.Bindings
{
    public class Binder
    {
        public static IBinding CreateBinding(BindingMode mode, object objFrom, string pathFrom, object objTo, string pathTo)
        {
            return new PropertyBinding(objFrom, objTo)
            {
                Mode = mode,
                SourcePath = pathFrom,
                TargetPath = pathTo
            };
        }

        /// <summary>
        /// IBinding exposes Apply but not Attach, and Apply copies nothing until
        /// PropertyBinding.Attach has built both property chains.
        /// </summary>
        public static IBinding CreateBinding(BindingMode mode, object objFrom, string pathFrom, object objTo, string pathTo, IValueConverter converter, object converterParameter)
        {
            return new PropertyBinding(objFrom, objTo)
            {
                Mode = mode,
                SourcePath = pathFrom,
                TargetPath = pathTo,
                Converter = converter,
                ConverterParameter = converterParameter
            };
        }
    }
}
