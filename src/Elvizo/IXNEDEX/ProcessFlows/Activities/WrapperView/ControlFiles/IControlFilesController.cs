/*
 * Declares a disposable controller over a set of control files. It adds, removes, clears, checks
 * membership and creates new files, offers a duplicate-name check next to renaming, and reports
 * whether adding is allowed.
 */
using System;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles
{
    public interface IControlFilesController : IDisposable
    {
        void Add(IControlFile controlFile);
        void Clear();
        bool Contains(IControlFile controlFile);
        void Remove(IControlFile controlFile);
        IControlFile CreateNew();
        bool IsDuplicateName(IControlFile controlFile, string newName);
        void RenameControlFile(IControlFile controlFile, string newName);

        bool AllowAdd { get; }

        IControlFile[] ControlFiles { get;}
    }
}
