/*
 * Keeps an ordered list of InspectionPointData entries and lets callers look them up by ID or by
 * canvas label, rename labels, and test whether one point lies upstream of another in the
 * dataflow. The upstream test first compares the two points' channel IDs. When the IDs differ, it
 * walks forward from the changed point's channel through each downstream node's output ports,
 * looking for the fixed point's channel. Indexes given to the indexer, IndexOf and IsPointUpstream
 * all refer to the same internal order that Add builds.
 */
using System.Collections.Generic;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection
{
    public class InspectionPointDataList
    {
         #region Private Variables

         private List<InspectionPointData> inspectionPoints;

         #endregion

        #region Public Properties

        /// <summary>
        /// Get the list count 
        /// </summary>
        public int Count
        {
            get
            {
                return inspectionPoints.Count;
            }
        }

        /// <summary>
        /// Inspection point list indexer
        /// </summary>
        public InspectionPointData this[int index]
        {
            get
            {
                return inspectionPoints[index];
            }
            set
            {
                inspectionPoints[index] = value;
            }
        }

        #endregion

        #region Constructor

        public InspectionPointDataList()
        {
            inspectionPoints = new List<InspectionPointData>();
        }

        #endregion

        #region Public Methods

        public void Clear()
        {
            // The guard only skips the call on an empty list; the result is an empty list either
            // way.
            if (Count > 0)
                inspectionPoints.Clear();
        }

        /// <summary>
        /// Add new inspection point data to the list
        /// </summary>
        public void Add(InspectionPointData inspectionPointData)
        {
            // The class shows no Equals override, so Contains compares references: the same
            // instance is not added twice, but two separate objects for one point both go in.
            if (!inspectionPoints.Contains(inspectionPointData))
                inspectionPoints.Add(inspectionPointData);
        }

        /// <summary>
        /// Remove inspection point data from the list
        /// </summary>
        public void Remove(InspectionPointData inspectionPointData)
        {
            if (inspectionPoints.Contains(inspectionPointData))
                inspectionPoints.Remove(inspectionPointData);
        }

        /// <summary>
        /// Get the inspection point data's index
        /// </summary>
        public int IndexOf(InspectionPointData inspectionPointData)
        {
            return inspectionPoints.IndexOf(inspectionPointData);
        }

        /// <summary>
        /// Rename Inspection Point in the list
        /// </summary>
        public void RenameInspectionPoint(string oldName, string newName)
        {
            foreach (var inspectionPointData in inspectionPoints)
            {
                var icon = inspectionPointData.InspectionPont as CanvasInspectionPoint;

                // Every entry whose label equals oldName is renamed, not just the first. Points
                // that are not a CanvasInspectionPoint are skipped.
                if (icon != null && oldName.Equals(icon.Text))
                    icon.Text = newName;
            }
        }

        /// <summary>
        /// Get if the new index inspection point is upstream to the fixed point;
        /// </summary>
        /// <param name="fixedPointIndex">index of fixed point</param>
        /// <param name="changedPointIndex">index of new point</param>
        public bool IsPointUpstream(int fixedPointIndex, int changedPointIndex)
        {
            var isUpstream = false;
            var count = Count;

            // Only the upper bound is checked, so an index at or past Count yields false, while a
            // negative index reaches the list indexer and throws.
            if (fixedPointIndex < count && changedPointIndex < count)
            {
                var fixedPoint = inspectionPoints[fixedPointIndex];
                var changedPoint = inspectionPoints[changedPointIndex];

                isUpstream = IsPointUpstream(fixedPoint, changedPoint);
            }

            return isUpstream;
        }

        private bool IsPointUpstream(InspectionPointData fixedPoint, InspectionPointData changedPoint)
        {
            var isUpstream = false;

            // With fewer than two points there is nothing to compare against, so the result stays
            // false.
            if (inspectionPoints.Count > 1)
            {
                var fixedChannelId = fixedPoint.DataflowChannelID;

                // On a shared channel the changed point counts as upstream only when the fixed
                // point IsAfterMapping. For example, with both points on channel c1, the result is
                // true if the fixed point is after mapping and false otherwise.
                if (changedPoint.DataflowChannelID.Equals(fixedChannelId))
                {
                    if (fixedPoint.IsAfterMapping)
                        isUpstream = true;
                }
                else
                {
                    // On different channels the changed point is upstream when the fixed point's
                    // channel can be reached by moving downstream from the changed point's
                    // channel.
                    isUpstream = IsChannelMatched(changedPoint.DataflowChannel, fixedChannelId);
                }
            }

            return isUpstream;
        }

        /// <summary>
        /// Depth-first search from the node at the channel's ToPort. For example, with channel A
        /// into node N1, N1 outputting B into N2, and N2 outputting C, searching from A for C
        /// checks B (no match), recurses into B, and matches C.
        /// </summary>
        private bool IsChannelMatched(ClientInterfaces.IDataflowChannel nextChannel, string channelID)
        {
            var isMatched = false;

            var componentNode = nextChannel.ToPort.DataflowNode;

            if (componentNode != null)
            {
                foreach (var outputPort in componentNode.OutputPorts)
                {
                    if (outputPort.Channel != null)
                    {
                        // Because of the short-circuit, the recursive call runs only when this
                        // port's channel is not the target itself.
                        isMatched = outputPort.Channel.ID.Equals(channelID) || IsChannelMatched(outputPort.Channel, channelID);
                        if (isMatched)
                            break;
                    }
                }
            }

            return isMatched;
        }

        /// <summary>
        /// Find inspection point in the list based on id
        /// </summary>
        public InspectionPointData FindInpsectionPoint(string id)
        {
            InspectionPointData retVal = null;

            foreach (var inspectionPointData in inspectionPoints)
            {
                // InspectionPointID reads InspectionPont.ID, so each entry searched needs its
                // inspection point set. Null is returned when no ID matches.
                if (inspectionPointData.InspectionPointID.Equals(id))
                {
                    retVal = inspectionPointData;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Find inspection point index in the list based on name
        /// </summary>
        public int FindInspectionPointIndex(string name)
        {
            var retVal = -1;

            foreach (var inspectionPointData in inspectionPoints)
            {
                // InspectionPointName is empty for points that are not a CanvasInspectionPoint, so
                // searching for an empty name finds the first such entry. The result is -1 when
                // nothing matches.
                if (inspectionPointData.InspectionPointName.Equals(name))
                {
                    retVal = IndexOf(inspectionPointData);
                    break;
                }
            }

            return retVal;
        }

        #endregion
    }
}
