/*
 * Gives display names and cached lists of values for the line support, point support and load
 * point shape enums. Each list is built by EnumHelpers on first access through a Lazy and reused
 * afterwards. The Name extensions throw for any value they do not list.
 */
using System;
using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.VisualPlate.Data.Structure
{
	public static class ModelEnumns
	{
		private static readonly System.Lazy<IReadOnlyList<LineSupportType>> mSupportTypes = EnumHelpers.BuildLazyCollection<LineSupportType>();

		public static IReadOnlyList<LineSupportType> LineSupportTypes
		{
			get { return mSupportTypes.Value; }
		}

		/// <summary>
		/// The four listed values take their text from GetNiceName. Any other value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static string Name(this LineSupportType supportType)
		{
			switch (supportType)
			{
				case LineSupportType.Fixed:
				case LineSupportType.Pinned:
				case LineSupportType.Free:
				case LineSupportType.Spring:
					return supportType.GetNiceName();
			}
			throw new ArgumentOutOfRangeException(nameof(supportType), supportType, null);
		}

		private static readonly System.Lazy<IReadOnlyList<PointSupportType>> mPointSupportTypes = EnumHelpers.BuildLazyCollection<PointSupportType>();

		public static IReadOnlyList<PointSupportType> PointSupportTypes
		{
			get { return mPointSupportTypes.Value; }
		}

		/// <summary>
		/// Uses fixed strings instead of GetNiceName, so SpecifiedK shows as "Specified-K". An
		/// unlisted value throws IXRARIXException.
		/// </summary>
		public static string Name(this PointSupportType support)
		{
			switch (support)
			{
			case PointSupportType.Fixed:
				return "Fixed";
			case PointSupportType.Free:
				return "Free";
			case PointSupportType.SpecifiedK:
				return "Specified-K";
			}
			throw new IXRARIXException("Add a new PointSupportStatus?");
		}

		private static readonly System.Lazy<IReadOnlyList<LoadPointShape>> mLoadPointShapes = EnumHelpers.BuildLazyCollection<LoadPointShape>();

		public static IReadOnlyList<LoadPointShape> LoadPointShapes
		{
			get { return mLoadPointShapes.Value; }
		}

		/// <summary>
		/// New LoadPointShape values need a case here or they throw.
		/// </summary>
		public static string Name(this LoadPointShape shape)
		{
			switch (shape)
			{
			case LoadPointShape.Square:
				return "Square";
			case LoadPointShape.Rectangle:
				return "Rectangle";
			case LoadPointShape.Circle:
				return "Circle";
			case LoadPointShape.Octagon:
				return "Octagon";
			}
			throw new IXRARIXException("Add a new LoadPointShape?");
		}
	}
}
