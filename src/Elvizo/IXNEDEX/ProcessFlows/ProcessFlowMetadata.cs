using System;
using System.ComponentModel;
using Elvizo.IXNEDEX.Flows;
using Elvizo.IXNEDEX.ProcessFlows;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows
{
	/// <summary>
	/// Metadata for a ProcessFlow
	/// </summary>
	public class ProcessFlowMetadata : IFlowMetadata
	{
		#region fields
		private string createdBy = String.Empty;
		private DateTime createdDate;
		private string id = String.Empty;
		private string lastModifiedBy = String.Empty;
		private DateTime lastModifiedDate;
		private string checkedOutUser = String.Empty;
		#endregion fields

		#region construction and destruction
		/// <summary>
		/// Constructor
		/// </summary>
		public ProcessFlowMetadata()
		{
			// Creation and the first modification share the current connection's user, so a new
			// flow reports the same user as creator and last modifier.
			createdBy	= ServiceFacade.Instance.Connection.UserName;
			createdDate	= DateTime.Now;
			// The two timestamps come from separate DateTime.Now calls, so LastModifiedDate can be
			// a few ticks later than CreatedDate.
			SetModifiedInfo();
		}
		#endregion construction and destruction

		
		/// <summary>
		/// Method for setting modified info
		/// </summary>
		public void SetModifiedInfo()
		{
			// Callers run this after each edit; it overwrites any value set earlier through
			// LastModifiedBy or LastModifiedDate.
			lastModifiedBy = ServiceFacade.Instance.Connection.UserName;
			lastModifiedDate = DateTime.Now;
		}

		#region properties
		/// <summary>
		/// Gets or sets the creator
		/// </summary>
		public string CreatedBy
		{
			get
			{
				return createdBy;
			}
			set
			{
				createdBy = value;
			}
		}

		/// <summary>
		/// Gets or sets the created date
		/// </summary>
		public DateTime CreatedDate
		{
			get
			{
				return createdDate;
			}
			set
			{
				createdDate = value;
			}
		}

		/// <summary>
		/// Indicates whether this process flow is exposed
		/// </summary>
		private bool exposed;

		/// <summary>
		/// Gets or sets whether this process flow is exposed.
		/// </summary>
		public bool Exposed
		{
			get
			{
				return exposed;
			}
			set
			{
				exposed = value;
			}
		}

		/// <summary>
		/// Gets or sets the ID
		/// </summary>
		public string ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		/// <summary>
		/// Gets or sets the last modifier
		/// </summary>
		public string LastModifiedBy
		{
			get
			{
				return lastModifiedBy;
			}
			set
			{
				lastModifiedBy = value;
			}
		}

		/// <summary>
		/// Gets or sets the last modified date
		/// </summary>
		public DateTime LastModifiedDate
		{
			get
			{
				return lastModifiedDate;
			}
			set
			{
				lastModifiedDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the user that the process flow is checked out by
		/// </summary>
		public string CheckedOutUser
		{
			get
			{
				return checkedOutUser;
			}
			set
			{
				checkedOutUser = value;
			}
		}

		/// <summary>
		/// list notifications that should go out with this process flow
		/// </summary>
		private NotificationDefinition[] notifications;

		/// <summary>
		/// Notifications
		/// </summary>
		[Browsable(false)]
		public NotificationDefinition[] Notifications
		{
			get
			{
				return notifications;
			}
			set
			{
				notifications = value;
			}
		}
		#endregion properties

		#region public methods
		/// <summary>
		/// Creates a string that describes the state of the ProcessFlowMetadata class
		/// </summary>
		/// <returns>A string that describes the state of the ProcessFlowMetadata class</returns>
		public override string ToString()
		{
			// The argument order must match the placeholders in the resource format string:
			// creator, created date, id, modifier, modified date, checked-out user.
			return String.Format(Resources.ProcessFlowMetadataToString,
				createdBy, createdDate, id, lastModifiedBy, lastModifiedDate, checkedOutUser);
		}

		/// <summary>
		/// Regenerate all IDs
		/// </summary>
		public void RegenerateAllIDs()
		{
			// Notifications
			if (notifications != null)
			{
				// Only notification ids are replaced; the flow's own ID is left unchanged, and a
				// null array is skipped.
				foreach (NotificationDefinition notification in notifications)
				{
					// Each notification gets a fresh GUID string, so copies of a flow no longer
					// share notification ids with the source.
					notification.id = System.Guid.NewGuid().ToString();
				} // foreach
			} // if (notifications...
		}
		#endregion public methods

	}
}
