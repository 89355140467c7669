using System;
using System.Collections.Generic;

using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
	/// <summary>
	/// The argument says whether file servers are included when a target is picked.
	/// </summary>
	public delegate IVariableTarget	VariableChoiceActionHandler(bool browseFileServers); 
	
	public interface IVariablesController: IDisposable
	{
		/// <summary>
		/// Lists the file actions that apply to this variable.
		/// </summary>
		List<VariableChoiceAction>	GetFileActions(IActivityVariable activityVariable);
		
		
		/// <summary>
		/// Set only; used to find upstream activities.
		/// </summary>
		IActivityBrowser ActivityBrowser
		{
			set;
		}
		
		// Components and others that need to be set up...
		
		IDialog CommonEditorDialogFactory
		{
			set;
		}
		
		IActivityVariable	CreateNew();
		
		IActivityVariable[] ActivityVariables
		{
			get;
			set;
		}
		
		// This is used by the ActivityWrapperController to check if a name
		// is okay...
		
		bool IsDuplicateName(IActivityVariable activityVariable, string newName);
		void RenameVariable(IActivityVariable activityVariable, string newName);
		
		ActivityWrapperModel ActivityWrapperModel
		{
			set;
		}
		
		bool AllowAdd
		{
			get; // used to determine if you can add new ones...
		}
		
		////////////////////////////////////////////////
		// The following are new methods/properties...
		////////////////////////////////////////////////
		
		void Add(IActivityVariable activityVariable);
		
		bool IsStatic(IActivityVariable variable);
		
		void Remove(IActivityVariable activityVariable);
		
		/// <summary>
		/// Decides whether choosing a target also browses file servers.
		/// </summary>
		bool BrowseFileServers
		{
			get;
			set;
		}
	}
}
