/*
 * Abstract page descriptor with a name and page, plus a shared Empty instance that has an empty
 * name and a null page.
 */
namespace GALVEFEN.MobileFramework.Navigation
{
    public abstract class PageDesc
    {
        public abstract string Name { get; }
        public abstract INavigationPage Page { get; }

        /// <summary>
        /// Gives callers a non-null placeholder descriptor to use in place of a null reference.
        /// </summary>
        public static readonly PageDesc Empty = new EmptyPageDesc();

        class EmptyPageDesc: PageDesc
        {
            public override string Name { get { return ""; } }
            public override INavigationPage Page { get { return null; } }
        }
    }
}
