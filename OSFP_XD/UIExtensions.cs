using System.Collections.Generic;
using System.Windows;

namespace OSFP_XD
{
    public static class UIExtensions
    {
        /// <summary>
        /// Every descendant of type T in the logical tree, parents before children. The logical
        /// tree is there before any layout.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                DependencyObject element = child as DependencyObject;
                if (element == null)
                    continue;
                if (element is T)
                    yield return (T)element;
                foreach (T descendant in element.FindChildren<T>())
                    yield return descendant;
            }
        }
    }
}
