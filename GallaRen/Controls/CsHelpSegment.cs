using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorroMex.Sound;

namespace GallaRen.Controls
{
	/// <summary>
	/// Ein Abschnitt der gesprochenen Hilfe: Sprachtexte, Pausen, ein Zeiger auf Elemente des
	/// Fensters und Aufrufe, die nacheinander ablaufen.
	/// </summary>
	public class CsHelpSegment
	{
		/// <summary>
		/// Ein Schritt: die Aktion beim Beginn und die Bedingung, nach der der nächste folgt.
		/// </summary>
		internal class Step
		{
			public Action Start;
			public Func<bool> IsDone;
		}

		private readonly Form owner;
		private readonly CsSpeechCollection speechCol;
		internal readonly List<Step> Steps = new List<Step>();
		private Label pointer;

		public CsHelpSegment(Form owner, CsSpeechCollection col)
		{
			this.owner = owner;
			this.speechCol = col;
		}

		public void AddSpeechEntry(string id)
		{
			Steps.Add(new Step { Start = () => speechCol.PlayImmediate(id), IsDone = () => !FmAudioQueue.IsPlaying() });
		}

		public void AddPause(int ms)
		{
			AddWait(() => { }, ms);
		}

		public void AddSpeechEntryWithPointer(string id, Control target)
		{
			Steps.Add(new Step { Start = () => ShowPointer(target, new Point(target.Width / 2, target.Height / 2)) });
			AddSpeechEntry(id);
			Steps.Add(new Step { Start = HidePointer });
		}

		public void AddPointerOn(Control form, Point ptInForm, int ms)
		{
			AddWait(() => ShowPointer(form, ptInForm), ms);
		}

		public void AddPointerOff(int ms)
		{
			AddWait(HidePointer, ms);
		}

		public void AddDelegate(MethodInvoker callback, int msAfter)
		{
			AddWait(() => callback(), msAfter);
		}

		private void AddWait(Action start, int ms)
		{
			DateTime end = DateTime.MinValue;
			Steps.Add(new Step { Start = () => { start(); end = DateTime.Now.AddMilliseconds(ms); }, IsDone = () => DateTime.Now >= end });
		}

		/// <summary>
		/// Ein roter Pfeil zeigt auf den Punkt (in Koordinaten von target).
		/// </summary>
		private void ShowPointer(Control target, Point pt)
		{
			if (owner.IsDisposed || target.IsDisposed)
				return;
			if (pointer == null) {
				pointer = new Label { Text = "\u2199", ForeColor = Color.Red, BackColor = Color.Transparent, Font = new Font(FontFamily.GenericSansSerif, 24f, FontStyle.Bold), AutoSize = true };
				owner.Controls.Add(pointer);
			}
			Point p = owner.PointToClient(target.PointToScreen(pt));
			pointer.Location = new Point(p.X, p.Y - pointer.Height);
			pointer.Visible = true;
			pointer.BringToFront();
		}

		internal void HidePointer()
		{
			if (pointer != null)
				pointer.Visible = false;
		}
	}
}
