namespace Elvizo.IXNEDEX.Managers.DynamicObjects.Managers
{
    /// <summary>Makes and keeps the plug-in objects (models, views, painters) of items, each under an id.</summary>
    public interface IDynamicObjectManager<T> where T : class
    {
        /// <summary>Makes the object that the definition (a type name) names, and returns its id; null for no definition.</summary>
        string Add(string definition);

        /// <summary>Keeps an object made elsewhere, and returns its id.</summary>
        string Add(T item);

        T Get(string id);
    }
}
