/*
 * Copies the descriptive values of an NModule into a serializable object with settable properties
 * once, at construction, so later reads of this object do not query the module again.
 */
using System;
using Neurotec.Licensing;

namespace Neurotec.LicenseCommon
{
	[Serializable]
	public class ModuleInfo
	{
		public ModuleInfo(NModule nativeModule)
		{
			Copyright = nativeModule.Copyright;
			Company = nativeModule.Company;
			Product = nativeModule.Product;
			Title = nativeModule.Title;
			Version = nativeModule.Version;
			Options = nativeModule.Options;
			Activated = nativeModule.Activated;
		}
		
		public string Activated { get; set; }
		
		public string Copyright { get; set; }
		
		public string Company { get; set; }
		
		public string Product { get; set; }
		
		public string Title { get; set; }
		
		public Version Version { get; set; }
		
		public NModuleOptions Options { get; set; }
	}
}
