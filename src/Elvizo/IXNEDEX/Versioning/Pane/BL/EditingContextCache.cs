/*
 * Caches editing contexts for flow versions in a size-bounded dictionary, and loads missing ones
 * through the wrapped retriever. Get drops an entry whose context is null or whose canvas control
 * is missing or disposed, then fetches it again. Clear disposes every cached context before
 * emptying the cache.
 */
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Core.Collections;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;
using System;
using System.Collections.Generic;

namespace Elvizo.IXNEDEX.Versioning.Pane.BL
{
    public class EditingContextCache : IEditingContextCache
    {
        private readonly IEditingContextRetriever retriever;
        private readonly SizedDictionary<string, IEditingContext> contexts;

        public EditingContextCache(IEditingContextRetriever retriever, int maxSize)
        {
            if (retriever == null)
            {
                throw new ArgumentNullException("retriever");
            }

            this.retriever = retriever;
            contexts = new SizedDictionary<string, IEditingContext>(maxSize);
        }

        public void Clear()
        {
            foreach (IEditingContext context in contexts.Values)
            {
                context.Dispose();
            }

            contexts.Clear();
        }

        public IEditingContext Get(VersionHistory version, string entityType)
        {
            // The key joins version id and entity type, so one version has separate entries per
            // entity type; for example, version id 7 with entity type Dataflow gives the key
            // 7|Dataflow.
            string key = version.VersionId + "|" + entityType;

            if (contexts.ContainsKey(key) && IsDisposed(contexts[key]))
            {
                contexts.Remove(key);
            }

            if (!contexts.ContainsKey(key))
            {
                // Whatever SizedDictionary.Add returns is disposed here, while the newly retrieved
                // context is read back by key at the end of Get.
                IEditingContext context = contexts.Add(key, retriever.Get(version, entityType));

                if (context != null)
                {
                    context.Dispose();
                }
            }

            return contexts[key];
        }

        private bool IsDisposed(IEditingContext context)
        {
            // A null context counts as disposed, so a null result from the retriever is removed
            // and retried on the next Get for the same key.
            if (context == null || context.UIContainer == null || context.UIContainer.CanvasControl == null ||
                context.UIContainer.CanvasControl.IsDisposed)
            {
                return true;
            }

            return false;
        }
    }
}
