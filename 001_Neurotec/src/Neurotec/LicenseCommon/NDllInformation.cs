/*
 * Serializable record for one DLL path and its NDllType, which sorts by path. The constructor sets
 * path, type, an empty error list and a CreationTime of the moment of construction; the remaining
 * values can only be assigned from within this assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Neurotec.LicenseCommon
{
	[Serializable]
	public class NDllInformation : IComparable
	{
		internal NDllInformation(string path, NDllType type)
		{
			Error = new List<string>();
			CreationTime = DateTime.Now;
			Path = path;
			Type = type;
		}
		
		public string Path { get; private set; }
		public NDllType Type { get; private set; }
		public List<string> Error { get; private set; }
		public LicenseCommon.ModuleInfo[] ModuleInfos { get; internal set; }
		public FileVersionInfo FileVersionInfo { get; internal set; }
		public DateTime CreationTime { get; internal set; }
		public string AssemblyTitle { get; internal set; }
		public Version AssemblyVersion { get; internal set; }
		public string AssemblyVersionAttribute { get; internal set; }
		public string AssemblyCopyrightAttribute { get; internal set; }

		public int CompareTo(object obj)
		{
			var val = obj as NDllInformation;
			// A null or non-NDllInformation argument compares as equal rather than throwing.
			if (val == null) return 0;
			return Path.CompareTo(val.Path);
		}
	}
}
