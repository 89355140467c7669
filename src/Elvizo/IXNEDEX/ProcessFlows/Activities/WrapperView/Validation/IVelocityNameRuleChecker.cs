/*
 * Declares a name check that returns true or false, plus a call that shows a message about a name.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Validation
{
	public interface IVelocityNameRuleChecker
	{
		bool Check(string name);
		void ShowMessage(string name);
	}
}
