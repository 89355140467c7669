using System;

using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
	/// <summary>
	/// Variables can be cloned, so an edit can work on a copy.
	/// </summary>
	public interface IActivityVariable: ICloneable
	{
		// Required by IActivityVariable...
		
		string Name
		{
			get; 
			set; 
		}
		
		IVariableTarget Target
		{
			get;
			set;
		}
		
		string ID
		{
			get;
			set;
		}
		
		/// <summary>
		/// Static variables are decided per variable and also queried through the controller.
		/// </summary>
		bool IsStatic
		{
			get;
			set;
		}
		
		// The IActivityVariable must also handle these methods...
		
		void RegenerateID();
		/// <summary>
		/// Reloads the variable from location metadata.
		/// </summary>
		void Refresh(ActivityLocationMetadata metadata);
	}
}
