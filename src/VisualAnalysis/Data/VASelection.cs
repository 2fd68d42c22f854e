/*
 * Provides one shared selection whose hooks build selection-type changes, record items into them,
 * and name items by their underlying data object when available.
 */
using IXRARIX.Data.Management;
using System;

namespace IXRARIX.VisualAnalysis.Data
{
	public class VASelection : Selection<Change>
	{
		/// <summary>
		/// Lazy creates the single instance on first access, and its default mode makes that
		/// creation thread-safe.
		/// </summary>
		private static Lazy<VASelection> mInstance = new Lazy<VASelection>(() => new VASelection());

		private VASelection()
		{
		}

		public static VASelection Instance => mInstance.Value;

		protected override Change BuildSelectionChange()
		{
			return new Change(ChangeType.Selection);
		}

		protected override bool IsGraphicsVisible(IXRARIX.Data.BaseData item)
		{
			return item.IsGraphicsVisible;
		}

		protected override void Modify(Change change, IXRARIX.Data.BaseData item)
		{
			change.Modify(item);
		}

		protected override string PrefixName(IXRARIX.Data.BaseData item)
		{
			// A Result is named by its DataObject's name. Any other item, or a null DataObject
			// name, falls back to the item's own Name.
			return (item as Results.Result)?.DataObject.Name ?? item.Name;
		}
	}
}
