// Stand-in for the maker's core .NET library (Neurotec.dll): NType, a native type record of the NCore stand-in.
namespace Neurotec
{
	public sealed class NType : NObject
	{
		internal NType(HNObject handle)
			: base(handle)
		{
		}
	}
}
