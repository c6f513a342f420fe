using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Security;
using System.Text;     // StringBuilder
using System.Threading;
using System.Xml.Serialization;

//------------------------------------------------------------------------------
namespace ZenraTra.General {
	//========================================================================================
	public class ProcessorMonitor {	// 6:53p 07.12.2010

		// Defaults and Ranges.

		// Percentage above and below which adjust the performance delay that waits
		// between operation cycles.
		public static readonly float fThreshholdDefault = 60.0f;
		public static readonly float fThreshholdMinimum = 10.0f;
		public static readonly float fThreshholdMaximum = 90.0f;

		// Adjustment to alter where we stand in relation to the current min/max
		// up/down, expressed in terms of a percentage of the delay time, this range.
		public static readonly float fThreshholdAdjustDefault = 0.300f;

		// A amount subtracted from or added to the threshhold. For example if the
		// threshhold is 50% and the tolerance is 5%, then we'll adjust the delay
		// time when processor utilization is above 55 or below 45 percent.
		public static readonly float fThreshholdToleranceDefault = 5.0f;

		// Minimum allowed delay.
		public static readonly int cMsMinimumLimit = 1;

		public static readonly int cMsMinimumDefault = 10;
		public static readonly int cMsMinimumMaximum = 200;

		// Maximum allowed delay is for mathematical convenience far lower than 2.1 billions.
		public static readonly int cMsMaximumDefault = 100;
		public static readonly int cMsMaximumLimit = 2000;

		// Time span of a poll cycle.
		public static readonly DateTime dtVoid = GeneralDefaults.DateVoid;
		public static readonly TimeSpan tsPollCycleDefault = new TimeSpan(0, 0, 2);
		public static readonly TimeSpan tsPollCycleMax = new TimeSpan(0, 0, 20);
		public static readonly TimeSpan tsPollCycleMin = new TimeSpan(0, 0, 1);

		public float Threshhold {
			get {
				return fThreshhold;
			}
			set {
				fThreshhold = value;

				if (fThreshhold < fThreshholdMinimum)
					fThreshhold = fThreshholdMinimum;
				else if (fThreshhold > fThreshholdMaximum)
					fThreshhold = fThreshholdMaximum;
			}
		}

		// Poll cycle is both number of seconds and TimeSpan.
		[XmlIgnore()]
		public TimeSpan PollCycle {
			get {
				return tsPollCycle;
			}
			set {
				tsPollCycle = value;

				if (tsPollCycle < tsPollCycleMin)
					tsPollCycle = tsPollCycleMin;
				else if (tsPollCycle > tsPollCycleMax)
					tsPollCycle = tsPollCycleMax;
			}
		}
		
		public int MaximumDelayMs {
			get {
				return cMsMaximum;
			}
			set {
				cMsMaximum = value;

				// The maximum is clamped against the current minimum, so set the minimum first
				// when lowering both bounds.
				if (cMsMaximum > cMsMaximumLimit)
					cMsMaximum = cMsMaximumLimit;
				else if (cMsMaximum < cMsMinimum)
					cMsMaximum = cMsMinimum;

				// The current delay is reset to the midpoint whenever either bound changes, which
				// discards any adjustment made by earlier polls.
				SetCurrentMidpoint();
			}
		}

		public int MinimumDelayMs {
			get {
				return cMsMinimum;
			}
			set {
				cMsMinimum = value;

				// The minimum is capped at the current maximum, so raise the maximum first when
				// raising both bounds.
				if (cMsMinimum < cMsMinimumLimit)
					cMsMinimum = cMsMinimumLimit;
				else if (cMsMinimum > cMsMaximum)
					cMsMinimum = cMsMaximum;

				SetCurrentMidpoint();
			}
		}

		// The current delay, as last adjusted by a poll.
		public int CurrentDelayMs {
			get {
				return cMsCurrent;
			}
		}

		public int PollCycleSeconds {
			get {
				// This returns only the seconds component of the span, not its total seconds. The
				// setter's 1 to 20 second clamp keeps the two equal.
				return PollCycle.Seconds;
			}
			set {
				PollCycle = new TimeSpan(0, 0, value);
			}
		}

		public float ThreshholdAdjustment {
			get {
				return fThreshholdAdjust;
			}
			set {
				fThreshholdAdjust = value;

				if (fThreshholdAdjust > 2.000f)
					fThreshholdAdjust = 2.000f;
				else if (fThreshholdAdjust < 0.100f)
					fThreshholdAdjust = 0.100f;
			}
		}

		public float ThreshholdTolerance {
			get {
				return fThreshholdTolerance;
			}
			set {
				fThreshholdTolerance = value;

				if (fThreshholdTolerance > 25.0f)
					fThreshholdTolerance = 25.0f;
				else if (fThreshholdTolerance < 1.0f)
					fThreshholdTolerance = 1.0f;
			}
		}

		
		// ------------------------------------------------------------------------
		//  Instance variables.

		[XmlIgnore()]
		public CPUUtilization Utilization = new CPUUtilization();

		private DateTime TimeLastPoll = DateTime.Now;
		private TimeSpan tsPollCycle = tsPollCycleDefault;
		
		// Accummulated delay in ms that we use for operation cycle off time.
		// This number is adjust up or down by this/that in response to the
		// processor utilization changing outside the threshhold range.
		private int cMsCurrent = cMsMinimumDefault;
		private int cMsMinimum = cMsMinimumDefault;
		private int cMsMaximum = cMsMaximumDefault;
		


		// -------------------------------------------------------------------------
		// Threshhold that our fluctuating delay bumps against, percent.

		// Percentage above and below which adjust the performance delay that waits
		// between operation cycles.
		private float fThreshhold = fThreshholdDefault;

		// Adjustment to alter where we stand in relation to the current min/max
		// up/down, expressed in terms of a percentage of the current delay of the range.
		private float fThreshholdAdjust = fThreshholdAdjustDefault;

		// A amount subtracted from or added to the threshhold. For example if the
		// threshhold is 50% and the tolerance is 5%, then we'll adjust the delay
		// time when processor utilization is above 55 or below 45 percent.
		private float fThreshholdTolerance = fThreshholdToleranceDefault;


		// ------------------------------------------------------------------------
		public ProcessorMonitor() {
		}

		// ------------------------------------------------------------------------
		public ProcessorMonitor(
			float	fUtilizationThreshhold,
			TimeSpan tsPolling,
			int		cMsMinDelay,
			int		cMsMaxDelay
			) : this()
		{
			// Constructor arguments bypass the property setters, so none of these values is
			// clamped to its range. The midpoint is then taken from them as given.
			fThreshhold = fUtilizationThreshhold;
			tsPollCycle = tsPolling;
			cMsMaximum = cMsMaxDelay;
			cMsMinimum = cMsMinDelay;

			Reset();
		}

		// The delay is adjusted at most once per poll cycle.
		// Returns the current delay in milliseconds.
		public int Poll() {
			DateTime dtNow = DateTime.Now;
			TimeSpan tsSince = dtNow - TimeLastPoll;
			const string sFmtPollMsg = "ProcessorMonitor: utilization {0:##0.00}%, current delay {1}ms";
			
			// A void last-poll time, which Reset sets, forces the first Poll after a reset to
			// sample and adjust at once instead of waiting a full cycle.
			if (((tsSince >= tsPollCycle) || (TimeLastPoll == dtVoid))) {
				TimeLastPoll = dtNow;

				// Find out what the processor utilization is, percent.
				float	fPercent = this.Utilization.Percentage();
				bool	bAdjusted = false;
				
				// Adjust current delay up or down if we're over/under utilized.
				if (bAdjusted = (fPercent > fThreshhold + fThreshholdTolerance))
					cMsCurrent = (int)(cMsCurrent + cMsCurrent * this.fThreshholdAdjust);
				else if (bAdjusted = (fPercent < fThreshhold - fThreshholdTolerance))
					cMsCurrent = (int)(cMsCurrent - cMsCurrent * this.fThreshholdAdjust);
				
				// Apply range
				if (bAdjusted) {
					// The maximum is checked before the minimum, so if minimum exceeded maximum
					// the minimum would win.
					if (cMsCurrent > cMsMaximum)
						cMsCurrent = cMsMaximum;
					if (cMsCurrent < cMsMinimum)
						cMsCurrent = cMsMinimum;
				}

				Trace.WriteLine(string.Format(sFmtPollMsg, fPercent, cMsCurrent));
			}

			return cMsCurrent;
		}

		// Prepares for next series of polls. Call after Poll is done for a given lease period,
		// or called from Initialize().
		public int Reset() {
			// First getting of processor utilization must
			// be done *before* the first poll cycle.
			this.Utilization.Reset();
			// This first sample only primes the utilization counter. The value itself is
			// discarded, and the next Percentage call in Poll measures from here.
			float f = this.Utilization.Percentage();

			TimeLastPoll = dtVoid;

			// Set current to half way between minimum and maximum.
			this.SetCurrentMidpoint();

			Trace.WriteLine("ProcessMonitor: reset");

			return cMsCurrent;
		}

		/// <summary>
		/// Set current to half way between minimum and maximum.
		/// </summary>
		private void SetCurrentMidpoint() {
			// This is integer division, so minimum 10 and maximum 100 give 45 + 10 = 55.
			cMsCurrent = (cMsMaximum - cMsMinimum) / 2 + cMsMinimum;
		}
	}

	//========================================================================================
	// Text Helper Functions
	public static class TextHelpers {
		//------------------------------------------------------------------------------

		//	The path to shorten.
		//	The maximum output length.
		//	The modified path if successful, otherwise the initial path.
	 
		// 10:25p 11.28.2010, from http://stackoverflow.com/questions/4126632/path-minification
		// 5:08p 07.13.2011, modified to add ...\ and cut off for-iters to avoid string overflow around "15/16"

		// Returns a file path truncated to a length limited to a given character count.
		public static string TruncatePath(string sPath, int cchMax) {

			char chDir = System.IO.Path.DirectorySeparatorChar;

			if (string.IsNullOrEmpty(sPath))
				return string.Empty;

			if (sPath.Length <= cchMax)
				return sPath;

			string[] asParts = sPath.Split(new char[] { chDir });

			// A path with no separator cannot be shortened and is returned whole, even when it is
			// over the limit.
			if (asParts.Length < 2)
				return sPath;

			string sTail = asParts[asParts.Length - 1];

			// Room is reserved for the "...", the tail and two separators. A 10-character file
			// name reserves 15 characters.
			int cchTailMin = 3 + sTail.Length + 2;

			// This is the character budget left for leading directories. It may already be
			// negative, in which case no leading part is copied.
			int cchDelta = cchMax - cchTailMin;

			int cParts = 0;

			var sb = new StringBuilder();

			for (cParts = 0; cParts < asParts.Length - 1; cParts++) {

				string sPart = asParts[cParts];

				int dchSep = sPart.Length + 1;

				// Each part costs its own length plus one separator. Copying stops at the first
				// part that does not fit, even if a later, shorter one would.
				if ((cchDelta - dchSep) < 0) {
					break;
				}

				sb.Append(sPart);
				sb.Append(chDir);

				cchDelta -= dchSep;
			}

			// The "..." marker is added only when some leading directories were dropped. The
			// result can still be longer than cchMax when the file name alone exceeds it.
			if ((cParts < asParts.Length - 1) && ((cchDelta > 0) || (sb.Length) > 0)) {
				sb.Append(@"...");
				sb.Append(chDir);
			}

			sb.Append(sTail);

			return sb.ToString();
		}
	}

	//========================================================================================
	/// <summary>
	/// Basic RtfBuilder.
	/// For internal use only.
	/// </summary>
	public class RTFBuilder {
		// ------------------------------------------
		public enum EColor {
			Black	= 1,
			Blue	= 2,
			Cyan	= 3,
			Green	= 4,
			Magenta	= 5,
			Red		= 6,
			Violet	= 7,
			White	= 8
		};

		// Just the color table.
		private const string sRtfFgClrEnd = "} ";
		/// <summary>
		/// Color-table entries are numbered from 1 after the empty default entry. The EColor values
		/// index into this table, so its order and the enum must change together.
		/// </summary>
		private const string sColorStart = @"{\colortbl;\red0\green0\blue0;\red0\green0\blue255;\red0\green255\blue255;\red0\green255\blue0;\red255\green0\blue255;\red255\green0\blue0;\red255\green255\blue0;\red255\green255\blue255;\red0\green0\blue128;\red0\green128\blue128;\red0\green128\blue0;\red128\green0\blue128;\red128\green0\blue0;\red128\green128\blue0;\red128\green128\blue128;\red192\green192\blue192;}";

		private StringBuilder sbld = null;
		private ArrayList alStack = new ArrayList();

		private enum EStack {
			None,
			Bold,
			Color,
			Mark,
			Italic
		};


		// ---------------------------------------
		public RTFBuilder() {
		}

		public override string ToString() {
			Init();
			// ToString closes every open group on a copy of the state and then restores the stack
			// and text. Building can continue after ToString, and calling it twice gives the same
			// result.
			ArrayList alm = (ArrayList)alStack.Clone();
			string s = sbld.ToString();
			EStack a;
			do {
				a = Pop();
			} while (a != EStack.None);
			sbld.Append("}");
			string r = sbld.ToString();
			alStack = alm;
			sbld = new StringBuilder(s);
			return r;
		}

		public void Reset() {
			Reinit();
		}

		public void Tab() {
			Append(@"\tab ");
		}

		public void NewLine() {
			Append(@"\par ");
			Append(System.Environment.NewLine);
		}

		public void Bold() {
			Append(@"\b ");
			Push(EStack.Bold);
		}

		public void Italic() {
			Append(@"\i ");
			Push(EStack.Italic);
		}

		public void Color(int clr) {
			// The doubled braces in the format string emit a literal "{". The color opens an RTF
			// group that Pop closes with "} ".
			AppendFormat("{{\\cf{0} ", new Object[] { clr });
			Push(EStack.Color);
		}

		public void Color(EColor eclr) {
			Color((int)eclr);
		}

		public void Mark() {
			// A mark pushes nothing into the RTF text. It only bounds how far Unmark unwinds.
			Push(EStack.Mark);
		}

		// Any pending Bold or Color stack entries are
		// popped off the stack and appended to the Rtf.
		public void Unmark() {
			EStack estk = EStack.None;
			do {
				// This pops and closes formatting until it reaches the nearest mark or the stack
				// empties. The mark itself is removed too.
				estk = Pop();
			} while ((estk != EStack.Mark) && (estk != EStack.None));
		}


		private EStack StackTop() {
			if (alStack.Count == 0)
				return EStack.None;
			int i = alStack.Count - 1;		// Guaranteed cannot be negative, because of Count = 0 check above..
			return (EStack)alStack[i];
		}

		private EStack Pop() {
			if (alStack.Count == 0)
				return EStack.None;

			int i = alStack.Count - 1;

			EStack estk = (EStack)alStack[i];
			alStack.RemoveAt(i);
			switch (estk) {
				case EStack.Bold:	Append(@"\b0 "); break;
				case EStack.Italic:	Append(@"\i0 "); break;
				case EStack.Color:	Append(sRtfFgClrEnd); break;
			}
			return estk;
		}

		public RTFBuilder Append(string s) {
			Init();
			sbld.Append(s);
			return this;
		}

		public RTFBuilder AppendFormat(string sFmt, params object[] args) {
			Init();
			sbld.AppendFormat(sFmt, args);
			return this;
		}

		public RTFBuilder AppendEscaped(string s) {
			Init();
			StringBuilder sb = new StringBuilder();		// For efficiency, although StrCat doesn't make much difference..
			foreach (char ch in s.ToCharArray()) {
				switch (ch) {
					// Backslashes and braces are escaped, so the text opens and closes no group.
					case '\\': sb.Append(@"\\"); break;
					case '{': sb.Append(@"\{"); break;
					case '}': sb.Append(@"\}"); break;
					default: sb.Append(ch); break;
				}
			}
			sbld.Append(sb.ToString());
			return this;
		}
		
		// Bump the stack.
		private void Push(EStack estk) {
			Init();
			alStack.Add(estk);
		}

		// Make sure that the StringBuilder and Color table
		// is set up before we start building.
		private void Init() {
			if (sbld == null) {
				Reinit();
			}
		}

		private void Reinit() {
			sbld = new StringBuilder();
			// Every RTF stream begins with this header and the color table. The closing brace is
			// appended only by ToString.
			sbld.Append(@"{\rtf1\ansi ");	// Begin RTF stream
			sbld.Append(sColorStart);
			// Reinit also clears the formatting stack, so Reset drops any open bold, italic or
			// color state without closing it.
			alStack.Clear();
		}
	};

	//========================================================================================
	// Time Helper
	public static class TimeHelper {
		public enum EScale {
			Days	= 0,
			Hours	= 1,
			Minutes	= 2,
			Seconds	= 3
		};

		public static System.DateTime Midnight(System.DateTime dt) {
			return new System.DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);	// sets milliseconds zero too
		}

		public static DoubleExplicit ConvertToExplicit(EScale esc, System.TimeSpan ts) {
			double dScale = 0.0;
			switch (esc) {
				case EScale.Days:		dScale = ts.TotalDays; break;
				// Any value outside the enum falls through to the hours case, here and in the
				// other scale switches.
				default:
				case EScale.Hours:		dScale = ts.TotalHours; break;
				case EScale.Minutes:	dScale = ts.TotalMinutes; break;
				case EScale.Seconds:	dScale = ts.TotalSeconds; break;
			}
			return new DoubleExplicit(dScale);
		}

		public static System.TimeSpan ConvertToSpan(EScale esc, DoubleExplicit dblx) {
			double di = dblx.Value;
			long lTicks = 0;
			switch (esc) {
				// The cast to long truncates.
				case EScale.Days:		lTicks = (long)(di * TimeSpan.TicksPerDay); break;
				default:
				case EScale.Hours:		lTicks = (long)(di * TimeSpan.TicksPerHour); break;
				case EScale.Minutes:	lTicks = (long)(di * TimeSpan.TicksPerMinute); break;
				case EScale.Seconds:	lTicks = (long)(di * TimeSpan.TicksPerSecond); break;
			}
			return new System.TimeSpan(lTicks);
		}
		

		// Formats as "07/13/2011 11:58:47.349 AM", the long time
		// with milliseconds inserted before its suffix.
		public static string FullTime(System.DateTime dt) {

			string sLong = dt.ToLongTimeString();
			string[] asLong = sLong.Split(new char[] {' '});

			// The suffix is the second word of the long time string. When the culture's long time
			// has no space-separated suffix, the time ends at the milliseconds.
			if (asLong.Length < 2)
				return string.Format("{0} {1}.{2:000}", dt.ToShortDateString(), asLong[0], dt.Millisecond);
			return string.Format("{0} {1}.{2:000} {3}",
				dt.ToShortDateString(), asLong[0], dt.Millisecond, asLong[1]);
		}
		
		public static System.TimeSpan SpanFloor(System.TimeSpan ts) {
			EScale esc = GetScale(ts);
			DoubleExplicit dblx = ConvertToExplicit(esc, ts);
			dblx.Fraction = 0.0;
			return ConvertToSpan(esc, dblx);
		}

		// Any fraction part less than a couple or so ms are lopped off, that
		// is, the bring down the notion of upward higher.
		public static System.TimeSpan SpanCeiling(System.TimeSpan ts) {
			EScale esc = GetScale(ts);
			DoubleExplicit dblx = ConvertToExplicit(esc, ts);
			// Fractions of 0.009 or less are treated as noise and are not rounded up. For example,
			// 2.005 minutes ceils to 2 minutes, while 2.01 minutes ceils to 3.
			if (dblx.Fraction > 0.009)
				dblx.Integer++;
			dblx.Fraction = 0.0;
			return ConvertToSpan(esc, dblx);
		}
		
		// We take a time span that is usually the lease time span of a task and round
		// if off to and integral number of our time scale expressed as double. We use 2-part with mantissa and
		// exponent for the rounding in order to avoid rounding noise, which really only
		// matters if when the double is converted to TimeSpan we are trying to convert
		// exactly to int64 ticks, which throws an arithmetic exception.
		public static System.TimeSpan RoundScaledSpan(EScale esc, System.TimeSpan ts, int cUnityParts, bool bForce) {

			DoubleExplicit dblx = ConvertToExplicit(esc, ts);
			dblx.Round(cUnityParts, bForce);
			return ConvertToSpan(esc, dblx);
		}

		// Sibling of the above function except that we don't know which
		// appropriate pretty time scale to use.
		public static System.TimeSpan RoundSpan(System.TimeSpan ts, int cUnityParts) {
			EScale esc = GetScale(ts);
			return RoundScaledSpan(esc, ts, cUnityParts, true);
		}

		public static System.TimeSpan RoundSpan(System.TimeSpan ts) {
			return RoundSpan(ts, 2);
		}

		public static EScale GetScale(System.TimeSpan ts) {
			// The scale is the largest unit the span reaches at least once, so 90 seconds is read
			// as minutes and 59 seconds as seconds.
			if (ts.TotalDays >= 1.0)
				return EScale.Days;
			else if (ts.TotalHours >= 1.0)
				return EScale.Hours;
			else if (ts.TotalMinutes >= 1.0)
				return EScale.Minutes;
			else
				return EScale.Seconds;
		}

		// Returns the scaler and returns the given time scale and a string of
		// the time scale name: "seconds", "minutes", etc.
		public static double ScaleInfo(EScale esc, bool bPlural, out string sPeriodName) {
			double dScale = 0.0;
			
			// Values all in ticks.
			string sPluralName = "", sSingularName = "";

			switch (esc) {
				case EScale.Days:		sPluralName = "days"; sSingularName = "day"; dScale = TimeSpan.TicksPerDay; break;
				case EScale.Hours:		sPluralName = "hours"; sSingularName = "hour"; dScale = TimeSpan.TicksPerHour; break;
				case EScale.Minutes:	sPluralName = "minutes"; sSingularName = "minute"; dScale = TimeSpan.TicksPerMinute; break;
				case EScale.Seconds:	sPluralName = "seconds"; sSingularName = "second"; dScale = TimeSpan.TicksPerSecond; break;
				default: break;
			}

			sPeriodName = bPlural ? sPluralName : sSingularName;
			return dScale;
		}

		// Look at the given time span, determine its time scale and scaler
		// and return them too, "2 hours" and "3 minutes" and the like.
		public static EScale SpanInfo(System.TimeSpan ts, out double dSpan) {
			EScale escOut = EScale.Days;
			double dScaler = ts.TotalDays;

			if (ts.TotalDays < 1.0) {
				escOut = EScale.Hours;
				dScaler = ts.TotalHours;

				if (ts.TotalHours < 1.0) {
					escOut = EScale.Minutes;
					dScaler = ts.TotalMinutes;

					if (ts.TotalMinutes < 1.0) {
						escOut = EScale.Seconds;
						dScaler = ts.TotalSeconds;
					}
				}
			}
			
			dSpan = dScaler;
			return escOut;
		}

		// Returns the scale of the given time span.
		public static EScale SpanScale(System.TimeSpan ts) {
			double d = 0;
			return SpanInfo(ts, out d);
		}

		// Rescale a decimal, the given time scale to
		// the bigger time period seconds, minutes, hours and days.
		// We return the output decimal value in the expanded
		// time scale, -and- as the function return value, too.
		public static EScale RescaleDecimal(EScale esc, double din, out double dout) {

			System.TimeSpan ts = TimeHelper.SpanScale(esc);
			double dxBestSoFar = din;
			EScale escBestSoFar = esc;
			// We assume that for instance 4.56 is -better- than 54.6 or 546 and the
			// like, in terms of pretty output, yielding shorter output strings.
			EScale escE;
			for (escE = EScale.Days; escE <= EScale.Seconds; escE++) {
				if (!(escE == esc)) {
					System.TimeSpan tsE = TimeHelper.SpanScale(escE);
					// This expresses din in the candidate unit. For example, 0.05 hours times
					// 3.6e10 / 6.0e8 gives 3 minutes.
					double dxE = din * (double)(tsE.Ticks) / (double)(ts.Ticks);		// Really do want round-off..
					int pwrxE = DoubleExplicit.PowerOf10(dxE);		// May coerce to 0.
					int pwrBestSoFar = DoubleExplicit.PowerOf10(dxBestSoFar);
					int delta = (Math.Abs(pwrxE) - Math.Abs(pwrBestSoFar));
					
					// We prefer longer time scales if we get a tie, minute(s) over second(s) when comparing for example.
					if ((delta < 0) || ((delta == 0) && (pwrxE > 0))) {
						dxBestSoFar = dxE;
						escBestSoFar = escE;
					}
				}
				// The loop runs over all four scales once, skipping the input scale, and stops
				// after seconds.
				if (escE == EScale.Seconds) {
					break;
				}
			}
			dout = dxBestSoFar;
			return escBestSoFar;
		}

		// From a decimal time scaler estimate and a time scale,
		// return a rate string such as "2.5 per minute".
		public static string PrettyRate(double dRate, EScale escaleIn) {
			double dScale = 0.0;
			EScale escale = TimeHelper.RescaleDecimal(escaleIn, dRate, out dScale);

			string sTimeScale = null;
			string sTimeRate = null;
			// Only the name of the rescaled unit is used in the output string.
			TimeHelper.ScaleInfo(escaleIn, false, out sTimeScale);
			TimeHelper.ScaleInfo(escale, false, out sTimeRate);

			// With "#.###", a rate of zero formats as an empty number, giving " per minute".
			return String.Format("{0:#.###} per {1}", dScale, sTimeRate);
		}

		// From a time span, return a string such as "2 hours" or "5 minutes".
		public static EScale PrettySpan(System.TimeSpan ts, out string sOut) {
			double dScale = 0.0;
			EScale escale = TimeHelper.SpanInfo(ts, out dScale);
			string sTimeScaleUnits = null;
			double dOne = TimeHelper.ScaleInfo(escale, true, out sTimeScaleUnits);
			sOut = String.Format("{0:#.###} {1}", dScale, sTimeScaleUnits);
			return escale;
		}

		public static string PrettySpan(System.TimeSpan ts) {
			string s = null;
			PrettySpan(ts, out s);
			return s;
		}

		public static string PrettySize(long lSize) {
			long[] alpwrs = { 1000000000000000000L, 1000000000000000L, 1000000000000L, 1000000000L, 1000000L, 1000L, 1L };
			string[] aspwrs = { "XB", "PB", "TB", "GB", "MB", "KB", "B" };
			return prettySizeHelper(lSize, alpwrs, aspwrs);
		}

		// Uses powers of 2 for binary bytes, input size of course still in bytes.
		public static string PrettySizeBinary(long lSize) {
			long[] alpwrs = { 1152921504606846976L, 1125899906842624L, 1099511627776L, 1073741824L, 1048576L, 1024L, 1L };
			string[] aspwrs = { "XB", "PB", "TB", "GB", "MB", "KB", "B" };
			return prettySizeHelper(lSize, alpwrs, aspwrs);
		}

		private static string prettySizeHelper(long lSize, long[] alpwrs, string[] spwrs) {
			long lPower = 1;
			string sPowerName = "B";
			for (int i = 0; i < alpwrs.Length; i++) {
				// The first power the size reaches is used, largest first. Sizes below 1 and
				// negative sizes fall through to plain bytes.
				if (lSize >= alpwrs[i]) {
					lPower = alpwrs[i];
					sPowerName = spwrs[i];
					break;
				}
			}
			double dSize = Convert.ToDouble(lSize) / Convert.ToDouble(lPower);
			// Unit names are lower-cased, so 1536 bytes gives "1.54kb" and 1536 in binary gives
			// "1.5kb".
			return string.Format("{0:#0.##}{1}", dSize, sPowerName.ToLower());
		}

		// Returns the given time scale as a time span.
		public static System.TimeSpan SpanScale(EScale esc) {
			System.TimeSpan ts;
			switch (esc) {
				case EScale.Days:		ts = new TimeSpan(1, 0, 0, 0, 0); break;
				default:
				case EScale.Hours:		ts = new TimeSpan(1, 0, 0); break;
				case EScale.Minutes:	ts = new TimeSpan(0, 1, 0); break;
				case EScale.Seconds:	ts = new TimeSpan(0, 0, 1); break;
			}
			return ts;
		}

		// Scale a date-time to a given scale by zeroing out the portions less than the scale.
		// Equivalent to "floor" function in 1-D.
		public static System.DateTime ScaleDate(System.DateTime dt, EScale esc) {
			int hr = dt.Hour;
			int mn = dt.Minute;
			int sc = dt.Second;
			switch (esc) {
				case EScale.Days:		hr = 0; mn = 0; sc = 0; break;
				case EScale.Hours:		mn = 0; sc = 0; break;
				case EScale.Minutes:	sc = 0; break;
				case EScale.Seconds:	break;
				default: break;
			}
			// Milliseconds and smaller units are always dropped, whatever the scale, and the Kind
			// of the result is Unspecified.
			return new System.DateTime(dt.Year, dt.Month, dt.Day, hr, mn, sc);
		}

		// Increment a date-time by a given scale.
		public static System.DateTime IncrDate(System.DateTime dt, EScale esc) {
			return dt.Add(UnitSpan(esc));
		}

		// Increment a date-time by a given scale and number of parts per.
		public static System.DateTime IncrDate(System.DateTime dt, EScale esc, int cParts) {
			return dt.Add(UnitSpan(esc, cParts));
		}

		// Decrement a date-time by a given scale.
		public static System.DateTime DecrDate(System.DateTime dt, EScale esc) {
			return dt.Subtract(UnitSpan(esc));
		}

		// Decrement a date-time by a given scale and number of parts per.
		public static System.DateTime DecrDate(System.DateTime dt, EScale esc, int cParts) {
			return dt.Subtract(UnitSpan(esc, cParts));
		}

		// Like SpanScale, returns given scale as a single-incremented TimeSpan.
		public static System.TimeSpan UnitSpan(EScale esc) {
			return new TimeSpan(TicksPer(esc));
		}

		// Like SpanScale, returns given scale as a single-increment span,
		// are the increment (i.e. the given scale) split into parts.
		public static System.TimeSpan UnitSpan(EScale esc, int cParts) {
			// Integer division splits the unit into parts. Passing zero parts throws
			// DivideByZeroException.
			return new TimeSpan(TicksPer(esc) / cParts);
		}

		// Returns a the specified time scale in ticks.
		public static long TicksPer(EScale esc) {
			long lTicks = 0;
			switch (esc) {
				case EScale.Days:		lTicks = TimeSpan.TicksPerDay; break;
				case EScale.Hours:		lTicks = TimeSpan.TicksPerHour; break;
				case EScale.Minutes:	lTicks = TimeSpan.TicksPerMinute; break;
				default:
				case EScale.Seconds:	lTicks = TimeSpan.TicksPerSecond; break;
			}
			return lTicks;
		}

		// ------------------------------------------
		public static DateTime RoundTime(DateTime dt, TimeSpan ts, bool bUp) {
			// If "ts" is a single time scale, then round is done to integral span of that time scale.
			// Zero ticks is a possibility and causes div-by-zero exception.
			if (ts.Ticks == 0)
				return dt;
			// This counts whole spans from the start of the DateTime range, so rounding is to
			// absolute multiples of ts, not to multiples counted from midnight.
			long cSpans = (dt.Ticks) / ts.Ticks;		// Integer divide. 
			long lTicksRoundMid = (ts.Ticks) / 2;		// First test for rounding up..
			long lTicksRound = (cSpans) * (ts.Ticks);
			// Without bUp the time is always floored. With bUp, a remainder beyond half a span
			// moves the result to the next multiple, and exactly half stays down.
			if (bUp && (Math.Abs(dt.Ticks - lTicksRound) > lTicksRoundMid))
				lTicksRound += ts.Ticks;
			// The resulting DateTime has Kind Unspecified.
			return new DateTime(lTicksRound);
		}

		// A grid with no grid lines looks nice and simple, but doesn't really gridify
		// the ojects placed on it. So we have grid lines for the user's eye aid.
		public struct GridHelper {

			// Grid parameters as input..
			public float fRangeMax;
			public float cGridWidth;
			public float cDataMax;
			public float fDeltaUnit;
			public float fRangeSize;

			// Output values..
			public float cUnitsPerGrid;
			public float cGridDrawMax;		// Just to try to ease usage by exposing values we compute..


			// Construct the helper, parameter and run results.
			public GridHelper(float fRangeMax, float cGridWidth, float cDataMax, float fDeltaUnit, float fRangeSize) {
				this.fRangeMax = fRangeMax;
				this.cGridWidth = cGridWidth;
				this.cDataMax = cDataMax;
				this.fDeltaUnit = fDeltaUnit;
				this.fRangeSize = fRangeSize;
				this.cUnitsPerGrid = 0.0f;
				this.cGridDrawMax = 0.0f;
			}
   

			// So we can stream the grid onto the display and then plot the data onto it.
			public void ParameterizeGrid() {
				float cGridMax = fRangeSize / cGridWidth;
				// There is at most one grid line more than the data maximum.
				if (cGridMax > cDataMax + 1.0f)
					cGridMax = cDataMax + 1.0f;
				float cUnitsTotal = fRangeSize / fDeltaUnit;
				cGridDrawMax = cGridMax;			// Preliminary guess for loop..
				cUnitsPerGrid = cUnitsTotal / cGridDrawMax;
				// Hm, this whittles down numbers < 1.0f to 1.0f, which is a tad inefficient,
				// but nice for the user. Might be ok after all.
				if (cUnitsPerGrid < 1.0f) {
					cUnitsPerGrid = 1.0f;		// Not less than unit #1..
					if (cGridDrawMax < 2.0f)
						cGridDrawMax = 2.0f;	// Not less than two.. to make sure items are inside range..
				}
				else {
					float fUnitsPerGridSrch = cUnitsPerGrid;
					int cIter = 0;
					while (true) {
						cUnitsPerGrid = fUnitsPerGridSrch;		// cUnitsPerGrid is floor of step size..
						DoubleExplicit dbln = (DoubleExplicit)((double)cUnitsPerGrid);
						dbln.Round(2, true);
						float fUnitsPerGridDbln = (float)dbln * cUnitsTotal;	// Hm, yes, either or for now..
						// If it's sloppy, round it to a half or a third:
						if ((cDataMax <= fUnitsPerGridDbln) && (false == dbln.IsInteger)) {
							dbln.Round(1, false);
						}
						// Now rescale and step it up, so we can have the step scaled up into an integer..
						double m = dbln.Mantissa;
						// The step mantissa snaps to 1, 2, 5 or 10. A mantissa of 10 is carried
						// into the next power of ten below.
						if (m >= 7.5)
							m = 10;
						else if (m >= 3.0)
							m = 5;
						else if (m >= 2.0)
							m = 2;
						else
							m = 1.0;
						if (m < 10.0) dbln.Mantissa = m;
						else dbln = new DoubleExplicit(1.0, 0.0, dbln.Exponent + 1);	// Because of rounding, at this -point- we can have 10 for a mantissa.
						// Now convert back to float and see if it's good to go..
						cUnitsPerGrid = (float)dbln;
						cGridDrawMax = cUnitsTotal / cUnitsPerGrid;
						if (cGridDrawMax <= cGridMax)
							break;
						// When the snapped step still needs too many lines, the search raises the
						// raw step by 10% and tries again. The loop has no exit other than finding
						// a step that fits.
						fUnitsPerGridSrch = fUnitsPerGridSrch * 1.1f;
						cIter++;
						Debug.Assert(cIter < 10);
					}
				}
    
				// Only whole grid lines are drawn, so the count is floored after the step is
				// chosen.
				cGridDrawMax = (float)Math.Floor(cGridDrawMax);
				Debug.Assert(cGridDrawMax <= cGridMax);
				
			}
		}
	}

	//========================================================================================
	public static class TraceHelper {
		/// <summary>
		/// The static constructor switches output to Debug at load time, so output actually starts
		/// at Debug, not at None.
		/// </summary>
		private static ETarget eTarget = ETarget.None;		// Initially, silent..
		public static OutputStringLine LineWrite = (s) => {};
		public static OutputStringLine StringWrite = (s) => { };

		public static ETarget Target {
			get {
				return eTarget;
			}
			set {
				if (value != eTarget) {
					// The change message goes out through the old target and the confirmation
					// through the new one. Switching from None to another target therefore shows
					// only the second line.
					TraceOutLine("TraceHelper: Tracing changing from {0} to {1}", Target, value);
					eTarget = value;
					SetDelegates();
					TraceOutLine("TraceHelper: Tracing set to {0}", Target);
				}
			}
		}

		static TraceHelper() {
			Target = ETarget.Debug;
		}

		private static void SetDelegates() {
			switch (Target) {
				// An unknown target silences output, just like None.
				default:
				case ETarget.None:
					LineWrite = (s) => {};
					StringWrite = (s) => { };
					break;
				case ETarget.Trace:
					LineWrite = (s) => System.Diagnostics.Trace.WriteLine(s);
					StringWrite = (s) => System.Diagnostics.Trace.Write(s);
					break;
				case ETarget.Debug:
					LineWrite = (s) => System.Diagnostics.Debug.WriteLine(s);
					StringWrite = (s) => System.Diagnostics.Debug.Write(s);
					break;
			}
		}

		public static void TraceOutLine(string format, params object[] args) {
			LineWrite(string.Format(format, args));
		}

		public static void TraceOutLine(string sline) {
			LineWrite(sline);
		}
		
		public static void TraceOutString(string format, params object[] args) {
			StringWrite(string.Format(format, args));
		}

		public static void TraceOutString(string sline) {
			StringWrite(sline);
		}

		public enum ETarget {
			None	= 0,
			Trace	= 1,
			Debug	= 2
		};
		public delegate void OutputStringLine(string sline);
	}
	
	//========================================================================================
	/// <summary>
	/// Create a unique temp directory by adding a signature to the declared temp directory path.
	/// The default temp dir is Path.GetTempPath().
	/// </summary>
	public class UniqueTempDir : IDisposable {

		public static string TempDirSignature {
			get {
				int nThreadID = Thread.CurrentThread.ManagedThreadId;
				int nProcessID = Process.GetCurrentProcess().Id;
				// Signatures are PID-TID, e.g. 123456-057389
				string sThreadID = string.Format("{0}-{1}", nProcessID.ToString("D6"), nThreadID.ToString("D6"));
				return sThreadID;
			}
		}

		// Declared prefix for the temp directory, e.g. "workbase" or "iss".
		public string Prefix {
			get;
			private set;
		}

		// Indicate if temp directory has been created.
		public bool IsCreated {
			get;
			private set;
		}

		// Current temp directory path; available after "Create".
		public string CurrentTempDirPath {
			get;
			private set;
		}

		//---------------------------------
		public UniqueTempDir(string sPrefix)
			: base() {
			if (string.IsNullOrEmpty(sPrefix))
				throw new ArgumentNullException("sPrefix");
			// A prefix of only whitespace passes the check and trims to an empty string.
			this.Prefix = sPrefix.Trim();
		}

		public bool CurrentTempDirPathExists() {
			string sPath = CurrentTempDirPath;
			return Directory.Exists(sPath);
		}

		// Throws if the temp dir was already created or already exists.
		public void Create() {
			if (IsCreated)
				throw new ApplicationException("UniqueTempDir: temp dir already created");
			string sTempPath = MakeCurrentTempDirPath();
			if (Directory.Exists(sTempPath))
				throw new ApplicationException("UniqueTempDir: temp dir already exists");
			Directory.CreateDirectory(sTempPath);	// Allowed to throw..
			// The path and the created flag are set only after CreateDirectory succeeds, so a
			// failed create leaves the instance able to try again.
			this.CurrentTempDirPath = sTempPath;
			IsCreated = true;
		}

		// Deletes the temp dir, if it was created and still exists.
		public void Dispose() {
			((IDisposable)this).Dispose();
		}

		//----------------------------------
		private string MakeCurrentTempDirPath() {
			string sTempPathBase = Path.GetTempPath();	// Default..
			// The name is Prefix.PID-TID.tmp, so a "work" prefix gives "work.000042-000007.tmp"
			// under Path.GetTempPath(). A second Create on the same thread finds that folder and
			// throws until the first one is deleted.
			string sUnique = string.Format("{0}.{1}.tmp", Prefix, TempDirSignature);
			string sTempDirPath = Path.Combine(sTempPathBase, sUnique);
			return sTempDirPath;
		}

		// Only use IDisposable to dispose this instance, not this entire class per se.
		void IDisposable.Dispose() {
			// A directory that was never created, or that is already gone, makes disposal a no-op.
			if (!IsCreated)
				return;
			if (!Directory.Exists(CurrentTempDirPath))
				return;
			// Deletion goes through FileUtilities.DeleteDirectory with a null second argument.
			// IsCreated stays true after this, while the path is cleared.
			FileUtilities.DeleteDirectory(this.CurrentTempDirPath, null);
			CurrentTempDirPath = null;
		}
	}

	// 2014-09-05 Flexible exceptions, bubbled up.

	// Callback to raise an event when an exception is created.
	// The provided exception can be null if just a message is sent.

	public class FormatableMonitor {
		public event MonitorMessage MonitorMessageEvent = null;

		// Construct a handler for notification of new exceptions.
		public FormatableMonitor() {
		}

		public void Message(string sMsg) {
			RaiseMonitorMessageEvent(sMsg, null);
		}

		public void Exception(FormatableException fmtex) {
			RaiseMonitorMessageEvent(null, fmtex);
		}

		public void Message(string sFmt, params object[] args) {
			string sMsg = string.Format(sFmt, args);
			RaiseMonitorMessageEvent(sMsg, null);
		}

		private void RaiseMonitorMessageEvent(string sMsg, FormatableException fmtex) {
			if (MonitorMessageEvent == null)
				return;
			try {
				// Handlers are called one at a time. Because the whole loop sits inside a single
				// try, a handler that throws stops the handlers after it from being called, and
				// the exception is swallowed.
				Delegate[] dgts = MonitorMessageEvent.GetInvocationList();
				foreach (MonitorMessage dgt in dgts) {
					dgt(sMsg, fmtex);
				}
			}
			catch {
				// Don't let a flawed event handler knock this out.
			}
		}

		public delegate void MonitorMessage(string sMsg, FormatableException fmtex);
	};

	public class FormatableException : Exception {
		private static FormatableMonitor fmtmnt;

		// An optional exception observer that is notified of each new exception.
		public static FormatableMonitor Monitor {
			get {
				return fmtmnt;
			}
			set {
				fmtmnt = value;
			}
		}

		/// <summary>
		/// Every construction notifies the static monitor, whether or not the exception is ever
		/// thrown.
		/// </summary>
		public FormatableException(string sMsg) : base(sMsg) {
			RaiseExceptionEvent();
		}

		public FormatableException(string sMsg, Exception exInner) : base(sMsg, exInner) {
			RaiseExceptionEvent();
		}

		public FormatableException(string sMsg, params object[] args)
			: base(string.Format(sMsg, args)) {
			RaiseExceptionEvent();
		}

		public FormatableException(Exception exInner, string sMsg, params object[] args)
			: base(string.Format(sMsg, args), exInner) {
			RaiseExceptionEvent();
		}

		// Get assembled exception error message for
		// this exception, recursive.
		public string ExtractMessages() {
			return ExtractMessages(this);
		}

		// Get assembled exception error message for the given exception,
		// recursive.
		public static string ExtractMessages(Exception ex) {
			string sMsgInner = "";
			if (ex.InnerException != null) {
				// Inner messages nest in parentheses, for example "outer (middle (inner))".
				sMsgInner = string.Format(" ({0})", ExtractMessages(ex.InnerException));
			}
			return string.Format("{0}{1}", ex.Message, sMsgInner);
		}


		private void RaiseExceptionEvent() {
			if (Monitor == null)
				return;
			try {
				Monitor.Exception(this);
			}
			catch {
				// Don't let a flawed event handler knock this out.
			}
		}
	};



} // end namespace
