/*
 * Exercises GallaRen and LorroMex.Helper helpers that no screen calls: JSON wrapping, file backup
 * and copying, CSV export, RTF building, text templates, OS version, message lists, list
 * extensions, level numbering, drives, control dragging, grid layout, neighbour separation,
 * calendar restrictions, the computer id and the superuser password. Most tests that write files
 * use a new folder from NewFolder under the temp path. The CSV export writes to the Personal
 * folder and deletes its file in finally. Tests that redirect FmLogging.LogfilePath set it back
 * afterwards. Each test calls the helper as a caller would and checks what comes back or what ends
 * up on disk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Export;
using GallaRen.JSON;
using GallaRen.Layout;
using GallaRen.Security;
using LorroMex.Helper;
using LorroMex.Sound;
using Xunit;

namespace LorroMex.Tests
{
	/// <summary>The library calls that no screen reaches, each called as a caller would.</summary>
	public class SelfTestLibrary
	{
		/// <summary>
		/// An int, a string and a list, so the JSON round trip covers each kind of value.
		/// </summary>
		public class Settings { public int Zahl { get; set; } public string Text { get; set; } public List<int> Liste { get; set; } }

		static string NewFolder()
		{
			// The GUID in the name gives each call its own folder.
			string dir = Path.Combine(Path.GetTempPath(), "lorromex-lib-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		[Fact]
		public void JsonObjectKeepsAnObjectAsJsonText()
		{
			// The text holds quotes and an umlaut, so escaping and decoding are both checked.
			CsJsonObject json = CsJsonObject.Create(new Settings { Zahl = 7, Text = "Übung \"1\"", Liste = new List<int> { 1, 2 } });
			Assert.Contains("\"Zahl\":7", json.EncodedString);
			Settings back = CsJsonObject.Get<Settings>(json);
			Assert.Equal(new object[] { 7, "Übung \"1\"", 2 }, new object[] { back.Zahl, back.Text, back.Liste[1] });
			// Set replaces the wrapped object, so reading back gives the new Zahl.
			Assert.Equal(3, CsJsonObject.Get<Settings>(CsJsonObject.Set(json, new Settings { Zahl = 3 })).Zahl);
			Assert.Null(CsJsonObject.Get<Settings>(null));
			Assert.Null(new CsJsonObject().Get<Settings>());
		}

		[Fact]
		public void BackupCopiesTheFileAndRemovesOnlyItsOldBackups()
		{
			string dir = NewFolder(), file = Path.Combine(dir, "daten.xml"), backupDir = Path.Combine(dir, "Sicherung");
			File.WriteAllText(file, "neu");
			File.SetLastWriteTime(file, DateTime.Now.AddDays(-10));   // unchanged for longer than the backups are kept
			Directory.CreateDirectory(backupDir);
			string old = Path.Combine(backupDir, "daten.xml - 2000.01.01 - 10.00"), other = Path.Combine(backupDir, "andere.xml - 2000.01.01 - 10.00");
			foreach (string f in new[] { old, other }) {
				File.WriteAllText(f, "alt");
				File.SetLastWriteTime(f, DateTime.Now.AddDays(-10));
			}
			Assert.True(FmBackup.BackupFileAndCleanOldBackups(file, backupDir, 5));
			// The expected name comes from the current minute, the same pattern
			// BackupFileAndCleanOldBackups used a moment before.
			string backup = Path.Combine(backupDir, "daten.xml - " + DateTime.Now.ToString("yyyy.MM.dd - HH.mm"));
			// Only daten.xml's old backup is removed; the backup of andere.xml stays.
			Assert.Equal(new[] { other, backup }.OrderBy(f => f), Directory.GetFiles(backupDir).OrderBy(f => f));
			Assert.Equal("neu", File.ReadAllText(backup));
			// A missing source file gives false.
			Assert.False(FmBackup.Backup(Path.Combine(dir, "fehlt.xml"), backupDir));
		}

		[Fact]
		public void CopyDirectoryKeepsSubfoldersWhetherOrNotARootEndsInASeparator()
		{
			string dir = NewFolder(), source = Path.Combine(dir, "Quelle");
			Directory.CreateDirectory(Path.Combine(source, "Unter"));
			File.WriteAllText(Path.Combine(source, "Unter", "a.txt"), "a");
			// The trailing separator is on the source in one call and on the destination in the
			// other; the subfolder Unter must appear under both.
			FileIO.CopyDirectory(source + Path.DirectorySeparatorChar, Path.Combine(dir, "Ziel1"), "*.txt");
			FileIO.CopyDirectory(source, Path.Combine(dir, "Ziel2") + Path.DirectorySeparatorChar, "*.txt");
			foreach (string dest in new[] { "Ziel1", "Ziel2" })
				Assert.Equal("a", File.ReadAllText(Path.Combine(dir, dest, "Unter", "a.txt")));
		}

		[Fact]
		public void ManualCsvExportAppendsRowsUnderOneHeader()
		{
			// Starts the program so a current user exists; that user's name, Anwender 1, appears
			// in each row.
			TestData.StartProgram();
			// A unique game name makes the export file new, so the header is written only once.
			string game = "Selbsttest " + Guid.NewGuid().ToString("N"), file = CsManualCsvExport.GetExportFileName(game);
			try {
				CsManualCsvExport.Export(game, new CsExportEntry("Level", 3), new CsExportEntry("Punkte", 120));
				CsManualCsvExport.Export(game, new CsExportEntry("Level", 4), new CsExportEntry("Punkte", 90));
				string[] lines = File.ReadAllLines(file, Encoding.Default);
				Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetDirectoryName(file));
				// The fixed columns for date/time and user come first, then the entry names in the
				// order passed.
				Assert.Equal("Datum/Uhrzeit;Anwender;Level;Punkte", lines[0]);
				// Two exports give one header and two rows.
				Assert.Equal(3, lines.Length);
				Assert.EndsWith(";Anwender 1;4;90", lines[2]);
			} finally {
				File.Delete(file);
			}
		}

		[Fact]
		public void RichTextBuildsRtfThatARichTextBoxShows()
		{
			// FontSize 24 appears as \fs24, which RTF reads in half-points.
			var text = new FmRichText { FontSize = 24, Colors = new List<Color> { Color.Red, Color.Blue } };
			Assert.True(text.IsEmpty);
			text.AddBoldText("Fett").AddText(" normal\r\nzweite Zeile").AddColoredText(1, " blau").AddUnderlinedText(" unten");
			string rtf = text.ToString();
			Assert.Contains("{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}{\\colortbl ;\\red255\\green0\\blue0;\\red0\\green0\\blue255;}", rtf);
			Assert.Contains("\\f0\\fs24\\cf1 \\b Fett\\b0 ", rtf);
			// RichTextBox turns the \r\n in the text into \n.
			using (var box = new RichTextBox { Rtf = rtf })
				Assert.Equal("Fett normal\nzweite Zeile blau unten", box.Text.TrimEnd('\n'));
			// Text that starts with a digit after a size or color, and text with RTF's own characters.
			text.AddText(20, "3 Punkte").StartColor(1).AddText("2 blau").EndColor().AddText(" C:\\Daten\\{neu}");
			// Each Add call appends with no separator, so this text follows " unten" directly.
			using (var box = new RichTextBox { Rtf = text.ToString() })
				Assert.EndsWith("unten3 Punkte2 blau C:\\Daten\\{neu}", box.Text.TrimEnd('\n'));
		}

		[Fact]
		public void TextTemplateReplacesPlaceholdersOfAFile()
		{
			string file = Path.Combine(NewFolder(), "Vorlage.rtf");
			File.WriteAllText(file, "Hallo [NAME], Ihr Konto [KONTO].", Encoding.Default);
			// Replace and Append return the template, so calls chain: first the placeholders, then
			// a plain replace, then appended text.
			FmTextTemplate template = FmTextTemplate.FromFile(file).Replace(new Dictionary<string, string> { { "[NAME]", "Anna" }, { "[KONTO]", "A-1" } }).Replace("Ihr", "dein").Append("!");
			Assert.Equal("Hallo Anna, dein Konto A-1.!", template.Text);
			// A missing file throws a plain Exception whose message contains "existiert nicht".
			Assert.Contains("existiert nicht", Assert.Throws<Exception>(() => FmTextTemplate.FromFile(file + ".fehlt")).Message);
		}

		[Fact]
		public void OsVersionNamesTheSystemAndComparesVersions()
		{
			string name = FmOsVersion.GetShortVersionString();
			Assert.True(FmOsVersion.IsNewerOrEqual(FmOsVersion.EFmOsVersion.Win98));
			// An empty name counts as Windows 10 or newer, as does "Windows 10" itself.
			Assert.Equal(name == "" || name == "Windows 10", FmOsVersion.IsNewerOrEqual(FmOsVersion.EFmOsVersion.Win10));
			// Mono has no Windows registry entry, so the long text starts with the short name.
			Assert.Equal(name + (Environment.Is64BitOperatingSystem ? " 64bit  [" : " 32bit  [") + Environment.OSVersion.VersionString + ", rev "
				+ Environment.OSVersion.Version.Revision + "]", FmOsVersion.GetVersionString());
		}

		[Fact]
		public void MsgListCollectsFormattedMessagesAndLogsThem()
		{
			var list = new FmMsgList();
			Assert.True(list.IsEmpty);
			list.Add("Name {0} fehlt", "Anna");
			// Text that is not a valid format string is kept as is instead of throwing.
			list.Add("Klammer { offen", 1);
			// Messages are joined with a blank line; ToReverseString puts them in the opposite
			// order.
			Assert.Equal("Name Anna fehlt\n\nKlammer { offen", list.ToString());
			Assert.Equal("Klammer { offen\n\nName Anna fehlt", list.ToReverseString());
			string programLog = FmLogging.LogfilePath;
			FmLogging.LogfilePath = Path.Combine(NewFolder(), "test.log");
			list.LogMessages("Prüfung");
			Assert.Contains("Prüfung\n\nName Anna fehlt\n\nKlammer { offen", File.ReadAllText(FmLogging.LogfilePath));
			FmLogging.LogfilePath = programLog;
			list.Reset();
			Assert.True(list.IsEmpty);
		}

		[Fact]
		public void ListHelpersChangeListsInPlace()
		{
			var list = new List<string> { "a", "b", "c" };
			// AddIfNew returns false and adds nothing when the item is already there.
			Assert.False(list.AddIfNew("b"));
			list.AddRangeIfNew(new List<string> { "c", "d" });
			Assert.Equal("a, b, c, d", list.ToString(", "));
			Assert.Equal("d, c, b, a", list.ToReverseString(", "));
			Assert.Equal("c", list.FindByNameOrFirstOne("c"));
			// A name that is not found gives the first item.
			Assert.Equal("a", list.FindByNameOrFirstOne("x"));
			// Trace: [a,b,c,d] becomes [b,c,a,d]; moving d one step back gives [b,c,d,a]; moving b
			// one step on gives [c,b,d,a].
			list.MoveItemToPosition("a", 2);
			list.MoveItemTowardsBeginning("d");
			list.MoveItemTowardsEnd("b");
			Assert.Equal(new[] { "c", "b", "d", "a" }, list);
			// Items that are not in the list, here x, are ignored.
			list.Remove(new List<string> { "b", "x" });
			Assert.Equal(new[] { "c", "d", "a" }, list);
			list.Scramble();
			Assert.Equal(new[] { "a", "c", "d" }, list.OrderBy(s => s));
			List<string> two = list.GetRandom(2);
			Assert.Equal(2, two.Distinct().Count());
			Assert.Subset(new HashSet<string>(list), new HashSet<string>(two));
			// Asking for more items than the list holds returns all 3.
			Assert.Equal(3, list.GetRandom(5).Count);
		}

		[Fact]
		public void LevelCollectionNumbersNewLevelsAfterClear()
		{
			var levels = new FmLevelParameterCollection();
			levels.Add(new FmLevelParameter("Level 1", true, 1, 1));
			levels.Clear();
			levels.Add(new FmLevelParameter("Neu", true, 1, 1));
			// After Clear, numbering starts again: one level counted, and the new level has number
			// 0.
			Assert.Equal(new object[] { 1, 0 }, new object[] { levels.NumLevel, levels.LevelCollection[0].Level });
		}

		[Fact]
		public void DriveFindsADirectoryAndFileOnAReadyDrive()
		{
			string dir = NewFolder(), file = Path.Combine(dir, "probe.txt");
			File.WriteAllText(file, "");
			DriveType type = FmDrive.GetDriveType(dir);
			// The temp folder's drive root must be listed among the ready drives of its type.
			Assert.Contains(FmDrive.GetDriveInfo(dir).Name, FmDrive.GetDrivesPath(type, true));
			Assert.Equal(file, FmDrive.GetDriveWithFileOnIt(type, dir, "*.txt"));
			// A pattern with no match gives null, and an empty path gives no drive info.
			Assert.Null(FmDrive.GetDriveWithFileOnIt(type, dir, "*.csv"));
			Assert.Null(FmDrive.GetDriveInfo(""));
		}

		/// <summary>
		/// Exposes a Button's protected mouse handlers so the drag can be driven without real
		/// input.
		/// </summary>
		class MouseButton : Button
		{
			public void Mouse(string what, int x, int y)
			{
				var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
				// Any text other than "down" or "move" raises mouse-up.
				if (what == "down") OnMouseDown(e); else if (what == "move") OnMouseMove(e); else OnMouseUp(e);
			}
		}

		[Fact]
		public void ControlMoverDragsAControlOntoASnapPointOrBack()
		{
			using (var form = new Form { ClientSize = new Size(400, 300) }) {
				var panel = new Panel { Bounds = new Rectangle(50, 40, 200, 200) };
				var button = new MouseButton { Bounds = new Rectangle(10, 10, 40, 30) };
				form.Controls.AddRange(new Control[] { button, panel });
				form.Show();
				var mover = new CsControlMover();
				mover.AttachEventhandler(button);
				// The snap point (100,100) is in panel coordinates; with the panel at (50,40) it
				// lies at (150,140) on the form.
				mover.AddSnapPoint(form, panel, new Point(100, 100));
				var events = new List<string>();
				mover.StartMoving += c => events.Add("start");
				mover.SnappedToPoint += (p, c) => events.Add("snap " + p);
				mover.Moved += (c, snapped, p) => events.Add("moved " + snapped + " " + p);
				button.Mouse("down", 5, 5);
				button.Mouse("move", 5 + 135, 5 + 125);   // to (145,135), 5 px from the snap point (150,140)
				button.Mouse("move", 6, 5);   // one pixel on, still on the same snap point
				// The up position is not used; the Moved event reports the snap point.
				button.Mouse("up", 0, 0);
				Assert.Equal(new Point(150, 140), button.Location);
				button.Mouse("down", 5, 5);
				// A drag of 100 px to the right lands near no snap point, so the button goes back
				// to (150,140) and Moved reports False with an empty point.
				button.Mouse("move", 5 + 100, 5);
				button.Mouse("up", 0, 0);
				Assert.Equal(new Point(150, 140), button.Location);
				// The second move stays on the same point, so SnappedToPoint fires only once.
				Assert.Equal(new[] { "start", "snap {X=150,Y=140}", "moved True {X=150,Y=140}", "start", "moved False {X=0,Y=0}" }, events);
			}
		}

		[Fact]
		public void RowColLayoutPlacesControlsInTheBestGrid()
		{
			using (var panel = new Panel { Size = new Size(700, 300) }) {
				for (int i = 0; i < 6; i++)
					panel.Controls.Add(new Button { Size = new Size(100, 50) });
				// FmRowColControlCollectionLayout is internal to the library.
				Type layout = typeof(CsControlMover).Assembly.GetType("GallaRen.Layout.FmRowColControlCollectionLayout");
				// The arguments are the controls, the area, 0 and a spacing of 10.
				var args = new object[] { panel.Controls, panel.Size, 0, 10 };
				Assert.Equal(3, layout.GetMethod("GetNumColumns").Invoke(null, args));
				layout.GetMethod("Layout", new[] { typeof(Control.ControlCollection), typeof(Size), typeof(int), typeof(int) }).Invoke(null, args);
				Assert.All(panel.Controls.Cast<Control>(), c => Assert.Equal(new Size(220, 110), c.Size));
				// Three columns of 220 with 10 between and at the edges fill 700. Two rows of 110
				// plus 10 take 230, so the rows start at (300-230)/2 = 35 and the second at 155.
				// Index 4 is in column 1, at x = 240.
				Assert.Equal(new[] { new Point(10, 35), new Point(240, 155) }, new[] { panel.Controls[0].Location, panel.Controls[4].Location });
				layout.GetMethod("Layout", new[] { typeof(Control.ControlCollection), typeof(Size), typeof(int), typeof(int), typeof(Size) })
					.Invoke(null, new object[] { panel.Controls, panel.Size, 1, 10, new Size(80, 80) });
				// The 100x50 buttons fit into 80x80 at their own ratio, giving 80x40. Six of them
				// with gaps take 530, so x starts at (700-530)/2 = 85 and index 2 sits at 265; y
				// is (300-40)/2 = 130.
				Assert.Equal(new Rectangle(85 + 2 * 90, 130, 80, 40), panel.Controls[2].Bounds);   // one row of 6, centred
			}
		}

		[Fact]
		public void SeparateEqualNeighboursLeavesNoEqualNeighbours()
		{
			var items = Enumerable.Range(0, 25).Select(i => i / 2).ToList();   // pairs side by side in a 5x5 grid
			// Rearranges the list in place as a grid 5 wide.
			FmSeparateEqualNeighbours.Run(items, 5, (a, b) => a == b);
			// Sorted, the result must hold the same values, so items were only moved.
			Assert.Equal(Enumerable.Range(0, 25).Select(i => i / 2), items.OrderBy(i => i));
			for (int i = 0; i < 25; i++)
				Assert.False(FmSeparateEqualNeighbours.EqualsWithAnyNeighbour(items, items[i], i, 5, (a, b) => a == b), "Index " + i);
		}

		[Fact]
		public void RestrictionsFollowTheCalendar()
		{
			DateTime now = DateTime.Now;
			Assert.True(CsRestriction.TestRestriction(EsRestrictions.None));
			// now.Month % 12 is the next month's offset, with December wrapping to January; that
			// month must not hold.
			Assert.True(CsRestriction.TestRestriction(EsRestrictions.Monat_Januar + now.Month - 1));
			Assert.False(CsRestriction.TestRestriction(EsRestrictions.Monat_Januar + now.Month % 12));
			// DayOfWeek counts from Sunday = 0; (d+6)%7 maps Monday to 0 and Sunday to 6 to match
			// the enum, which starts at Montag.
			Assert.True(CsRestriction.TestRestriction(EsRestrictions.Wochentag_Montag + ((int)now.DayOfWeek + 6) % 7));
			Assert.Equal(now.Date == CsCalendar.Weihnachten, CsRestriction.TestRestriction(EsRestrictions.Tage_Weihnachten));
			// Exactly one season holds on any day but the first days of the seasons (winter reaches over the new year).
			var seasons = new[] { EsRestrictions.Jahreszeit_Frühling, EsRestrictions.Jahreszeit_Sommer, EsRestrictions.Jahreszeit_Herbst, EsRestrictions.Jahreszeit_Winter };
			Assert.Equal(1, seasons.Count(CsRestriction.TestRestriction));
			Assert.Equal(DayOfWeek.Sunday, CsCalendar.Ostern.DayOfWeek);
			// Gregorian Easter Sunday always falls from March 22 to April 25.
			Assert.InRange(CsCalendar.Ostern, new DateTime(now.Year, 3, 22), new DateTime(now.Year, 4, 25));
			// For the years listed, the exact date is also checked.
			var known = new Dictionary<int, DateTime> { { 2025, new DateTime(2025, 4, 20) }, { 2026, new DateTime(2026, 4, 5) }, { 2027, new DateTime(2027, 3, 28) }, { 2028, new DateTime(2028, 4, 16) } };
			if (known.ContainsKey(now.Year))
				Assert.Equal(known[now.Year], CsCalendar.Ostern);
			// The fourth Advent is three weeks after the first, so 21 + 7 = 28.
			Assert.Equal(new object[] { DayOfWeek.Sunday, 28 }, new object[] { CsCalendar.ErsterAdvent.DayOfWeek, (CsCalendar.VierterAdvent - CsCalendar.ErsterAdvent).Days + 7 });
			Assert.InRange(CsCalendar.VierterAdvent.Day, 18, 24);
		}

		[Fact]
		public void ComputerIdIsStableAndReportsAChangedId()
		{
			// A new user data folder holds no stored id yet.
			TestData.NewUserDataFolder();
			Assert.Equal(10, CsComputerId.ID.Length);
			// The first call writes the current ID to HwIdPath and returns null. After the file is
			// changed, the call returns the old value and writes the ID back, so the next call
			// gives null again.
			Assert.Null(CsComputerId.SaveChangedId());
			Assert.Equal(CsComputerId.ID, File.ReadAllText(FmInstPath.HwIdPath));
			File.WriteAllText(FmInstPath.HwIdPath, "alteskennz");
			Assert.Equal("alteskennz", CsComputerId.SaveChangedId());
			Assert.Null(CsComputerId.SaveChangedId());
		}

		[Fact]
		public void SuperuserPasswordIsValidForFourDaysOnThisComputer()
		{
			string pwd = CsFm3Password.CreateSuperuserPassword();
			Assert.Equal(CsFm3Password.SuperuserPwdLen, pwd.Length);
			// Without an argument, the password is made for this computer's ID.
			Assert.Equal(pwd, CsFm3Password.CreateSuperuserPassword(CsComputerId.ID));
			Assert.True(CsFm3Password.CheckSuperuserPassword(pwd));
			// A password from 3 days ago is still accepted, one from 4 days ago is not, and
			// neither is one made for another computer id.
			Assert.True(CsFm3Password.CheckSuperuserPassword(CsPassword.Encode(DateTime.Now.AddDays(-3), CsComputerId.ID, CsFm3Password.SuperuserPwdText, 8)));
			Assert.False(CsFm3Password.CheckSuperuserPassword(CsPassword.Encode(DateTime.Now.AddDays(-4), CsComputerId.ID, CsFm3Password.SuperuserPwdText, 8)));
			Assert.False(CsFm3Password.CheckSuperuserPassword(CsFm3Password.CreateSuperuserPassword("anderer PC")));
		}
	}
}
