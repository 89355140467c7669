using System.Collections.Generic;

namespace Elvizo.IXNEDEX.Options.OptionsView
{
    /// <summary>
    /// The fields of an options grid, in the order they were added.
    /// </summary>
    public class FieldDefinitionCollection : List<FieldDefinition>
    {
        public void AddFieldDefinition(FieldDefinition fieldDefinition)
        {
            Add(fieldDefinition);
        }
    }
}
