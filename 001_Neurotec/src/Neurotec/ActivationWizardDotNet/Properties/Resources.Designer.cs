namespace Neurotec.ActivationWizardDotNet.Properties
{
	/// <summary>
	/// Strongly typed access to the images in Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager("Neurotec.ActivationWizardDotNet.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static System.Drawing.Bitmap Add
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Add", resourceCulture); }
		}

		internal static System.Drawing.Bitmap bad
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("bad", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Bad16
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Bad16", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Briradex
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Briradex", resourceCulture); }
		}

		internal static System.Drawing.Bitmap ClientServer_ClientRole
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ClientServer_ClientRole", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Neurotechnology
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Neurotechnology", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Ok16
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ok16", resourceCulture); }
		}

		internal static System.Drawing.Bitmap okTick
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("okTick", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Refresh
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Refresh", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Remove
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Remove", resourceCulture); }
		}

		internal static System.Drawing.Bitmap SingleComputerLicense_Wizard
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SingleComputerLicense_Wizard", resourceCulture); }
		}

		internal static System.Drawing.Bitmap Splash
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Splash", resourceCulture); }
		}
	}
}
