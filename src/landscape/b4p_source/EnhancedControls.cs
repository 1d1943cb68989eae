/*
 * Lets a host object (b4p) bind its stored subs to WinForms control events by control name. Each
 * control's AddEvents passes itself and its name to the shared CEnhancedObject, which attaches the
 * Click handler by reflection when a matching sub exists. Fire-time handlers record the control
 * name in b4p.sender and then call the sub. The name field must be set before AddEvents, or the
 * lookup key is built from null.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	public interface IEnhancedControl
	{
		void AddRunTimeEvent(string eventName, string subName);
	}
	public class CEnhancedObject
	{
		public Hashtable htShemotAzamim = new Hashtable();
		private b4p b4p;
		public CEnhancedObject(b4p b4p)
		{
			this.b4p = b4p;
		}
		public object GetControlStringOrRef(string module, string name)
		{
			// Looks up the control under an underscore-prefixed key lowercased with b4p.cul; a
			// Hashtable returns null for a missing key.
			return b4p.htControls["_" + Other.FixRuntimeControlName(name, module).ToLower(b4p.cul)];
		}
		public void AddRunTimeEvent(object control, string name, string eventName, string subName)
		{
			// The IgnoreCase flag lets "click" match Click. If the control has no such event,
			// controlEvent is null and the next line throws.
			EventInfo controlEvent = control.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			controlEvent.AddEventHandler(control, new EventHandler(delegate(object sender, EventArgs e)
			{
				// The sub reads b4p.sender to learn which control fired, so it must be set before
				// the call.
				b4p.sender = name;
				((b4p.del0)b4p.htSubs[subName])();
			}));
		}
		public void AddEvents(object control, string name)
		{
			// For example, a button named "btn1" is wired only if a sub "btn1_click" exists;
			// otherwise no handler is attached.
			if (b4p.htSubs.Contains(name + "_click"))
				AddRunTimeEvent(control, name, "Click", name + "_click");
		}
	}
	public class CEnhancedForm : Form
	{
		public string name;
		public Graphics graphics;
		private b4p b4p;
		public CEnhancedForm(b4p b4p)
		{
			this.b4p = b4p;
			ClientSize = new Size(240, 266);
			graphics = CreateGraphics();
		}
		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEvents(this, name);
		}
		public void show()
		{
			// The first form shown becomes the main form.
			if (b4p.mainForm == null)
				b4p.mainForm = this;
			b4p.shownForm = this;
			Show();
		}
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// Closing any other form leaves the program running.
			if (this == b4p.mainForm)
				b4p.CloseProgram();
		}
	}
	public class CEnhancedButton : Button
	{
		public string name;
		private b4p b4p;
		public CEnhancedButton(b4p b4p)
		{
			this.b4p = b4p;
		}
		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEvents(this, name);
		}
	}
	public class CEnhancedCheckBox : CheckBox
	{
		public string name;
		private b4p b4p;
		public CEnhancedCheckBox(b4p b4p)
		{
			this.b4p = b4p;
		}
		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEvents(this, name);
		}
	}
	public class CEnhancedImageButton : Button
	{
		public string name;
		public string imageMode;
		public bool Transparent;
		private b4p b4p;
		public CEnhancedImageButton(b4p b4p)
		{
			this.b4p = b4p;
		}
		public Bitmap MyBitmap
		{
			get
			{
				return (Bitmap)Image;
			}
			set
			{
				Image = value;
			}
		}
		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEvents(this, name);
		}
	}
	public class CEnhancedLabel : Label
	{
		public string name;
		public bool Transparent;
		public CEnhancedLabel(b4p b4p)
		{
		}
		public bool MyEnabled
		{
			get
			{
				return Enabled;
			}
			set
			{
				Enabled = value;
			}
		}
	}
}
