/*
 * Runs BASIC programs that include device libraries and checks what they wrote to out.txt or left
 * on disk. Each program is built from Head and Tail, or written whole, and handed to
 * BasicProgram.RunWithLibraries with the DLLs and native libraries to place beside it. The serial
 * tests go through RunOnPtyPair first. It starts socat and puts the paths of its two linked
 * pseudo-terminals in environment variables whose names match the ports the program opens. It
 * stops socat once the program ends. Those variables are process-wide, so they stay set for later
 * tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>
	/// The libraries that run over a stand-in (stubs/), each included in a BASIC program as LibraryTests does, with
	/// its native stand-in (lib*.so) beside the DLL in the project folder, where Mono looks for it.
	/// </summary>
	public class DeviceLibraryTests
	{
		/// <summary>
		/// Text placed between Head and Tail becomes the body of App_Start. Head opens out.txt for
		/// writing as c, and Tail closes c and ends the sub.
		/// </summary>
		const string Head = "Sub Globals\nEnd Sub\n\nSub App_Start\n\tFileOpen(c, \"out.txt\", cWrite)\n";
		const string Tail = "\tFileClose(c)\nEnd Sub\n";

		/// <summary>Runs the program with the two ends of a pair of linked pseudo-terminals (socat) in these variables.</summary>
		static string RunOnPtyPair(string code, string oneVariable, string otherVariable, params string[] files)
		{
			// With -d -d socat reports each pseudo-terminal it makes on standard error. Standard
			// error is redirected so those paths can be read, and UseShellExecute must be false
			// for that redirect.
			ProcessStartInfo psi = new ProcessStartInfo("socat", "-d -d pty,raw,echo=0 pty,raw,echo=0");
			psi.UseShellExecute = false;
			psi.RedirectStandardError = true;
			Process socat = Process.Start(psi);
			try
			{
				// socat tells each end as "... N PTY is /dev/pts/3", then that it starts the transfer loop.
				string one = socat.StandardError.ReadLine();
				string other = socat.StandardError.ReadLine();
				socat.StandardError.ReadLine();
				// Everything from "/dev/" on is kept, so a line ending in /dev/pts/3 gives
				// /dev/pts/3.
				Environment.SetEnvironmentVariable(oneVariable, one.Substring(one.IndexOf("/dev/")));
				Environment.SetEnvironmentVariable(otherVariable, other.Substring(other.IndexOf("/dev/")));
				return BasicProgram.RunWithLibraries(code, null, files);
			}
			finally
			{
				// Killed in finally so socat does not outlive the test even when the program
				// throws; WaitForExit holds the test until it has ended.
				socat.Kill();
				socat.WaitForExit();
			}
		}

		[Fact]
		public void EmailDeviceSendsToThePickupFolder()
		{
			// A fresh folder named with a GUID, so the single-file check below sees only this
			// run's mail.
			string pickup = Path.Combine(Path.GetTempPath(), "dbasic-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(pickup);
			Environment.SetEnvironmentVariable("POCKETOUTLOOK_ACCOUNTS", "me@example.com");
			Environment.SetEnvironmentVariable("POCKETOUTLOOK_SMTP", pickup);
			string result = BasicProgram.RunWithLibraries(Head + @"	AddForm(""frm"", ""Mail"")
	AddObject(""sender1"", ""EmailSender"")
	AddObject(""msg"", ""Message"")
	sender1.New1
	msg.New1
	msg.AddTo(""you@example.com"")
	msg.Subject = ""Hello""
	msg.BodyText = ""From a program""
	sender1.Send(""frm"", ""me@example.com"", msg.Value)
	FileWrite(c, ArrayLen(sender1.GetAccounts) & "" "" & msg.Subject)
" + Tail, null, "EmailDevice.dll");
			// One account from POCKETOUTLOOK_ACCOUNTS, then the subject, then the newline
			// FileWrite adds.
			Assert.Equal("1 Hello\n", result);
			// Assert.Single fails unless the send left exactly one file in the pickup folder.
			string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(pickup)));
			Assert.Contains("From: me@example.com", mail);
			Assert.Contains("To: you@example.com", mail);
			Assert.Contains("Subject: Hello", mail);
			Assert.Contains("From a program", mail);
		}

		[Fact]
		public void SerialDesktopReadsALineInItsOnComEvent()
		{
			string result = RunOnPtyPair(@"Sub Globals
	s = """"
End Sub

Sub App_Start
	AddForm(""frm"", ""Serial"")
	frm.Show
	AddObject(""serial1"", ""Serial"")
	AddObject(""serial2"", ""Serial"")
	serial1.New2(7, 9600, ""N"", 8, 1)
	serial1.EnableOnComm = true
	serial1.PortOpen = true
	serial2.New2(8, 9600, ""N"", 8, 1)
	serial2.PortOpen = true
	serial2.Output(""hello serial"" & crlf)
End Sub

Sub serial1_OnCom
	s = s & serial1.InputString
	If StrIndexOf(s, crlf, 0) > -1 Then
		FileOpen(c, ""out.txt"", cWrite)
		FileWrite(c, serial1.EventType & "" "" & s)
		FileClose(c)
		serial1.Dispose
		serial2.Dispose
		AppClose
	End If
End Sub
", "DBCOMM_PORT7", "DBCOMM_PORT8", "SerialDesktop.dll");
			// The event may fire more than once, so s gathers input until it holds crlf. The
			// written line is then the event type, the text with its crlf, and FileWrite's
			// newline.
			Assert.Equal("Receive hello serial\r\n\n", result);
		}

		[Fact]
		public void SerialDeviceReadsALineInItsOnComEventOverTheCoredllStandIn()
		{
			string result = RunOnPtyPair(@"Sub Globals
	s = """"
End Sub

Sub App_Start
	AddForm(""frm"", ""Serial"")
	frm.Show
	AddObject(""serial1"", ""Serial"")
	AddObject(""serial2"", ""Serial"")
	serial1.New1
	serial1.CommPort = 1
	serial1.EnableOnComm = true
	serial1.PortOpen = true
	serial2.New2(2, 9600, ""N"", 8, 1)
	serial2.PortOpen = true
	serial2.Output(""hello serial"" & crlf)
End Sub

Sub serial1_OnCom
	s = s & serial1.InputString
	If StrIndexOf(s, crlf, 0) > -1 Then
		FileOpen(c, ""out.txt"", cWrite)
		FileWrite(c, serial1.PortOpen & "" "" & s)
		FileClose(c)
		serial1.PortOpen = false
		serial2.PortOpen = false
		AppClose
	End If
End Sub
", "COREDLL_COM1", "COREDLL_COM2", "SerialDevice.dll", "libCoredll.so");
			// PortOpen still reads true inside the event, ahead of the text and its crlf.
			Assert.Equal("true hello serial\r\n\n", result);
		}

		[Fact]
		public void FmodPlaysStopsAndReadsThePosition()
		{
			// Half a second of silence: 8000 Hz, mono, 16-bit, so 8000 data bytes and 16000 bytes a second.
			string wav = Path.Combine(Path.GetTempPath(), "dbasic-" + Guid.NewGuid().ToString("N") + ".wav");
			using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
			{
				// The RIFF size is 36 header bytes plus 8000 data bytes. The fmt chunk is 16
				// bytes: PCM, one channel, 8000 Hz, 16000 bytes a second, block 2, 16 bits.
				w.Write("RIFF".ToCharArray()); w.Write(36 + 8000); w.Write("WAVE".ToCharArray());
				w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
				w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(8000); w.Write(new byte[8000]);
			}
			string result = BasicProgram.RunWithLibraries(Head + @"	AddObject(""snd"", ""FMOD"")
	snd.New1
	snd.Play(""" + wav + @""")
	FileWrite(c, snd.Length1 & "" "" & snd.LengthMs & "" "" & snd.Position)
	snd.Position = 4000
	FileWrite(c, snd.Position)
	snd.Stop1
	FileWrite(c, snd.Length1)
	snd.Dispose
" + Tail, null, "FMOD.dll", "libfmodce.so");
			File.Delete(wav);
			// 8000 data bytes at 16000 bytes a second give LengthMs 500. The position starts at 0
			// and reads back 4000 once set, and Length1 reads 0 after Stop1.
			Assert.Equal("8000 500 0\n4000\n0\n", result);
		}
	}
}
