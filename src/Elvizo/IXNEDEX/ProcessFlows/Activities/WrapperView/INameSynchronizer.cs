/*
 * Declares a registry of names that can be registered, unregistered, renamed, queried and cleared,
 * plus a warning for names that are not unique.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
	public interface INameSynchronizer
	{
		void RegisterName(string name);
		void UnregisterName(string name);
		bool Contains(string name);
		void Rename(string name1, string name2);
		void WarnUserNotUnique(string name);
		void Clear();
	}
}
