/*
 * Extends the retriever contract with Clear, so holders can drop every cached context.
 */
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Versioning.Pane.BL
{
    public interface IEditingContextCache : IEditingContextRetriever
    {
        void Clear();
    }
}
