namespace Neurotec.LicenseCommon
{
	/// <summary>
	/// One shared instance of T, created on first use.
	/// </summary>
	public class Singleton<T> where T : class, new()
	{
		private static readonly object InstanceLock = new object();
		private static T _instance;

		public static T Instance
		{
			get
			{
				lock (InstanceLock)
				{
					return _instance ?? (_instance = new T());
				}
			}
		}
	}
}
