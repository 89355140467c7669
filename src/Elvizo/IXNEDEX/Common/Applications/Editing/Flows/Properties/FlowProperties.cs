using System;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties
{
	/// <summary>
	/// The properties of an open flow from its stored metadata: the version the user gave it, who
	/// created and last changed it and when. The editing context sets them when the flow is opened
	/// and saved, and saves the version with the flow.
	/// </summary>
	public class FlowProperties : IFlowProperties
	{
		public bool IsVersionAvailable
		{
			get { return true; }
		}

		public string Version { get; set; }

		public string CreatedBy { get; set; }

		public DateTime CreatedDate { get; set; }

		public string LastModifiedBy { get; set; }

		public DateTime LastModifiedDate { get; set; }

		/// <summary>Takes the metadata of the flow as the server stored it.</summary>
		public void Read(string version, string createdBy, DateTime? createdDate, string lastModifiedBy, DateTime? lastModifiedDate)
		{
			Version = version;
			CreatedBy = createdBy;
			CreatedDate = createdDate ?? DateTime.MinValue;
			LastModifiedBy = lastModifiedBy;
			LastModifiedDate = lastModifiedDate ?? DateTime.MinValue;
		}

		/// <summary>The values are kept current by the editing context; nothing is read here.</summary>
		public void UpdateValues()
		{
		}
	}
}
