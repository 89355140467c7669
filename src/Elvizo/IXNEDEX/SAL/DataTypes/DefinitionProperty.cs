using System.Collections.Generic;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>The value a connection gives to one of its driver's options, by the option's name.</summary>
    public class DefinitionProperty
    {
        public string name;

        public string value;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }

    public class DefinitionPropertyCollection : List<DefinitionProperty>
    {
    }
}
