using System;
using System.ComponentModel;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages
{
	/// <summary>
	/// One step of a <see cref="StatusList"/>: its text, its status and, while it runs, its
	/// progress from Minimum to Maximum.
	/// </summary>
	public class StatusItem : Component
	{
		public enum CurrentStatus
		{
			Pending,
			Running,
			Complete,
			Failed
		}

		#region Private fields

		private string _text = string.Empty;
		private CurrentStatus _status = CurrentStatus.Pending;
		private int _minimum;
		private int _maximum = 100;
		private int _value;

		#endregion

		#region Public constructor

		public StatusItem(IContainer container)
		{
			container.Add(this);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Raised when any property changes, so the list holding the item repaints.
		/// </summary>
		public event EventHandler Changed;

		public string Text
		{
			get { return _text; }
			set { _text = value; OnChanged(); }
		}

		public CurrentStatus Status
		{
			get { return _status; }
			set { _status = value; OnChanged(); }
		}

		public int Minimum
		{
			get { return _minimum; }
			set { _minimum = value; OnChanged(); }
		}

		public int Maximum
		{
			get { return _maximum; }
			set { _maximum = value; OnChanged(); }
		}

		public int Value
		{
			get { return _value; }
			set { _value = value; OnChanged(); }
		}

		#endregion

		private void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}
}
