/*
 * Flow metadata as PropertiesViewer reads it: creator and last-modifier names and dates, all
 * read-only, plus a writable version string that the viewer shows only when IsVersionAvailable is
 * true.
 */
using System;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties
{
	public interface IFlowProperties
	{
		bool IsVersionAvailable
		{
			get;
		}

		string Version
		{
			get;
			set;
		}

		string CreatedBy
		{
			get;
		}

		DateTime CreatedDate
		{
			get;
		}

        string LastModifiedBy
		{
			get;
		}

        DateTime LastModifiedDate
		{
			get;
		}
		
		void UpdateValues();
	}
}
