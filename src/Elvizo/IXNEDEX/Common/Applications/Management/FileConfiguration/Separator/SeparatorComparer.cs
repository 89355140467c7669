/*
 * Orders separators for display: nulls come first, then built-in separators before custom ones,
 * and within the same kind by their separator text.
 */
using System;
using System.Collections.Generic;

namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator
{
    public class SeparatorComparer : IComparer<Separator>
    {
        #region IComparer<Separator> Members

        public int Compare(Separator x, Separator y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            else if (x == null && y != null)
            {
                return -1;
            }
            else if (x != null && y == null)
            {
                return 1;
            }
            else
            {
                // Kind decides first, so a custom x always follows a built-in y whatever their
                // characters.
                if(!y.IsCustom && x.IsCustom)
                {
                    return 1;
                }
                else if (y.IsCustom && !x.IsCustom)
                {
                    return -1;
                }
                else
                {
                    // Both are the same kind, so the culture-sensitive comparison of the raw
                    // separator strings decides.
                    return String.Compare(x.UnicodeValues, y.UnicodeValues);
                }
            }
        }

        #endregion
    }
}
