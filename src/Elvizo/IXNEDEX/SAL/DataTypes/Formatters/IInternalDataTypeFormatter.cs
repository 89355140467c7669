using System;

namespace Elvizo.IXNEDEX.SAL.DataTypes.Formatters
{
    /// <summary>
    /// The form in which the client and the server exchange dates, times and numbers as text,
    /// whatever the user's culture: a format provider for <see cref="DateTime.ToString(IFormatProvider)"/>,
    /// <see cref="Date"/> and <see cref="Time"/>.
    /// </summary>
    public interface IInternalDataTypeFormatter : IFormatProvider
    {
    }
}
