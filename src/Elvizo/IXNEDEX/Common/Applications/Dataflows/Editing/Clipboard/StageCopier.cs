using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard
{
    /// <summary>
    /// Makes a copied definition of stages and channels ready to be pasted into a flow: new IDs,
    /// names not yet used in the flow, and the places where the copies go.
    /// </summary>
    public class StageCopier
    {
        public StageCopier()
        {
            PasteOffset = 20;
        }

        /// <summary>How far (right and down) a paste without a point moves the copies from the copied places.</summary>
        public int PasteOffset { get; set; }

        /// <summary>
        /// Gives the nodes and channels of the copy new IDs (or, when they are moved, their own IDs
        /// where the flow has none such), makes their names unique among the names given, and places
        /// them: with the copy's top left corner at the origin, or else shifted by the paste offset.
        /// </summary>
        public void Prepare(DataflowDefinition copy, ICollection<string> usedIds, ICollection<string> usedNames, PointF? origin, bool move)
        {
            DataflowNodeDefinition[] nodes = copy.Nodes ?? new DataflowNodeDefinition[0];
            ChannelDefinition[] channels = copy.Channels ?? new ChannelDefinition[0];
            float dx = PasteOffset;
            float dy = PasteOffset;
            if (origin.HasValue && nodes.Length > 0)
            {
                dx = origin.Value.X - nodes.Min(node => node.X);
                dy = origin.Value.Y - nodes.Min(node => node.Y);
            }

            Dictionary<string, string> ids = new Dictionary<string, string>();
            foreach (DataflowNodeDefinition node in nodes)
            {
                string id = move && !usedIds.Contains(node.ID) ? node.ID : Guid.NewGuid().ToString();
                ids[node.ID] = id;
                usedIds.Add(id);
                node.Name = UniqueName(node.Name, usedNames);
                usedNames.Add(node.Name);
                node.X += dx;
                node.Y += dy;

                // The embedded flow's internal channels name the stage that holds them.
                StageDefinition stage = node as StageDefinition;
                if (stage != null && stage.EmbeddedFlow != null)
                {
                    foreach (ChannelDefinition channel in stage.EmbeddedFlow.Channels ?? new ChannelDefinition[0])
                    {
                        channel.FromNode = channel.FromNode == node.ID ? id : channel.FromNode;
                        channel.ToNode = channel.ToNode == node.ID ? id : channel.ToNode;
                    }
                }
                node.ID = id;
            }
            foreach (ChannelDefinition channel in channels)
            {
                channel.ID = move && !usedIds.Contains(channel.ID) ? channel.ID : Guid.NewGuid().ToString();
                usedIds.Add(channel.ID);
                channel.FromNode = ids[channel.FromNode];
                channel.ToNode = ids[channel.ToNode];
            }
        }

        /// <summary>The name, or when it is used already the name with the first free number after it (pasted, dropped and inspection-point names alike).</summary>
        public static string UniqueName(string name, ICollection<string> usedNames)
        {
            if (name == null || !usedNames.Contains(name))
            {
                return name;
            }
            int number = 1;
            while (usedNames.Contains(name + "_" + number))
            {
                number++;
            }
            return name + "_" + number;
        }
    }
}
