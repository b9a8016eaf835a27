/*
 * Implements FileOpen. While interpreting, it opens a stream on a file under the source directory
 * and registers it in htStreams under a connection name, where the other file keywords look it up.
 * While translating, it emits the same registration as C# text. Mode "0" gives a reader, "1" a
 * writer with an optional append flag, and "2" a read-write random-access stream. Both paths
 * accept an optional cASCII word; otherwise UTF-8 is used.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection.Emit;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// Summary description for CkwFileOpen.
	/// </summary>
	public class CkwFileOpen : CkeyWords
	{
		public CkwFileOpen(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; //FileOpen

			//**************************
			Word word = CRunner.nextWord(true,ref place);

			// The connection name must be a variable-kind word, because it becomes the htStreams
			// key for every later read or write.
			if(word.sugMila != Word.SugMila.Mishtane)
			{
				CRunner.ThrowError("Invalid Connection Name.",place.LineI);
			}

			string conName = word.Value;
			//**************************

			place.WordI++; //שם קובץ.

			//**************************
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;

			// The file name may be any string expression, and it is later joined to b4pDir, so a
			// relative name resolves against the source's directory.
			string fileName = rr.vString;
			//**************************

			place.WordI++; //,

			//**************************
			word = CRunner.nextWord(true,ref place);

			string mode = word.Value;

			// Relative paths need the source directory, so opening is refused while b4pDir is
			// empty.
			if (CRunner.b4pDir == "")
			{
				CRunner.ThrowError("Source Code must be saved before using FileOpen.",place.LineI);
			}

			//encoding
			Encoding Ec = Encoding.UTF8;

			// The mode arrives as a literal word. Any value other than 0, 1 or 2 opens nothing and
			// raises no error.
			switch (mode) 
			{
				case("0"): // = input
				{
					word = CRunner.nextWord(true,ref place);
					if (word.Value == ",") 
					{
						place.WordI++; //,
						word = CRunner.nextWord(true,ref place);

						// The encoding word is compared case-insensitively, and any word other
						// than cascii keeps UTF-8.
						if (word.Value.ToLower(CRunner.cul) == "cascii")
						{
							Ec = Encoding.ASCII;
						}
						place.WordI++; //encoding
					}
					CStreamReader RST = new CStreamReader(Path.Combine(CRunner.b4pDir,fileName),Ec);
					CRunner.htStreams.Add(conName,RST);
          break;
				}
				case("1"): // = output append
				{
					bool append = false;
					word = CRunner.nextWord(true,ref place);
					// After mode 1, a comma starts either the append flag or, when a second comma
					// follows at once, the encoding slot with append left off.
					if (word.Value == ",") //encoding or mode??
					{
						word = CRunner.nextWord(true,ref place);
						switch (word.Value)
						{
							// cappend is matched case-sensitively, unlike cascii.
							case ("cappend"):
							{
								append = true;
								word = CRunner.nextWord(true,ref place);
								if (word.Value == ",") //encoding
								{
									word = CRunner.nextWord(true,ref place);
									if (word.Value.ToLower(CRunner.cul) == "cascii")
									{
										Ec = Encoding.ASCII;
										place.WordI++; //encoding
									}
								}
								break;								
							}
							case(","):
							{
								word = CRunner.nextWord(true,ref place);
								if (word.Value.ToLower(CRunner.cul) == "cascii")
								{
									Ec = Encoding.ASCII;
								}
								place.WordI++; //encoding
								break;
							}
							default:
							{
								break;
							}
						}
					}
					CStreamWriter RSO = new CStreamWriter(Path.Combine(CRunner.b4pDir, fileName), append, Ec);
					CRunner.htStreams.Add(conName, RSO);
					break;
				}
				case("2"): //== random acsses
				{
					// OpenOrCreate with ReadWrite creates a missing file instead of failing.
					// FilePut and FilePutByte later fetch this entry and cast it to FileStream.
					CStreamRandom RRA = new CStreamRandom(Path.Combine(CRunner.b4pDir, fileName), FileMode.OpenOrCreate, FileAccess.ReadWrite);
					CRunner.htStreams.Add(conName, RRA);
					place.WordI++; //mode
					break;
				}
				default:
				{
					break;
				}
			}
			//**************************
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			// The file-name expression is translated into its own builder so it can be placed
			// inside the emitted Path.Combine call.
			StringBuilder filename = new StringBuilder();

			place.WordI++;
			//**************************
			Word word = CRunner.nextWord(true,ref place);

			if(word.sugMila != Word.SugMila.Mishtane)
			{
				CRunner.ThrowError("Invalid Connection Name.",place.LineI);
			}

			string conName = word.Value;
			//**************************
			place.WordI++; //שם קובץ.

			CRunner.CMesharsher.TzorCode(ref place, true, filename, true);

			place.WordI++; //,

			//**************************
			word = CRunner.nextWord(true,ref place);

			string mode = word.Value;

			// These hold C# source fragments, not values: the encoding expression and the text of
			// the append argument.
			string encoding = "Encoding.UTF8";
			string Tmode = "false";
			switch (mode) 
			{
				case("0"): //'input
				{
                    word = CRunner.nextWord(true,ref place);

					if (word.Value == ",") 
					{
						place.WordI++; //,
						word = CRunner.nextWord(true,ref place);

						if (word.Value.ToLower(CRunner.cul) == "cascii")
						{
							encoding = "Encoding.ASCII";
						}
						place.WordI++; //encoding
					}

					// next Hash
					data.Append("htStreams.Add(\"" + conName + "\",new CStreamReader(Path.Combine(b4pdir," + filename.ToString() + ")," + encoding + "))");

					break;
				}
				case("1"): // 'output append
				{
					word = CRunner.nextWord(true, ref place);

					if (word.Value == ",") 
					{
						word = CRunner.nextWord(true,ref place);
						switch (word.Value)
						{
							case ("cappend"):
							{
								Tmode = "true";
								word = CRunner.nextWord(true,ref place);
								if (word.Value == ",") 
								{
									word = CRunner.nextWord(true,ref place);
									if (word.Value.ToLower(CRunner.cul) == "cascii")
									{
										encoding = "Encoding.ASCII";
										place.WordI++; //encoding
									}
								}
								break;								
							}
							case(","):
							{
								word = CRunner.nextWord(true,ref place);

								if (word.Value.ToLower(CRunner.cul) == "cascii")
								{
									encoding = "Encoding.ASCII";
								}
								place.WordI++; //encoding
								break;
							}
							default:
							{
								break;
							}
						}
					}

					// next Hash
					data.Append("htStreams.Add(\"" + conName + "\",new CStreamWriter(Path.Combine(b4pdir," + filename.ToString() + ")," + Tmode + "," + encoding + "))");

					break;
				}
				case("2"): //'random acsses
				{
					// next Hash
					data.Append("htStreams.Add(\"" + conName + "\",new CStreamRandom(Path.Combine(b4pdir," + filename.ToString() + "),FileMode.OpenOrCreate,FileAccess.ReadWrite))");

					place.WordI++; //mode
					break;
				}
				default:
				{
					break;
				}
			}
			//**************************
		}
	}
}
