namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Data
{
	using System.Collections.Generic;

	/// <summary>
	/// Field information with parent and child field names
	/// </summary>
	public class FieldInfo
	{
		/// <summary>
		/// Initializes a new instance of the FieldInfo class
		/// </summary>
		public FieldInfo()
		{
			// Empty parent name, not null, so name comparisons and path building do not fail.
			ParentField = string.Empty;
			// Always created so callers can add names without a null check.
			ChildFieldNames = new List<string>();
		}

		/// <summary>
		/// Gets or sets the parent field name
		/// </summary>
		public string ParentField { get; set; }

		/// <summary>
		/// Gets or sets the child field names of the field
		/// </summary>
		public List<string> ChildFieldNames { get; set; }
	}
}
