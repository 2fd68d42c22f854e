/*
 * Keeps a registry of objects keyed by integer ID while a project is read from a binary stream,
 * plus error and warning messages. Objects are registered with SetObject before ReadProjectID
 * turns a stored Int32 back into a reference through FindObjectByID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data
{
	public class ReadReference : IReadReference
	{
		private readonly List<string> mErrorMessages;

		private readonly List<string> mWarningMessages;

		private readonly Dictionary<int, IID> mObjects;

		public ReadReference()
		{
			mErrorMessages = new List<string>();
			mWarningMessages = new List<string>();
			mObjects = new Dictionary<int, IID>();
		}

		/// <summary>
		/// Used only by Add; chaining to the public constructor gives the merged instance empty
		/// message lists, so errors and warnings are not carried over.
		/// </summary>
		private ReadReference(Dictionary<int, IID> objects)
			: this()
		{
			mObjects = objects;
		}

		public T FindObjectByID<T>(int objectID) where T : class, IID
		{
			// An unregistered ID throws KeyNotFoundException, and an object that is not a T throws
			// InvalidCastException.
			return (T)mObjects[objectID];
		}

		public IEnumerable<T> ObjectsByType<T>() where T : class, IID
		{
			List<T> list = new List<T>();
			foreach (IID value in mObjects.Values)
			{
				// Exact type match only: objects of types derived from T are not returned.
				if (value.GetType() == typeof(T))
				{
					list.Add(value as T);
				}
			}
			return list;
		}

		public T ReadProjectID<T>(BinaryReader stream) where T : class, IID
		{
			int objectID = stream.ReadInt32();
			return FindObjectByID<T>(objectID);
		}

		public IEnumerable<BaseData> GetObjectsByType(Type t)
		{
			List<BaseData> list = new List<BaseData>();
			foreach (BaseData value in mObjects.Values)
			{
				if (value.GetType() == t)
				{
					list.Add(value);
				}
			}
			return list;
		}

		public void SetObject(IID obj)
		{
			// Registering the same instance again does nothing; a different object under an ID
			// already in use makes Add throw ArgumentException.
			if (!mObjects.ContainsKey(obj.ID) || mObjects[obj.ID] != obj)
			{
				mObjects.Add(obj.ID, obj);
			}
		}

		public ReadReference Add(ReadReference toAdd)
		{
			// Merges both registries into a new one; ToDictionary throws ArgumentException if the
			// two share an ID.
			return new ReadReference(MoreLinq.Enumerate(mObjects, toAdd.mObjects).SelectMany((Dictionary<int, IID> dict) => dict).ToDictionary((KeyValuePair<int, IID> p) => p.Key, (KeyValuePair<int, IID> p) => p.Value));
		}

		public void SetError(string errorMsg)
		{
			mErrorMessages.Add(errorMsg);
		}

		public string FirstError
		{
			get
			{
				if (mErrorMessages.Count > 0)
				{
					return mErrorMessages[0];
				}
				return null;
			}
		}

		public void SetWarning(string msg)
		{
			mWarningMessages.Add(msg);
		}

		public string FirstWarning
		{
			get
			{
				if (mWarningMessages.Count > 0)
				{
					return mWarningMessages[0];
				}
				return null;
			}
		}
	}
}
