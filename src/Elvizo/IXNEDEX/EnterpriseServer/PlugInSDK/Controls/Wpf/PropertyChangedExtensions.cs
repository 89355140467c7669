using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Controls.Wpf
{
    /// <summary>
    /// Tells which property a change notification is about, named by an expression.
    /// </summary>
    public static class PropertyChangedExtensions
    {
        /// <summary>
        /// True when the notification names the property that the expression reads, as in
        /// <c>e.Is(() => model.Name)</c>.
        /// </summary>
        public static bool Is<T>(this PropertyChangedEventArgs e, Expression<Func<T>> property)
        {
            var member = property.Body as MemberExpression;
            return member != null && e.PropertyName == member.Member.Name;
        }
    }
}
