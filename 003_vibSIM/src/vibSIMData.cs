/*
 * Holds the application-wide state of vibSIM in static fields, and reads and writes projects.
 * OpenTextFile parses a .vsp text file in two passes. The first pass sorts each line into a
 * comment, a typed C line (C Suspended Rotors, C Alpha, C Result) or a header/data pair that
 * becomes a TInputBase block. The second pass takes blocks out of that list to build the project,
 * its rotors with their eccentrics, and its bearing, friction and control parts. It then fills the
 * eccentric readjustment data and the time series from the saved C lines. The open and save
 * methods return only null or false on failure, so callers read the static status property
 * afterwards to learn the reason.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using static vibSIM.vibSIMErrors;
using DataHandling;

namespace vibSIM
{
	/// <summary>
	/// Alle in vibSIM globalen Daten
	/// </summary>
	public static class vibSIMData
	{
		public const int Version = 1;

		public static FMain MainWindow;
		public static FHTMLViewer HTMLViewer = new FHTMLViewer();
		public static Collection<FLog> LogWindows = new Collection<FLog>();
		public static Collection<FDiagram> DiagWindows = new Collection<FDiagram>();
		public static TvibSIMResources Resources = new TvibSIMResources();
		public static Collection<TProject> Projects = new Collection<TProject>();

		/// <summary>
		/// Field initializers run before this body, so Resources already holds a fresh instance
		/// when Init is called; that instance is then replaced by whatever LoadResources returns.
		/// </summary>
		static vibSIMData()
		{
			Resources.Init();
			Resources = TvibSIMResourcesIO.LoadResources();
		}

		private static int NewProjectCounter = 0;

		public static TProject NewProject()
		{
			TProject Result = new TProject();
			// NewProjectCounter += 1 yields the incremented value, so the first project is
			// numbered 1 and the second 2, and the count is not reset while the program runs.
			Result.pFileName = string.Format("{0} {1}", "new vibSIM project", NewProjectCounter += 1);
			return Result;
		}

		#region OpenFile

		/// <summary>
		/// Status of the most recent OpenTextFile call; it is reset at the start of each call and
		/// is the only way to learn why null was returned.
		/// </summary>
		private static TOpenFileResult pOpenFileResult = TOpenFileResult.Unspecified;
		public static TOpenFileResult OpenFileResult
		{
			get { return pOpenFileResult; }
		}

		public static TProject OpenTextFile(string FileName)
		{
			pOpenFileResult = TOpenFileResult.Unspecified;

			// Only the extension is checked, case-insensitively, so a.vsp and a.VSP both pass
			// before the file is looked for.
			if ((Path.GetExtension(FileName).ToUpper() != ".VSP"))
			{
				pOpenFileResult = TOpenFileResult.UnknownExtension;
				return null;
			}
			if (!File.Exists(FileName))
			{
				pOpenFileResult = TOpenFileResult.NotFound;
				return null;
			}

			// Blocks parsed in the first pass; the second pass removes each block it assigns, so a
			// block is used at most once.
			Collection<TInputBase> InputParams = new Collection<TInputBase>();
			Collection<string> InputComments = new Collection<string>();
			Collection<string> InputResults = new Collection<string>();
			Collection<string> InputAlphas = new Collection<string>();
			// Stays empty if the file has no C Suspended Rotors line, and then no rotor is marked
			// suspended.
			int[] SuspendedRotors = new int[0];
			Regex ReNumber = new Regex(@"[\+\-]?\d+");
			Regex ReRealNumber = new Regex(@"[\+\-]?\d+([\.|,]\d*)?([e|E][\+\-]?\d+)?");
			MatchCollection M1 = null;
			MatchCollection M2 = null;
			bool Encoded;
			bool Adjust;
			string Line;
			string TrimedLine;
			int i;
			TInputBase InputParam;
			int j, ii, k;
			TProject Project;
			int InputIndex;
			int[] ss, ts, fs;
			int z;
			int[] ss1, ts1, fs1;
			int z1;
			int z2;
			TRotor Rotor1;
			int[] ss2, ts2, ts3;
			int z3;
			TExcenter Excenter1;
			int[] ss4, ts4, ts5;
			int z4;
			TExcenter Excenter2;
			int[] ss6, ts6, ts7;
			int z5;
			TExcenterActualisation Excenter2Actualisation;
			int[] ts8, ss9, fs9;
			int z6;
			TBearing Bearing;
			int[] ts10, ss11, fs11;
			int z7;
			TFriction Friction;
			int[] ts12, ss13, fs13;
			int z8;
			TControl Control;
			int c, p;
			TRotor ExchangeRotor;
			int alpha, dummy, n, k2, l, r;

			try
			{
				using (StreamReader sr = new StreamReader(FileName))
				{
					while ((Line = sr.ReadLine()) != null)
					{
						// Integers are extracted from every line, C lines included, because both
						// the suspended-rotor list and a block header take their values from M1.
						M1 = ReNumber.Matches(Line);  // all Integerzahlen im String zerlegen

						if (Line.IndexOf("C Suspended Rotors") == 0)	// Infos aus Kommentarzeile??
						{
							SuspendedRotors = new int[M1.Count];
							for (i = 0; i < M1.Count; i++)
							{
								// For the line C Suspended Rotors 2 5 this yields {2, 5}; a later
								// line of this kind replaces the array.
								SuspendedRotors[i] = int.Parse(M1[i].Value);
							}
						}
						else if (Line.IndexOf("C Alpha") == 0)	// Infos aus Kommentarzeile??
						{
							// Alpha and result lines keep their prefix and are only evaluated
							// after the rotors are built and sorted.
							InputAlphas.Add(Line);
						}
						else if (Line.IndexOf("C Result") == 0) // Infos aus Kommentarzeile??
						{
							InputResults.Add(Line);
						}

						else if (Line.IndexOf("C ") == 0)	// Infos aus Kommentarzeile??
						{
							// Comments pile up until a block is accepted and are then attached to
							// it, so all comment lines before a header belong to that block.
							InputComments.Add(Line);	// muessen nur gesichert werden,
							// da unklar, nach wievielen Pfadzeilen (o) die die Parameter-Pfad folgt

							// Die "C " werden nur aus Einfachheit entfernt beim Abarbeiten der inputComments-Liste
						}

						else
						{
							// Zeile für Parameterdatei laden
							Line = sr.ReadLine();
							// A header on the last line has no data line, so reading ends and that
							// header is dropped.
							if (Line == null) break;

							// A header whose first three integers are 0, a positive number and 3
							// marks a block whose data line is a file name; a header with fewer
							// than three integers throws here and ends in ReadError.
							Encoded = ((int.Parse(M1[0].Value) == 0) && (int.Parse(M1[1].Value) > 0) && (int.Parse(M1[2].Value) == 3));
							Adjust = false;
							if (!Encoded)
							{
								M2 = ReRealNumber.Matches(Line);
								// Otherwise the data line must hold at least eight real numbers; a
								// pair that is neither is skipped, and its pending comments stay
								// for the next accepted block.
								Adjust = M2.Count >= 8;
							}

							if (Encoded || Adjust)
							{
								InputParam = new TInputBase();

								// The first loop counts the non-empty comments to size the array
								// and the second fills it; removing the first character drops the
								// C, so "C  Rotor one" becomes "Rotor one".
								j = 0;
								for (ii = 0; ii < InputComments.Count; ii++)
								{
									if (InputComments[ii].Remove(0, 1).Trim() != "") j++;
								}
								InputParam.Comment = new string[j];
								j = 0;
								for (ii = 0; ii < InputComments.Count; ii++)
								{
									TrimedLine = InputComments[ii].Remove(0, 1).Trim();
									if (TrimedLine != "") InputParam.Comment[j++] = TrimedLine;
								}


								for (ii = 0; ii < M1.Count; ii++)
								{
									InputParam.pIntParam[ii] = int.Parse(M1[ii].Value);
								}
								// Headers with fewer than five integers have the remaining slots
								// up to index 4 set to zero; for example, 0 1 gives 0, 1, 0, 0, 0.
								for (ii = M1.Count; ii < 5; ii++)
								{
									InputParam.pIntParam[ii] = 0;
								}

								if (Encoded)
								{
									InputParam.pAdjustFileName = Line.Trim();
								}
								else if (Adjust)
								{
									// Only the first eight numbers are taken; any further ones on
									// the line are ignored.
									for (ii = 0; ii < 8; ii++)
									{
										InputParam.pRealParam[ii] = NumberIO.StrToDouble(M2[ii].Value);
									}
								}

								InputParams.Add(InputParam);
								InputComments.Clear();
							}
						}
					}	// while
				}	// using
			}
			catch
			{
				// Any failure while reading, including a malformed header, gives ReadError; the
				// using block has already closed the file.
				pOpenFileResult = TOpenFileResult.ReadError;
				return null;
			}
			if (InputParams.Count < 1)
			{
				pOpenFileResult = TOpenFileResult.NoData;
				return null;
			}

			Project = new TProject();
			// Projektdaten entnehmen
			InputIndex = -1;
			// Each part type is looked up by calling Fits with three int arrays built for it, and
			// the first matching block in file order is taken.
			ss = new int[2];
			ts = new int[2];
			ts[0] = 1;
			fs = new int[0];
			for (z = 0; z < InputParams.Count; z++)
			{
				if (InputParams[z].Fits(ss, ts, fs))
				{
					InputIndex = z;
					break;
				}
			}
			if (InputIndex < 0)
			{
				pOpenFileResult = TOpenFileResult.NoProject;
			}
			else
			{
				Project.CopyParamsFrom(InputParams[InputIndex]);
				Project.Comment = InputParams[InputIndex].Comment;
				// Removing the block keeps it out of every later search.
				InputParams.RemoveAt(InputIndex);
			}

			// Rotordaten entnehmen
			while (true)
			{
				// Rotors are taken one per pass, in file order, until no block matches; each
				// rotor's eccentric blocks are searched right after it.
				InputIndex = -1;
				ss1 = new int[2];
				fs1 = new int[0];
				ts1 = new int[2];
				ts1[0] = 2;
				for (z1 = 0; z1 < InputParams.Count; z1++)
				{
					if (InputParams[z1].Fits(ss1, fs1, ts1))
					{
						InputIndex = z1;
						break;
					}
				}
				if (InputIndex < 0) break;

				Rotor1 = new TRotor();
				Rotor1.CopyParamsFrom(InputParams[InputIndex]);
				Rotor1.Comment = InputParams[InputIndex].Comment;
				for (z2 = 0; z2 < SuspendedRotors.Length; z2++)
				{
					// A rotor counts as suspended when its pIntParam[1] appears in the C Suspended
					// Rotors list.
					if (SuspendedRotors[z2] == InputParams[InputIndex].pIntParam[1])
					{
						Rotor1.ItemIsSuspended = true;
						break;
					}
				}
				Project.AddRotor(Rotor1);
				InputParams.RemoveAt(InputIndex);

				//  Exzenter-1 Parameter entnehmen
				while (true)
				{
					// The loop repeats until no block matches, so every matching block is removed
					// and the last one found stays on the rotor.
					InputIndex = -1;
					ss2 = new int[2];
					ts2 = new int[2];
					ts2[0] = 1;
					// Ties the search to the current rotor through its pIntParam[1] value.
					ts2[1] = Rotor1.pIntParam[1];
					ts3 = new int[2];
					ts3[0] = 2;
					ts3[1] = 1;
					for (z3 = 0; z3 < InputParams.Count; z3++)
					{
						if (
						  InputParams[z3].Fits(ss2, ts2, ts3))
						{
							InputIndex = z3;
							break;
						}
					}
					if (InputIndex >= 0)
					{
						Excenter1 = new TExcenter();
						Excenter1.CopyParamsFrom(InputParams[InputIndex]);
						Excenter1.Comment = InputParams[InputIndex].Comment;
						Excenter1.pHost = Rotor1;
						Rotor1.Excenter1 = Excenter1;
						InputParams.RemoveAt(InputIndex);
					}
					else break;
				}

				//  Exzenter-2 Parameter entnehmen
				while (true)
				{
					InputIndex = -1;
					ss4 = new int[2];
					ts4 = new int[2];
					ts4[0] = 1;
					ts4[1] = Rotor1.pIntParam[1];
					ts5 = new int[2];
					ts5[0] = 2;
					ts5[1] = 2;
					for (z4 = 0; z4 < InputParams.Count; z4++)
					{
						if (
						  InputParams[z4].Fits(ss4, ts4, ts5))
						{
							InputIndex = z4;
							break;
						}
					}
					if (InputIndex >= 0)
					{
						Excenter2 = new TExcenter();
						Excenter2.CopyParamsFrom(InputParams[InputIndex]);
						Excenter2.Comment = InputParams[InputIndex].Comment;
						Excenter2.pHost = Rotor1;
						Rotor1.Excenter2 = Excenter2;
						InputParams.RemoveAt(InputIndex);
					}
					else break;
				}

				//  Neujustage-Exzenter-2 Parameter entnehmen
				while (true)
				{
					InputIndex = -1;
					ss6 = new int[2];
					ts6 = new int[2];
					ts6[0] = 1;
					ts6[1] = Rotor1.pIntParam[1];
					ts7 = new int[2];
					ts7[0] = 2;
					ts7[1] = 3;
					for (z5 = 0; z5 < InputParams.Count; z5++)
					{
						if (
						  InputParams[z5].Fits(ss6, ts6, ts7))
						{
							InputIndex = z5;
							break;
						}
					}
					if (InputIndex >= 0)
					{
						Excenter2Actualisation = new TExcenterActualisation();
						Excenter2Actualisation.CopyParamsFrom(InputParams[InputIndex]);
						Excenter2Actualisation.Comment = InputParams[InputIndex].Comment;
						Excenter2Actualisation.pHost = Rotor1;
						Rotor1.Excenter2Actualisation = Excenter2Actualisation;
						InputParams.RemoveAt(InputIndex);
					}
					else break;
				}
			}
			  // end Rotordaten

			// Lagerdaten entnehmen
			while (true)
			{
				// Bearing, friction and control follow one pattern: all matching blocks are
				// consumed and the last one becomes the project's part; blocks that match nothing
				// stay in InputParams and are not used.
				InputIndex = -1;
				ts8 = new int[2];
				ts8[0] = 0;
				ts8[1] = 1;
				ss9 = new int[0];
				fs9 = new int[0];
				for (z6 = 0; z6 < InputParams.Count; z6++)
				{
					if (InputParams[z6].Fits(ts8, ss9, fs9))
					{
						InputIndex = z6;
						break;
					}
				}

				if (InputIndex >= 0)
				{
					Bearing = new TBearing();
					Bearing.CopyParamsFrom(InputParams[InputIndex]);
					Bearing.Comment = InputParams[InputIndex].Comment;
					Bearing.pHost = Project;
					Project.Bearing = Bearing;
					InputParams.RemoveAt(InputIndex);
				}
				else break;
			}
			// end Lagerdaten

			// Reibdaten entnehmen
			while (true)
			{
				InputIndex = -1;
				ts10 = new int[2];
				ts10[0] = 0;
				ts10[1] = 2;
				ss11 = new int[0];
				fs11 = new int[0];
				for (z7 = 0; z7 < InputParams.Count; z7++)
				{
					if (InputParams[z7].Fits(ts10, ss11, fs11))
					{
						InputIndex = z7;
						break;
					}
				}

				if (InputIndex >= 0)
				{
					Friction = new TFriction();
					Friction.CopyParamsFrom(InputParams[InputIndex]);
					Friction.Comment = InputParams[InputIndex].Comment;
					Friction.pHost = Project;
					Project.Friction = Friction;
					InputParams.RemoveAt(InputIndex);
				}
				else break;
			}
			// end Reibdaten

			// Sollwertdaten entnehmen
			while (true)
			{
				InputIndex = -1;
				ts12 = new int[2];
				ts12[0] = 0;
				ts12[1] = 9;
				ss13 = new int[0];
				fs13 = new int[0];
				for (z8 = 0; z8 < InputParams.Count; z8++)
				{
					if (InputParams[z8].Fits(ts12, ss13, fs13))
					{
						InputIndex = z8;
						break;
					}
				}

				if (InputIndex >= 0)
				{
					Control = new TControl();
					Control.CopyParamsFrom(InputParams[InputIndex]);
					Control.Comment = InputParams[InputIndex].Comment;
					Control.pHost = Project;
					Project.Control = Control;
					InputParams.RemoveAt(InputIndex);
				}
				else break;
			}
			// end Sollwertdaten



			//// Projektinformationen sortieren
			for (c = 0; c < Project.Rotors.Count - 1; c++)
			{
				for (p = c + 1; p < Project.Rotors.Count; p++)
				{
					if (Project.Rotors[p].pIntParam[1] < Project.Rotors[c].pIntParam[1])
					{
						ExchangeRotor = Project.Rotors[p];
						Project.Rotors[p] = Project.Rotors[c];
						Project.Rotors[c] = ExchangeRotor;
					}
				}
			}

			Project.Encode();
			Project.pFileName = FileName;


			// Ergebnisdatei laden
			// Daten zu neujustierten Exzentern einlesen

			// A block that does not fit its header makes the file unreadable.
			try
			{
				// Each alpha group is a header holding a rotor index and a row count, followed by
				// that many C Alpha lines with two reals each; C Alpha 1 3 fills rotor 1 from the
				// next three lines.
				i = 0;	//Zeilenindex
				while (i < InputAlphas.Count)
				{
					M1 = ReNumber.Matches(InputAlphas[i++]);
					alpha = int.Parse(M1[0].Value);
					dummy = int.Parse(M1[1].Value);

					if ((alpha > -1) && (alpha < Project.Rotors.Count))
					{
						Project.Rotors[alpha].Excenter2Actualisation.Data[0] = new double[dummy];
						Project.Rotors[alpha].Excenter2Actualisation.Data[1] = new double[dummy];

						for (k2 = 0; k2 < dummy; k2++)
						{
							M2 = ReRealNumber.Matches(InputAlphas[i++]);
							// As the parameters above, numbers are read with a point or a comma,
							// whatever the culture.
							Project.Rotors[alpha].Excenter2Actualisation.Data[0][k2] = NumberIO.StrToDouble(M2[0].Value);
							Project.Rotors[alpha].Excenter2Actualisation.Data[1][k2] = NumberIO.StrToDouble(M2[1].Value);
						}
					}
					else
					{
						// An index outside the rotor list skips its rows, so the next header is
						// read in place.
						i += dummy;	// Zeilen uebergehen
					}
				}
				// End Daten zu neujustierten Exzentern einlesen



				// Berechnungsergebnisse einlesen
				i = 0;	//Zeilenindex
				// Each result group starts with a header giving the sample count n; the arrays are
				// reallocated per group, so a later group replaces an earlier one.
				while (i < InputResults.Count)
				{
					M1 = ReNumber.Matches(InputResults[i++]);
					n = int.Parse(M1[0].Value);

					Project.Time = new double[n];
					for (k = 0; k < 3; k++)
					{
						Project.Frame.x[k] = new double[n];
						Project.Frame.y[k] = new double[n];
						Project.Frame.psi[k] = new double[n];
					}
					for (r = 0; r < Project.Rotors.Count; r++)
					{
						if (!Project.Rotors[r].IsSuspended)
						{
							for (k2 = 0; k2 < 3; k2++)
							{
								Project.Rotors[r].phi[k2] = new double[n];
								Project.Rotors[r].alpha[k2] = new double[n];
							}
						}
					}

					for (l = 0; l < n; l++)
					{
						// Values come in a fixed order: time, three x, three y, three psi, three
						// phi per unsuspended rotor, then three alpha per unsuspended rotor with
						// an active second eccentric that has readjustment data. Two unsuspended
						// rotors, one with alpha, need 1 + 9 + 6 + 3 = 19 numbers, and fewer
						// throws.
						M2 = ReRealNumber.Matches(InputResults[i++]);

						j = 0;

						Project.Time[l] = NumberIO.StrToDouble(M2[j++].Value);

						for (k = 0; k < 3; k++)
						{
							Project.Frame.x[k][l] = NumberIO.StrToDouble(M2[j++].Value);
						}
						for (k = 0; k < 3; k++)
						{
							Project.Frame.y[k][l] = NumberIO.StrToDouble(M2[j++].Value);
						}
						for (k = 0; k < 3; k++)
						{
							Project.Frame.psi[k][l] = NumberIO.StrToDouble(M2[j++].Value);
						}

						for (r = 0; r < Project.Rotors.Count; r++)
						{
							if (!Project.Rotors[r].IsSuspended)
							{
								for (k2 = 0; k2 < 3; k2++)
								{
									Project.Rotors[r].phi[k2][l] = NumberIO.StrToDouble(M2[j++].Value);
								}
							}
						}
						for (r = 0; r < Project.Rotors.Count; r++)
						{
							if (!Project.Rotors[r].IsSuspended && Project.Rotors[r].Excenter2.Active && Project.Rotors[r].Excenter2Actualisation.DataAvailable())
							{
								for (k2 = 0; k2 < 3; k2++)
								{
									Project.Rotors[r].alpha[k2][l] = NumberIO.StrToDouble(M2[j++].Value);
								}
							}
						}

					}
				}
				// end Berechnungsergebnisse
			}
			catch
			{
				pOpenFileResult = TOpenFileResult.ReadError;
				return null;
			}

			// Only the presence of result lines marks the calculation as done; both change flags
			// are cleared so the loaded project counts as unchanged.
			Project.pCalculationSuccessful = InputResults.Count > 0;
			Project.SetUnchangedSinceSave();
			Project.SetUnchangedSinceCalc();
			pOpenFileResult = TOpenFileResult.OK;


			return Project;
		}

		#endregion OpenFile

		#region SaveFile

		/// <summary>
		/// Status of the most recent save; MakeFileName sets it to Unspecified on success, and the
		/// save methods then set the final value.
		/// </summary>
		private static TSaveFileResult pSaveFileResult = TSaveFileResult.Unspecified;
		public static TSaveFileResult SaveFileResult
		{
			get { return pSaveFileResult; }
		}

		/// <summary>
		/// Checks the arguments and returns the target path without extension. Callers test the
		/// status rather than the returned string. An empty FileName falls back to the project's
		/// own file name, and dir/a.vsp becomes dir/a.
		/// </summary>
		private static string MakeFileName(TProject Project, string FileName)
		{
			if (Project == null)
			{
				pSaveFileResult = TSaveFileResult.ProjectEmpty;
				return "";
			}
			if (FileName == null)
			{
				pSaveFileResult = TSaveFileResult.FileNameInvalid;
				return "";
			}
			string FN = FileName;
			if (FN == "")
			{
				FN = Project.FileName;
			}
			if (FN == "")
			{
				pSaveFileResult = TSaveFileResult.FileNameInvalid;
				return "";
			}
			FN = Path.GetDirectoryName(FN) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(FN);
			pSaveFileResult = TSaveFileResult.Unspecified;
			return FN;
		}

		public static bool SaveTextFile(TProject Project, string FileName)
		{
			string FN = MakeFileName(Project, FileName) + ".vsp";

			// A failed MakeFileName has left a status other than Unspecified, so the path built
			// above is never used.
			if (pSaveFileResult != TSaveFileResult.Unspecified) return false;

			StreamWriter sw;
			try
			{
				sw = new StreamWriter(FN);
			}
			catch (Exception e)
			{
				// DirectoryNotFoundException and PathTooLongException derive from IOException, so
				// they are tested before it; an exception not listed leaves the status Unspecified
				// while false is still returned.
				if (e is UnauthorizedAccessException) pSaveFileResult = TSaveFileResult.AccessDenied;
				else if (e is ArgumentException) pSaveFileResult = TSaveFileResult.FileNameInvalid;
				else if (e is DirectoryNotFoundException) pSaveFileResult = TSaveFileResult.FileNameInvalid;
				else if (e is PathTooLongException) pSaveFileResult = TSaveFileResult.FileNameInvalid;
				else if (e is IOException) pSaveFileResult = TSaveFileResult.WriteError;
				else if (e is System.Security.SecurityException) pSaveFileResult = TSaveFileResult.UserNotAuthorized;
				else pSaveFileResult = TSaveFileResult.Unspecified;
				return false;
			}
			try
			{
				// The file is closed also when Write throws.
				using (sw)
				{
					Project.Encode();
					sw.Write(Project.ToText(false));
				}
			}
			catch
			{
				pSaveFileResult = TSaveFileResult.WriteError;
				return false;
			}
			pSaveFileResult = TSaveFileResult.OK;
			// The stored file name always ends in .vsp, whatever extension was passed in.
			Project.pFileName = FN;
			Project.SetUnchangedSinceSave();
			return true;
		}

		public static bool SaveXMLFile(TProject Project, string FileName)
		{
			string FN = MakeFileName(Project, FileName) + ".vibSIM";

			if (pSaveFileResult != TSaveFileResult.Unspecified) return false;

			FileStream fs;
			try
			{
				// FileMode.Create replaces an existing file of that name.
				fs = new FileStream(FN, FileMode.Create);
			}
			catch (Exception e)
			{
				if (e is UnauthorizedAccessException) pSaveFileResult = TSaveFileResult.AccessDenied;
				else if (e is ArgumentException) pSaveFileResult = TSaveFileResult.FileNameInvalid;
				else if (e is DirectoryNotFoundException) pSaveFileResult = TSaveFileResult.FileNameInvalid;
				else if (e is PathTooLongException) pSaveFileResult = TSaveFileResult.FileNameInvalid;
				else if (e is IOException) pSaveFileResult = TSaveFileResult.WriteError;
				else if (e is System.Security.SecurityException) pSaveFileResult = TSaveFileResult.UserNotAuthorized;
				else pSaveFileResult = TSaveFileResult.Unspecified;
				return false;
			}

			// A UTF8Encoding built with the parameterless constructor writes no byte order mark.
			TextWriter tw = new StreamWriter(fs, new System.Text.UTF8Encoding());
			XmlSerializer serializer = new XmlSerializer(typeof(TProject));
			try
			{
				// The writer, and with it the file, is closed also when Serialize throws.
				using (tw)
					serializer.Serialize(tw, Project);
			}
			catch
			{
				pSaveFileResult = TSaveFileResult.WriteError;
				return false;
			}
			pSaveFileResult = TSaveFileResult.OK;
			Project.SetUnchangedSinceSave();
			return true;
		}

		#endregion SaveFile
	}
}
