/*
 * Builds a standalone executable from the loaded program. HidurMaleh asks for the output path and
 * calls Hidur3, which serializes the parsed lines, labels, subs, form designs, goto records,
 * object list and assemblies into a memory stream. HidurMaleh writes that stream and an icon flag
 * into a data file next to an IL template extracted for the target, then runs ilasm on the
 * template. If the raw data length read from the result is not a multiple of 4, it pads the data
 * file and assembles again. When an icon is set, RoshHakovez patches the headers and leaves the
 * stream where the first ShmorSemel call writes, so RoshHakovez must run first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace Dbasic
{
	/// <summary>
	/// Program compilation
	/// </summary>
	public class CMehader
	{
		/// <summary>
		/// Main form supplying the save dialog, file name, icon file, code pages and menu options
		/// read during the build.
		/// </summary>
		private Form1 form1;
		/// <summary>
		/// Same runner object the form holds; Hidur3 replaces and refills its tables, so building
		/// resets runner state.
		/// </summary>
		private CRunner CRunner;
		/// <summary>
		/// Raw data size read at header offset 436 by RoshHakovez; ShmorSemel positions and the
		/// icon section offsets are counted from it.
		/// </summary>
		public int relocRawData;
		
		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="form1">Main form</param>
		public CMehader(Form1 form1)
		{
			this.form1 = form1;
			// Only the reference is copied, so this field keeps whatever runner form1 held at
			// construction.
			CRunner = form1.CRunner;
		}
		
		
		/// <summary>
		/// Compile the program
		/// </summary>
		/// <param name="type">Type of program: mahshev, sp, yad</param>
		public void HidurMaleh(string type) 
		{
			FileStream fs = null;
			MemoryStream ms = null;
			FileStream fsMeafyen = null;
			// Only "mahshev" counts as Windows; this flag selects the screen size, include list,
			// icon bytes, config file and run-after behaviour.
			bool windows = type == "mahshev";
			// Stays empty until extraction, so the catch block's Directory.Exists check skips
			// deletion for early failures.
			string dirTmp ="";
			string ilasmFile = "";

			try 
			{
				form1.saveFileDialog1.Filter = "*.EXE|*.exe";
				// A suggested file name and folder are set only when b4pDir is known.
				if(CRunner.b4pDir != "")
				{
					form1.saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(form1.fileName) + ".exe";
					form1.saveFileDialog1.InitialDirectory = CRunner.b4pDir;
				}
				if(form1.saveFileDialog1.ShowDialog() == DialogResult.Cancel)
					return;
				string fileName = form1.saveFileDialog1.FileName;
   		
				// Create the program code stream
				ms = Hidur3(windows, type == "sp");
				// Hidur3 has already shown its own error message, so this path returns without
				// another message.
				if(ms == null)
					return;

				
   				//First, extract ilasm template from zip
   				ICSharpCode.SharpZipLib.Zip.FastZip fz = new ICSharpCode.SharpZipLib.Zip.FastZip();
				// Only entries under the target's folder are extracted; the filter is a regular
				// expression, so the doubled backslash matches one path separator.
				fz.ExtractZip(Path.Combine(CReturnPath.AppPath(), "b4p.dat"), Application.CommonAppDataPath, type + "\\\\*.*");
				dirTmp = (Path.Combine(Application.CommonAppDataPath, type + "\\"));
				string templateFile;
				string b4pFile;
				// Any type other than "mahshev" or "yad" gets the Smartphone template, which picks
				// the label for the success message and the data file name.
				if(type == "mahshev")
				{
					templateFile = "Desktop";
					b4pFile = Path.Combine(dirTmp, "B4PDesktop.n.b4p");
				}
				else if(type == "yad")
				{
					templateFile = "Device";
					b4pFile = Path.Combine(dirTmp, "B4Pruntime.n.b4p");
				}
				else
				{
					templateFile = "Smartphone";
					b4pFile = Path.Combine(dirTmp, "B4PSP.n.b4p");
				}
				
				// Create file "meafyen"
				fsMeafyen = new FileStream(b4pFile, FileMode.Create);
				ms.WriteTo(fsMeafyen);
				if(form1.iconFile != "")
				{
					fsMeafyen.WriteByte(1);  //Special button=icon 
					if(windows)
					{
						BinaryWriter bw = new BinaryWriter(fsMeafyen, System.Text.Encoding.UTF8);
						FileStream fsIcon = new FileStream(form1.iconFile, FileMode.Open, FileAccess.Read);
						// fsIcon.Length is a long, so BinaryWriter writes 8 bytes, low byte first.
						bw.Write(fsIcon.Length);
						byte[] buf = new byte[(int)fsIcon.Length];
						fsIcon.Read(buf, 0, (int)fsIcon.Length);
						fsMeafyen.Write(buf, 0, buf.GetLength(0));
						fsIcon.Close();
					}
				}
				else
				{
					fsMeafyen.WriteByte(0);  //Special button=icon
				}
				
				fsMeafyen.Close();
				// Compile file
				ilasmFile = Path.Combine(CReturnPath.AppPath(), "ilasm.exe");
				if (!File.Exists(Path.Combine(CReturnPath.AppPath(), "ilasm.exe")))
				{
					string ilasmPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
					// Strips the last folder from the system path; for example,
					// C:\Windows\System32 becomes C:\Windows, where the framework folder is then
					// appended.
					ilasmPath = ilasmPath.Substring(0,ilasmPath.LastIndexOf("\\"));
					ilasmPath += "\\Microsoft.NET\\Framework\\v1.1.4322\\ilasm.exe";
					bool blnIlmsPath = false;
					if(File.Exists(ilasmPath))
					{
						blnIlmsPath = true;
					}
					else
					{
						Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs");
						string[] names = key.GetValueNames();
						foreach (string name in names)
						{
							if (name.EndsWith(@"v1.1.4322\ilasm.exe.config"))
							{
								// Drops the trailing ".config" (7 characters), leaving the
								// ilasm.exe path.
								ilasmPath = name.Remove(name.Length - 7,7);
								blnIlmsPath = true;
								break;
							}
						}
					}
					ilasmFile = ilasmPath;
					// Failures to open the help page are swallowed; the exception is caught by the
					// outer handler, which shows it.
					if(blnIlmsPath == false)
					{
						try{System.Diagnostics.Process.Start("http://www.compiler-help.example/compiling.html");}
						catch{}
						throw new Exception("Cannot find ilasm.exe");
					}
				}
				System.Diagnostics.Process P = new System.Diagnostics.Process();
				P.StartInfo.FileName = ilasmFile;
				// The .il path is quoted so folders containing spaces reach ilasm as one argument.
				P.StartInfo.Arguments = "/quiet \"" + Path.Combine(dirTmp, type + ".il") + "\"";
				// Mono's ilasm reads the embedded data file from the current folder.
				P.StartInfo.WorkingDirectory = Path.Combine(Application.CommonAppDataPath, type);
				P.Start();
				P.WaitForExit();
				
				
				fs = new FileStream(Path.Combine(dirTmp, type + ".exe"), FileMode.Open);
				// Reads the 4-byte little-endian value at offset 256 of the assembled file.
				fs.Position = 256;   //RawDataLength
				int rawDataLen = ConvertDWord(fs);
				fs.Close();
				// Example: rawDataLen 1030 gives 1030 % 4 = 2, so bytes are appended for 1030 and
				// 1031, stopping at 1032. ilasm is then rerun with the same StartInfo over the
				// longer data file.
				if(rawDataLen % 4 != 0)
				{
					//Add padding
					fsMeafyen = new FileStream(b4pFile, FileMode.Open);
					fsMeafyen.Position = fsMeafyen.Length;
					for(; (rawDataLen % 4 != 0); rawDataLen++)
					{
						fsMeafyen.WriteByte(0);
					}
					fsMeafyen.Close();
					P.Start();
					P.WaitForExit();
				}

				// Icon patching edits the assembled file in the temporary folder before it is
				// copied out.
				if(form1.iconFile != "")
				{
					fs = new FileStream(Path.Combine(dirTmp, type + ".exe"), FileMode.Open);
					RoshHakovez(fs);
					
					//Icon
					ShmorSemel(fs, 16, false);
					fs.Position = relocRawData + 5744;   //1344+4256+128+16
					ShmorSemel(fs, 32, false);
					
					fs.Close();
				}
				
				ms.Close();
				// An existing file is overwritten, and the config copy takes the exe name plus
				// ".config".
				File.Copy(Path.Combine(dirTmp, type + ".exe"), fileName, true);
				if(windows)
					File.Copy(Path.Combine(CReturnPath.AppPath(), "desktopconfig"), fileName + ".config", true);
				else
                    File.Copy(Path.Combine(CReturnPath.AppPath(), "deviceconfig"), fileName + ".config", true);
									
				// The extracted folder is removed only here or in the catch block.
				Directory.Delete(dirTmp, true);
				MessageBox.Show(templateFile + " executable compiled successfully.", "Basic4ppc");
				if(form1.mnuRunAfter.Checked)
				{
					// Runs the result only for desktop builds, reusing the same Process object
					// with the new file, its folder and the form's command line.
					if(windows)   //Connect the remote to the new program
					{
						P.StartInfo.FileName = fileName;
						P.StartInfo.WorkingDirectory = Path.GetDirectoryName(fileName);
                        P.StartInfo.Arguments = form1.commandLine;
						P.Start();
					}
				}
			}
			catch(Exception e)
			{
				// Any failure, including a missing ilasm, lands here; open streams are closed and
				// errors from deleting the temporary folder are ignored.
				MessageBox.Show("Error compiling program:\r\n" + e.Message);
				if(fs != null)
					fs.Close();
				if(ms != null)
					ms.Close();
				if(fsMeafyen != null)
					fsMeafyen.Close();
				try
				{
					if(Directory.Exists(dirTmp))
						Directory.Delete(dirTmp, true);
				}
				catch{}
			}
		}
		
		
		#region Icon & directory

		
		/// <summary>
		/// Edits the assembled PE file in place at fixed offsets: each RVA it writes is shifted by
		/// 8192 (2048*4). It also fills a .rsrc section header and copies 4096 bytes from
		/// icondata.dat to relocRawData + 4096, the same position written into that header. It sets
		/// three icon descriptor RVAs and ends at relocRawData + 4360 for the caller's first
		/// ShmorSemel call.
		/// </summary>
		private void RoshHakovez(FileStream fs)
		{
			fs.Position = 134;   //2 bytes - Number of sections
			// Only the low byte of the 2-byte section count is written.
			fs.WriteByte(3);
			fs.Position = 161;   //1 byte  - directory start pointer
			fs.WriteByte(2);
			
			fs.Position = 208;   //table RVA
			int tableRVA = ConvertDWord(fs);
			// ConvertDWord moved the stream 4 bytes forward, so it seeks back before overwriting
			// the same field.
			fs.Position = 208;
			ToBytes(fs, tableRVA + 2048*4);
			
			fs.Position = 428;   //metadata RVA
			int metadataRVA = ConvertDWord(fs); 
			fs.Position = 264;   //Import dir
			ToBytes(fs, metadataRVA + 2048*4);

			//Relocation data
			fs.WriteByte(0x12);  fs.WriteByte(0x0f);
			fs.Position = 436;   //Raw data size
			// Sets the field that every later icon offset depends on.
			relocRawData = ConvertDWord(fs);
			
			fs.Position = 456;
			fs.WriteByte(0x2e);  fs.WriteByte(0x72);  //.rsrc
			fs.WriteByte(0x73);  fs.WriteByte(0x72);
			fs.WriteByte(0x63); fs.WriteByte(0x0);
			fs.WriteByte(0x0); fs.WriteByte(0x0);
			// Bytes 12 0F 00 00 form the little-endian value 0xF12, the same low pair written at
			// 268.
			fs.WriteByte(0x12); fs.WriteByte(0x0f);
			fs.WriteByte(0x0); fs.WriteByte(0x0);
			
			ToBytes(fs, metadataRVA + 2048*4);    //RVA
			// Bytes 00 10 00 00 form the little-endian value 0x1000.
			fs.WriteByte(0x0);  fs.WriteByte(0x10);
			fs.WriteByte(0x0);  fs.WriteByte(0x0);
			
			ToBytes(fs, relocRawData + 2048*2);   //Position
			
			fs.Position = 492;
			fs.WriteByte(0x40);  fs.WriteByte(0x00);  //Flags
			fs.WriteByte(0x00);  fs.WriteByte(0x40);
			fs.WriteByte(0x00);  fs.WriteByte(0x00);
			
			FileStream iconFile = new FileStream(Path.Combine(CReturnPath.AppPath(), "icondata.dat"), FileMode.Open);
			iconFile.Position = 0;
			byte[] buf = new byte[2048*2];
			// Reads exactly 4096 bytes; they become the section content starting at relocRawData +
			// 4096.
			iconFile.Read(buf, 0, (2048*2));
			
			fs.Position = relocRawData + 2048*2;
			fs.Write(buf, 0, (2048*2));
			
			// Icon descriptors
			fs.Position = relocRawData + 4256;   //Icon RVA
			// Each descriptor gets metadataRVA + 8192 plus its own offset into the copied data,
			// matching the shift used in the header.
			ToBytes(fs, metadataRVA + 224 + 2048*4);
			fs.Position = relocRawData + 4272;   //RVA of next descriptor
			ToBytes(fs, metadataRVA + 1608 + 2048*4);
			
			
			fs.Position = relocRawData + 4288;   //(group_ICON) RVA
			ToBytes(fs, metadataRVA + 3824 + 2048*4);
			
			iconFile.Close();
			
			// The 16x16 image data starts here; HidurMaleh relies on this position.
			fs.Position = relocRawData + 4360;
		}
		/// <summary>
		/// Combines four bytes, lowest first. Example: 00 10 00 00 gives 4096. If the top byte is
		/// 128 or more, the unchecked int arithmetic wraps to a negative result.
		/// </summary>
		private int ConvertDWord(FileStream fs)
		{
			int i1 = fs.ReadByte();
			int i2 = fs.ReadByte();
			int i3 = fs.ReadByte();
			int i4 = fs.ReadByte();
			return i1 + (i2 * 256) + (i3 * 256*256) + (i4 * 256*256*256);
		}
		/// <summary>
		/// Inverse of ConvertDWord for non-negative n, writing the low byte first. Example: 12288
		/// (0x3000) is written as 00 30 00 00.
		/// </summary>
		private void ToBytes(FileStream fs, int n)
		{
			int i1 = n % 256;
			n = n/256;
			int i2 = n % 256;
			n = n/256;
			int i3 = n % 256;
			n = n/256;
			int i4 = n % 256;
			
			fs.WriteByte((byte)i1);
			fs.WriteByte((byte)i2);
			fs.WriteByte((byte)i3);
			fs.WriteByte((byte)i4);
		}		
		
		/// <summary>
		/// Scales the form's icon file to size x size and draws it onto an ARGB bitmap. It writes a
		/// palette of up to 256 four-byte entries at pos, one palette index per pixel at pos +
		/// 1024, then a 1-bit AND mask. Pixel rows go bottom row first. A fully transparent pixel
		/// gets mask bit 1.
		/// </summary>
		public void ShmorSemel(FileStream fs, int size, bool searchForPosition)
		{
			Icon ic = new Icon(form1.iconFile);
			Icon ic2 = new Icon(ic, size, size);
			Bitmap bm = ic2.ToBitmap();
			Bitmap bm16 = new Bitmap(size, size);
			Graphics g = Graphics.FromImage(bm16);
			g.DrawImage(bm, 0, 0, size, size);
			int [,] matAnd = new int[size, size];
			
			
			long pos = fs.Position;
			// Both calls in this class pass false and rely on the current position.
			if(searchForPosition)
			{
				//To be used to rebuild the whole exe file
				for(;;)
				{
					//FF FF FF 00 EE EE EE 00 DD DD
					if(fs.ReadByte() == 255 && fs.ReadByte() == 255 && fs.ReadByte() == 255 && fs.ReadByte() == 0
					&& fs.ReadByte() == 238 && fs.ReadByte() == 238 && fs.ReadByte() == 238 && fs.ReadByte() == 0
					&& fs.ReadByte() == 221 && fs.ReadByte() == 221)
						break;
					else
						pos = fs.Position;
				}
			}

			
			// 1024 bytes are reserved for the palette: 256 entries of 4 bytes.
			long pos16 = pos + 1024;
			
			Hashtable htColors = new Hashtable();
			
			int i, j;
			
			//Color depth must be 8bit color (256 colors)
			int colors = 0;
			int l = 0;   //CurrentPized
			// j runs from the bottom row up, so matAnd row 0 holds the bottom row and both
			// sections share that order.
			for(j = size - 1; j >= 0; j--)
			{
				for(i = 0; i < size; i++)
				{
					Color clr = bm16.GetPixel(i, j);
					if(clr.A > 0)
						matAnd[i, size - 1 - j] = 0;
					else
						matAnd[i, size - 1 - j] = 1;
					
					// The first pixel is always a new colour, so the stream reaches the pixel area
					// through the seek below before any index byte is written.
					if(htColors.Contains(clr) == false)
					{
						// Indexes 0 to 255 are allowed; the 257th distinct colour throws.
						if(colors > 255)
							throw new Exception("Icon must include up to 256 colors.");
						
						htColors.Add(clr, colors);
						fs.Seek(pos + (colors * 4), SeekOrigin.Begin);
						// Each entry is stored as blue, green, red; the fourth byte is skipped,
						// not written.
						fs.WriteByte(clr.B);
						fs.WriteByte(clr.G);
						fs.WriteByte(clr.R);
						colors++;
						
						// Writing the palette moved the stream, so it returns to the pixel slot
						// numbered l.
						fs.Seek(pos16 + l, SeekOrigin.Begin);
					}
					fs.WriteByte((byte)(int)htColors[clr]);
					l++;
				}   //for i
			}   //for j

			// The mask follows the last index byte directly. Each byte packs 8 pixels with the
			// leftmost pixel in the highest bit. Example: bits 1,1,0,0,0,0,0,1 give 128+64+1 =
			// 193.
			int x = 0;
			for(j = 0; j < size; j++)
			{
				//32x32
				for(i = 0; i < size; i += 8)
				{
					x = 0;
					for(int y = 0; y < 8; y++)
					{
						x = x + (matAnd[i + y, j] * (int)Math.Pow(2, 7 - y));
					}
					fs.WriteByte((byte)x);
					//16x16
					if(size == 16 && i % 32 != 0)
					{
						fs.WriteByte(0);
						fs.WriteByte(0);
					}
						
				}
			}
		}
		#endregion Icon with directory
		
		#region Hidur3
		/// <summary>
		/// Return serialized code to execute in a memory stream
		/// </summary>
		/// <param name="windows">true = Windows</param>
		/// <param name="SP">is the program for Smartphones?</param>
		/// <returns>code stream</returns>
		private MemoryStream Hidur3(bool windows, bool SP)
		{ 
			//Prepare
			CRunner.htSubs = new Hashtable();
			// BreakToLines refills these tables, so they are reset first; modulesNames gets one
			// slot per code page.
			CRunner.htLabels = new Hashtable();
			CRunner.lines = new ArrayList();   //Each line is an ArrayList of words
			CRunner.alAssembly.Clear();
			CRunner.modulesNames = new string[form1.htCodePages.Count];
			Form1.blnCheckUnassigned = form1.mnuCheckUnassigned.Checked;

			//Included files
			ArrayList alInclude;
			// .txt includes are read from b4pDir and appended to includedText, each preceded by
			// CRLF; .dll names go to alAssembly; other extensions are ignored.
			if(windows)
				alInclude = frmInclude.alDesktop;
			else
				alInclude = frmInclude.alDevice;
			Form1.includedText = "";
			if(alInclude.Count > 0)
			{
				foreach(string includeFile in alInclude)
				{
					if(Path.GetExtension(includeFile).ToLower(CRunner.cul) == ".txt")
					{
						using(StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pDir, includeFile), System.Text.Encoding.UTF8))
						{
							Form1.includedText = Form1.includedText + "\r\n" + sr.ReadToEnd();
						}
						continue;
					}
					if(Path.GetExtension(includeFile).ToLower(CRunner.cul) == ".dll")
						CRunner.alAssembly.Add(includeFile);
				}
			}
			alInclude = null;
			CRunner.alGotoWords = new ArrayList();
			// Index 0 holds a null placeholder, which WriteAlGotoWords skips by starting at 1.
			CRunner.alGotoWords.Add(null);
						
			//Break the program down to lines and words
			try
			{
				form1.lw.BreakToLines(form1.htCodePages, SP, false);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				// Returns null so the caller stops after this message.
				return null;
			}
			
			//Design---
			int k = 0;
			CCodePage cp;
			CRunner.alDesignText.Clear();
			CRunner.objectsText = "";
			// Design texts and module names are added in the same Hashtable enumeration order, so
			// alDesignText[i] belongs to modulesNames[i].
			foreach(DictionaryEntry de in form1.htCodePages)
			{
				cp = (CCodePage)de.Value;
				foreach(DictionaryEntry deObj in cp.htObjects)
				{
					// One line per object in the form "_page_object:class".
					CRunner.objectsText += "_" + cp.nameToLower + "_" + deObj.Key + ":" + ((ObjectsUI)deObj.Value).className + "\r\n";
				}
				CRunner.alDesignText.Add(cp.pageDesignText);
				CRunner.modulesNames[k] = cp.nameToLower;
                k++;
			}
			//---
			
			try
			{	
				//Hidur 3 :)
				MemoryStream msMeafyen = new MemoryStream();
				// Order written: version, desktop screen size, labels, subs, main name, page
				// names, line count, lines, design block, goto records, object text, assemblies.
				// Strings are length-prefixed UTF-8.
				BinaryWriter bw = new BinaryWriter(msMeafyen, System.Text.Encoding.UTF8);   //Hidur
				bw.Write(CRunner.VERSION);
				
				if(windows)
				{
					bw.Write(CRunner.screenX);
					bw.Write(CRunner.screenY);
				}
				
				// Each label and sub is written as its name, line index and word index.
				bw.Write(CRunner.htLabels.Count);  
				foreach(DictionaryEntry de in CRunner.htLabels)
				{
					bw.Write(de.Key.ToString());
					bw.Write(((Place)de.Value).LineI);
					bw.Write(((Place)de.Value).WordI);
				}
					
				bw.Write(CRunner.htSubs.Count);
				foreach(DictionaryEntry de in CRunner.htSubs)
				{
					bw.Write(de.Key.ToString());
					bw.Write(((Place)de.Value).LineI);
					bw.Write(((Place)de.Value).WordI);
				}
				
				bw.Write(Form1.MainName);   //BUG43 __ Write Main and not main
				bw.Write(form1.htCodePages.Count); 
				int i, j;
				
				// Page names are written in this same order, so IndexOf(l.page) below refers to
				// them.
				ArrayList alPages = new ArrayList();
				foreach(DictionaryEntry de in form1.htCodePages)
				{
					cp = (CCodePage)de.Value;
					bw.Write(cp.name);
                    alPages.Add(cp);
				}
					
				// Example: 101 entries in lines give 100, because index 0 is unused.
				int totalLines = CRunner.lines.Count - 1;   //The first line doesn't exist
				bw.Write(totalLines);
				
				Word w;
				Line l;
				long posBlock, posEnd;
				//Clines
				for(i = form1.mebalbel - 2; i <= totalLines; i++)
				{
					//Line of program
					l = (Line)CRunner.lines[i];
					bw.Write(l.number);   //Compiled number (all modules together)
					bw.Write(alPages.IndexOf(l.page));
					
					bw.Write(l.words.Count);
					foreach(Word itemW in l.words)   //Words
					{
						// Value is left out for Shmura words, so a reader must check the type byte
						// first.
						bw.Write((byte)itemW.sugMila);
						bw.Write(itemW.KeyWord);
						bw.Write(itemW.Level);
						if(itemW.sugMila != Word.SugMila.Shmura)   
							bw.Write(itemW.Value);  
					}  //for words
				} //for i lines
				
				posBlock = bw.BaseStream.Position;
				// Placeholder patched below with posEnd - posBlock, which includes these 8 bytes.
				// Example: posBlock 500 and posEnd 740 give 240.
				bw.Write((long)1000);   //Offset of next block. We will fill the real number later.
				        
				//Clayout
				//Hidur design
				for(i = 0; i < CRunner.alDesignText.Count; i++)
				{
                    // Set per module while that module's design is serialized.
                    CRunner.currentModule = "_" + CRunner.modulesNames[i] + "_";
					HidurMeazev(bw, CRunner.alDesignText[i] as string, SP);
				}
				
				// Marks the end of the design entries inside the block.
				bw.Write((int)999);   //End of design
				posEnd = bw.BaseStream.Position;
				
				bw.Seek((int)posBlock, SeekOrigin.Begin);
				bw.Write((long)(posEnd - posBlock));
				bw.Seek((int)posEnd, SeekOrigin.Begin);
				
				WriteAlGotoWords(bw);
				
				//Object names and types
				bw.Write(CRunner.objectsText);   

				//External assemblies (WebClient,...)
                bw.Write(CRunner.alAssembly.Count);
				foreach(string s in CRunner.alAssembly)
				{
                    bw.Write(s);
				}
				
				return msMeafyen;
			
			}
			catch(Exception e)
			{
				MessageBox.Show("Error compiling program:\r\n" + e.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error); 
				return null;
			}
		}
		/// <summary>
		/// Each int entry n is followed by n/2 (name, Place) pairs and becomes record 1, n, then
		/// the pairs. Any other entry is a Place alone and becomes record 3. Example:
		/// null,4,"a",P1,"b",P2,P3 gives 1,4,a,l,w,b,l,w,3,l,w,888.
		/// </summary>
		private void WriteAlGotoWords(BinaryWriter bw)
		{
			ArrayList alGoto = CRunner.alGotoWords;
			int i = 1;
			int j = 0;
			
			while(i < alGoto.Count)
			{
				if(alGoto[i] is int)
				{
					bw.Write((int)1);   //Failed Next exception / sub / goto
					j = (int)alGoto[i++];
					bw.Write(j);
					// k steps by 2, so the count is of entries, not of pairs.
					for(int k = 0; k < j; k += 2)
					{
						bw.Write((string)alGoto[i++]);
						Place wordPl = (Place)alGoto[i++];
						bw.Write(wordPl.LineI);							
						bw.Write(wordPl.WordI);	
					}
				}
				else
				{
					bw.Write((int)3);   //Failed for exception
					Place wordPl = (Place)alGoto[i++];
					bw.Write(wordPl.LineI);							
					bw.Write(wordPl.WordI);	
				}
			}
			bw.Write((int)888);
		}
		
		/// <summary>
		/// Hidur 3 design
		/// </summary>
		/// <param name="bw">Output writer</param>
		/// <param name="s">string</param>
		/// <param name="SP">is the program for Smartphones?</param>
		public void HidurMeazev(BinaryWriter bw, string s, bool SP)
		{
            Type tBuilder = CRunner.CBuildDesigner.GetType();
			
			int serialForStart = 0;
			int pos;
			string type;
			string stParam = "";
			string cmdName = "";
			int cmdNumber = 0;

			Hashtable htMenusRoots = null;
			Hashtable htMenus = null;
			if(SP)
			{
                htMenusRoots = new Hashtable();
				htMenus = new Hashtable();
			}

			
			while(true)
			{
				// The first search starts at index 12, and each later one starts 12 characters
				// past the previous match; no further match ends the design.
				serialForStart = s.IndexOf("\nadd", serialForStart + 12);  //after Begin1
				if(serialForStart == -1)   //End of design
					return;
				pos = s.IndexOf("(", serialForStart + 1);
				
				// The type sits between the 4-character "\nadd" and "("; each case's start offset
				// is 5 plus its type length, e.g. form 4+4+1 = 9.
				type = s.Substring(serialForStart + 4, pos - serialForStart - 4);
				pos = s.IndexOf(")@", serialForStart + 12);

                switch (type)
                {
                    case "form":
                        cmdNumber = 1;
                        cmdName = "Form";
                        stParam = s.Substring(serialForStart + 9, pos - serialForStart - 9);
                        // Every form starts an empty list of root menu names keyed by its
                        // lowercased name.
                        if (SP)   //Start a list for each full screen form
                            htMenusRoots.Add(stParam.Substring(0, stParam.IndexOf(",")).ToLower(CRunner.cul), new ArrayList());
                        break;
                    case "panel":
                        cmdNumber = 2;
                        cmdName = "Panel";
                        stParam = s.Substring(serialForStart + 10, pos - serialForStart - 10);
                        break;
                    case "menuitem":
                        cmdNumber = 3;
                        cmdName = "Menu";
                        stParam = s.Substring(serialForStart + 13, pos - serialForStart - 13);
                        // The first field is the parent. When it names a form, the second field is
                        // a root item: a third root throws, and the first root is recorded so
                        // later items under it throw.
                        if (SP)   //Update the list of sub menus for each form
                        {
                            int iPoint1 = stParam.IndexOf(",");
                            string fName = stParam.Substring(0, iPoint1).ToLower(CRunner.cul);

                            if (htMenus.Contains(fName))
                                throw new Exception("The leftmost menu item cannot include sub menus (Smartphone limitation).");

                            if (htMenusRoots.Contains(fName))
                            {
                                ArrayList al = (ArrayList)htMenusRoots[fName];
                                object subOrMenu = stParam.Substring(iPoint1 + 1, stParam.IndexOf(",", iPoint1 + 1) - iPoint1 - 1).ToLower(CRunner.cul);
                                al.Add(subOrMenu);
                                if (al.Count > 2)
                                    throw new Exception("Smartphones do not support more than two main (root) menu items.");
                                if (al.Count == 1)
                                    htMenus.Add(subOrMenu, null);   //Leftmost menu
                            }
                        }
                        break;
                    case "button":
                        if (SP)
                            throw new Exception("Smartphones do not support the Button control.");
                        cmdNumber = 4;
                        cmdName = "Button";
                        stParam = s.Substring(serialForStart + 11, pos - serialForStart - 11);
                        break;
                    case "textbox":
                        cmdNumber = 5;
                        cmdName = "TextBox";
                        stParam = s.Substring(serialForStart + 12, pos - serialForStart - 12);
                        break;
                    case "combo":
                        cmdNumber = 6;
                        cmdName = "Combo";
                        stParam = s.Substring(serialForStart + 10, pos - serialForStart - 10);
                        break;
                    case "listbox":
                        if (SP)
                            throw new Exception("Smartphones do not support the ListBox control.");
                        cmdNumber = 7;
                        cmdName = "ListBox";
                        stParam = s.Substring(serialForStart + 12, pos - serialForStart - 12);
                        break;
                    case "radiobtn":
                        if (SP)
                            throw new Exception("Smartphones do not support the RadioBtn control.");
                        cmdNumber = 8;
                        cmdName = "RadioBtn";
                        stParam = s.Substring(serialForStart + 13, pos - serialForStart - 13);
                        break;
                    case "checkbox":
                        cmdNumber = 9;
                        cmdName = "CheckBox";
                        stParam = s.Substring(serialForStart + 13, pos - serialForStart - 13);
                        break;
                    case "image":
                        cmdNumber = 10;
                        cmdName = "Image";
                        stParam = s.Substring(serialForStart + 10, pos - serialForStart - 10);
                        break;
                    case "label":
                        cmdNumber = 11;
                        cmdName = "Label";
                        stParam = s.Substring(serialForStart + 10, pos - serialForStart - 10);
                        break;
                    case "timer":
                        cmdNumber = 12;
                        cmdName = "Timer";
                        stParam = s.Substring(serialForStart + 10, pos - serialForStart - 10);
                        break;
                    case "opendialog":
                        cmdNumber = 13;
                        cmdName = "OpenDialog";
                        stParam = s.Substring(serialForStart + 15, pos - serialForStart - 15);
                        break;
                    case "savedialog":
                        if (SP)
                            throw new Exception("Smartphones do not support the SaveDialog control.");
                        cmdNumber = 14;
                        cmdName = "SaveDialog";
                        stParam = s.Substring(serialForStart + 15, pos - serialForStart - 15);
                        break;
                    case "datetime":
                        if (SP)
                            throw new Exception("Smartphones do not support the Calendar control.");
                        cmdNumber = 15;
                        cmdName = "DateTime";
                        stParam = s.Substring(serialForStart + 13, pos - serialForStart - 13);
                        break;
                    case "num":
                        if (SP)
                            throw new Exception("Smartphones do not support the NumUpDown control.");
                        cmdNumber = 16;
                        cmdName = "NumUpDown";
                        stParam = s.Substring(serialForStart + 8, pos - serialForStart - 8);
                        break;
                    case "imagelist":
                        cmdNumber = 17;
                        cmdName = "ImageList";
                        stParam = s.Substring(serialForStart + 14, pos - serialForStart - 14);
                        break;
                    case "arraylist":
                        cmdNumber = 18;
                        cmdName = "ArrayList";
                        stParam = s.Substring(serialForStart + 14, pos - serialForStart - 14);
                        break;
                    case "imagebutton":
                        if (SP)
                            throw new Exception("Smartphones do not support the ImageButton control.");
                        cmdNumber = 19;
                        cmdName = "ImageButton";
                        stParam = s.Substring(serialForStart + 16, pos - serialForStart - 16);
                        break;
                    case "table":
                        cmdNumber = 20;
                        cmdName = "Table";
                        stParam = s.Substring(serialForStart + 10, pos - serialForStart - 10);
                        break;
                    default:
                        // Any unlisted control type stops serialization.
                        throw new Exception("Error building controls layout.");
                }
				
				object[] oParams;
				int i;
				// Calls a static method named after the control, passing the parameter text in
				// slot 0; Invoke copies the other filled arguments back into oParams.
				System.Reflection.MethodInfo mi = tBuilder.GetMethod(cmdName + "GetProperties");
				oParams = new object[mi.GetParameters().GetLength(0)];

                oParams[0] = stParam;
                mi.Invoke(null, oParams);
                bw.Write(cmdNumber);
                // Values are written by runtime type: Color as ARGB, string[] as count then items;
                // other types are not written.
                for (i = 1; i < oParams.GetLength(0); i++)
                {
                    if (oParams[i].GetType() == typeof(int))
                        bw.Write((int)oParams[i]);
                    else if (oParams[i].GetType() == typeof(string))
                        bw.Write((string)oParams[i]);
                    else if (oParams[i].GetType() == typeof(float))
                        bw.Write((float)oParams[i]);
                    else if (oParams[i].GetType() == typeof(bool))
                        bw.Write((bool)oParams[i]);
                    else if (oParams[i].GetType() == typeof(Color))
                        bw.Write(((Color)oParams[i]).ToArgb());
                    else if (oParams[i].GetType() == typeof(string[]))
                    {
                        bw.Write(((string[])oParams[i]).GetLength(0));
                        foreach (string stx in (string[])oParams[i])
                        {
                            bw.Write(stx);
                        }
                    }

                }
			}   //While
		}   //Hidur Meazev
		#endregion Hidur3
	}
}
