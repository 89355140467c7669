/*
 * Declares a control file as a name plus text contents, both of which can be changed.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles
{
    public interface IControlFile
    {
        string Name
        {
            get;
            set;
        }
        string Contents
        {
            get;
            set;
        }
    }
}
