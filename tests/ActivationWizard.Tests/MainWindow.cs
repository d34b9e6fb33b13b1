using System;
using System.Reflection;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet.Forms;
using Neurotec.ActivationWizardDotNet.Forms.GUI;

namespace ActivationWizard.Tests
{
	/// <summary>
	/// The program's main window in the test process, opened and closed as the program does, with the
	/// handlers of its buttons reached as their clicks reach them.
	/// </summary>
	public sealed class MainWindow : IDisposable
	{
		public MainWindow()
		{
			Form = new MainForm();
			Form.Show();
			Application.DoEvents();
		}

		public MainForm Form { get; private set; }

		public ProductView ProductView
		{
			get { return (ProductView)typeof(MainForm).GetField("pvMain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }
		}

		/// <summary>
		/// Pumps the window's messages until the condition holds, for at most the given seconds.
		/// </summary>
		public bool WaitFor(Func<bool> condition, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition())
			{
				if (DateTime.Now > end)
					return false;
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			return true;
		}

		public void Invoke(string handler, params object[] args)
		{
			Call(Form, handler, args);
		}

		public T Field<T>(string name)
		{
			return Field<T>(Form, name);
		}

		public static T Field<T>(object owner, string name)
		{
			Type type = owner.GetType();
			while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
				type = type.BaseType;
			return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static void Call(object owner, string method, params object[] args)
		{
			owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
		}

		/// <summary>
		/// Answers the next message box with the button whose text holds the given word.
		/// </summary>
		public static void AnswerNextMessageBox(string button)
		{
			HandleNextModal(open =>
			{
				foreach (Control control in open.Controls)
				{
					Button candidate = control as Button;
					if (candidate != null && candidate.Text.Replace("&", string.Empty) == button)
					{
						candidate.PerformClick();
						return true;
					}
				}
				return false;
			});
		}

		/// <summary>
		/// Hands each modal window that opens to the handler until it returns true.
		/// </summary>
		public static void HandleNextModal(Func<Form, bool> handler)
		{
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (sender, e) =>
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open.Modal && handler(open))
					{
						timer.Stop();
						return;
					}
				}
			};
			timer.Start();
		}

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
		}
	}
}
