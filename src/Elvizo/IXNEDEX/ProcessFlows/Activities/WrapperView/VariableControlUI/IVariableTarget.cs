/*
 * Declares a cloneable variable target whose only member is read-only display text.
 */
using System;

using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
	public interface IVariableTarget: ICloneable
	{
		string Text
		{
			get;
		}
	}
}
