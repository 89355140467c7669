/*
 * Builds a script fragment that reads a named field from a row, by placing the field name between
 * fixed start and end text.
 */
namespace Elvizo.ESDCommonUI
{
    public class DefaultScriptGenerator : IScriptGenerator
    {
        private string scrptEndText;
        private string scrptStartText;

        public DefaultScriptGenerator()
        {
            this.scrptStartText = @"row.get(""";
            this.scrptEndText = @""")";
        }

        public string GenerateScript(string fldName)
        {
            // A space is added on each side of the name, so "Price" gives row.get(" Price ") with
            // both spaces inside the quotes.
            return (this.scrptStartText + @" " + fldName + @" " + this.scrptEndText);
        }
    }
}
