/*
 * Ordered tool list built on CollectionBase, with a Hashtable index by Key that gives lookup by
 * key and rejects a second tool whose key is already present. The add, insert and set paths update
 * both stores. The CollectionBase completion hooks clear the index on Clear and drop a key
 * whenever an item is removed.
 */
using System;
using System.Collections;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for ToolCollection.
	/// </summary>
	public class ToolCollection : CollectionBase
	{
		private Hashtable toolHash = new Hashtable();
        
		public ITool this[int index]
		{
			get { return this.List[index] as ITool; }
			set
			{
				// The old tool's key at this index is released, so the new tool may reuse it.
				ITool oldTool = this.List[index] as ITool;
				// For example, if slot 0 holds "A", setting a new "A" there passes, but setting
				// "B" while "B" sits at another index throws.
				if(toolHash.Contains(value.Key) && !Object.Equals(value.Key, oldTool.Key))
				{
					throw new ArgumentException(String.Format(MainWindowShellResource.DuplicateKeyFoundMsg, value.Key), "tool");
				}

				toolHash.Remove(oldTool.Key);
				toolHash[value.Key] = value;
				this.List[index] = value;
			}
		}

		public ITool this[string key]
		{
			// A missing key returns null rather than throwing.
			get { return toolHash[key] as ITool ; }
		}

		public ToolCollection()
		{
		}

		public ToolCollection(ITool[] tools)
		{
			AddRange(tools);
		}

		public int Add(ITool tool)
		{
			if(tool == null)
			{
				throw new ArgumentNullException("tool");
			}

			// The key is checked before either store changes, so a duplicate leaves the collection
			// as it was; Hashtable also rejects a null key.
			if(toolHash.Contains(tool.Key))
			{
				throw new ArgumentException(String.Format(MainWindowShellResource.DuplicateKeyFoundMsg, tool.Key), "tool");
			}

			toolHash[tool.Key] = tool;
			return this.List.Add(tool);
		}

		public void AddRange(ITool[] tools)
		{
			if(tools != null)
			{
				foreach(ITool tool in tools)
				{
					Add(tool);
				}
			}
		}

		public void AddRange(ToolCollection tools)
		{
			if(tools != null)
			{
				foreach(ITool tool in tools)
				{
					Add(tool);
				}
			}
		}

		public void Remove(ITool tool)
		{
			if(toolHash.ContainsKey(tool.Key))
				toolHash.Remove(tool.Key);
			this.List.Remove(tool);
		}

		public void Insert(int index, ITool tool)
		{
			if(toolHash.Contains(tool.Key))
			{
				throw new ArgumentException(String.Format(MainWindowShellResource.DuplicateKeyFoundMsg, tool.Key), "tool");
			}

			toolHash[tool.Key] = tool;
			this.List.Insert(index, tool);
		}

		public bool Contains(ITool tool)
		{
			// Membership is by key, so a different tool with the same key counts as contained.
			return toolHash.Contains(tool.Key);
		}

		public ITool[] ToArray()
		{
			ITool[] tools = new ITool[this.List.Count];

			for(int i = 0; i < tools.Length; i++)
			{
				ITool tool = this.List[i] as ITool;
				tools[i] = tool;
			}

			return tools;
		}

		protected override void OnClearComplete()
		{
			toolHash.Clear();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			ITool tool = value as ITool;
			if(tool != null)
				toolHash.Remove(tool.Key);
		}

	}
}
