/*
 * Runs a patience card game on seven piles: cards leave play singly when their rank is 13, or in
 * pairs whose ranks add up to 13. It also keeps the chosen card-back image index in a small INI
 * file. The constructor first calls initialize to register every sub by name and build the form
 * and its controls. It then calls _globals to size the game arrays, and __main_app_start to load
 * the card images and clear the table before the message loop starts. During play, the New handler
 * shuffles and deals, the deal-pile handler deals further rounds, and pile clicks pass through
 * __main_selectcard, __main_checkselections and __main_removeselection, each ending in
 * __main_checkforstuck. Open files live in htStreams under fixed keys, controls live in
 * htControls, and errors in any sub go to ShowError.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using System.Drawing.Drawing2D;
using Dbasic.EnhancedControls;

namespace Dbasic
{
	public class b4p
	{
		/// <summary>
		/// Fixed en-US culture with user overrides off. It is passed to every number parse and
		/// format, so values written as "52" or "0" read back the same on any device locale.
		/// </summary>
		public static CultureInfo cul = new CultureInfo("en-US", false);
		/// <summary>
		/// ShowError closes this form when the user chooses to stop, and CloseProgram skips it when
		/// closing forms.
		/// </summary>
		public CEnhancedForm mainForm;
		/// <summary>
		/// The constructor hands this form to Application.Run; CloseProgram sets it to null.
		/// </summary>
		public CEnhancedForm shownForm;
		/// <summary>
		/// Helper object created in the constructor. Its htShemotAzamim table maps control objects
		/// back to their names and is kept in step with htControls when the browser and binary-file
		/// objects are created.
		/// </summary>
		public Dbasic.EnhancedControls.CEnhancedObject CEnhancedObject;

		public Color transColor = Color.Violet;
		public SolidBrush foreBrush = new SolidBrush(Color.Violet);
		public static double scaleX = 1;
		public static double scaleY = 1;
		/// <summary>
		/// fixX and fixY multiply the help browser's position and size in __main_app_start. At 1
		/// they leave the designed 240 by 266 area unchanged.
		/// </summary>
		public static double fixX = 1;
		public static double fixY = 1;
		public static bool autoScale = false;

		/// <summary>
		/// Maps each sub's name to a delegate for it and is filled by initialize. Hashtable.Add
		/// throws on a repeated name, so each name can be registered only once per instance.
		/// </summary>
		public Hashtable htSubs = new Hashtable();
		/// <summary>
		/// Name-keyed table of the form, every control and helper objects such as the image list.
		/// Game code finds pile buttons here by name, and CloseProgram walks it to close forms,
		/// stop timers and dispose objects.
		/// </summary>
		public CHtControls htControls = new CHtControls();
		public System.Collections.CaseInsensitiveComparer caseNotCompare;
		public Comparer caseCompare;
		public CCompareNumbers numbersCompare;
		/// <summary>
		/// Set once shutdown has begun. From then on, ShowError returns true at once without
		/// showing a dialog.
		/// </summary>
		public bool quitFlag = false;
		public ASCIIEncoding ae = new ASCIIEncoding();
		public string sender = "";
		/// <summary>
		/// Open files keyed by name: "_inifiles_hrfile", "_inifiles_hwfile" and "_main_c1". A sub
		/// adds its stream, then closes it and removes it when done, and CloseProgram closes
		/// whatever is still registered. Adding a key that is still present throws.
		/// </summary>
		public Hashtable htStreams = new Hashtable();
		private Other Other;
		private object[] localVars; 

		/// <summary>
		/// Single random source for the shuffle in __main_newbutton_click.
		/// </summary>
		private Random rnd = new Random();

		public string dateFormat = "MM/dd/yyyy";
		public string timeFormat = "HH:mm";
		public string b4pdir;
		public static string cPPC;
		public Thread tdRunning;
		public Exception lastError;


		/// <summary>
		/// Signatures for subs stored in htSubs: each returns a string and takes zero to three
		/// string arguments. initialize uses only del0 and del1.
		/// </summary>
		public delegate string del0();
		public delegate string del1(string a);
		public delegate string del2(string a, string b);
		public delegate string del3(string a, string b, string c);

		private string[] var__main_args;
		private CEnhancedForm __main_thirteensform;
		private CEnhancedCheckBox __main_hintsbox;
		private CEnhancedImageButton __main_imagebutton7;
		private CEnhancedButton __main_backsbutton;
		private CEnhancedImageButton __main_helpbutton;
		private CEnhancedImageButton __main_imagebutton6;
		private CEnhancedImageButton __main_imagebutton5;
		private CEnhancedImageButton __main_imagebutton4;
		private CEnhancedImageButton __main_imagebutton3;
		private CEnhancedImageButton __main_imagebutton2;
		private CEnhancedImageButton __main_imagebutton1;
		private CEnhancedButton __main_newbutton;
		private CEnhancedLabel __main_remainder;
		private CEnhancedLabel __main_label1;
		private ArrayList __main_imagelist1;
		private BinaryFile.BinaryFile __main_bin;
		private WebBrowser.WebBrowser __main_browser;
		/// <summary>
		/// Line-type codes returned by __inifiles_getline. _globals sets them to 0 through 5,
		/// meaning end of file, empty, header, definition, comment and any other line, and every
		/// INI loop compares against them.
		/// </summary>
		private int var__inifiles_ceof;
		private int var__inifiles_cempty;
		private int var__inifiles_cheader;
		private int var__inifiles_cdefinition;
		private int var__inifiles_ccomment;
		private int var__inifiles_cerror;
		/// <summary>
		/// Card codes in dealing order. A code c has rank c % 13 + 1, suit index c / 13, and image
		/// index c in the image list.
		/// </summary>
		private int[] var__main_deck;
		/// <summary>
		/// Zero-based pile indexes of the first and second marked piles. Only slots 0 and 1 exist;
		/// each is written at index var__main_selections before the count goes up.
		/// </summary>
		private int[] var__main_selected;
		/// <summary>
		/// Rank 1 to 13 of each card, indexed [pile 0..6, row 0..10]. Rows at or above a pile's
		/// depth are not cleared and may hold values from earlier cards.
		/// </summary>
		private int[,] var__main_tableau;
		/// <summary>
		/// Deck code of each card, which is also its image index, laid out parallel to the tableau
		/// ranks.
		/// </summary>
		private int[,] var__main_images;
		/// <summary>
		/// Card count of each pile, held as a decimal string. Null or "" counts as 0, and the top
		/// card sits at row depth - 1.
		/// </summary>
		private string[] var__main_tableaudepth;
		/// <summary>
		/// Index into the deck of the next card to deal; 52 means every card is out.
		/// </summary>
		private int var__main_nextcard;
		/// <summary>
		/// Number of piles currently marked "Selected": 0, 1 or 2 during play.
		/// </summary>
		private int var__main_selections;
		/// <summary>
		/// Image index of the chosen card back, cycling from 52 to 57. It is saved under
		/// Options/Backs.
		/// </summary>
		private int var__main_backs;
		private bool var__main_help;
		/// <summary>
		/// Highest image index loaded (60). This image is drawn on emptied piles 1 to 5, and image
		/// maximage - 1 on an emptied pile 6.
		/// </summary>
		private int var__main_maximage;
		private string var__inifiles_hrfile = "";
		private string var__inifiles_hwfile = "";
		private string var__main_backstr = "";
		private string var__main_ininame = "";
		private string var__main_section = "";
		private string var__main_key = "";
		private string var__main_ibstr = "";
		/// <summary>
		/// All start-up work and the message loop run inside the constructor, so Main returns only
		/// when the program ends or start-up fails.
		/// </summary>
		static void Main(string[] args)
		{
			new b4p(args);
		}
		/// <summary>
		/// Attaches a sub to a named control's event. Controls that implement IEnhancedControl take
		/// the event themselves; any other object is passed to CEnhancedObject along with its name.
		/// </summary>
		private void AddRuntimeEvent(string name, string eventName, string subName)
		{
			if (htControls[name] is IEnhancedControl) ((IEnhancedControl)htControls[name]).AddRunTimeEvent(eventName, subName);
			else CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
		}
		/// <summary>
		/// Equality that treats an empty string and "0" as the same in either order, so an unset
		/// value matches zero. For example, "" against "0" gives true, but "00" against "0" gives
		/// false.
		/// </summary>
		public bool CompareEqual(string lSide, string rSide)
		{
			if ((lSide == "" && rSide == "0") || (lSide == "0" && rSide == ""))
				return true;
			return lSide == rSide;
		}
		/// <summary>
		/// One-sided form: only an empty left side matches "0". The game calls it as
		/// LCompareEqual(depth, "0"), so a depth read as null and turned into "" still counts as an
		/// empty pile.
		/// </summary>
		public bool LCompareEqual(string lSide, string rSide)
		{
			if (lSide == "" && rSide == "0")
				return true;
			return lSide == rSide;
		}
		/// <summary>
		/// Mirror of LCompareEqual: only "0" on the left matches an empty right side. The INI code
		/// puts a bracketed section name on the left, which is never "0", so there it reduces to
		/// exact, case-sensitive equality.
		/// </summary>
		public bool RCompareEqual(string lSide, string rSide)
		{
			if (lSide == "0" && rSide == "")
				return true;
			return lSide == rSide;
		}
		/// <summary>
		/// Reports an exception from the named sub and asks whether to continue. Returns true when
		/// the program is quitting and false when the user chooses to go on.
		/// </summary>
		public bool ShowError(Exception ex, string subName)
		{
			Cursor.Current = Cursors.Default;
			if (quitFlag)
				return true;
			// Enabled timers are paused while the dialog is open, so their ticks cannot run subs
			// in the meantime. Only these timers are re-enabled afterwards; timers that were
			// already off stay off.
			ArrayList stoppedTimers = new ArrayList();
			foreach (DictionaryEntry entry in htControls)
			{
				object control = entry.Value;
				if (control is System.Windows.Forms.Timer && ((System.Windows.Forms.Timer)control).Enabled)
				{
					((System.Windows.Forms.Timer)control).Enabled = false;
					stoppedTimers.Add(control);
				}
			}
			// Answering No sets quitFlag before the main form closes, so errors raised during
			// shutdown return at once instead of opening more dialogs.
			if (MessageBox.Show("An error occurred on sub " + subName + ".\r\n\r\n" + ex.Message + "\r\nContinue?", "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.No)
			{
				quitFlag = true;
				if (mainForm != null)
					mainForm.Close();
				return true;
			}
			// The user chose to continue: the paused timers resume and the calling sub carries on
			// with its fallback return value.
			foreach (System.Windows.Forms.Timer timer in stoppedTimers)
				timer.Enabled = true;
			return false;
		}
		/// <summary>
		/// Tears down runtime state in order. It marks the program as quitting, empties the name
		/// map, closes every registered stream, closes secondary forms, stops timers, and disposes
		/// each disposable entry before clearing the table.
		/// </summary>
		public void CloseProgram()
		{
			quitFlag = true;
			shownForm = null;
			if (CEnhancedObject.htShemotAzamim != null)
				CEnhancedObject.htShemotAzamim.Clear();
			// Each stream still registered in htStreams is closed before the table is emptied, so
			// no file handle outlives the program state.
			foreach (DictionaryEntry stream in htStreams)
				((IStream)stream.Value).Close();
			htStreams.Clear();
			foreach (DictionaryEntry entry in htControls)
			{
				object control = entry.Value;
				// The main form is not closed here, but as a disposable entry it is still disposed
				// below, like any other control.
				if (control is CEnhancedForm && control != (object)mainForm)
					((CEnhancedForm)control).Close();
				else if (control is System.Windows.Forms.Timer)
					((System.Windows.Forms.Timer)control).Enabled = false;
				// Dispose errors are swallowed, so one failing object does not stop the rest of
				// the table from being released.
				try
				{
					if (control != null && control is IDisposable)
						((IDisposable)control).Dispose();
				}
				catch
				{
				}
			}
			htControls.Clear();
			System.GC.Collect();
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Builds the helper objects, finds the program folder, publishes thread data, then runs
		/// initialize, _globals and __main_app_start before entering the message loop.
		/// </summary>
		public b4p(string[] args)
		{
			try
			{
				CEnhancedObject = new CEnhancedObject(this);
				Other = new Other(this);
				tdRunning = System.Threading.Thread.CurrentThread;
				// Program folder taken from the assembly's CodeBase. Every data file, sound and
				// the INI file is resolved against it.
				b4pdir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
				cPPC = "true";
				// For a URI-style path, the "file:" prefix and the backslashes after it are
				// removed. cPPC becomes "false" only in that case and only when the platform is
				// not Windows CE.
				if (b4pdir.StartsWith("file:"))
				{
					b4pdir = b4pdir.Remove(0, 5).TrimStart('\\');
					if (Environment.OSVersion.Platform != PlatformID.WinCE)
					{
						cPPC = "false";
					}
				}

				// Values stored in named data slots of the current thread, so code that knows only
				// the slot name can reach this object and its settings.
				System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("cPPC"), Boolean.Parse(cPPC));
				System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("optimized"), true);
				System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("b4p"), this);
				System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("version"), 6.9);
				var__main_args = args;
	
				// Order matters. initialize creates the form, controls and image list that the
				// start-up sub uses, and _globals must allocate the arrays before __main_loaddeck
				// and __main_cleartable fill them.
				autoScale = true;
				initialize();
	
				_globals();
				__main_app_start();
				// Application.Run blocks until that form closes. If no form was stored in
				// shownForm by now, the constructor returns and the process ends.
				if (shownForm != null)
					Application.Run(shownForm);
			}
			catch (Exception e)
			{
				// Errors not caught by a sub's own handler, such as those raised during
				// initialize, end start-up with this message.
				MessageBox.Show("Error loading program.\n" + e.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		/// <summary>
		/// Sets the INI line-type codes, allocates the game arrays and names the INI file, section
		/// and key. The sizes follow the game: 52 cards, 2 selection slots, and 7 piles of up to 11
		/// rows each.
		/// </summary>
		private string _globals()
		{
			var__inifiles_ceof = 0;
			var__inifiles_cempty = 1;
			var__inifiles_cheader = 2;
			var__inifiles_cdefinition = 3;
			var__inifiles_ccomment = 4;
			var__inifiles_cerror = 5;
			var__main_deck = new int[(int)(52)];
			var__main_selected = new int[(int)(2)];
			var__main_tableau = new int[(int)(7), (int)(11)];
			var__main_images = new int[(int)(7), (int)(11)];
			var__main_tableaudepth = new string[(int)(7)];
			var__main_maximage = 60;
			var__main_ininame = "Thirteens.ini";
			var__main_section = "Options";
			var__main_key = "Backs";
			// Name prefix used to find a pile's button: pile n is looked up from "ImageButton"
			// followed by n.
			var__main_ibstr = "ImageButton";
			return "";
		}
		/// <summary>
		/// Writes key=value into a section of an INI file in the program folder. If the file is
		/// missing, it creates the file. Otherwise it copies the file line by line to a temp file,
		/// inserting or replacing the entry, then copies the temp file over the original. At most
		/// one line that starts with the key is replaced.
		/// </summary>
		private string __inifiles_putstring(ref string var__inifiles_inifile, ref string var__inifiles_section, ref string var__inifiles_key, ref string var__inifiles_value)
		{
			try
			{
				string result = "";
				string var__inifiles_tempfile = "";
				int var__inifiles_type = 0;
				int var__inifiles_aftereqpos = 0;
				bool var__inifiles_done = false;


				// Runs only when the file does not exist: a new file gets the section header, the
				// key=value line and a blank line. The chained ToString and ToLower calls only
				// test the boolean.
				if ((!(System.IO.File.Exists(System.IO.Path.Combine(b4pdir, var__inifiles_inifile)).ToString(cul).ToLower(cul).ToLower(cul) == "true")).ToString(cul).ToLower(cul).ToLower(cul) == "true")
				{
					htStreams.Add("_inifiles_hwfile", new CStreamWriter(System.IO.Path.Combine(b4pdir, var__inifiles_inifile), false, System.Text.ASCIIEncoding.ASCII));
					((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine("[" + var__inifiles_section + "]");
					((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_key + "=" + var__inifiles_value);
					((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine("");
					if (htStreams.Contains("_inifiles_hwfile")) {((IStream)htStreams["_inifiles_hwfile"]).Close();htStreams.Remove("_inifiles_hwfile");System.GC.Collect();}
					result = "";
				}
				else
				{
					var__inifiles_done = Boolean.Parse("false");
					// The temp name replaces the last three characters of the INI name with "tmp";
					// for example, "Thirteens.ini" gives "Thirteens.tmp".
					var__inifiles_tempfile = Other.SubString(var__inifiles_inifile, 0, (int)(var__inifiles_inifile.Length - 3)) + "tmp";
					htStreams.Add("_inifiles_hrfile", new CStreamReader(System.IO.Path.Combine(b4pdir, var__inifiles_inifile), System.Text.ASCIIEncoding.ASCII));
					htStreams.Add("_inifiles_hwfile", new CStreamWriter(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile), false, System.Text.ASCIIEncoding.ASCII));
					bool ExitDo = false;
					// Each pass reads and classifies one line. The inner while(true) works as a
					// select statement, and ExitDo ends the outer loop once the value has been
					// written.
					while (!ExitDo && "true".ToLower(cul) == "true")
					{
						{
							string var__inifiles_thisline = __inifiles_getline(ref var__inifiles_type, ref var__inifiles_aftereqpos);
							bool ExitDoLoop = false;
							string ExitSelect = (var__inifiles_type).ToString(cul);
							while (true)
							{
								// End of file means the key was not found. A header is written
								// first if the section never appeared, then key=value and a blank
								// line.
								if (ExitSelect == (var__inifiles_ceof).ToString(cul)) {
									if ((var__inifiles_done.ToString().ToLower(cul)).ToString(cul).ToLower(cul) != "true")
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine("[" + var__inifiles_section + "]");
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_key + "=" + var__inifiles_value);
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine("");
									ExitDo = true;
									break;
								}
								else if (ExitSelect == (var__inifiles_cheader).ToString(cul)) {
									// Reaching a new header while done is set means the target
									// section ended without the key. The entry is added before
									// that header, and the rest of the file is copied unchanged.
									if (var__inifiles_done.ToString().ToLower(cul) == "true")
									{
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_key + "=" + var__inifiles_value);
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine("");
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(((StreamReader)htStreams["_inifiles_hrfile"]).ReadToEnd());
										ExitDo = true;
										break;
									}
									else
									{
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
										// Marks entry into the target section when the header
										// equals "[section]" exactly; the header line itself has
										// already been copied.
										if (RCompareEqual("[" + var__inifiles_section + "]", var__inifiles_thisline)) 
											var__inifiles_done = Boolean.Parse("true");
										ExitDoLoop = true;
									}
								}
								else if (ExitSelect == (var__inifiles_cdefinition).ToString(cul)) {
									if (var__inifiles_done.ToString().ToLower(cul) == "true")
									{
										// Inside the target section, a line matches when it begins
										// with the key text, as "Backs=53" does for key "Backs".
										// It is replaced by the new entry, and the unread
										// remainder is copied after it.
										if ((var__inifiles_thisline.IndexOf(var__inifiles_key, 0)).ToString(cul) == "0")
										{
											((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_key + "=" + var__inifiles_value);
											((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(((StreamReader)htStreams["_inifiles_hrfile"]).ReadToEnd());
											ExitDo = true;
											break;
										}
									}
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
									ExitDoLoop = true;
								}
								else if (ExitSelect == (var__inifiles_cempty).ToString(cul)) {
									// Blank lines are copied only outside the target section;
									// inside it they are dropped.
									if ((var__inifiles_done.ToString().ToLower(cul)).ToString(cul).ToLower(cul) != "true")
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine("");
									ExitDoLoop = true;
								}
								else if (ExitSelect == "") {
									ExitSelect = "0";
									continue;
								}
								else {
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
									ExitDoLoop = true;
								}
								if ( ! ExitDoLoop && (( ExitSelect ).ToString(cul) == "")) {
									ExitSelect = "0";
									continue;
								}
								break;
							}
						}
					}
					// Both streams are closed and removed from htStreams before the copy, so
					// neither file is still open when the temp file replaces the INI file and is
					// deleted.
					if (htStreams.Contains("_inifiles_hrfile")) {((IStream)htStreams["_inifiles_hrfile"]).Close();htStreams.Remove("_inifiles_hrfile");System.GC.Collect();}
					if (htStreams.Contains("_inifiles_hwfile")) {((IStream)htStreams["_inifiles_hwfile"]).Close();htStreams.Remove("_inifiles_hwfile");System.GC.Collect();}

					// Overwrites the original with the rewritten copy, then removes the temp file.
					System.IO.File.Copy(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile), System.IO.Path.Combine(b4pdir, var__inifiles_inifile), true);
					System.IO.File.Delete(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile));
					result = "";
				}
				return result;
			}
			catch (Exception err)
			{
				// Like every sub here, a failure is reported through ShowError, and the method
				// returns "".
				ShowError(err, "_inifiles_putstring");
				return "";
			}
		}
		/// <summary>
		/// Returns the value of key in section from the INI file, or the default when the file,
		/// section or key is missing. It reads through __inifiles_getline and stops at the key, at
		/// the first header after the section, or at end of file.
		/// </summary>
		private string __inifiles_getstring(ref string var__inifiles_inifile, ref string var__inifiles_section, ref string var__inifiles_key, ref string var__inifiles_default)
		{
			try
			{
				string result = "";
				string var__inifiles_strvalue = "";
				int var__inifiles_type = 0;
				int var__inifiles_aftereqpos = 0;
				bool var__inifiles_done = false;

				// For a missing file, the default is returned unchanged and nothing is opened.
				if ((!(System.IO.File.Exists(System.IO.Path.Combine(b4pdir, var__inifiles_inifile)).ToString(cul).ToLower(cul).ToLower(cul) == "true")).ToString(cul).ToLower(cul).ToLower(cul) == "true")
				{
					result = var__inifiles_default;
					return result;
				}
				var__inifiles_done = Boolean.Parse("false");
				var__inifiles_strvalue = var__inifiles_default;
				htStreams.Add("_inifiles_hrfile", new CStreamReader(System.IO.Path.Combine(b4pdir, var__inifiles_inifile), System.Text.ASCIIEncoding.ASCII));
				bool ExitDo = false;
				while (!ExitDo && "true".ToLower(cul) == "true")
				{
					{
						string var__inifiles_thisline = __inifiles_getline(ref var__inifiles_type, ref var__inifiles_aftereqpos);
						bool ExitDoLoop = false;
						string ExitSelect = (var__inifiles_type).ToString(cul);
						while (true)
						{
							if (ExitSelect == (var__inifiles_ceof).ToString(cul)) {
								ExitDo = true;
								break;
							}
							else if (ExitSelect == (var__inifiles_cheader).ToString(cul)) {
								// A header after the target section ends the search, so a key is
								// found only within its own section.
								if (var__inifiles_done.ToString().ToLower(cul) == "true")
								{
									ExitDo = true;
									break;
								}

								if (RCompareEqual("[" + var__inifiles_section + "]", var__inifiles_thisline)) 
									var__inifiles_done = Boolean.Parse("true");
								ExitDoLoop = true;
							}
							else if (ExitSelect == (var__inifiles_cdefinition).ToString(cul)) {
								if (var__inifiles_done.ToString().ToLower(cul) == "true")
								{
									if ((var__inifiles_thisline.IndexOf(var__inifiles_key, 0)).ToString(cul) == "0")
									{
										// Takes the text after the first '='. For "Backs=53",
										// aftereqpos is 6 and the requested length is 8 - 6 = 2,
										// which yields "53".
										var__inifiles_strvalue = Other.SubString(var__inifiles_thisline, (int)((float)var__inifiles_aftereqpos), (int)(var__inifiles_thisline.Length - (double)var__inifiles_aftereqpos));
										ExitDo = true;
										break;
									}
								}
								ExitDoLoop = true;
							}
							else if (ExitSelect == "") {
								ExitSelect = "0";
								continue;
							}
							else {
								ExitDoLoop = true;
							}
							if ( ! ExitDoLoop && (( ExitSelect ).ToString(cul) == "")) {
								ExitSelect = "0";
								continue;
							}
							break;
						}
					}
				}
				// The reader is closed and unregistered before returning, so the next INI call can
				// add the same stream key again.
				if (htStreams.Contains("_inifiles_hrfile")) {((IStream)htStreams["_inifiles_hrfile"]).Close();htStreams.Remove("_inifiles_hrfile");System.GC.Collect();}
				result = var__inifiles_strvalue;
				return result;
			}
			catch (Exception err)
			{
				ShowError(err, "_inifiles_getstring");
				return "";
			}
		}
		/// <summary>
		/// Removes the first line starting with key in section. It copies the file to a temp file
		/// without that line, then replaces the original. A missing file is left alone.
		/// </summary>
		private string __inifiles_deletestring(ref string var__inifiles_inifile, ref string var__inifiles_section, ref string var__inifiles_key)
		{
			try
			{
				string result = "";
				string var__inifiles_tempfile = "";
				int var__inifiles_type = 0;
				int var__inifiles_aftereqpos = 0;
				bool var__inifiles_done = false;

				if ((!(System.IO.File.Exists(System.IO.Path.Combine(b4pdir, var__inifiles_inifile)).ToString(cul).ToLower(cul).ToLower(cul) == "true")).ToString(cul).ToLower(cul).ToLower(cul) == "true")
				{
					result = "";
					return result;
				}
				var__inifiles_done = Boolean.Parse("false");
				var__inifiles_tempfile = Other.SubString(var__inifiles_inifile, 0, (int)(var__inifiles_inifile.Length - 3)) + "tmp";
				htStreams.Add("_inifiles_hrfile", new CStreamReader(System.IO.Path.Combine(b4pdir, var__inifiles_inifile), System.Text.ASCIIEncoding.ASCII));
				htStreams.Add("_inifiles_hwfile", new CStreamWriter(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile), false, System.Text.ASCIIEncoding.ASCII));
				bool ExitDo = false;
				while (!ExitDo && "true".ToLower(cul) == "true")
				{
					{
						string var__inifiles_thisline = __inifiles_getline(ref var__inifiles_type, ref var__inifiles_aftereqpos);
						bool ExitDoLoop = false;
						string ExitSelect = (var__inifiles_type).ToString(cul);
						while (true)
						{
							// At end of file nothing more is written, so a missing section or key
							// leaves the copied content identical to the original.
							if (ExitSelect == (var__inifiles_ceof).ToString(cul)) {
								ExitDo = true;
								break;
							}
							else if (ExitSelect == (var__inifiles_cheader).ToString(cul)) {
								// Leaving the target section without finding the key: this header
								// and the rest of the file are copied unchanged.
								if (var__inifiles_done.ToString().ToLower(cul) == "true")
								{
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(((StreamReader)htStreams["_inifiles_hrfile"]).ReadToEnd());
									ExitDo = true;
									break;
								}
								else
								{
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
									if (RCompareEqual("[" + var__inifiles_section + "]", var__inifiles_thisline)) 
										var__inifiles_done = Boolean.Parse("true");
									ExitDoLoop = true;
								}
							}
							else if (ExitSelect == (var__inifiles_cdefinition).ToString(cul)) {
								if (var__inifiles_done.ToString().ToLower(cul) == "true")
								{
									// The matching line is skipped, and everything after it is
									// copied in one read.
									if ((var__inifiles_thisline.IndexOf(var__inifiles_key, 0)).ToString(cul) == "0")
									{
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(((StreamReader)htStreams["_inifiles_hrfile"]).ReadToEnd());
										ExitDo = true;
										break;
									}
								}
								((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
								ExitDoLoop = true;
							}
							else if (ExitSelect == "") {
								ExitSelect = "0";
								continue;
							}
							else {
								((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
								ExitDoLoop = true;
							}
							if ( ! ExitDoLoop && (( ExitSelect ).ToString(cul) == "")) {
								ExitSelect = "0";
								continue;
							}
							break;
						}
					}
				}
				if (htStreams.Contains("_inifiles_hrfile")) {((IStream)htStreams["_inifiles_hrfile"]).Close();htStreams.Remove("_inifiles_hrfile");System.GC.Collect();}
				if (htStreams.Contains("_inifiles_hwfile")) {((IStream)htStreams["_inifiles_hwfile"]).Close();htStreams.Remove("_inifiles_hwfile");System.GC.Collect();}

				System.IO.File.Copy(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile), System.IO.Path.Combine(b4pdir, var__inifiles_inifile), true);
				System.IO.File.Delete(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile));
				result = "";
				return result;
			}
			catch (Exception err)
			{
				ShowError(err, "_inifiles_deletestring");
				return "";
			}
		}
		/// <summary>
		/// Removes a whole section, from its header up to the next header, by copying the rest of
		/// the file to a temp file that then replaces the original.
		/// </summary>
		private string __inifiles_deletesection(ref string var__inifiles_inifile, ref string var__inifiles_section)
		{
			try
			{
				string result = "";
				string var__inifiles_tempfile = "";
				int var__inifiles_type = 0;
				int var__inifiles_aftereqpos = 0;
				bool var__inifiles_done = false;

				if ((!(System.IO.File.Exists(System.IO.Path.Combine(b4pdir, var__inifiles_inifile)).ToString(cul).ToLower(cul).ToLower(cul) == "true")).ToString(cul).ToLower(cul).ToLower(cul) == "true")
				{
					result = "";
					return result;
				}
				var__inifiles_done = Boolean.Parse("false");
				var__inifiles_tempfile = Other.SubString(var__inifiles_inifile, 0, (int)(var__inifiles_inifile.Length - 3)) + "tmp";
				htStreams.Add("_inifiles_hrfile", new CStreamReader(System.IO.Path.Combine(b4pdir, var__inifiles_inifile), System.Text.ASCIIEncoding.ASCII));
				htStreams.Add("_inifiles_hwfile", new CStreamWriter(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile), false, System.Text.ASCIIEncoding.ASCII));
				bool ExitDo = false;
				while (!ExitDo && "true".ToLower(cul) == "true")
				{
					{
						string var__inifiles_thisline = __inifiles_getline(ref var__inifiles_type, ref var__inifiles_aftereqpos);
						bool ExitDoLoop = false;
						string ExitSelect = (var__inifiles_type).ToString(cul);
						while (true)
						{
							if (ExitSelect == (var__inifiles_ceof).ToString(cul)) {
								ExitDo = true;
								break;
							}
							else if (ExitSelect == (var__inifiles_cheader).ToString(cul)) {
								// The first header after the removed section ends the skipping;
								// that header and the rest of the file are copied.
								if (var__inifiles_done.ToString().ToLower(cul) == "true")
								{
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(((StreamReader)htStreams["_inifiles_hrfile"]).ReadToEnd());
									ExitDo = true;
									break;
								}
								else
								{
									// The matching header is not copied. From here on, definitions
									// are dropped until the next header.
									if (RCompareEqual("[" + var__inifiles_section + "]", var__inifiles_thisline)) 
										var__inifiles_done = Boolean.Parse("true");
									else
										((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
									ExitDoLoop = true;
								}
							}
							else if (ExitSelect == (var__inifiles_cdefinition).ToString(cul)) {
								// Only definitions inside the target section are dropped. Blank
								// lines, comments and lines without '=' fall to the else branch
								// and are still copied.
								if ((var__inifiles_done.ToString().ToLower(cul)).ToString(cul).ToLower(cul) != "true")
								{
									((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
								}
								ExitDoLoop = true;
							}
							else if (ExitSelect == "") {
								ExitSelect = "0";
								continue;
							}
							else {
								((StreamWriter)htStreams["_inifiles_hwfile"]).WriteLine(var__inifiles_thisline);
								ExitDoLoop = true;
							}
							if ( ! ExitDoLoop && (( ExitSelect ).ToString(cul) == "")) {
								ExitSelect = "0";
								continue;
							}
							break;
						}
					}
				}
				if (htStreams.Contains("_inifiles_hrfile")) {((IStream)htStreams["_inifiles_hrfile"]).Close();htStreams.Remove("_inifiles_hrfile");System.GC.Collect();}
				if (htStreams.Contains("_inifiles_hwfile")) {((IStream)htStreams["_inifiles_hwfile"]).Close();htStreams.Remove("_inifiles_hwfile");System.GC.Collect();}

				System.IO.File.Copy(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile), System.IO.Path.Combine(b4pdir, var__inifiles_inifile), true);
				System.IO.File.Delete(System.IO.Path.Combine(b4pdir, var__inifiles_tempfile));
				result = "";
				return result;
			}
			catch (Exception err)
			{
				ShowError(err, "_inifiles_deletesection");
				return "";
			}
		}
		/// <summary>
		/// Reads the next line from the "_inifiles_hrfile" stream, which the caller must have
		/// opened, and reports its type through ltype. For a definition, it also sets aftereqpos to
		/// the index just after the first '='.
		/// </summary>
		private string __inifiles_getline(ref int var__inifiles_ltype, ref int var__inifiles_aftereqpos)
		{
			try
			{
				string result = "";
				int var__inifiles_eqpos = 0;
				string var__inifiles_thisline = "";

				string tmp0 = ((StreamReader)htStreams["_inifiles_hrfile"]).ReadLine();
				// End of file is signalled by the marker "@eof@", so a line containing exactly
				// "@eof@" is also taken as the end.
				var__inifiles_thisline = tmp0 == null ? "@eof@" : tmp0;
				if (LCompareEqual(var__inifiles_thisline, "@eof@"))
				{
					var__inifiles_ltype = var__inifiles_ceof;
				}
				else if (LCompareEqual(var__inifiles_thisline, ""))
				{
					var__inifiles_ltype = var__inifiles_cempty;
				}
				else if ((var__inifiles_thisline.IndexOf(";", 0)).ToString(cul) == "0")
				{
					// A leading ';' marks a comment and a leading '[' a header. Only the first
					// character is tested, and leading spaces are not trimmed.
					var__inifiles_ltype = var__inifiles_ccomment;
				}
				else if ((var__inifiles_thisline.IndexOf("[", 0)).ToString(cul) == "0")
				{
					var__inifiles_ltype = var__inifiles_cheader;
				}
				else
				{
					// A line with '=' anywhere is a definition: "Backs=53" has eqpos 5, so
					// aftereqpos is 6. A line without '=' gets the error type, and aftereqpos
					// keeps its old value.
					var__inifiles_eqpos = (int)(var__inifiles_thisline.IndexOf("=", 0));
					if (!(var__inifiles_eqpos.ToString(cul).ToLower(cul).ToLower(cul) == (-1).ToString(cul).ToLower(cul).ToLower(cul)))
					{
						var__inifiles_ltype = var__inifiles_cdefinition;
						var__inifiles_aftereqpos = (int)(var__inifiles_eqpos + 1);
					}
					else var__inifiles_ltype = var__inifiles_cerror;
				}

				result = var__inifiles_thisline;
				return result;
			}
			catch (Exception err)
			{
				ShowError(err, "_inifiles_getline");
				return "";
			}
		}
		/// <summary>
		/// Start-up sub. It creates the hidden help browser, shows the game form, then loads the
		/// card images and clears the table. It depends on the form and image list that initialize
		/// created.
		/// </summary>
		private string __main_app_start()
		{
			try
			{
				// If a browser was registered earlier, its name mapping is removed first so the
				// name map does not keep the old object.
				if (htControls["__main_browser"] != null) CEnhancedObject.htShemotAzamim.Remove(htControls["__main_browser"]);
				// The browser covers 240 by 266 from the form's corner, scaled by fixX and fixY,
				// and stays hidden until help is turned on.
				__main_browser = new WebBrowser.WebBrowser((Control)CEnhancedObject.GetControlStringOrRef("main","ThirteensForm"), (int)(0 * fixX), (int)(0 * fixY), (int)(240 * fixX), (int)(266 * fixY));
				htControls["__main_browser"] = __main_browser;
				CEnhancedObject.htShemotAzamim[__main_browser] = "__main_browser";
				__main_browser.Visible = Boolean.Parse("false".ToLower(cul));

				var__main_help = Boolean.Parse("false");
				__main_thirteensform.show();
				__main_loaddeck();
				__main_cleartable();
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_app_start");
				return "";
			}
		}

		/// <summary>
		/// Fills the image list from the card data file, sets the deck to codes 0 to 51 in order,
		/// and reads the saved card-back index from the INI file.
		/// </summary>
		private string __main_loaddeck()
		{
			try
			{
				double var__main_i7257088_start = 0;
				double var__main_i7257088_end = 0;
				double var__main_i7257088_step = 1;
				double var__main_i7257088_stop = 0;

				string var__main_i ;
				__main_imagelist1.Clear();

				// Random-access stream over the data file, registered under "_main_c1" so that
				// CloseProgram can close it if loading stops part way.
				htStreams.Add("_main_c1", new CStreamRandom(System.IO.Path.Combine(b4pdir, "Deck58x82x61.dat"), FileMode.OpenOrCreate, FileAccess.ReadWrite));
				if (htControls["__main_bin"] != null) CEnhancedObject.htShemotAzamim.Remove(htControls["__main_bin"]);
				__main_bin = new BinaryFile.BinaryFile((Stream)htStreams["_main_c1"], Boolean.Parse("true".ToLower(cul)));
				htControls["__main_bin"] = __main_bin;
				CEnhancedObject.htShemotAzamim[__main_bin] = "__main_bin";
				var__main_i = "0";
				// The counter runs from 0 to maximage inclusive and reads 61 images in file order,
				// so image index n is the n-th image stored. It is kept as a string and reparsed
				// with cul on every pass; with a positive step, only the first half of the loop
				// condition applies.
				var__main_i7257088_start = var__main_i7257088_stop = (double)(var__main_maximage);
				double var__main_i7257088_value = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul));
				while ((var__main_i7257088_step >= 0 && var__main_i7257088_value <= var__main_i7257088_stop) || (var__main_i7257088_step < 0 && var__main_i7257088_value >= var__main_i7257088_stop)) {
					__main_imagelist1.Add(Other.GetBitmapFromString(__main_bin.RetrieveImage()));
					var__main_i = (var__main_i7257088_value = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + var__main_i7257088_step).ToString(cul);
				}
				if (htStreams.Contains("_main_c1")) {((IStream)htStreams["_main_c1"]).Close();htStreams.Remove("_main_c1");System.GC.Collect();}

				var__main_i7257088_start = 0;
				// The deck has 52 slots, so this loop sets deck[i] = i for i = 0 to 51. Later
				// games shuffle whatever order the previous game left.
				var__main_i7257088_end = (double)(var__main_deck.GetLength(0) - 1);
				var__main_i7257088_step = 1;
				var__main_i = System.Convert.ToString(var__main_i7257088_start, cul);
				while ((var__main_i7257088_step >= 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) <= (var__main_i7257088_stop = var__main_i7257088_end)) || (var__main_i7257088_step < 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) >= (var__main_i7257088_stop = var__main_i7257088_end))) {
					var__main_deck[(int)((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)))] = (int)((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)));
					double LoopVar7257088 = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + var__main_i7257088_step;
					var__main_i = LoopVar7257088.ToString(cul);
				}

				// The back defaults to image 52 when the INI file or key is absent; an empty
				// stored value parses as 0.
				var__main_backstr = "52";
				var__main_backstr = __inifiles_getstring(ref var__main_ininame, ref var__main_section, ref var__main_key, ref var__main_backstr);
				var__main_backs = (int)(var__main_backstr == "" ? 0 : Double.Parse(var__main_backstr, cul));
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_loaddeck");
				return "";
			}
		}
		/// <summary>
		/// Resets the table: all seven depths go to "0", piles 1 to 5 get blank text and the
		/// empty-pile image, the deal pile shows the chosen back, and pile 7 is hidden.
		/// </summary>
		private string __main_cleartable()
		{
			try
			{
				double var__main_i7256208_start = 0;
				double var__main_i7256208_end = 0;
				double var__main_i7256208_step = 1;
				double var__main_i7256208_stop = 0;
				double var__main_i7256294_start = 0;
				double var__main_i7256294_end = 0;
				double var__main_i7256294_step = 1;
				double var__main_i7256294_stop = 0;


				string var__main_i ;
				var__main_i7256208_start = 0;
				var__main_i7256208_end = (double)(var__main_tableaudepth.GetLength(0) - 1);
				var__main_i7256208_step = 1;
				var__main_i = System.Convert.ToString(var__main_i7256208_start, cul);
				// Depths are reset to "0", but the tableau and images arrays keep old values; only
				// the depths say which rows are live.
				while ((var__main_i7256208_step >= 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) <= (var__main_i7256208_stop = var__main_i7256208_end)) || (var__main_i7256208_step < 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) >= (var__main_i7256208_stop = var__main_i7256208_end))) {
					var__main_tableaudepth[(int)((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)))] = "0";
					double LoopVar7256208 = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + var__main_i7256208_step;
					var__main_i = LoopVar7256208.ToString(cul);
				}
				var__main_i7256294_start = 1;
				var__main_i7256294_end = 5;
				var__main_i7256294_step = 1;
				var__main_i = System.Convert.ToString(var__main_i7256294_start, cul);
				// Only buttons 1 to 5 get the empty-pile image. Button 6 shows the back and button
				// 7 is hidden below.
				while ((var__main_i7256294_step >= 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) <= (var__main_i7256294_stop = var__main_i7256294_end)) || (var__main_i7256294_step < 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) >= (var__main_i7256294_stop = var__main_i7256294_end))) {
					((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).Text = "";
					((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).MyBitmap = Other.GetBitmapFromString(__main_imagelist1[(int)(var__main_maximage)]);
					double LoopVar7256294 = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + var__main_i7256294_step;
					var__main_i = LoopVar7256294.ToString(cul);
				}
				// The deal pile, button 6, shows the chosen back while cards remain to be dealt.
				__main_imagebutton6.MyBitmap = Other.GetBitmapFromString(__main_imagelist1[(int)(var__main_backs)]);
				__main_imagebutton7.Visible = Boolean.Parse("false".ToLower(cul));
				// Application.DoEvents lets the form repaint before the caller continues, such as
				// before the shuffle sound and pause in a new game.
				Application.DoEvents();
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_cleartable");
				return "";
			}
		}
		/// <summary>
		/// Starts a game. It locks New and Hints for the length of play, clears the table, shuffles
		/// the 52 cards and deals one card to each of piles 1 to 5, then enables piles 1 to 6 and
		/// labels the deal pile "Deal".
		/// </summary>
		private string __main_newbutton_click()
		{
			try
			{
				string var__main_randstr = "";
				int var__main_randcard = 0;
				double var__main_i7270139_start = 0;
				double var__main_i7270139_end = 0;
				double var__main_i7270139_step = 1;
				double var__main_i7270139_stop = 0;
				double var__main_i7270381_start = 0;
				double var__main_i7270381_end = 0;
				double var__main_i7270381_step = 1;
				double var__main_i7270381_stop = 0;


				string var__main_i ;
				__main_newbutton.Enabled = Boolean.Parse("false".ToLower(cul));
				__main_hintsbox.Enabled = Boolean.Parse("false".ToLower(cul));
				__main_cleartable();
				Other.Sound(System.IO.Path.Combine(b4pdir, "Shuffle.wav"));
				// The label counts cards not yet dealt; each __main_dealcard subtracts one from
				// it.
				__main_remainder.Text = "52";
				Thread.Sleep((int)(500));
				var__main_i7270139_start = 0;
				var__main_i7270139_end = (double)(var__main_deck.GetLength(0) - 1);
				var__main_i7270139_step = 1;
				var__main_i = System.Convert.ToString(var__main_i7270139_start, cul);
				// Swaps each position i from 0 to 51 with a random position from 0 to 51, since
				// the upper bound passed to rnd.Next is exclusive.
				while ((var__main_i7270139_step >= 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) <= (var__main_i7270139_stop = var__main_i7270139_end)) || (var__main_i7270139_step < 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) >= (var__main_i7270139_stop = var__main_i7270139_end))) {
					var__main_randstr = rnd.Next(0, (int)((double)var__main_deck.GetLength(0))).ToString(cul);
					var__main_randcard = var__main_deck[(int)(var__main_randstr == "" ? 0 : Double.Parse(var__main_randstr, cul))];
					var__main_deck[(int)(var__main_randstr == "" ? 0 : Double.Parse(var__main_randstr, cul))] = var__main_deck[(int)((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)))];
					var__main_deck[(int)((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)))] = var__main_randcard;
					double LoopVar7270139 = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + var__main_i7270139_step;
					var__main_i = LoopVar7270139.ToString(cul);
				}
				// Dealing restarts from deck[0]; the first round of five leaves nextcard at 5.
				var__main_nextcard = 0;
				__main_dealcards();
				var__main_i7270381_start = 1;
				var__main_i7270381_end = 6;
				var__main_i7270381_step = 1;
				var__main_i = System.Convert.ToString(var__main_i7270381_start, cul);
				// Enables buttons 1 to 6. Button 7 stays hidden until the last two cards are
				// dealt.
				while ((var__main_i7270381_step >= 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) <= (var__main_i7270381_stop = var__main_i7270381_end)) || (var__main_i7270381_step < 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) >= (var__main_i7270381_stop = var__main_i7270381_end))) {
					((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).Enabled = Boolean.Parse("true".ToLower(cul));
					double LoopVar7270381 = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + var__main_i7270381_step;
					var__main_i = LoopVar7270381.ToString(cul);
				}
				// The 12-point "Deal" label stays on while rounds remain; the final deal sets the
				// font back to 8 points.
				__main_imagebutton6.Text = "Deal";
				__main_imagebutton6.Font = new Font(__main_imagebutton6.Font.Name, 12, __main_imagebutton6.Font.Style);
				__main_imagebutton6.ForeColor = Color.FromArgb(-256);
				// The card back can be changed while dealing is in progress; the final deal
				// disables this button again.
				__main_backsbutton.Enabled = Boolean.Parse("true".ToLower(cul));
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_newbutton_click");
				return "";
			}
		}
		/// <summary>
		/// Each pile button passes its pile number, as a string, to __main_selectcard. Buttons 2 to
		/// 5 and 7 do the same with their own numbers.
		/// </summary>
		private string __main_imagebutton1_click()
		{
			try
			{
				__main_selectcard("1");
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_imagebutton1_click");
				return "";
			}
		}
		private string __main_imagebutton2_click()
		{
			try
			{
				__main_selectcard("2");
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_imagebutton2_click");
				return "";
			}
		}
		private string __main_imagebutton3_click()
		{
			try
			{
				__main_selectcard("3");
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_imagebutton3_click");
				return "";
			}
		}
		private string __main_imagebutton4_click()
		{
			try
			{
				__main_selectcard("4");
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_imagebutton4_click");
				return "";
			}
		}
		private string __main_imagebutton5_click()
		{
			try
			{
				__main_selectcard("5");
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_imagebutton5_click");
				return "";
			}
		}
		/// <summary>
		/// Deal-pile handler. While nextcard is below 45 it deals another round of five. At exactly
		/// 45 it deals the last round plus one card each to piles 6 and 7. Once the deck is empty,
		/// a click selects pile 6's card like any other pile.
		/// </summary>
		private string __main_imagebutton6_click()
		{
			try
			{
				double var__main_i7273543_start = 1;
				double var__main_i7273543_end = 6;
				double var__main_i7273543_step = 1;
				double var__main_i7273543_stop = 0;
				double var__main_i7274710_start = 1;
				double var__main_i7274710_end = 6;
				double var__main_i7274710_step = 1;
				double var__main_i7274710_stop = 0;


				string var__main_i ;
				var__main_i7273543_start = 1;
				var__main_i7273543_end = 6;
				var__main_i7273543_step = 1;
				var__main_i = System.Convert.ToString(var__main_i7273543_start, cul);
				// Pile buttons 1 to 6 stay disabled while cards are dealt and are re-enabled at
				// the end.
				while ((var__main_i7273543_step >= 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) <= (var__main_i7273543_stop = var__main_i7273543_end)) || (var__main_i7273543_step < 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) >= (var__main_i7273543_stop = var__main_i7273543_end))) {
					((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).Enabled = Boolean.Parse("false".ToLower(cul));
					double LoopVar7273543 = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + var__main_i7273543_step;
					var__main_i = LoopVar7273543.ToString(cul);
				}
				// The first round, dealt from the New handler, leaves nextcard at 5. Clicks at 5,
				// 10 and so on up to 40 bring it to 45, so the last round makes 50, and piles 6
				// and 7 take the 51st and 52nd cards.
				if (var__main_nextcard < 45)
				{
					__main_dealcards();
				}
				else if ((var__main_nextcard).ToString(cul).ToLower(cul) == ("45").ToString(cul).ToLower(cul))
				{
					__main_dealcards();
					Thread.Sleep((int)(250));
					// Shrinks the label back after the 12-point "Deal"; dealing to pile 6 then
					// blanks its text through __main_setinfotext.
					__main_imagebutton6.Font = new Font(__main_imagebutton6.Font.Name, 8, __main_imagebutton6.Font.Style);
					__main_imagebutton6.ForeColor = Color.FromArgb(-16777216);
					__main_dealcard("6");
					Thread.Sleep((int)(250));
					__main_dealcard("7");
					__main_imagebutton7.Visible = Boolean.Parse("true".ToLower(cul));
					__main_imagebutton7.Enabled = Boolean.Parse("true".ToLower(cul));
					__main_backsbutton.Enabled = Boolean.Parse("false".ToLower(cul));
					// All 52 cards are out at this point, so the stuck check can end the game
					// immediately.
					__main_checkforstuck();
				}
				else
				{
					__main_selectcard("6");
				}
				var__main_i7274710_start = 1;
				var__main_i7274710_end = 6;
				var__main_i7274710_step = 1;
				var__main_i = System.Convert.ToString(var__main_i7274710_start, cul);
				// Re-enables buttons 1 to 6 unless the stuck check ended the game, which it
				// signals by re-enabling New.
				while (!__main_newbutton.Enabled && ((var__main_i7274710_step >= 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) <= (var__main_i7274710_stop = var__main_i7274710_end)) || (var__main_i7274710_step < 0 && (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) >= (var__main_i7274710_stop = var__main_i7274710_end)))) {
					((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).Enabled = Boolean.Parse("true".ToLower(cul));
					double LoopVar7274710 = (var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) + var__main_i7274710_step;
					var__main_i = LoopVar7274710.ToString(cul);
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_imagebutton6_click");
				return "";
			}
		}
		/// <summary>
		/// Pile 7 appears only after the final deal. Selecting it works as for other piles, but an
		/// empty pile 7 can never receive a moved card, because __main_selectcard ignores empty
		/// piles above 5.
		/// </summary>
		private string __main_imagebutton7_click()
		{
			try
			{
				__main_selectcard("7");
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_imagebutton7_click");
				return "";
			}
		}
		/// <summary>
		/// Handles a click on pile i, from 1 to 7. On an empty pile with one card already marked,
		/// it moves that card there. Otherwise it toggles the pile's "Selected" mark and sends a
		/// new mark to __main_checkselections.
		/// </summary>
		private string __main_selectcard(string var__main_i)
		{
			try
			{
				string var__main_depth = "";
				string var__main_movedepth = "";


				string tmp0 = var__main_tableaudepth[(int)((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) - 1)];
				var__main_depth = tmp0 == null ? "" : tmp0;
				// An empty pile can only receive a card: with no marked pile, or two, or for piles
				// 6 and 7, the click does nothing.
				if (LCompareEqual(var__main_depth, "0"))
				{
					if (LCompareEqual(var__main_selections.ToString(cul), "1"))
					{
						if ((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) > 5)
							return "";
						int var__main_move = var__main_selected[0];
						string tmp1 = var__main_tableaudepth[var__main_move];
						var__main_movedepth = (tmp1 == null || tmp1 == "") ? "0" : tmp1;
						// The top of the source pile is at row depth - 1; for example, depth "4"
						// gives row 3.
						int var__main_movetop = (int)(Double.Parse(var__main_movedepth, cul) - 1);
						((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).MyBitmap = Other.GetBitmapFromString(__main_imagelist1[var__main_images[var__main_move, var__main_movetop]]);
						// i becomes zero-based here, and the moved card always lands in row 0 of
						// the empty pile.
						var__main_i = (((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) - 1)).ToString(cul);
						int var__main_column = (int)(var__main_i == "" ? 0 : Double.Parse(var__main_i, cul));
						var__main_tableau[var__main_column, 0] = var__main_tableau[var__main_move, var__main_movetop];
						var__main_images[var__main_column, 0] = var__main_images[var__main_move, var__main_movetop];
						var__main_tableaudepth[var__main_column] = "1";
						__main_setinfotext((var__main_column + 1).ToString(cul));
						// removeselection lowers the source pile, redraws it and its hint, and
						// takes the selection count from 1 to 0. The stuck check then runs on the
						// new layout.
						__main_removeselection(var__main_move);
						__main_checkforstuck();
					}
				}
				else if (((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).Text != "Selected")
				{
					((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).Text = "Selected";
					// The button's Text doubles as its selected flag: "Selected" marks the pile,
					// and hint text or a blank means it is unmarked.
					__main_checkselections((int)(var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)));
				}
				else
				{
					// Clicking a marked pile again unmarks it: the hint text replaces "Selected"
					// and one selection is dropped.
					__main_setinfotext(var__main_i);
					var__main_selections = (int)(var__main_selections - 1);
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_selectcard");
				return "";
			}
		}
		/// <summary>
		/// Writes the hint for pile i onto its button: with Hints checked and a non-empty pile from
		/// 1 to 5, it names the card under the top card and gives the pile's count. Otherwise it
		/// blanks the text, which also clears a "Selected" mark.
		/// </summary>
		private string __main_setinfotext(string var__main_i)
		{
			try
			{
				string var__main_tempstr = "";
				string var__main_depth = "";


				int var__main_column = (int)((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) - 1);
				string tmp0 = var__main_tableaudepth[var__main_column];
				var__main_depth = tmp0 == null ? "" : tmp0;
				// Piles above 5 never show hints, so piles 6 and 7 carry only blank or "Selected"
				// text.
				if (__main_hintsbox.Checked && !((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) > 5) && !LCompareEqual(var__main_depth, "0"))
				{
					if (LCompareEqual(var__main_depth, "1"))
					{
						// A single card has nothing under it, so only the count is shown, as "   1
						// Left".
						var__main_tempstr = "  ";
						var__main_tempstr = var__main_tempstr + " 1 Left";
					}
					else
					{
						// The card under the top sits at row depth - 2. Its rank indexes
						// "A23456789TJQK" and its code / 13 indexes "CDHS". For example, code 25
						// has rank 25 % 13 + 1 = 13 and suit index 25 / 13 = 1, so a depth of 4
						// shows "KD 4 Left".
						int var__main_under = (int)((var__main_depth == "" ? 0 : Double.Parse(var__main_depth, cul)) - 2);
						var__main_tempstr = "A23456789TJQK"[var__main_tableau[var__main_column, var__main_under] - 1].ToString(cul);
						var__main_tempstr = var__main_tempstr + "CDHS"[var__main_images[var__main_column, var__main_under] / 13].ToString(cul);
						var__main_tempstr = var__main_tempstr + " " + var__main_depth + " Left";
					}
				}
				else var__main_tempstr = "";
				((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).Text = var__main_tempstr;
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_setinfotext");
				return "";
			}
		}

		/// <summary>
		/// Deals one card to each of piles 1 to 5 in order, with a 250 ms pause between cards.
		/// </summary>
		private string __main_dealcards()
		{
			try
			{
				// Selections are reset because each dealt card rewrites its pile's text through
				// __main_setinfotext, which wipes any "Selected" mark.
				var__main_selections = 0;
				__main_dealcard("1");
				Thread.Sleep((int)(250));
				__main_dealcard("2");
				Thread.Sleep((int)(250));
				__main_dealcard("3");
				Thread.Sleep((int)(250));
				__main_dealcard("4");
				Thread.Sleep((int)(250));
				__main_dealcard("5");
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_dealcards");
				return "";
			}
		}
		/// <summary>
		/// Puts deck[nextcard] on top of pile i. Its rank and code go into row depth, the depth
		/// rises by one, the button shows the card, the remaining-card label drops by one, and
		/// nextcard advances.
		/// </summary>
		private string __main_dealcard(string var__main_i)
		{
			try
			{
				string var__main_depth = "";


				int var__main_column = (int)((var__main_i == "" ? 0 : Double.Parse(var__main_i, cul)) - 1);

				Other.Sound(System.IO.Path.Combine(b4pdir, "Deal.wav"));
				string tmp0 = var__main_tableaudepth[var__main_column];
				var__main_depth = tmp0 == null ? "" : tmp0;
				int var__main_row = (int)(var__main_depth == "" ? 0 : Double.Parse(var__main_depth, cul));
				// Rank from code: codes 0 to 12 map to ranks 1 to 13, and each later block of 13
				// repeats this; for example, code 38 gives 38 % 13 + 1 = 13.
				var__main_tableau[var__main_column, var__main_row] = var__main_deck[var__main_nextcard] % 13 + 1;
				var__main_images[var__main_column, var__main_row] = var__main_deck[var__main_nextcard];
				var__main_tableaudepth[var__main_column] = (var__main_row + 1).ToString(cul);
				((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_i, "main").ToLower(cul)]).MyBitmap = Other.GetBitmapFromString(__main_imagelist1[var__main_deck[var__main_nextcard]]);
				// The label is parsed as a number each time, so it must hold digits; the New
				// handler sets it to "52" before the first card is dealt.
				__main_remainder.Text = ((double.Parse(__main_remainder.Text, cul) - 1)).ToString(cul);
				var__main_nextcard = (int)(var__main_nextcard + 1);
				__main_setinfotext(var__main_i);
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_dealcard");
				return "";
			}
		}
		/// <summary>
		/// Records a newly marked pile (this is 1-based) and applies the removal rules. A single
		/// top card of rank 13 is removed at once, and two top cards whose ranks sum to 13 are
		/// removed together; a failed pair plays a sound and clears both marks.
		/// </summary>
		private string __main_checkselections(int var__main_this)
		{
			try
			{
				string var__main_depth1 = "";
				string var__main_depth2 = "";

				// Stored zero-based in the next free slot before the count goes up.
				var__main_selected[var__main_selections] = var__main_this - 1;
				var__main_selections = (int)(var__main_selections + 1);
				if ((var__main_selections).ToString(cul).ToLower(cul) == ("1").ToString(cul).ToLower(cul))
				{
					string tmp0 = var__main_tableaudepth[(int)((double)var__main_selected[(int)(0)])];
					var__main_depth1 = tmp0 == null ? "" : tmp0;
					// On the first mark, a top card of rank 13 is removed on its own and the
					// method returns, so it never becomes half of a pair.
					if ((((double)var__main_tableau[(int)((double)var__main_selected[(int)(0)]), 
								 (int)(((((string)var__main_depth1) == "") ? 0 : Double.Parse((string) var__main_depth1, cul)) - 1)]).ToString(cul).ToLower(cul) == ("13").ToString(cul).ToLower(cul)))
					{
						__main_removeselection((int)((double)var__main_selected[(int)(0)]));
						__main_checkforstuck();
						return "";
					}
				}
				if ((var__main_selections).ToString(cul).ToLower(cul) == ("2").ToString(cul).ToLower(cul))
				{
					string tmp1 = var__main_tableaudepth[(int)((double)var__main_selected[(int)(0)])];
					var__main_depth1 = tmp1 == null ? "" : tmp1;
					string tmp2 = var__main_tableaudepth[(int)((double)var__main_selected[(int)(1)])];
					var__main_depth2 = tmp2 == null ? "" : tmp2;
					// A 6 and a 7 on top give 6 + 7 = 13, and both cards are removed; a 6 and an 8
					// give 14, and the marks are cleared.
					if ((((double)var__main_tableau[(int)((double)var__main_selected[(int)(0)]), 
								 (int)(((((string)var__main_depth1) == "") ? 0 : Double.Parse((string) var__main_depth1, cul)) - 1)]) + 
								((double)var__main_tableau[(int)((double)var__main_selected[(int)(1)]), 
								 (int)(((((string)var__main_depth2) == "") ? 0 : Double.Parse((string) var__main_depth2, cul)) - 1)])).ToString(cul).ToLower(cul) == ("13").ToString(cul).ToLower(cul))
					{
						__main_removeselection((int)((double)var__main_selected[(int)(0)]));
						__main_removeselection((int)((double)var__main_selected[(int)(1)]));
						__main_checkforstuck();
					}
					else
					{
						Other.Sound(System.IO.Path.Combine(b4pdir, "Stop.wav"));
						// Selections drop to 0 before the hints are redrawn, and redrawing removes
						// both "Selected" labels.
						var__main_selections = 0;
						__main_setinfotext(((double)var__main_selected[(int)(0)] + 1).ToString(cul));
						__main_setinfotext(((double)var__main_selected[(int)(1)] + 1).ToString(cul));
					}
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_checkselections");
				return "";
			}
		}
		/// <summary>
		/// Takes the top card off pile this, which is zero-based. It lowers the pile's depth, shows
		/// the new top card or the pile's empty state, refreshes its hint and removes one
		/// selection.
		/// </summary>
		private string __main_removeselection(int var__main_this)
		{
			try
			{
				string var__main_removestr = "";
				string var__main_depth = "";
				string var__main_btndepth = "";


				var__main_removestr = (var__main_this + 1).ToString(cul);
				string tmp0 = var__main_tableaudepth[(int)((double)var__main_this)];
				var__main_depth = tmp0 == null ? "" : tmp0;
				// The depth is stored back as a string, so "3" becomes "2".
				var__main_tableaudepth[(int)((double)var__main_this)] = ((double)((((string)var__main_depth) == "") ? 0 : Double.Parse((string) var__main_depth, cul)) - 1).ToString(cul);
				string tmp1 = var__main_tableaudepth[(int)((double)var__main_this)];
				var__main_btndepth = tmp1 == null ? "" : tmp1;
				// At depth 0, each pile type has its own empty state: piles 1 to 5 show the
				// empty-pile image, pile 6 shows image maximage - 1 and is disabled, and pile 7 is
				// hidden.
				if (LCompareEqual(var__main_btndepth, "0"))
				{
					if ((var__main_removestr == "" ? 0 : Double.Parse(var__main_removestr, cul)) < 6)
					{
						((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_removestr, "main").ToLower(cul)]).MyBitmap = Other.GetBitmapFromString(__main_imagelist1[(int)(var__main_maximage)]);
					}
					else if (LCompareEqual(var__main_removestr, "6"))
					{
						// An emptied deal pile is disabled as well, so it can no longer be
						// clicked.
						__main_imagebutton6.MyBitmap = Other.GetBitmapFromString(__main_imagelist1[(int)((var__main_maximage - 1))]);
						__main_imagebutton6.Enabled = Boolean.Parse("false".ToLower(cul));
					}
					else
					{
						// Pile 7 is hidden rather than drawn empty, which matches its state before
						// the final deal.
						__main_imagebutton7.Visible = Boolean.Parse("false".ToLower(cul));
					}
				}
				else
				{
					((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_removestr, "main").ToLower(cul)]).MyBitmap = Other.GetBitmapFromString(__main_imagelist1[(int)((double)var__main_images[(int)((double)var__main_this), 
								 (int)(((((string)var__main_btndepth) == "") ? 0 : Double.Parse((string) var__main_btndepth, cul)) - 1)])]);
				}
				__main_setinfotext(var__main_removestr);
				// Callers rely on this decrement: each card removed cancels one selection, so
				// removing a pair takes the count from 2 to 0.
				var__main_selections = (int)(var__main_selections - 1);
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_removeselection");
				return "";
			}
		}
		/// <summary>
		/// Decides whether the game is over once every card is dealt. It returns while any move
		/// remains: a top card of rank 13, two top cards summing to 13, or between one and four
		/// empty piles among piles 1 to 5. Otherwise it disables every pile and plays a win sound
		/// if no cards remain or a loss sound if some do. It then re-enables New and Hints.
		/// </summary>
		private string __main_checkforstuck()
		{
			try
			{
				string var__main_tempfield1 = "";
				string var__main_tempfield2 = "";
				int var__main_last = 6;

				// Before the deck runs out, the game always continues, because more cards can be
				// dealt.
				if (var__main_nextcard < 52)
				{
					return "";
				}
				// First test: any top card of rank 13 can be removed on its own.
				for (int var__main_first = 0; var__main_first <= var__main_last; var__main_first++)
				{
					string tmp0 = var__main_tableaudepth[var__main_first];
					var__main_tempfield1 = tmp0 == null ? "" : tmp0;
					int var__main_depth1 = (int)(var__main_tempfield1 == "" ? 0 : Double.Parse(var__main_tempfield1, cul));
					if (var__main_depth1 > 0)
					{
						if (var__main_tableau[var__main_first, var__main_depth1 - 1] == 13)
						{
							return "";
						}
					}
				}
				// Checks each unordered pair of the seven piles once. Empty piles are skipped,
				// because their rows may still hold old values.
				for (int var__main_first = 0; var__main_first <= var__main_last - 1; var__main_first++)
				{
					for (int var__main_second = var__main_first + 1; var__main_second <= var__main_last; var__main_second++)
					{
						string tmp1 = var__main_tableaudepth[var__main_first];
						var__main_tempfield1 = tmp1 == null ? "" : tmp1;
						int var__main_depth1 = (int)(var__main_tempfield1 == "" ? 0 : Double.Parse(var__main_tempfield1, cul));
						if (var__main_depth1 > 0)
						{
							string tmp2 = var__main_tableaudepth[var__main_second];
							var__main_tempfield2 = tmp2 == null ? "" : tmp2;
							int var__main_depth2 = (int)(var__main_tempfield2 == "" ? 0 : Double.Parse(var__main_tempfield2, cul));
							if (var__main_depth2 > 0)
							{
								if (var__main_tableau[var__main_first, var__main_depth1 - 1] + var__main_tableau[var__main_second, var__main_depth2 - 1] == 13)
								{
									return "";
								}
							}
						}
					}
				}
				// Counts empty piles among piles 1 to 5, the only piles that can receive a moved
				// card.
				int var__main_emptypiles = 0;
				for (int var__main_column = 1; var__main_column <= 5; var__main_column++)
				{
					string tmp3 = var__main_tableaudepth[var__main_column - 1];
					var__main_tempfield2 = tmp3 == null ? "" : tmp3;
					if (LCompareEqual(var__main_tempfield2, "0"))
					{
						var__main_emptypiles = var__main_emptypiles + 1;
					}
				}
				// With one to four empty piles, play continues. With none, or with all five empty,
				// the code falls through to the end-of-game steps.
				if (var__main_emptypiles > 0)
				{
					if (var__main_emptypiles < 5)
					{
						return "";
					}
				}
				// Sums the depths of all seven piles while disabling their buttons; a total of
				// zero means every card was removed.
				int var__main_cardsleft = 0;
				for (int var__main_column = 1; var__main_column <= 7; var__main_column++)
				{
					((CEnhancedImageButton)htControls["_" + Dbasic.Other.FixRuntimeControlName(var__main_ibstr + var__main_column.ToString(cul), "main").ToLower(cul)]).Enabled = Boolean.Parse("false".ToLower(cul));
					string tmp4 = var__main_tableaudepth[var__main_column - 1];
					var__main_tempfield1 = tmp4 == null ? "" : tmp4;
					var__main_cardsleft = var__main_cardsleft + (int)(var__main_tempfield1 == "" ? 0 : Double.Parse(var__main_tempfield1, cul));
				}
				if (var__main_cardsleft == 0)
				{
					Other.Sound(System.IO.Path.Combine(b4pdir, "TADA.wav"));
				}
				else
				{
					Other.Sound(System.IO.Path.Combine(b4pdir, "doh.wav"));
				}
				__main_newbutton.Enabled = Boolean.Parse("true".ToLower(cul));
				__main_hintsbox.Enabled = Boolean.Parse("true".ToLower(cul));
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_checkforstuck");
				return "";
			}
		}
		/// <summary>
		/// Toggles the help page. The first click loads Thirteens.html from the program folder and
		/// shows the browser above the table, with the help button brought in front so it can close
		/// the page again. The next click hides the browser.
		/// </summary>
		private string __main_helpbutton_click()
		{
			try
			{
				if ((var__main_help.ToString().ToLower(cul)).ToString(cul).ToLower(cul) != "true")
				{
					__main_browser.Navigate(b4pdir + "/Thirteens.html");
					__main_browser.BringToFront();
					__main_browser.Visible = Boolean.Parse("true".ToLower(cul));
					__main_helpbutton.BringToFront();
					var__main_help = Boolean.Parse("true");
				}
				else
				{
					__main_browser.Visible = Boolean.Parse("false".ToLower(cul));
					var__main_help = Boolean.Parse("false");
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_helpbutton_click");
				return "";
			}
		}
		/// <summary>
		/// Cycles the card back through images 52 to 57, shows it on the deal pile, and saves the
		/// index under Options/Backs in Thirteens.ini.
		/// </summary>
		private string __main_backsbutton_click()
		{
			try
			{
				// After 57 the back wraps to 52, so the sequence runs 56, 57, then 52.
				if ((var__main_backs).ToString(cul).ToLower(cul).ToLower(cul) == (57).ToString(cul).ToLower(cul).ToLower(cul))
				{
					var__main_backs = 52;
				}
				else
				{
					var__main_backs = (int)(var__main_backs + 1);
				}
				__main_imagebutton6.MyBitmap = Other.GetBitmapFromString(__main_imagelist1[(int)(var__main_backs)]);
				var__main_backstr = (var__main_backs).ToString(cul);
				// Saved through __inifiles_putstring, so __main_loaddeck reads this value back on
				// the next start.
				__inifiles_putstring(ref var__main_ininame, ref var__main_section, ref var__main_key, ref var__main_backstr);
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_main_backsbutton_click");
				return "";
			}
		}
		/// <summary>
		/// Registers each sub in htSubs under its name, then builds the game form and its controls
		/// in code. Each control gets its position, size, colours and font, has AddEvents called,
		/// is added to the form and is registered in htControls under its name, which the game code
		/// later uses to find the pile buttons.
		/// </summary>
		private void initialize()
		 {
			 // Names match the method names, so code holding only a sub's name can look up its
			 // delegate and call it.
			 htSubs.Add("__main_backsbutton_click", new del0(__main_backsbutton_click));
			 htSubs.Add("__main_helpbutton_click", new del0(__main_helpbutton_click));
			 htSubs.Add("__main_checkforstuck", new del0(__main_checkforstuck));
			 htSubs.Add("__main_dealcard", new del1(__main_dealcard));
			 htSubs.Add("__main_dealcards", new del0(__main_dealcards));
			 htSubs.Add("__main_setinfotext", new del1(__main_setinfotext));
			 htSubs.Add("__main_selectcard", new del1(__main_selectcard));
			 htSubs.Add("__main_imagebutton7_click", new del0(__main_imagebutton7_click));
			 htSubs.Add("__main_imagebutton6_click", new del0(__main_imagebutton6_click));
			 htSubs.Add("__main_imagebutton5_click", new del0(__main_imagebutton5_click));
			 htSubs.Add("__main_imagebutton4_click", new del0(__main_imagebutton4_click));
			 htSubs.Add("__main_imagebutton3_click", new del0(__main_imagebutton3_click));
			 htSubs.Add("__main_imagebutton2_click", new del0(__main_imagebutton2_click));
			 htSubs.Add("__main_imagebutton1_click", new del0(__main_imagebutton1_click));
			 htSubs.Add("__main_newbutton_click", new del0(__main_newbutton_click));
			 htSubs.Add("__main_cleartable", new del0(__main_cleartable));
			 htSubs.Add("__main_loaddeck", new del0(__main_loaddeck));
			 htSubs.Add("__main_app_start", new del0(__main_app_start));
								// The form is created first, because every control below is added
								// to its Controls collection.
								__main_thirteensform = new CEnhancedForm((b4p) this);
								__main_thirteensform.name = "__main_thirteensform";
								__main_thirteensform.Text = "Thirteens";
								__main_thirteensform.BackColor = Color.FromArgb(-16744448);
				// Paints the form's graphics surface in its background colour across the whole
				// form.
				__main_thirteensform.graphics.FillRectangle(new SolidBrush(__main_thirteensform.BackColor), 0,0,__main_thirteensform.Width,__main_thirteensform.Height);
								__main_thirteensform.AddEvents();
				htControls.Add("__main_thirteensform", __main_thirteensform);
								// Hints starts checked; __main_setinfotext shows card hints only
								// while it is checked.
								__main_hintsbox = new CEnhancedCheckBox((b4p) this);
								__main_hintsbox.name = "__main_hintsbox";
								__main_hintsbox.Left = 185;
								__main_hintsbox.Top = 190;
								__main_hintsbox.Width = 52;
								__main_hintsbox.Height = 25;
								__main_hintsbox.Text = "Hints";
								__main_hintsbox.BackColor = Color.FromArgb(-16744448);
								__main_hintsbox.ForeColor = Color.FromArgb(-16777216);
								__main_hintsbox.Enabled = true;
								__main_hintsbox.Visible = true;
								__main_hintsbox.Checked = true;
								__main_hintsbox.Font = new Font(__main_hintsbox.Font.Name, 9, __main_hintsbox.Font.Style);
								__main_hintsbox.AddEvents();
				__main_thirteensform.Controls.Add(__main_hintsbox);
				htControls.Add("__main_hintsbox", __main_hintsbox);
								// Pile 7 starts hidden, and only the final deal shows it.
								__main_imagebutton7 = new CEnhancedImageButton((b4p) this);
								__main_imagebutton7.name = "__main_imagebutton7";
								__main_imagebutton7.Left = 124;
								__main_imagebutton7.Top = 180;
								__main_imagebutton7.Width = 60;
								__main_imagebutton7.Height = 84;
								__main_imagebutton7.Text = "";
								__main_imagebutton7.BackColor = Color.FromArgb(-657956);
								__main_imagebutton7.ForeColor = Color.FromArgb(-16777216);
								__main_imagebutton7.imageMode = "cCenterImage";
								__main_imagebutton7.Transparent = false;
								__main_imagebutton7.Enabled = true;
								__main_imagebutton7.Visible = false;
								__main_imagebutton7.Font = new Font(__main_imagebutton7.Font.Name, 8, __main_imagebutton7.Font.Style);
								__main_imagebutton7.AddEvents();
				__main_thirteensform.Controls.Add(__main_imagebutton7);
				htControls.Add("__main_imagebutton7", __main_imagebutton7);
								// Card-back button, handled by __main_backsbutton_click.
								__main_backsbutton = new CEnhancedButton((b4p) this);
								__main_backsbutton.name = "__main_backsbutton";
								__main_backsbutton.Left = 0;
								__main_backsbutton.Top = 220;
								__main_backsbutton.Width = 61;
								__main_backsbutton.Height = 40;
								__main_backsbutton.Text = "Card Back";
								__main_backsbutton.BackColor = Color.FromArgb(-2830136);
								__main_backsbutton.ForeColor = Color.FromArgb(-16777216);
								__main_backsbutton.Enabled = true;
								__main_backsbutton.Visible = true;
								__main_backsbutton.Font = new Font(__main_backsbutton.Font.Name, 8, __main_backsbutton.Font.Style);
								__main_backsbutton.AddEvents();
				__main_thirteensform.Controls.Add(__main_backsbutton);
				htControls.Add("__main_backsbutton", __main_backsbutton);
								// Help button, whose image comes from an embedded resource.
								__main_helpbutton = new CEnhancedImageButton((b4p) this);
								__main_helpbutton.name = "__main_helpbutton";
								__main_helpbutton.Left = 195;
								__main_helpbutton.Top = 115;
								__main_helpbutton.Width = 32;
								__main_helpbutton.Height = 32;
								__main_helpbutton.Text = "";
								__main_helpbutton.BackColor = Color.FromArgb(-2830136);
								__main_helpbutton.ForeColor = Color.FromArgb(-16777216);
								__main_helpbutton.imageMode = "cCenterImage";
								__main_helpbutton.Transparent = true;
								__main_helpbutton.Enabled = true;
								__main_helpbutton.Visible = true;
				__main_helpbutton.MyBitmap = Other.GetBitmapFromResource("b4p.help_32.png");
				__main_helpbutton.Font = new Font(__main_helpbutton.Font.Name, 9, __main_helpbutton.Font.Style);
								__main_helpbutton.AddEvents();
				__main_thirteensform.Controls.Add(__main_helpbutton);
				htControls.Add("__main_helpbutton", __main_helpbutton);
								// The deal pile starts disabled, and a new game enables it.
								__main_imagebutton6 = new CEnhancedImageButton((b4p) this);
								__main_imagebutton6.name = "__main_imagebutton6";
								__main_imagebutton6.Left = 62;
								__main_imagebutton6.Top = 180;
								__main_imagebutton6.Width = 60;
								__main_imagebutton6.Height = 84;
								__main_imagebutton6.Text = "";
								__main_imagebutton6.BackColor = Color.FromArgb(-657956);
								__main_imagebutton6.ForeColor = Color.FromArgb(-256);
								__main_imagebutton6.imageMode = "cCenterImage";
								__main_imagebutton6.Transparent = false;
								__main_imagebutton6.Enabled = false;
								__main_imagebutton6.Visible = true;
								__main_imagebutton6.Font = new Font(__main_imagebutton6.Font.Name, 8, __main_imagebutton6.Font.Style);
								__main_imagebutton6.AddEvents();
				__main_thirteensform.Controls.Add(__main_imagebutton6);
				htControls.Add("__main_imagebutton6", __main_imagebutton6);
								// Piles 1 to 3 form the top row at top 2, piles 4 and 5 the middle
								// row at top 91, and piles 6 and 7 the bottom row at top 180. All
								// start disabled until a game begins.
								__main_imagebutton5 = new CEnhancedImageButton((b4p) this);
								__main_imagebutton5.name = "__main_imagebutton5";
								__main_imagebutton5.Left = 100;
								__main_imagebutton5.Top = 91;
								__main_imagebutton5.Width = 60;
								__main_imagebutton5.Height = 84;
								__main_imagebutton5.Text = "";
								__main_imagebutton5.BackColor = Color.FromArgb(-657956);
								__main_imagebutton5.ForeColor = Color.FromArgb(-16777216);
								__main_imagebutton5.imageMode = "cCenterImage";
								__main_imagebutton5.Transparent = false;
								__main_imagebutton5.Enabled = false;
								__main_imagebutton5.Visible = true;
								__main_imagebutton5.Font = new Font(__main_imagebutton5.Font.Name, 8, __main_imagebutton5.Font.Style);
								__main_imagebutton5.AddEvents();
				__main_thirteensform.Controls.Add(__main_imagebutton5);
				htControls.Add("__main_imagebutton5", __main_imagebutton5);
								__main_imagebutton4 = new CEnhancedImageButton((b4p) this);
								__main_imagebutton4.name = "__main_imagebutton4";
								__main_imagebutton4.Left = 25;
								__main_imagebutton4.Top = 91;
								__main_imagebutton4.Width = 60;
								__main_imagebutton4.Height = 84;
								__main_imagebutton4.Text = "";
								__main_imagebutton4.BackColor = Color.FromArgb(-657956);
								__main_imagebutton4.ForeColor = Color.FromArgb(-16777216);
								__main_imagebutton4.imageMode = "cCenterImage";
								__main_imagebutton4.Transparent = false;
								__main_imagebutton4.Enabled = false;
								__main_imagebutton4.Visible = true;
								__main_imagebutton4.Font = new Font(__main_imagebutton4.Font.Name, 8, __main_imagebutton4.Font.Style);
								__main_imagebutton4.AddEvents();
				__main_thirteensform.Controls.Add(__main_imagebutton4);
				htControls.Add("__main_imagebutton4", __main_imagebutton4);
								__main_imagebutton3 = new CEnhancedImageButton((b4p) this);
								__main_imagebutton3.name = "__main_imagebutton3";
								__main_imagebutton3.Left = 132;
								__main_imagebutton3.Top = 2;
								__main_imagebutton3.Width = 60;
								__main_imagebutton3.Height = 84;
								__main_imagebutton3.Text = "";
								__main_imagebutton3.BackColor = Color.FromArgb(-657956);
								__main_imagebutton3.ForeColor = Color.FromArgb(-16777216);
								__main_imagebutton3.imageMode = "cCenterImage";
								__main_imagebutton3.Transparent = false;
								__main_imagebutton3.Enabled = false;
								__main_imagebutton3.Visible = true;
								__main_imagebutton3.Font = new Font(__main_imagebutton3.Font.Name, 8, __main_imagebutton3.Font.Style);
								__main_imagebutton3.AddEvents();
				__main_thirteensform.Controls.Add(__main_imagebutton3);
				htControls.Add("__main_imagebutton3", __main_imagebutton3);
								__main_imagebutton2 = new CEnhancedImageButton((b4p) this);
								__main_imagebutton2.name = "__main_imagebutton2";
								__main_imagebutton2.Left = 67;
								__main_imagebutton2.Top = 2;
								__main_imagebutton2.Width = 60;
								__main_imagebutton2.Height = 84;
								__main_imagebutton2.Text = "";
								__main_imagebutton2.BackColor = Color.FromArgb(-657956);
								__main_imagebutton2.ForeColor = Color.FromArgb(-16777216);
								__main_imagebutton2.imageMode = "cCenterImage";
								__main_imagebutton2.Transparent = false;
								__main_imagebutton2.Enabled = false;
								__main_imagebutton2.Visible = true;
								__main_imagebutton2.Font = new Font(__main_imagebutton2.Font.Name, 8, __main_imagebutton2.Font.Style);
								__main_imagebutton2.AddEvents();
				__main_thirteensform.Controls.Add(__main_imagebutton2);
				htControls.Add("__main_imagebutton2", __main_imagebutton2);
								__main_imagebutton1 = new CEnhancedImageButton((b4p) this);
								__main_imagebutton1.name = "__main_imagebutton1";
								__main_imagebutton1.Left = 2;
								__main_imagebutton1.Top = 2;
								__main_imagebutton1.Width = 60;
								__main_imagebutton1.Height = 84;
								__main_imagebutton1.Text = "";
								__main_imagebutton1.BackColor = Color.FromArgb(-657956);
								__main_imagebutton1.ForeColor = Color.FromArgb(-16777216);
								__main_imagebutton1.imageMode = "cCenterImage";
								__main_imagebutton1.Transparent = false;
								__main_imagebutton1.Enabled = false;
								__main_imagebutton1.Visible = true;
								__main_imagebutton1.Font = new Font(__main_imagebutton1.Font.Name, 8, __main_imagebutton1.Font.Style);
								__main_imagebutton1.AddEvents();
				__main_thirteensform.Controls.Add(__main_imagebutton1);
				htControls.Add("__main_imagebutton1", __main_imagebutton1);
								// New button, handled by __main_newbutton_click. It stays enabled
								// until a game starts, and the stuck check enables it again when a
								// game ends.
								__main_newbutton = new CEnhancedButton((b4p) this);
								__main_newbutton.name = "__main_newbutton";
								__main_newbutton.Left = 190;
								__main_newbutton.Top = 220;
								__main_newbutton.Width = 46;
								__main_newbutton.Height = 40;
								__main_newbutton.Text = "New";
								__main_newbutton.BackColor = Color.FromArgb(-2830136);
								__main_newbutton.ForeColor = Color.FromArgb(-16777216);
								__main_newbutton.Enabled = true;
								__main_newbutton.Visible = true;
								__main_newbutton.Font = new Font(__main_newbutton.Font.Name, 9, __main_newbutton.Font.Style);
								__main_newbutton.AddEvents();
				__main_thirteensform.Controls.Add(__main_newbutton);
				htControls.Add("__main_newbutton", __main_newbutton);
								// The count label starts as "52 "; a new game sets it to "52"
								// before any card is dealt.
								__main_remainder = new CEnhancedLabel((b4p) this);
								__main_remainder.name = "__main_remainder";
								__main_remainder.Left = 140;
								__main_remainder.Top = 240;
								__main_remainder.Width = 25;
								__main_remainder.Height = 25;
								__main_remainder.Text = "52 ";
								__main_remainder.BackColor = Color.FromArgb(-16744448);
								__main_remainder.ForeColor = Color.FromArgb(-256);
								__main_remainder.MyEnabled = true;
								__main_remainder.Visible = true;
								__main_remainder.Transparent = false;
								__main_remainder.Font = new Font(__main_remainder.Font.Name, 9, __main_remainder.Font.Style);
				__main_thirteensform.Controls.Add(__main_remainder);
				htControls.Add("__main_remainder", __main_remainder);
								__main_label1 = new CEnhancedLabel((b4p) this);
								__main_label1.name = "__main_label1";
								__main_label1.Left = 130;
								__main_label1.Top = 210;
								__main_label1.Width = 40;
								__main_label1.Height = 40;
								__main_label1.Text = "Cards To Go";
								__main_label1.BackColor = Color.FromArgb(-16744448);
								__main_label1.ForeColor = Color.FromArgb(-256);
								__main_label1.MyEnabled = true;
								__main_label1.Visible = true;
								__main_label1.Transparent = false;
								__main_label1.Font = new Font(__main_label1.Font.Name, 9, __main_label1.Font.Style);
				__main_thirteensform.Controls.Add(__main_label1);
				htControls.Add("__main_label1", __main_label1);
								// Image list filled by __main_loaddeck. Indexes 0 to 51 are the
								// cards, 52 to 57 are the backs, and maximage - 1 and maximage are
								// the emptied deal-pile and empty-pile images.
								__main_imagelist1 = new ArrayList();
				htControls.Add("__main_imagelist1", __main_imagelist1);
		}
	}
}
