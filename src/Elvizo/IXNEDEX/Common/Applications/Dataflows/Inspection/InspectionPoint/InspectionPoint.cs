/*
 * Holds a named dataflow object whose ID is a random GUID string from construction; RegenerateID
 * swaps in a fresh GUID and logs the old and new values.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.InspectionPoint
{
	using System;

	using log4net;

	using Elvizo.IXNEDEX.Dataflows;

	public class InspectionPoint : IDataflowIDObject
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(InspectionPoint));
		private string id = String.Empty;
		private string name = String.Empty;
		
		public InspectionPoint()
		{
			id = System.Guid.NewGuid().ToString();
		}

		public string Name
		{
			get { return name; }
			set { SetLabel(value); }
		}

		public string ID
		{
			get { return id; }
		}

		public void RegenerateID()
		{
			string oldId = id;
			id = System.Guid.NewGuid().ToString();
		
			log.Debug(String.Format("Changed id from {0} to {1}", oldId, id));
		}

		private void SetLabel(string newLabel)
		{
			// An unchanged label returns early, leaving the name field untouched.
			if (newLabel == this.name)
			{
				return;
			}
			
			name = newLabel;
		}
	}
}
