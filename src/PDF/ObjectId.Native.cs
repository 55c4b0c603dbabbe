using System;

namespace PDF
{
	public partial struct ObjectId
	{
		/// <summary>
		/// Orders identifiers by object number, then by generation.
		/// </summary>
		public int CompareTo(object obj)
		{
			ObjectId id = (ObjectId)obj;
			int result = mObject.CompareTo(id.mObject);
			return result != 0 ? result : mGeneration.CompareTo(id.mGeneration);
		}
	}
}
