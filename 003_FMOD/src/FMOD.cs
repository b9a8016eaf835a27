/*
 * Plays one audio stream at a time through the native FMOD library, given a file name. The Play
 * overloads and PlayLoop store the name and call play_track, which closes any open stream,
 * initialises the library, turns the name into a pinned native string with fmod_getStream, opens
 * and plays it. soundHandle is the state every other member shares: the length and position
 * properties pass it straight to the native calls, and stop_track and Dispose stop playback
 * through it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;


namespace FMOD
{
	public class FMOD : IDisposable
	{
		private string currentSoundTrack;
		private bool isOnPause;
		private int currentPosition;
		private IntPtr soundHandle;
		private int currentSoundLength;
		private uint uPausePosition;
		/// <summary>
		/// Holds the pin taken in fmod_getStream so that play_track can release it after the stream
		/// is opened.
		/// </summary>
		private GCHandle pinnedName;
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Init", CharSet=CharSet.Unicode, SetLastError=true)] 
		public static extern bool getfmod_Init(int mixrate, int maxsoftwarechannels, int flags);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Stream_GetLength", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern int getfmod_GetLength(IntPtr fstream);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Stream_GetLengthMs", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern int getfmod_GetLengthMS(IntPtr fstream);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Stream_GetPosition", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern uint getfmod_GetPosition(IntPtr fstream);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Stream_Open", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern IntPtr getfmod_Open(IntPtr data, int mode, int offset, int length);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Stream_Play", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern int getfmod_Play(int channel, IntPtr fstream);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Stream_SetPosition", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern bool getfmod_SetPosition(IntPtr fstream, uint position);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Stream_Stop", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern bool getfmod_Stop(IntPtr fstream);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Stream_Close", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern bool getfmod_StreamClose(IntPtr fstream);
		
		[DllImport("fmodce.dll", EntryPoint = "FSOUND_Close", CharSet=CharSet.Unicode, SetLastError=true)]
		public static extern void getfmod_Close();
		
		public FMOD()
		{
			currentSoundTrack = string.Empty;
			isOnPause = false;
			currentPosition = 0;
			soundHandle = IntPtr.Zero;
			currentSoundLength = 0;
			return;
		}
		
		/// <summary>
		/// Stops playback and shuts the library down when a stream is open, swallowing any
		/// exception through ProjectData; unlike stop_track it leaves soundHandle set.
		/// </summary>
		public virtual void Dispose()
		{
			try
			{
				if (soundHandle != IntPtr.Zero)
				{
					uPausePosition = getfmod_GetPosition(soundHandle);
					getfmod_Stop(soundHandle);
					getfmod_Close();
				}
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				Exception exception = exception1;
				ProjectData.ClearProjectError();
			}
			return;
		}
		
		public void Play(string FileName)
		{
			currentSoundTrack = FileName;
			play_track(0);
			return;
		}
		
		/// <summary>
		/// Mode goes unchanged to FSOUND_Stream_Open; the other two entry points pass 0 and 2.
		/// </summary>
		public void Play(string FileName, int Mode)
		{
			currentSoundTrack = FileName;
			play_track(Mode);
			return;
		}
		
		public void PlayLoop(string FileName)
		{
			currentSoundTrack = FileName;
			play_track(2);
			return;
		}
		
		public void Stop1()
		{
			stop_track();
			return;
		}
		
		/// <summary>
		/// Like LengthMs and Position, this reads soundHandle as it is, so with no stream open
		/// IntPtr.Zero goes to the native call.
		/// </summary>
		public int Length1
		{
			get
			{
				int fmod_GetLength = getfmod_GetLength(soundHandle);
				return fmod_GetLength;
			}
		}
		
		public int LengthMs
		{
			get
			{
				int fmod_GetLength = getfmod_GetLengthMS(soundHandle);
				return fmod_GetLength;
			}
		}
		
		public uint Position
		{
			set
			{
				getfmod_SetPosition(soundHandle, value);
				return;
			}
			get
			{
				uint si = getfmod_GetPosition(soundHandle);
				return si;
			}
		}
		
		public double DLLVersion
		{
			get
			{
				double num = 1.3;
				return num;
			}
		}
		
		private void play_track(int f)
		{
			// The previous stream and the library are closed before Init, so each play starts from
			// a fresh initialisation with mixrate 44100 and 16 software channels.
			stop_track();
			getfmod_Init(44100, 16, 0);
			IntPtr fmodStream = fmod_getStream(currentSoundTrack);
			soundHandle = getfmod_Open(fmodStream, f, 0, 0);
			// The name stays pinned across the Open call and is released once Open returns.
			if (pinnedName.IsAllocated)
			{
				pinnedName.Free();
			}
			getfmod_Play(0, soundHandle);
			return;
		}
		
		private void stop_track()
		{
			// A handle counts as open when it is not IntPtr.Zero, as set in the constructor and
			// once the stream is closed.
			if (soundHandle != IntPtr.Zero)
			{
				uPausePosition = getfmod_GetPosition(soundHandle);
				getfmod_Stop(soundHandle);
				getfmod_StreamClose(soundHandle);
				getfmod_Close();
				soundHandle = IntPtr.Zero;
			}
			return;
		}
		
		private IntPtr fmod_getStream(string filename)
		{
			bool differs;
			// Encoding.Default gives the system ANSI bytes; the appended NUL terminates the native
			// string.
			byte[] name = Encoding.Default.GetBytes(filename + "\0");
			IntPtr pointer;
			GCHandle handle = GCHandle.Alloc(name, GCHandleType.Pinned);
			pointer = handle.AddrOfPinnedObject();
			short index = 0;
			differs = false;
			// The checked short index makes names over 32767 bytes throw OverflowException rather
			// than wrap.
			short last = checked((short)(name.Length - 1));
			while (index <= last)
			{
				// Each byte at the pinned address is compared with the array; a single mismatch
				// sets differs.
				if (Marshal.ReadByte(pointer, index) != name[index])
				{
					differs = true;
				}
				index = checked((short)(index + 1));
			}
			if (differs)
			{
				// On a mismatch the returned pointer is the pinned start plus 4 bytes, e.g. 0x1000
				// becomes 0x1004.
				pointer = new IntPtr(checked(handle.AddrOfPinnedObject().ToInt32() + 4));
			}
			if (handle.IsAllocated)
			{
				pinnedName = handle;
			}
			return pointer;
		}
	}
}
