/*
 * A plain data holder describing an expression operator, implemented entirely with settable
 * auto-properties and no validation. Every property starts at its type's default, so ValueTypes
 * and Image are null until assigned.
 */
using System.Collections.Generic;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using System.Drawing;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    public class ExpressionOperatorImpl : IExpressionOperator
    {
        #region IExpressionOperator Members

        public string Key { get; set; }

        public string Label { get; set; }

        public bool HasValue { get; set; }

        public List<string> ValueTypes { get; set; }

        public bool NumericStringsOnly { get; set; }

        public string Script { get; set; }

        public string DisplayString { get; set; }

        public string Method { get; set; }

        public string ImageKey { get; set; }

        public Image Image { get; set; }

        public string FieldScript { get; set; }

        public string FieldMethod { get; set; }

        public override string ToString()
        {
            // Returns Label so that lists and string formatting show the label, or null when Label
            // was never set.
            return this.Label;
        }

        #endregion
    }
}
