using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's drop-down list of items, each a value with its text; Value is the value of
    /// the chosen item.
    /// </summary>
    public class ComboBox : UltraCombo
    {
        public bool DisplayGridLines { get; set; }

        public void AddItem(object dataValue, string displayText)
        {
            Items.Add(new ValueListItem(dataValue, displayText));
        }

        public void Clear()
        {
            Items.Clear();
        }
    }
}
