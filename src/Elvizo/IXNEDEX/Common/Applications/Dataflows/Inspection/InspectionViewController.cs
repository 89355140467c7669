namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection
{
	using System;
	using System.Drawing;
	using System.Xml.Serialization;
	using Elvizo.IXNEDEX.Controls.Canvas;
	using Elvizo.IXNEDEX.Controls.Canvas.Objects;
	using System.Collections;
	using System.Collections.Generic;
	using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.UI;
	using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.InspectionPoint;
	using Elvizo.IXNEDEX.Managers.Help;
	using Elvizo.IXNEDEX.Utilities;
	using Elvizo.IXNEDEX.Controls;
	using System.Windows.Forms;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinGrid;
	using Infragistics.Win.UltraWinDock;
	using Elvizo.IXNEDEX.WebServiceProxies.Dataflow;
	using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
	using Elvizo.IXNEDEX.ClientInterfaces;

	public class InspectionViewController
	{
		string inspectPaneTitle = String.Empty;
		string dataflowID = String.Empty;
		const string jobStateString = " ({0} {1})";
		const string inspectionKey = "DataInspectionKey";
		const string inspectionIconName = "table_view.png";
		const string inspectionCheckIconName = "table_view_check.png";
		const string inspectionErrorIconName = "table_view_error.png";
		const string canceledState = "cancelled";
		const string failedState = "failed";

		private Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.UI.InspectionControl inspectionView;
		private InspectionModel model;
		private bool isGridDataStale = false;
		private bool needChangeGridForeground = false;
		private HelpManager helpManager;

		public InspectionViewController()
		{
			inspectPaneTitle = Properties.Resources.InspectPaneTitleString;	
		}

		public InspectionControl InspectionView
		{
			get{ return inspectionView; }
			set{ inspectionView = value; }
		}

		public InspectionModel InspectionModel
		{
			get{ return model; }
			set{ model = value; }				
		}

		public IEventMediator EventMediator{ get; set; }

		public DockablePaneBase InspectControlPane{ get; set; }

		public HelpManager HelpManager
		{
			set{ helpManager = value; }
			get{ return helpManager; }
		}

		public bool HasInspectionData
		{
			get
			{ 
				bool retVal = false;

				if(model != null)
				{
					retVal = model.HasInspectionData;
				}

				return retVal;
			}	
		}

		public void RunInpsection(DataflowDefinition dataflowDefinition, InspectionInputData[] inspectInputData)
		{
			if(model != null)
			{
				dataflowID = dataflowDefinition.id;
				model.DataflowID = dataflowID;

				// Sort-change handlers stay detached while the model rebuilds its data, so sorting
				// during the run is not recorded; every path that unsubscribes here resubscribes
				// with the same flags.
				inspectionView.UnSubscribeAfterSortChange(true, true);

				InitializeInspectionData();

				model.Run(dataflowDefinition, inspectInputData);

				inspectionView.SubscribeAfterSortChange(true, true);

				inspectionView.Model = model;

				// Keys already set on the view are kept; only an empty key is filled from the
				// model.
				if(inspectionView.Correlationkey == String.Empty)
				{
					inspectionView.Correlationkey = model.Correlationkey;
				}

				if(inspectionView.SortColumnkey == String.Empty)
				{
					inspectionView.SortColumnkey = model.SortColumnkey;
				}

				// A stale flag set by an edit is turned into a one-shot request, so the next grid
				// update restores the normal foreground colour for the fresh data.
				if(isGridDataStale)
				{
					// Mark to force a change in the grid foreground color when view is refreshed
					isGridDataStale = false;
					needChangeGridForeground = true;
				}

				UpdateView(true, PointChange.Refresh);

				ShowInspectionPane();
			}
		}

		public DataMap[] GetInspectionData(string dataflowChannelID, IList fieldList)
		{
			DataMap[] retVal = null;

			if(model != null)
			{
				retVal = model.GetInspectionData(dataflowChannelID, fieldList);
			}

			return retVal;
		}

		public void ClearInspectionPoints()
		{
			if(model != null)
			{
				SetTitle(Properties.Resources.InspectPaneTitleString);
				SetImage(inspectionIconName);

				model.ClearInspectionPoints();
				ClearInpsectionData();
			}
		}

		public void ClearInpsectionData()
		{
			if(model != null)
			{
				inspectionView.UnSubscribeAfterSortChange(true, true);

				model.ClearInspectionData();

				inspectionView.SubscribeAfterSortChange(true, true);

				inspectionView.ShowEmptyGrid(Properties.Resources.RunAddInspectionString);
			}
		}

		public void OnGainedFocus(bool isInspectionSupported)
		{
			if(InspectControlPane != null)
			{
				string imageName = inspectionIconName;

				// Update dataflow inspect pane title and jobstate if available
				if(model.HasInspectionData)
				{
					string jobStatus = model.JobState;
					// Title becomes the pane title followed by " (dataflowID jobState)", e.g. "
					// (df1 completed)".
					inspectPaneTitle = Properties.Resources.InspectPaneTitleString + String.Format(jobStateString, dataflowID, jobStatus);
					imageName = GetImageName(jobStatus);
				}
				else
				// No job state - just display the inspect pane title
				{
					inspectPaneTitle = Properties.Resources.InspectPaneTitleString;
				}

				SetTitle(inspectPaneTitle);
				SetImage(imageName);
			}

			// Assign model to view
			inspectionView.Model = model;

			// Update grid foreground color
			inspectionView.SetGridDataForegroundColor(isGridDataStale);

			// Update view grids
			UpdateView(isInspectionSupported, PointChange.Refresh);
		}

		public void OnLosingFocus()
		{
			SetTitle(Properties.Resources.InspectPaneTitleString);
			SetImage(inspectionIconName);

			// Only one or two grids exist; zero points or any other count saves no layout.
			switch (model.NumInspectionPoints)
			{
				case 1:
					inspectionView.SaveGridOneLayout();
					break;
				case 2:
					inspectionView.SaveGridOneLayout();
					inspectionView.SaveGridTwoLayout();
					break;
				default:
					break;
			}
		}

		public void OnDispose()
		{
			// Throws if no model was ever assigned.
			model.SaveLayouts();
		}

		public void OnInspectionPointAdded(ICanvasObject canvasObject, IDataflowChannel dataflowChannel)
		{
			ICanvasInspectionPoint inspectionPoint;

			inspectionPoint = canvasObject as ICanvasInspectionPoint;

			if(model != null)
			{
				inspectionView.UnSubscribeAfterSortChange(true, true);

				model.AddInspectionPoint(inspectionPoint, dataflowChannel);

				inspectionView.SubscribeAfterSortChange(true, true);

				UpdateView(true, PointChange.Added);
			}
		}


		public void OnInspectionPointDeleted(ICanvasObject canvasObject)
		{
			ICanvasInspectionPoint inspectionPoint;

			inspectionPoint = canvasObject as ICanvasInspectionPoint;

			if(model != null)
			{
				inspectionView.UnSubscribeAfterSortChange(true, true);

				model.DeleteInspectionPoint(inspectionPoint);

				inspectionView.SubscribeAfterSortChange(true, true);

				UpdateView(true, PointChange.Deleted);
			}
		}

		public void OnInspectionPointRenamed(string oldName, string newName)
		{
			if(model != null)
			{
				// Change name in model
				model.RenameInspectionPoint(oldName, newName);

				// Change UI title only
				switch (model.NumInspectionPoints)
				{
					case 1:
						RenameGridOneTitle(newName);
						break;
					case 2:
						// With two points the old name decides which grid title changes; if it
						// matches neither, no title changes even though the model was renamed.
						if(oldName.Equals(inspectionView.GridOneTitle))
						{
							RenameGridOneTitle(newName);
						}
							
						else if(oldName.Equals(inspectionView.GridTwoTitle))
						{
							RenameGridTwoTitle(newName);
						}
						break;
					default:
						break;
				}
			}
		}

		public void OnInpsectionPointMoved(ICanvasObject canvasObject, IDataflowChannel moveToChannel)
		{
			ICanvasInspectionPoint inspectionPoint;

			inspectionPoint = canvasObject as ICanvasInspectionPoint;

			if(model != null)
			{
				inspectionView.UnSubscribeAfterSortChange(true, true);

				model.MoveInpsectionPoint(inspectionPoint, moveToChannel);

				inspectionView.SubscribeAfterSortChange(true, true);

				UpdateView(true, PointChange.Moved);
			}
		}

		/// <summary>
		/// Only takes effect when a pane exists and the model already holds inspection data;
		/// otherwise the flag stays unchanged.
		/// </summary>
		public void MarkInspectionDataStale()
		{
			if(InspectControlPane != null)
			{
				if(model != null)
				{
					if(model.HasInspectionData)
					{
						// Mark title to indicate code is dirty
						SetTitle(Properties.Resources.InspectPaneTitleDirtyString);

						// Mark to indicate data is stale for grid data foreground color update
						isGridDataStale = true;
						inspectionView.SetGridDataForegroundColor(isGridDataStale);

						// Save "dirty" layout here since no other layout saving mechanism will do this
						inspectionView.SaveGridOneLayout();
						if(model.NumInspectionPoints == 2)
						{
							inspectionView.SaveGridTwoLayout();
						}
					}
				}
			}
		}

		/// <summary>
		/// Picks the grid arrangement from the point count; an unsupported inspection always shows
		/// the not-supported grid, whatever the model holds.
		/// </summary>
		private void UpdateView(bool isInspectionSupported, PointChange pointChange)
		{
			if(!isInspectionSupported)
			{
				inspectionView.ShowEmptyGrid(Properties.Resources.InspectionNotSupportedString, false);
				return;
			}

			if(model != null && model.HasInspectionData)
			{
				switch (model.NumInspectionPoints)
				{
					case 1:
						inspectionView.BeginUpdate(true, false);
						UpdateOneView();
						inspectionView.EndUpdate(true, false);

						break;
					case 2:
						inspectionView.BeginUpdate(true, true);
						UpdateTwoView(pointChange);
						// Sorting is applied between BeginUpdate and EndUpdate so both grids
						// repaint once.
						inspectionView.AutoSort();
						inspectionView.EndUpdate(true, true);

						break;
					// Data exists but every point was removed, so the user is asked to add one.
					case 0:

						inspectionView.ShowEmptyGrid(Properties.Resources.AddInspectionPointString);
						break;
					default:
						break;
				}
			}
			else
			{
				inspectionView.ShowEmptyGrid(Properties.Resources.RunInspectionString);
			}
		}

		private void UpdateOneView()
		{
			// Update column settings only for current inspection point if matching 
			// ID key is not found in InspectionModel's table.  This means the inspection point 
			// input data or inspection has not run
			PreserveColumnSettings(true);

			UpdateGridOneDataSoure();
			inspectionView.ShowOneGrid(true);

			// A failed layout load means no saved layout, so column order, appearance and settings
			// start from defaults.
			if(!inspectionView.LoadGridOneLayout())
			// No layout available for grid one, maybe it hasn't been saved - apply an initial layout
			{
				inspectionView.ResetColumnOrder(true, false);
				inspectionView.ResetAppearance(true, false);

				UpdateColumnSettings(true);
			}
			else
			{
				inspectionView.HideInternalColumns(true, false);
			}

			// Consumes the one-shot request set after a run, so the colour is applied only once.
			if(needChangeGridForeground)
			{
				// Default color will be red (stale, needs rerun for inspect), otherwise
				// the color will be the default grid foreground color (ready)
				inspectionView.SetGridDataForegroundColor(isGridDataStale);

				needChangeGridForeground = false;
			}

			UpdateColumnSorting(true);

			inspectionView.SaveGridOneLayout();
			inspectionView.SelectFirstRow(true, false);
		}

		private void UpdateTwoView(PointChange pointChange)
		{
			// Update column settings for both inspection points if matching key is NOT found 
			// in InspectionModel's table.
			// This means the inspection point input data _and_ inspection have run, but
			// both as no layouts - so this is the first time we are comparing two inspect
			// points.  "False" will only update column settings if there are _no_ settings
			// saved, such as might happen when reopening the app after a restart.
			// If one of the two has column settings, we'll need to preserve that layout
			// until we resolve it.
			PreserveColumnSettings(false);

			UpdateGridOneDataSoure();
			UpdateGridTwoDataSoure();

			// Check for saved layouts
			bool isGridOneLayoutLoaded = inspectionView.LoadGridOneLayout();
			bool isGridTwoLayoutLoaded = inspectionView.LoadGridTwoLayout();

			// If there is an input data connection, Grid 2 will use Grid 1's layout, so don't sweat it
			if(model.HasDownStream)
			{
				// No layout for Grid 1, make one 
				if(!isGridOneLayoutLoaded)
				{
					inspectionView.ResetColumnOrder(true, false);
				}
			}
			else		
			// No input downstream connection, the view is using independent layouts.  
			// Reset if either layout for Grid 1 and Grid 2 are not available.
			{
				inspectionView.ResetColumnOrder(!isGridOneLayoutLoaded, !isGridTwoLayoutLoaded);
			}

			// Update column settings if either Grid 1 or Grid 2 has no saved layout
			if(!isGridOneLayoutLoaded || !isGridTwoLayoutLoaded)
			{
				UpdateColumnSettings(false);
			}

			// Must come after ResetColumnOrder, or the first column order can get reset in grid 2
			inspectionView.ShowTwoGrids();

			inspectionView.ResetAppearance(true, true);
			inspectionView.HideInternalColumns(true, true);

			if(needChangeGridForeground)
			{
				// Default color will be red (stale, needs rerun for inspect), otherwise
				// the color will be the default grid foreground color (ready)
				inspectionView.SetGridDataForegroundColor(isGridDataStale);

				needChangeGridForeground = false;
			}


			// Differences are highlighted only for fresh data; stale rows keep the stale colour.
			if(model.HasDownStream && !isGridDataStale)
			{
				inspectionView.HighlightDownstreamFieldDifferences();
			}

			UpdateColumnSorting(false);

			// Save layouts if drag/dropped channels cause column order to reset
			inspectionView.SaveGridOneLayout();
			if(model.NumInspectionPoints == 2)
			{
				inspectionView.SaveGridTwoLayout();
			}
		}

		private void InitializeInspectionData()
		{
			// Only the first run clears data loaded with the dataflow; later runs keep points the
			// user created.
			if(model.InitialRun)
			{
				// Delete existing inspection points initially loaded from Dataflow, or do
				// nothing and keep them if the user already created points
				model.ClearInspectionData();

				// Do the same with the UI
				inspectionView.ClearInspectionData();

				// Cleared so this reset happens once per model.
				model.InitialRun = false;
			}
		}

		private void UpdateGridOneDataSoure()
		{
			inspectionView.GridOneTitle = model.GridOneTableName;
			inspectionView.GridOneDataSource = model.GridOneDataSet;
		}

		private void UpdateGridTwoDataSoure()
		{
			inspectionView.GridTwoTitle = model.GridTwoTableName;
			inspectionView.GridTwoDataSource = model.GridTwoDataSet;
		}

		private void RenameGridOneTitle(string newName)
		{
			inspectionView.GridOneTitle = newName;
			model.GridOneTableName = newName;
		}

		private void RenameGridTwoTitle(string newName)
		{
			inspectionView.GridTwoTitle = newName;
			model.GridTwoTableName = newName;
		}

		private void ShowInspectionPane()
		{
			// The job state is read twice; both title and icon use the model's current value.
			SetTitle(Properties.Resources.InspectPaneTitleString + String.Format(jobStateString, dataflowID, model.JobState));	
			SetImage(GetImageName(model.JobState));
		}

		private void PreserveColumnSettings(bool oneView)
		{
			inspectionView.PreserveColumnSettings(oneView);
		}

		private void UpdateColumnSettings(bool oneView)
		{
			inspectionView.UpdateColumnSettings(oneView);
		}

		public void UpdateColumnSorting(bool oneView)
		{
			inspectionView.UpdateColumnSorting(oneView);
		}

		private void SetTitle(string title)
		{
			if(InspectControlPane != null)
			{
				InspectControlPane.Text = title;
			}
		}

		private void SetImage(string imageName)
		{
			if(InspectControlPane != null)
			{
				// Each call builds a new appearance, replacing the pane's whole appearance, not
				// just its image.
				Infragistics.Win.Appearance a = new Infragistics.Win.Appearance();
				a.Image = ImageManager.GetImage(imageName);
				Infragistics.Win.AppearanceBase b = a;
				InspectControlPane.Settings.Appearance = b;
			}
		}

		/// <summary>
		/// No state gives the plain icon; "cancelled" or "failed" (exact, case-sensitive match)
		/// gives the error icon; any other state gives the check icon.
		/// </summary>
		private string GetImageName(string jobStatus)
		{
			string retVal = inspectionIconName; 

			if(!String.IsNullOrEmpty(jobStatus))
			{
				if(jobStatus.Equals(canceledState) || jobStatus.Equals(failedState))
				{
					retVal = inspectionErrorIconName;
				}
				else
				{
					retVal = inspectionCheckIconName;
				}
			}

			return retVal;
		}
	}
}
