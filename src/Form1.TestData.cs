/*
 * Generates bulk test data in the OleDb database. menuTestgen_Click inserts 150 users into
 * dtUserInfo, then opens its own connection and inserts 500 glucose readings per user into
 * dtRawData. Each user ID is the current date and hour plus a random four-digit number, retried
 * until IsDuplicateUserID finds no matching row. Dispose releases the form's components before the
 * base disposal.
 */
#region Using Directives
using System;
using System.Data.OleDb;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;
using System.Globalization;

using RawDataTableAdapters;
using Report1.DataClass;
using Report1.Properties;
#endregion

namespace Report1
{
	/// <summary>
	/// Form - 주 프로그램 화면
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		private void menuTestgen_Click(System.Object sender, EventArgs e)
		{
			#region Initialise
			// The seed is the sum of the current hour, minute, second and millisecond, so
			// 14:30:15.500 gives 559.
			Random prng = new Random(DateTime.Now.Millisecond + DateTime.Now.Second + DateTime.Now.Minute + DateTime.Now.Hour);
			dataQuery clsDT = new dataQuery();
			#endregion

			for (int i = 0; i < 150; i++)
			{
				DateTime dt = DateTime.Now;
				// Builds eight characters: two-digit year, month, day and hour; the loop below
				// keeps these and appends four more.
				string NewId = dt.Year.ToString("0000").Substring(2) + dt.Month.ToString("00") + dt.Day.ToString("00") + dt.Hour.ToString("00");
				do
				{
					// Next(9999) returns 0 to 9998, padded to four digits, so every ID has twelve
					// characters.
					int seqNo = prng.Next(9999);
					NewId = NewId.Substring(0, 8) + seqNo.ToString("0000");
				} while (IsDuplicateUserID(NewId));

				string sSex = "Male";
				string active = "No";
				DateTime dateFrom = new DateTime(2005, 1, 1);
				DateTime dateTo = new DateTime(2005, 12, 31);
				// Uses today's month and day in 2005, clamping the day to the month length so a
				// February 29 becomes February 28.
				DateTime dateStart = new DateTime(2005, DateTime.Today.Month, Math.Min(DateTime.Today.Day, DateTime.DaysInMonth(2005, DateTime.Today.Month)));
				// Every user gets the same fixed profile; only the ID and the name, which is the
				// loop index, differ.
				string SQL = "insert into dtUserInfo (UserID, UserName, UserSex,UserAge, UserAddress,UserTelephone, " + "DateIntervalFrom, DateIntervalTo, StartDate, NumberofDays, Unit, TargetUnder, TargetPremealMin, " + "TargetPremealMax, TargetPostmealMin,TargetPostmealMax, ClockPrebr, ClockPostbr," + "ClockPrelu,ClockPostlu,ClockPredi,ClockPostdi,ClockBedti,Active,DirtyValue, PortNumber)" + "Values('" + NewId + "', '" + i.ToString() + "', '" + sSex + "'," + "30" + ", '" + "" + "', '" + "" + "'," + "#" + dateFrom.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "#, #" + dateTo.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "#," + "#" + dateStart.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "#," + 14 + ", '" + "mg/dL" + "'," + "70" + ", " + "70" + ", " + "120" + ", " + "120" + ", " + "180" + ", " + "5" + ", " + "8" + ", " + "11" + ", " + "14" + ", " + "17" + ", " + "20" + ", " + "21" + ", " + "'" + active + "',127, 0)";
				//
				// to DB to save
				//
				clsDT.InsertRecord(SQL);

								////////////////////////////////////////////////
				//
				// Test data generation !!!
				//

				OleDbConnection cn = null;
				try
				{
					cn = new OleDbConnection(dataQuery.source);
					OleDbCommand cmd = new OleDbCommand("", cn);
					cn.Open();

					for (int j = 0; j < 500; j++)
					{
						// test data
						DateTime readingTime = new DateTime(2005, 1, 1, prng.Next(0, 23), prng.Next(0, 59), prng.Next(0, 59));
						Guid newGuid = Guid.NewGuid(); // testdata uId
						// The upper bound is exclusive, so values run from 50 to 199.
						ushort uValueint = (ushort)prng.Next(50, 200); // [50 ~ 200], [2.7 ~ 11.1]
						// Converts mg/dL to mmol/L by dividing by 18, so 180 becomes 10.00.
						double uMmolValue = uValueint / 18d; // mmol = value/18
						// Integer division puts three readings on each day, so j = 499 lands 166
						// days after January 1.
						readingTime = readingTime.AddDays(j / 3);

						// The unique key joins the user ID, reading timestamp, meter type 52 and
						// the value.
						string NewStrUnique = NewId + readingTime.ToString(sDateTimeFormatString) + "52" + uValueint.ToString();

						string contents = "insert into dtRawData (uUnique, uId , uMeterType, uRealDate, uRealDateTime, uUserid, cID, cIsUsed, cDate, cWD, cTime,cTrack, cType, cValue, cMmolValue, cEvent)" + "values('" + NewStrUnique + "','" + newGuid.ToString() + "'," + "52" + ",#" + readingTime.ToString(sDateFormatString, CultureInfo.InvariantCulture) + "#,#" + readingTime.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "#,'" + NewId + "'," + j.ToString() + ", true, '" + readingTime.ToShortDateString() + "', '" + readingTime.DayOfWeek.ToString() + "', '" + readingTime.ToShortTimeString() + "','" + GetTrack(readingTime.Hour) + "', '" + "Glucose" + "', " + uValueint.ToString() + "," + uMmolValue.ToString("0.00", CultureInfo.InvariantCulture) + ", '')";
						cmd.CommandText = contents;
						cmd.ExecuteNonQuery();
					}
					cn.Close();
				}
				catch (OleDbException ex)
				{
					// A failure ends this user's readings, and the outer loop moves on to the next
					// user.
					Debug_Db_Print(ex.Message);
				}
				finally
				{
					if (cn != null) cn.Close();
				}
			}
			return;
		}
		// DB duplication checking
		internal bool IsDuplicateUserID(string sNewUid)
		{
			dataQuery dtClass = new dataQuery();
			string SQL = "select count(UserID) from dtUserInfo where UserID = '" + sNewUid + "'";
			int i = 0;
			string s1 = dtClass.getOneRecord("s1", SQL);
			// If parsing fails, i stays 0 and the ID counts as unused.
			int.TryParse(s1, out i);
			if (i > 0)
				return true;
			else
				return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	} // END of class
} // END of namespace
